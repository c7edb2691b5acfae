using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Annotations.Properties;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// StyleHandle collection for Label annotations.
    /// </summary>
    public class LabelStyleHandleCollection : StyleHandleCollection<Label>
    {
        #region Lifetime management

        /// <summary>
        /// Constructor used when loading through factories (IStorageProvider).
        /// </summary>
        /// <param name="context">The context the collection will exist in.</param>
        public LabelStyleHandleCollection(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Derived classes of StorageOject may not set any public properties.
            // The can make things settable during the Load phase, however.
        }

        /// <summary>
        /// Constructor that specifies the owner of this collection and ensures the collection has a default style.
        /// </summary>
        /// <param name="owner">The parent object.</param>
        public LabelStyleHandleCollection(IStorageObject owner)
            : base(owner, Autodesk.Catalyst.Components.Annotations.Properties.Resources.LabelDefaultName)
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
            // Wraps the base save in the shared section name. It must match Load exactly for
            // existing files to load.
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
            // Reads back inside the section written by Save, using the identical name and the same
            // push and pop pairing.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
