using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Annotations.Properties;
using Resources = Autodesk.Catalyst.Components.Annotations.Properties.Resources;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Collection of <see cref="TableStyleHandle" />, i.e. handles of <see cref="TableAnnotation" />.
    /// </summary>
    public class TableStyleHandleCollection : StyleHandleCollection<TableAnnotation>
    {
        /// <summary>
        /// Constructs a new instance of <see cref="TableStyleHandleCollection"/> for
        /// reflection.
        /// </summary>
        /// <param name="context">
        /// The activation context of this and all nested objects support initialization, activation,
        /// reflection, and token resolution. This cannot be null.
        /// </param>
        public TableStyleHandleCollection(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Constructs a new instance of <see cref="TableStyleHandleCollection"/> with default
        /// values.
        /// </summary>
        /// <param name="owner">
        /// The object that contains this collection.
        /// </param>
        public TableStyleHandleCollection(IStorageObject owner)
            : base(owner, Resources.TableStyleCollectionName)
        {
        }

        /// <summary>
        /// Save this object to storage.
        /// </summary>
        /// <param name="context">
        /// The storage context for saving.
        /// </param>
        public override void Save(IStorageContext context)
        {
            // The collection uses the same section name as TableStyleHandle. Load must push this
            // identical string, or saved collections cannot be read back.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            // The base collection data is written between the push and the pop.
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Load this object from storage.
        /// </summary>
        /// <param name="context">
        /// The storage context for loading.
        /// </param>
        public override void Load(IStorageContext context)
        {
            // This mirrors Save, and the name must be kept unchanged so that existing files still
            // load.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
