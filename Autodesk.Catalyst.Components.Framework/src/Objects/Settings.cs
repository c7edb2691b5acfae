/*
 * Keeps per-document settings that are saved with the document, and a lookup over a document's
 * list of settings handles. DocumentSettingsCollection works directly on the list it is given.
 * When filled through Add, it holds at most one entry per unique identifier, and it finds entries
 * by a linear search on that identifier. Settings writes its base storage data in a nested section
 * before the handle to its document, and Load must read them back in the same order.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Settings kept in a document and saved with it, found by their unique identifier in the
    /// document's Settings.
    /// </summary>
    public abstract class Settings : StorageObject
    {
        /// <summary>
        /// Handle to the owning document. The document constructor or Load sets it; the other two
        /// constructors leave it unset until Load runs.
        /// </summary>
        private StorageObjectHandle<Document> mDocument;

        protected Settings(Document document)
            : base(document._StorageProvider)
        {
            mDocument = document;
        }

        protected Settings(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        protected Settings(IStorageProvider provider)
            : base(provider)
        {
        }

        public abstract string UniqueIdentifier { get; }

        public Document Document
        {
            get { return mDocument; }
        }

        public override void Save(IStorageContext context)
        {
            // The base data goes in its own section named for the base class, which is closed
            // before the document handle is written. Load reads the same layout in the same order.
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Document", mDocument);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Document", out mDocument);
        }
    }

    /// <summary>
    /// The settings of a document by unique identifier.
    /// </summary>
    public class DocumentSettingsCollection : IEnumerable<Settings>
    {
        private List<StorageObjectHandle<Settings>> mSettings;

        public DocumentSettingsCollection(List<StorageObjectHandle<Settings>> settings)
        {
            // The list is kept, not copied, so Add and Remove change the caller's list.
            mSettings = settings;
        }

        /// <summary>
        /// Adds the settings; settings with the same identifier are replaced.
        /// </summary>
        public void Add(Settings settings)
        {
            // Replacing: when identifier X is already present, the old settings are removed first,
            // so the list holds one entry for X after the add.
            Settings existing = this[settings.UniqueIdentifier];
            if (existing != null)
            {
                Remove(existing);
            }
            mSettings.Add((StorageObjectHandle<Settings>)settings);
        }

        public void Remove(Settings settings)
        {
            // Compares by reference and removes every handle that points at that object.
            mSettings.RemoveAll(handle => handle.Target == settings);
        }

        public bool Contains(string uniqueIdentifier)
        {
            return this[uniqueIdentifier] != null;
        }

        /// <summary>
        /// The settings of the identifier, or null.
        /// </summary>
        public Settings this[string uniqueIdentifier]
        {
            get
            {
                foreach (StorageObjectHandle<Settings> handle in mSettings)
                {
                    // Handles with a null target are skipped, and the first match in list order
                    // wins.
                    if (handle.Target != null && handle.Target.UniqueIdentifier == uniqueIdentifier)
                    {
                        return handle.Target;
                    }
                }
                return null;
            }
        }

        public IEnumerator<Settings> GetEnumerator()
        {
            foreach (StorageObjectHandle<Settings> handle in mSettings)
            {
                // Yields every target as it stands, null ones included, unlike the indexer.
                yield return handle.Target;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
