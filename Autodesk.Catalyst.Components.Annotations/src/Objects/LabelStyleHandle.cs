namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Display;

    /// <summary>
    /// StyleHandle for a Label annotation.
    /// </summary>
    public class LabelStyleHandle : StyleHandle<Label>
    {
        #region Lifetime management

        /// <summary>
        ///  Persistent Objects must always be able to take a context
        /// for loading through factories.
        /// </summary>
        /// <param name="context"></param>
        public LabelStyleHandle(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Derived classes of StorageOject may not set any public properties.
            // The can make things settable during the Load phase, however.
        }

        /// <summary>
        /// Used by NewInstance to wrap a given style for a given storage provider.
        /// </summary>
        public LabelStyleHandle(IStorageProvider provider, Style style)
            : base(provider, style)
        { }

        /// <summary>
        /// Lets the generic base create copies of this handle as the label type.
        /// </summary>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new LabelStyleHandle(provider, style);
        }

        #endregion

        /// <summary>
        /// Saves the current state of this object and all child objects.
        /// Call IStorageObject.Save through an IStorageProvider
        /// in order to properly 'save' the object.
        /// </summary>
        /// <param name="context">
        /// Provides access to the current storage stream, and other information.
        /// </param>
        public override void Save(
            IStorageContext context
            )
        {
            // The section name is shared with the trail style types, and it is stored in files.
            // Keep the spelling exactly as it is.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Loads the saved state of this object and all child objects.
        /// Do not call IStorageObject.Save for child objects.
        /// This is always done by the parent object. Call IStorageObject.Load
        /// through an IStorageProvider in order to properly 'load' the object.
        /// </summary>
        /// <param name="context">Provides access to the current storage stream, and other information.</param>
        public override void Load(IStorageContext context)
        {
            // Must mirror Save. A mismatched or missing PopBase leaves the stream inside the wrong
            // section for whatever loads next.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }

    }
}
