namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    /// <summary>
    /// Class used to store callout styles
    /// </summary>
    public class CalloutStyleHandle : StyleHandle<Callout>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">Registered type activation context</param>
        public CalloutStyleHandle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="provider">Document provider</param>
        /// <param name="style">Savable Style</param>
        public CalloutStyleHandle(IStorageProvider provider, Style style)
            : base(provider, style)
        {
        }

        /// <summary>
        /// Creates a new StyleHandle of this type
        /// </summary>
        /// <param name="provider">Document provider</param>
        /// <param name="style">Savable Style</param>
        /// <returns>a new StyleHandle</returns>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            // Called by the base class so that copies it makes stay CalloutStyleHandle instances.
            return new CalloutStyleHandle(provider, style);
        }

        #region Persistant
        /// <summary>
        /// This function saves it self to the stream
        /// </summary>
        /// <param name="context">the save context</param>
        public override void Save(IStorageContext context)
        {
            // Save Base
            context.CurrentStream.PushBase("GenericsStyleHanle");
            // The section name must match the one used in Load, or the stored base data will not
            // be found.
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// This function loads it self from the stream
        /// </summary>
        /// <param name="context">the load context</param>
        public override void Load(IStorageContext context)
        {
            // Load Base
            context.CurrentStream.PushBase("GenericsStyleHanle");
            // Must use the same section name as Save.
            base.Load(context);
            context.CurrentStream.PopBase();
        }
        #endregion
    }
}
