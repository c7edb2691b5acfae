using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Storage.Binary
{
    /// <summary>
    /// The state shared by the nested Save and Load calls of one storage provider: the stack of
    /// streams and of objects being serialized, the flags, the descriptor of the storage and the
    /// migrations that loaded objects asked for.
    /// </summary>
    public class StorageContext : IStorageContext
    {
        StorageProvider mProvider;
        StorageProviderDescriptor mDescriptor;
        StorageContextFlags mFlags;
        Stack<StorageStream> mStreams = new Stack<StorageStream>();
        Stack<StorageObjectInformation> mObjects = new Stack<StorageObjectInformation>();
        Dictionary<uint, IStorageObjectIdentified> mObjectReplacements;
        List<KeyValuePair<IStorageObject, Migrator>> mMigrations = new List<KeyValuePair<IStorageObject, Migrator>>();

        public StorageContext(StorageProviderDescriptor descriptor)
        {
            mDescriptor = descriptor;
        }

        /// <summary>
        /// A context for another provider of the same storage: descriptor and flags are taken
        /// over, the stacks start empty.
        /// </summary>
        public StorageContext(StorageContext other)
        {
            mDescriptor = other.mDescriptor;
            mFlags = other.mFlags;
        }

        public StorageProviderDescriptor StorageProviderDescriptor
        {
            get { return mDescriptor; }
            set { mDescriptor = value; }
        }

        public StorageContextFlags Flags
        {
            get { return mFlags; }
            set { mFlags = value; }
        }

        internal bool HasFlag(StorageContextFlags flag)
        {
            return ((ulong)mFlags & (ulong)flag) != 0;
        }

        public StorageProvider Provider
        {
            get { return mProvider; }
            internal set { mProvider = value; }
        }

        internal StorageStream CurrentStream
        {
            get { return mStreams.Count > 0 ? mStreams.Peek() : null; }
        }

        internal void PushStream(StorageStream stream)
        {
            mStreams.Push(stream);
        }

        internal void PopStream(StorageStream stream)
        {
            // Streams close in the reverse order of their pushes; closing an outer one closes the
            // inner ones left open.
            while (mStreams.Count > 0 && mStreams.Pop() != stream)
            {
            }
        }

        internal StorageObjectInformation CurrentObject
        {
            get { return mObjects.Count > 0 ? mObjects.Peek() : null; }
        }

        internal void PushObject(StorageObjectInformation storageObject)
        {
            mObjects.Push(storageObject);
        }

        internal void PopObject()
        {
            mObjects.Pop();
        }

        internal bool IsCurrentlyStored(object o)
        {
            foreach (StorageObjectInformation information in mObjects)
            {
                if (object.ReferenceEquals(information.StorageObject, o))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the migrations that the loaded objects asked for, each once per object, in the
        /// order the migration plug-in registered the migrators (those it did not register are
        /// not run), and forgets them.
        /// </summary>
        internal void RunMigrations()
        {
            while (mMigrations.Count > 0)
            {
                List<KeyValuePair<IStorageObject, Migrator>> migrations = mMigrations;
                mMigrations = new List<KeyValuePair<IStorageObject, Migrator>>();
                MigrationService.Run(migrations);
            }
        }

        #region IStorageContext

        IStorageProvider IStorageContext.Provider
        {
            get { return mProvider; }
        }

        IStorageStream IStorageContext.CurrentStream
        {
            get { return CurrentStream; }
        }

        StorageObjectInformation IStorageContext.CurrentObject
        {
            get { return CurrentObject; }
        }

        /// <summary>
        /// The outermost document among the objects being serialized, else the document the
        /// host associates with the provider.
        /// </summary>
        IDocument IStorageContext.CurrentDocument
        {
            get
            {
                IDocument document = null;
                foreach (StorageObjectInformation information in mObjects)
                {
                    if (information.StorageObject is IDocument)
                    {
                        document = (IDocument)information.StorageObject;
                    }
                }
                if (document == null && mProvider != null && Singletons.StorageProviderHost != null)
                {
                    document = Singletons.StorageProviderHost.GetDocumentForStorageProvider(mProvider);
                }
                return document;
            }
        }

        uint IStorageContext.CurrentPosition
        {
            get { return CurrentStream.Position; }
            set { CurrentStream.Position = value; }
        }

        void IStorageContext.PushStorageObject(StorageObjectInformation storageObject)
        {
            PushObject(storageObject);
        }

        void IStorageContext.PopStorageObject()
        {
            PopObject();
        }

        uint IStorageContext.PushedStorageObjects
        {
            get { return (uint)mObjects.Count; }
        }

        StorageProviderDescriptor IStorageContext.Descriptor
        {
            get { return mDescriptor; }
        }

        public Dictionary<uint, IStorageObjectIdentified> ObjectReplacements
        {
            get { return mObjectReplacements; }
            set { mObjectReplacements = value; }
        }

        /// <summary>
        /// Records that the object being loaded needs the migrator once loading is over.
        /// </summary>
        void IStorageContext.RequiresMigration(Migrator migratorRequired)
        {
            StorageObjectInformation current = CurrentObject;
            if (current == null || migratorRequired == null)
            {
                return;
            }
            current.IsMigrationRequired = true;
            foreach (KeyValuePair<IStorageObject, Migrator> migration in mMigrations)
            {
                if (migration.Key == current.StorageObject && migration.Value == migratorRequired)
                {
                    return;
                }
            }
            mMigrations.Add(new KeyValuePair<IStorageObject, Migrator>(current.StorageObject, migratorRequired));
        }

        #endregion
    }
}
