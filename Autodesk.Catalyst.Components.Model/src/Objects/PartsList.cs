/*
 * Keeps the storage-backed items of a parts list owned by one component definition. Find and Add
 * first normalise a path: one ending at a ComponentInstance is extended with that instance's
 * Child, so paths are always compared ending at a definition. Add returns the existing item that
 * Itemizes the path, or else Create makes a new PartsListComponentItem. Create does this only when
 * the path ends at a ComponentDefinition and returns null otherwise. Save and Load persist the
 * owner and items as handles under fixed keys, and cloning prepares only the items collection.
 */
using System;

using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// Holds the items of one component definition. Each item gets an ID from mLastID, which
    /// increases and is never reused, also after a load.
    /// </summary>
    public class PartsList : StorageObject, IStorageObjectCloneable
    {
        /// <summary>
        /// Kept as storage handles rather than direct references, so they are written and read
        /// through the storage stream.
        /// </summary>
        private StorageObjectHandle<ComponentDefinition> mOwner;
        private StorageObjectHandle<PartsListItems> mItems;
        /// <summary>
        /// mLastID is not written by Save or read by Load: after a load it starts again from 0, and
        /// Create raises it to the highest ID of the items before it gives the next one.
        /// </summary>
        private int mLastID = 0;

        /// <summary>
        /// Used for activation before Load. The owner and items stay unset until Load fills them.
        /// </summary>
        public PartsList(Autodesk.Catalyst.Components.Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {

        }

        /// <summary>
        /// Builds a new, empty list whose items collection refers back to this list.
        /// </summary>
        public PartsList(ComponentDefinition owner)
            : base(owner._StorageProvider)
        {
            this.mOwner = owner;
            this.mItems = new PartsListItems(this);
        }

        /// <summary>
        /// A path ending at anything other than a ComponentInstance is returned unchanged.
        /// Otherwise the Child is pushed onto a new PathedObject constructed from the argument, not
        /// onto the argument itself.
        /// </summary>
        private PathedObject NormalizePath(PathedObject pathedObject)
        {
            PathedObject pathedObjectOut = pathedObject;
            if (pathedObject.Object is ComponentInstance)
            {
                ComponentInstance ci = pathedObject.Object as ComponentInstance;
                pathedObjectOut = new PathedObject(pathedObject);
                pathedObjectOut.Push(ci.Child);
            }
            return pathedObjectOut;
        }

        private PartsListItem Create(PathedObject pathedObject)
        {
            PartsListItem item = null;
            // Paths ending at any other kind of object produce no item and return null.
            if (pathedObject.Object is ComponentDefinition)
            {
                Autodesk.Catalyst.Components.Interfaces.Storage.TypedPathedStorageObject<ComponentDefinition> pso =new Autodesk.Catalyst.Components.Interfaces.Storage.TypedPathedStorageObject<ComponentDefinition>(this._StorageProvider, pathedObject);
                Set<Autodesk.Catalyst.Components.Interfaces.Storage.TypedPathedStorageObject<ComponentDefinition>> paths = new Set<Autodesk.Catalyst.Components.Interfaces.Storage.TypedPathedStorageObject<ComponentDefinition>>();
                paths.Add(pso);
                // If the loaded items carry IDs 2 and 5 while mLastID is 0, the scan sets it to 5
                // and the new item gets 6.
                foreach (PartsListItem listed in this.Items)
                    mLastID = Math.Max(mLastID, listed.ID);
                PartsListComponentItem pli = new PartsListComponentItem(this, paths, ++mLastID);
                // The item's image is updated before the item is added to the collection.
                pli.UpdateImage();
                this.Items.Add(pli);
                item = pli;
            }
            return item;       
        }

        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get
            {
                return this.ComponentDefinition.Application;
            }
        }
        public ComponentDefinition ComponentDefinition
        {
            get
            {
                return this.mOwner;
            }
        }
        public PartsListItems Items
        {
            get
            {
                return this.mItems;
            }
        }
        public PartsListItem Find(PathedObject pathedObject)
        {
            // Normalises as well, so paths passed in directly still match an item. When called
            // from Add the second pass leaves the path unchanged, because it already ends at a
            // definition.
            PathedObject pathed = NormalizePath(pathedObject);

            foreach(PartsListItem item in Items)
            {
                if (item.Itemizes(pathed))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the matching existing item, a newly created one, or null when the normalised
        /// path does not end at a ComponentDefinition.
        /// </summary>
        public PartsListItem Add(PathedObject pathedObject)
        {
            PartsListItem item = null;
            PathedObject pathed = NormalizePath(pathedObject);
           
            item = Find(pathed);
            if (null == item)
            {
                item = Create(pathed);
            }
            return item;
        }

        #region StorageObject Overrides        
        /// <summary>
        /// The keys "Owner" and "Items" must match those read in Load.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle<ComponentDefinition>("Owner", mOwner);
            context.CurrentStream.SaveHandle<PartsListItems>("Items", mItems);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            // Only version 0 is read. For any other version both handles stay as they were before
            // Load.
            if (0 == version)
            { 
                context.CurrentStream.LoadHandle("Owner", out mOwner);
                context.CurrentStream.LoadHandle("Items", out mItems);
            }   
        }
        #endregion 

        #region Cloning support
        public void PrepareForCloning(ClonePreparationContext context)
        {
            // Only the items collection is prepared. The owner handle is not passed to the cloning
            // context.
            context.PrepareForCloning<PartsListItems>(mItems);
        }

        public void PostPasteFixup(PasteContainerContext context)
        {
            
        }
        #endregion
    }
}
