using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using System.IO;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    /// <summary>
    /// Singleton used to clone a list of IStorageObjects.
    /// </summary>
    public class CloneManager
    {
        static CloneManager mCloneManager; //!< The singleton instance
        List<IStorageObject> mObjectsToClone = new List<IStorageObject>(); //!< The storage objects to clone
        MemoryStream mCloneStream = null; //!< The clone stream.
        int mNObjectsSaved; //!< The number of objects being serialized.
        IStorageProvider mReadStorageProvider; //!< The storage provider used to read data from the clone stream

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static CloneManager Instance
        {
            get
            {
                if (mCloneManager == null)
                {
                    mCloneManager = new CloneManager();
                }
                return mCloneManager;
            }
        }

        /// <summary>
        /// Storage objects to clone.
        /// </summary>
        public List<IStorageObject> ObjectToClone
        {
            get
            {
                return mObjectsToClone;
            }
            set
            {
                mObjectsToClone = value;
            }
        }

        /// <summary>
        /// Private constructor, so callers must go through Instance.
        /// </summary>
        CloneManager()
        {
        }

        /// <summary>
        /// Reset state on the clone manager.
        /// </summary>
        public void Reset()
        {
            // Releases the serialized data and the read provider and clears the object list, so
            // nothing carries over to the next cloning operation.
            if (mCloneStream != null)
            {
                mCloneStream.Dispose();
                mCloneStream = null;
            }
            mObjectsToClone.Clear();
            mNObjectsSaved = 0;

            if (mReadStorageProvider != null)
            {
                (mReadStorageProvider as Storage.Cloning.CloneStorageProvider).Close();
                mReadStorageProvider = null;
            }
        }

        /// <summary>
        /// Clone the storage objects being managed.
        /// </summary>
        /// <param name="finalClone">If true, the clone manager will assume that it is the last one used.
        /// Since the clone manager will reset when the last one is used, this should be used for the last one
        /// in the active transaction.</param>
        /// <returns>The cloned objects</returns>
        public List<IStorageObject> CloneObjects(bool finalClone)
        {
            // The objects are serialized once and the stream is kept. Each later call reads the
            // same data again and gives a fresh set of copies, until a final clone releases the
            // stream.
            if (mCloneStream == null)
            {
                WriteObjectsToStream();
                // Returns null, not an empty list, when no object was cloneable.
                if (mCloneStream == null)
                {
                    return null;
                }
            }

            List<IStorageObject> lNewObjects = ReadObjectsFromStream(mCloneStream, finalClone);

            return lNewObjects;
        }

        /// <summary>
        /// Serialize the clone objects to a memory stream.
        /// </summary>
        void WriteObjectsToStream()
        {
            mNObjectsSaved = 0;

            // Every object is prepared before any is written.
            ClonePreparationContext lPrepContext = new ClonePreparationContext();
            foreach (IStorageObject lObject in mObjectsToClone)
            {
                lPrepContext.PrepareForCloning(lObject);
            }
            mCloneStream = new MemoryStream();
            BinaryWriter lWriter = new BinaryWriter(mCloneStream);
            StorageProviderDescriptorMemory lDescriptor = new StorageProviderDescriptorMemory();
            Storage.Binary.StorageContext lContext = new Storage.Binary.StorageContext(lDescriptor);
            lContext.Flags |= Interfaces.Storage.StorageContextFlags.Clone;
            // The list must be non-empty, or indexing throws. The first object's provider is used
            // as the source for every object.
            IStorageObject lStorageObject = mObjectsToClone[0];
            Storage.Binary.StorageProvider lOldProvider = lStorageObject.StorageProvider as Storage.Binary.StorageProvider;

            Storage.Cloning.CloneStorageProvider lNewStorageProvider = new Storage.Cloning.CloneStorageProvider(lOldProvider, lContext, lWriter, lPrepContext);
            IStorageProvider lStorageProvider = lNewStorageProvider;

            foreach (IStorageObject lStorableObject in mObjectsToClone)
            {
                IStorageObjectCloneable lCloneable = lStorableObject as IStorageObjectCloneable;
                if (lCloneable != null)
                {
                    // Labels are numbered only across cloneable objects, so they run Ser0 to
                    // SerN-1 without gaps. ReadObjectsFromStream depends on that.
                    lStorageProvider.SaveObject("Ser" + mNObjectsSaved, lStorableObject);
                    ++mNObjectsSaved;
                }
            }

            lNewStorageProvider.Close();
            // With nothing saved the stream is dropped, and CloneObjects returns null.
            if (mNObjectsSaved == 0)
            {
                mCloneStream = null;
            }
        }

        /// <summary>
        /// De-serialize the clone objects from a memory stream.
        /// </summary>
        /// <param name="stream">The memory stream containg the serialized objects.</param>
        /// <param name="closeStorage">If true, the stream and other resources will be closed with the last object
        /// retreived.</param>
        /// <returns></returns>
        List<IStorageObject> ReadObjectsFromStream(MemoryStream stream, bool closeStorage)
        {
            List<IStorageObject> lNewObjects = new List<IStorageObject>(mNObjectsSaved);
            // Rewinding lets each repeated call start again at the first object.
            stream.Position = 0;

            // The read provider is created once and reused across calls until closeStorage
            // releases it.
            if (mReadStorageProvider == null)
            {
                BinaryReader lReader = new BinaryReader(stream);

                StorageProviderDescriptorMemory lDescriptor = new StorageProviderDescriptorMemory();
                Storage.Binary.StorageContext lContext = new Storage.Binary.StorageContext(lDescriptor);
                lContext.Flags |= Interfaces.Storage.StorageContextFlags.Clone;

                mReadStorageProvider = new Storage.Cloning.CloneStorageProvider(lContext, lReader);
            }

            for (int i = 0; i < mNObjectsSaved; ++i)
            {
                string lLabel = "Ser" + i;
                IStorageObject lNewObject = mReadStorageProvider.LoadObject(lLabel) as IStorageObject;

                // Entries that don't load as IStorageObject are left out, so the result can be
                // shorter than mNObjectsSaved.
                if (lNewObject != null)
                {
                    lNewObjects.Add(lNewObject);
                }
            }

            // mObjectsToClone is kept, so the next CloneObjects serializes the same list again.
            if (closeStorage)
            {
                (mReadStorageProvider as Storage.Cloning.CloneStorageProvider).Close();
                mReadStorageProvider = null;
                mCloneStream.Dispose();
                mCloneStream = null;
                mNObjectsSaved = 0;
            }

            return lNewObjects;
        }

    }
}
