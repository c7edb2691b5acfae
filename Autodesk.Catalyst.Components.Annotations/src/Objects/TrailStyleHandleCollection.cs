namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    using Autodesk.Catalyst.Components.Annotations.Properties;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    /// <summary>
    /// Collection of trail style handles. When created with an owner it is seeded with the trail
    /// default style name from the resources.
    /// </summary>
    public class TrailStyleHandleCollection : StyleHandleCollection<Annotations.Objects.TrailAnnotation>
    {
        #region Lifetime management

        /// <summary>
        ///  Persistent Objects must always be able to take a context
        /// for loading through factories.
        /// </summary>
        /// <param name="context"></param>
        public TrailStyleHandleCollection(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Derived classes of StorageOject may not set any public properties.
            // The can make things settable during the Load phase, however.
        }

        /// <summary>
        /// The default style name comes from resources, so it can vary by localization.
        /// </summary>
        public TrailStyleHandleCollection(IStorageObject owner)
            : base(owner, Autodesk.Catalyst.Components.Annotations.Properties.Resources.TrailAnnotationDefaultName)
        { }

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
            // Push and pop must stay paired around base.Save. The section name must stay
            // byte-identical to the one used in Load.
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
            // Reads back inside the same named section that Save wrote. Changing the name breaks
            // loading of existing files.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
