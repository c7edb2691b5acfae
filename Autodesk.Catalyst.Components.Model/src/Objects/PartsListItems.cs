/*
 * Keeps the ordered items of one parts list in a linked list, with a handle back to the owning
 * PartsList. Items enter only through the internal Add, which appends the item and then raises the
 * plug-in's item-added event, so handlers that enumerate the list already see the new item. Save
 * and Load write and read the handle and the list under the keys "PartsList" and "Items".
 * Enumeration walks the list in insertion order.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class PartsListItems : StorageObject,
        IStorageObjectCloneable, IEnumerable<PartsListItem>
    {
        #region Fields

        private StorageObjectHandle<PartsList> mPartsList = null;
        private LinkedList<PartsListItem> mItems = null;

        #endregion

        #region Construction

        /// <summary>
        /// Activation path for loading: both fields stay null until Load fills them.
        /// </summary>
        public PartsListItems(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public PartsListItems(PartsList partsList)
            : base(partsList._StorageProvider)
        {
            mPartsList = partsList;
            mItems = new LinkedList<PartsListItem>();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Duplicates are not checked, so adding the same item twice makes it appear twice in
        /// enumeration.
        /// </summary>
        internal void Add(PartsListItem item)
        {
            mItems.AddLast(item);

            PartsListItemEventContext ctx = new PartsListItemEventContext(item);
            PartsListEvents evt = PlugIn.gPartsListEvents;

            evt.FirePartsListItemAdded(ctx);
        }

        #endregion

        #region Public Members

        public PartsList PartsList
        {
            get { return mPartsList; }
        }

        #endregion

        #region StorageObject Overrides

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle<PartsList>("PartsList", mPartsList);
            context.CurrentStream.SaveLinkedListBase<PartsListItem>("Items", mItems);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;

            // Only version 0 is read; any other version leaves the handle and the list as the
            // constructor left them, which is null after activation.
            switch (version)
            {
                case 0:
                    {
                        context.CurrentStream.LoadHandle<PartsList>("PartsList", out mPartsList);
                        context.CurrentStream.LoadLinkedListBase<PartsListItem>("Items", ref mItems);
                        break;
                    }
            }
        }

        #endregion

        #region IEnumerable<PartsListItem> Members

        IEnumerator<PartsListItem> IEnumerable<PartsListItem>.GetEnumerator()
        {
            return (mItems.GetEnumerator());
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (mItems.GetEnumerator());
        }

        #endregion

        #region IStorageObjectCloneable Members

        /// <summary>
        /// Nothing needs preparing; the items are fixed up after pasting.
        /// </summary>
        public void PrepareForCloning(ClonePreparationContext context)
        {
        }

        public void PostPasteFixup(PasteContainerContext context)
        {
            // Lets the paste context fix up each item reference held in the list.
            context.PostPasteFixup<PartsListItem>(mItems);
        }

        #endregion
    }
}
