/*
 * Keeps named selections of document objects and the document's collection of them. A
 * SavedSelection holds PathedStorageObject paths without duplicates, and it matches a scene path
 * by converting it to its stored form. Its icon and handler live only in memory, because Save
 * writes just the document handle, the name and the items. SavedSelectionSet stores handles to the
 * selections and fires the saved-selection events on Add and Remove, so listeners follow each
 * change. It also answers which selections hold given paths or hold paths below a prefix. Both
 * types write the StorageObject base part first and read their fields back in the same order.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A named selection kept in the document: the paths of the objects it holds.
    /// </summary>
    public class SavedSelection : StorageObject, IEnumerable<PathedStorageObject>
    {
        private StorageObjectHandle<Document> mDocument;
        private string mDisplayName = string.Empty;
        private List<PathedStorageObject> mItems = new List<PathedStorageObject>();
        /// <summary>
        /// Save does not write the icon or the handler, so after Load both are null until they are
        /// set again.
        /// </summary>
        private Image mIcon;
        private object mHandler;

        public SavedSelection(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public SavedSelection(Document document)
            : base(document._StorageProvider)
        {
            mDocument = document;
        }

        /// <summary>
        /// Goes through Add, so an item that appears twice in items is kept once. A null list
        /// throws when the loop enumerates it.
        /// </summary>
        public SavedSelection(Document document, List<PathedStorageObject> items)
            : this(document)
        {
            foreach (PathedStorageObject item in items)
            {
                Add(item);
            }
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value ?? string.Empty; }
        }

        /// <summary>
        /// The icon the browser shows for the selection.
        /// </summary>
        public Image Icon
        {
            get { return mIcon; }
            set { mIcon = value; }
        }

        /// <summary>
        /// What deals with the selection when it is activated (the owner of a section group's
        /// selection).
        /// </summary>
        public object Handler
        {
            get { return mHandler; }
            set { mHandler = value; }
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public void Add(PathedStorageObject item)
        {
            // Duplicates are found with Contains, so a scene path whose stored form is already
            // held is not added again.
            if (!Contains(item))
            {
                mItems.Add(item);
            }
        }

        public bool Remove(PathedObject item)
        {
            // Compares with Equals alone, without the conversion that Contains makes, and removes
            // only the first match.
            int index = mItems.FindIndex(existing => existing.Equals(item));
            if (index < 0)
            {
                return false;
            }
            mItems.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Whether the selection holds the item: a saved path, or a path of the scene (a pick) whose
        /// stored objects are those of a saved path.
        /// </summary>
        public bool Contains(PathedObject item)
        {
            // A null item is never held.
            if (item == null)
                return false;
            // A PathedStorageObject is compared as it is. Any other path is converted with
            // FromPathedObject, and an entry matches if it equals either the original path or its
            // converted form.
            PathedObject stored = item is PathedStorageObject ? item : PathedStorageObject.FromPathedObject(item);
            return mItems.Exists(existing => existing.Equals(item) || existing.Equals(stored));
        }

        public IEnumerator<PathedStorageObject> GetEnumerator()
        {
            // Returns the live list's enumerator, so adding or removing items while enumerating
            // throws InvalidOperationException.
            return mItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.PushBase("StorageObject");
            base.Save(context);
            stream.PopBase();
            stream.SaveHandle("Document", mDocument);
            stream.SaveString("DisplayName", mDisplayName);
            // The count is written first, then each item under its index key (Item0, Item1, ...).
            // Load reads the count and those keys back in the same way.
            stream.SaveInt32("Count", mItems.Count);
            for (int i = 0; i < mItems.Count; i++)
            {
                // Each path is wrapped in a TypedPathedStorageObject for SavePathedObject, and
                // Load reads back that same wrapper type.
                stream.SavePathedObject("Item" + i, new TypedPathedStorageObject<IStorageObjectIdentified>(mItems[i]));
            }
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.PushBase("StorageObject");
            base.Load(context);
            stream.PopBase();
            int count;
            stream.LoadHandle("Document", out mDocument);
            stream.LoadString("DisplayName", out mDisplayName);
            stream.LoadInt32("Count", out count);
            // A new list replaces the old one. Items are added directly rather than through Add,
            // so the stored order and any repeats come back exactly as written.
            mItems = new List<PathedStorageObject>();
            for (int i = 0; i < count; i++)
            {
                TypedPathedStorageObject<IStorageObjectIdentified> item;
                stream.LoadPathedObject("Item" + i, out item);
                mItems.Add(item);
            }
        }
    }

    /// <summary>
    /// The saved selections of a document.
    /// </summary>
    public class SavedSelectionSet : StorageObject, IEnumerable<SavedSelection>
    {
        private StorageObjectHandle<Document> mDocument;
        private List<StorageObjectHandle<SavedSelection>> mSavedSelections = new List<StorageObjectHandle<SavedSelection>>();

        public SavedSelectionSet(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public SavedSelectionSet(Document document)
            : base(document._StorageProvider)
        {
            mDocument = document;
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public int Count
        {
            get { return mSavedSelections.Count; }
        }

        /// <summary>
        /// Adds the saved selection; what shows the document's saved selections (the browser) is
        /// told by the saved selection events, as by Remove.
        /// </summary>
        public void Add(SavedSelection savedSelection)
        {
            // Appends without checking for an existing handle, then fires the added event after
            // the change. Document must already be set, because the event is reached through its
            // application.
            mSavedSelections.Add((StorageObjectHandle<SavedSelection>)savedSelection);
            Document.Application.EventManager.SavedSelectionEvents.FireSavedSelectionAdded(new SavedSelectionSetEventContext(Document, this, savedSelection, EventContextTiming.After));
        }

        public void Remove(SavedSelection savedSelection)
        {
            mSavedSelections.RemoveAll(handle => handle.Target == savedSelection);
            // Drops every handle to the selection. The removed event then fires after RemoveAll,
            // whatever it found.
            Document.Application.EventManager.SavedSelectionEvents.FireSavedSelectionRemoved(new SavedSelectionSetEventContext(Document, this, savedSelection, EventContextTiming.After));
        }

        /// <summary>
        /// The saved selections that hold any of the paths.
        /// </summary>
        public List<SavedSelection> Query(List<PathedObject> items)
        {
            List<SavedSelection> found = new List<SavedSelection>();
            // Goes through this set's enumerator, which walks a copy of the handle list.
            foreach (SavedSelection savedSelection in this)
            {
                // Exists stops at the first path held, so each selection is listed once however
                // many of the paths it holds. An empty items list finds nothing.
                if (items.Exists(item => savedSelection.Contains(item)))
                {
                    found.Add(savedSelection);
                }
            }
            return found;
        }

        /// <summary>
        /// Each saved path that lies under the given path (begins with it), with its selection.
        /// </summary>
        public List<KeyValuePair<SavedSelection, PathedStorageObject>> QueryBeginsWith(PathedObject prefix)
        {
            List<KeyValuePair<SavedSelection, PathedStorageObject>> found = new List<KeyValuePair<SavedSelection, PathedStorageObject>>();
            foreach (SavedSelection savedSelection in this)
            {
                foreach (PathedStorageObject item in savedSelection)
                {
                    // Each matching path gives its own pair, unlike Query. A selection holding two
                    // paths under the prefix therefore appears twice, once per path.
                    if (item.BeginsWith(prefix))
                    {
                        found.Add(new KeyValuePair<SavedSelection, PathedStorageObject>(savedSelection, item));
                    }
                }
            }
            return found;
        }

        public IEnumerator<SavedSelection> GetEnumerator()
        {
            // Works on a copy of the handles, so Add or Remove may be called during enumeration
            // without the list throwing.
            foreach (StorageObjectHandle<SavedSelection> handle in mSavedSelections.ToArray())
            {
                yield return handle.Target;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveListHandles("SavedSelections", mSavedSelections);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Document", out mDocument);
            // Replaces the handle list with the one read from the stream.
            context.CurrentStream.LoadListHandles("SavedSelections", out mSavedSelections);
        }
    }
}
