/*
 * Style handle bound to TwoDViewInstance that adds its own storage scope around the base handle's
 * persistence. Save and Load each wrap the base call in a "StyleHandle" base section, so the
 * nesting written is the nesting read back.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects
{
    public class TwoDViewStyleHandle : Autodesk.Catalyst.Components.Interfaces.Core.StyleHandle<TwoDViewInstance>
    {
        #region Construction
        public TwoDViewStyleHandle(Autodesk.Catalyst.Components.Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
        }
        public TwoDViewStyleHandle(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider provider, Autodesk.Catalyst.Components.Interfaces.Core.Style style)
            : base(provider, style)
        {
        }
        #endregion

        /// <summary>
        /// Factory override that builds a TwoDViewStyleHandle from the given provider and style.
        /// </summary>
        protected override Autodesk.Catalyst.Components.Interfaces.Core.IStyleHandle NewInstance(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider provider, Autodesk.Catalyst.Components.Interfaces.Core.Style style)
        {
            return new TwoDViewStyleHandle(provider, style);
        }
        public override void Save(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context)
        {
            // PushBase and PopBase must surround the base call identically in Save and Load, or
            // loading would read from the wrong scope.
            context.CurrentStream.PushBase("StyleHandle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }
        public override void Load(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context)
        {
            context.CurrentStream.PushBase("StyleHandle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
