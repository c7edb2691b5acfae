namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Annotations.Properties;

    /// <summary>
    /// Style handle for trail annotations. Storage is wrapped in the same base section name that
    /// the label style types use.
    /// </summary>
    public class TrailStyleHandle : StyleHandle<TrailAnnotation>
    {

        #region Lifetime management

        /// <summary>
        ///  Persistent Objects must always be able to take a context
        /// for loading through factories.
        /// </summary>
        /// <param name="context"></param>
        public TrailStyleHandle(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Derived classes of StorageOject may not set any public properties.
            // The can make things settable during the Load phase, however.
        }

        public TrailStyleHandle(IStorageProvider provider, Style style)
            : base(provider, style)
        { }

        /// <summary>
        /// Lets the generic base create copies of this handle as the trail-specific type.
        /// </summary>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new TrailStyleHandle(provider, style);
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
            // The name pushed here must match Load exactly, or saved data will not read back. The
            // odd spelling is part of the stored format and must not be corrected.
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
            // Must mirror Save, pushing the same section name before the base load and popping it
            // after.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }

    }
}
