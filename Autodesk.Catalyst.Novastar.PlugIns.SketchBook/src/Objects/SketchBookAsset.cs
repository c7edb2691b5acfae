/*
 * Persistable asset type that adds no data of its own to SandwichAsset and stores the base data
 * inside a base section named "SandwichAsset".
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Objects
{
    public class SketchBookAsset : SandwichAsset
    {
        #region Construction
        public SketchBookAsset(IRegisteredTypeActivationContext context)
            : base(context) { }

        public SketchBookAsset(
            Document owner, string name,
            string description, string key,
            Bitmap overlay,
            Bitmap underlay)
            : base(owner, name, description, key, overlay, underlay) { }
        #endregion

        #region IStorable
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("SandwichAsset");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Only stored version 0 is read; for any other version nothing is loaded, and Save has to
        /// keep the same PushBase/PopBase nesting so the base data is found.
        /// </summary>
        public override void Load(IStorageContext context)
        {
            var objVer = context.CurrentObject.StorageObjectVersion;
            if (0 == objVer)
            {
                context.CurrentStream.PushBase("SandwichAsset");
                base.Load(context);
                context.CurrentStream.PopBase();
            }
        }

        #endregion
    }
}
