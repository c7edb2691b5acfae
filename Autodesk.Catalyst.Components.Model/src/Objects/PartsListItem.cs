using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// One line of a parts list, with the number it was given when it was added.
    /// </summary>
    public abstract class PartsListItem : StorageObject, IStorageObjectCloneable
    {
        private StorageObjectHandle<PartsList> mPartsList;
        private int mID;

        protected PartsListItem(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        protected PartsListItem(PartsList partsList, int id)
            : base(partsList._StorageProvider)
        {
            mPartsList = partsList;
            mID = id;
        }

        public PartsList PartsList
        {
            get { return mPartsList; }
        }

        public int ID
        {
            get { return mID; }
        }

        /// <summary>
        /// True when the item stands for the object at the end of the path.
        /// </summary>
        public abstract bool Itemizes(PathedObject pathedObject);

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle("PartsList", mPartsList);
            context.CurrentStream.SaveInt32("ID", mID);
        }

        public override void Load(IStorageContext context)
        {
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadHandle("PartsList", out mPartsList);
                context.CurrentStream.LoadInt32("ID", out mID);
            }
        }

        public virtual void PrepareForCloning(ClonePreparationContext context)
        {
        }

        public virtual void PostPasteFixup(PasteContainerContext context)
        {
        }
    }

    /// <summary>
    /// A parts list line for a component definition, however many places it is reached from.
    /// </summary>
    public class PartsListComponentItem : PartsListItem
    {
        private Set<TypedPathedStorageObject<ComponentDefinition>> mPaths;
        private System.Drawing.Image mImage;

        public PartsListComponentItem(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public PartsListComponentItem(PartsList partsList, Set<TypedPathedStorageObject<ComponentDefinition>> paths, int id)
            : base(partsList, id)
        {
            mPaths = paths;
        }

        /// <summary>
        /// The paths to the definition, each ending at it.
        /// </summary>
        public Set<TypedPathedStorageObject<ComponentDefinition>> Paths
        {
            get { return mPaths; }
        }

        /// <summary>
        /// The definition the item lists.
        /// </summary>
        public ComponentDefinition ComponentDefinition
        {
            get
            {
                if (mPaths == null)
                    return null;
                foreach (TypedPathedStorageObject<ComponentDefinition> path in mPaths)
                {
                    return path.Object;
                }
                return null;
            }
        }

        /// <summary>
        /// A picture of the part, drawn by UpdateImage; null until then or when there is no
        /// window to draw in.
        /// </summary>
        public System.Drawing.Image Image
        {
            get { return mImage; }
        }

        public override bool Itemizes(PathedObject pathedObject)
        {
            ComponentDefinition definition = ComponentDefinition;
            return definition != null && pathedObject != null && ReferenceEquals(pathedObject.Object, definition);
        }

        /// <summary>
        /// Draws the part's picture in the document's window.
        /// </summary>
        public void UpdateImage()
        {
            ComponentDefinition definition = ComponentDefinition;
            ModelDocument document = definition != null ? definition.Document : null;
            ModelWindow window = document != null ? document.DefaultModelWindow : null;
            if (window != null)
            {
                mImage = window.DrawImage(new Size(64, 64));
            }
        }
    }
}
