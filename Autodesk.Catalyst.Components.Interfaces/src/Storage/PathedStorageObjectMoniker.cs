using System;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// This class represents an entry in a PathedStorageMoniker.  A PathedStorageObject moniker is a list of entries.
    /// Each entry is formed of two paired data: the first is an ImportReference and the second is a StorageObjectIdentificationRecord
    /// to uniquely identify the documents held in the Object Reference section of the moniker.  You can zip
    /// these moniker entries together to create PathedStorageObject instances; which are the binding of storage objects to specific
    /// IStorageProviders
    /// </summary>
    public class PathedStorageObjectMonikerEntry
    {
        private StorageObjectIdentificationRecord mObjectIdentifier;
        private UInt32 mImportIdentifier;

        /// <summary>
        /// Construct a null PathedStorageObjectMonikerEntry
        /// </summary>
        public PathedStorageObjectMonikerEntry()
        {
        }

        public PathedStorageObjectMonikerEntry(PathedStorageObjectMonikerEntry other)
        {
            mObjectIdentifier = other.ObjectIdentifier;
            mImportIdentifier = other.ImportIdentifier;
        }

        /// <summary>
        /// Gets/Sets the unique identifier within the IStorageProvider of the 
        /// bound stroage object instance of this moniker entry.
        /// </summary>
        public StorageObjectIdentificationRecord ObjectIdentifier
        {
            get
            {
                return mObjectIdentifier;
            }
            set
            {
                mObjectIdentifier = value;
            }
        }

        /// <summary>
        /// Gets / Sets the Import Identifier number of the IStorageProvider to 
        /// bind a storage for the hosted storage object.
        /// If the value is 0, then the file containing this Moniker is the bound
        /// IStorageProvider
        /// </summary>
        public UInt32 ImportIdentifier
        {
            get
            {
                return mImportIdentifier;
            }
            set
            {
                mImportIdentifier = value;
            }
        }

        public override int GetHashCode()
        {
            UInt32 importCode = this.ImportIdentifier;
            // Uses the same two fields as Equals; the version identifier is left out of both.
            int hash = importCode.GetHashCode();
            UInt32 objectCode = this.ObjectIdentifier.UniqueIdentifier;
            return HashUtil.MixCodes(hash, objectCode.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            PathedStorageObjectMonikerEntry other = obj as PathedStorageObjectMonikerEntry;
            if (other == null)
                return false;

            return (this.ImportIdentifier == other.ImportIdentifier && this.ObjectIdentifier.UniqueIdentifier == other.ObjectIdentifier.UniqueIdentifier);
        }

        public override string ToString()
        {
            return string.Format("{0},{1},{2}", mImportIdentifier, mObjectIdentifier.UniqueIdentifier, mObjectIdentifier.VersionIdentifier);
        }
    }

    /// <summary>
    /// Use this class to uniquely identify an IStorageObjectIdentifable instance, with its
    /// owning IStorageProvider.  The owning storage provider is a chain of imports 
    /// used to find a target documet and then the target storage object within
    /// that document's providers Identification Records.
    /// </summary>
    public class PathedStorageObjectMoniker : TypedPathedObject<PathedStorageObjectMonikerEntry, PathedStorageObjectMonikerEntry>
    {
        /// <summary>
        /// Construct an instance of a null PathedStorageObjectMoniker
        /// </summary>
        public PathedStorageObjectMoniker()
        {
        }

        /// <summary>
        /// Bind the pair of StorageProviders and StorageObjectIdentificationRecords into 
        /// a typed Pathed storage object.
        /// </summary>
        /// <typeparam name="T">The type expected at the end of the path.</typeparam>
        /// <param name="storageProvider">
        /// The IStorageProvider that should own the starting storage object.
        /// </param>
        /// <returns>
        /// A pair of IStorageObjects that reference T from storageProvider, or null.
        /// </returns>
        public TypedPathedStorageObject<T> Bind<T>(IStorageProvider storageProvider) where T : class, IStorageObjectIdentified
        {
            TypedPathedStorageObject<T> ret = new TypedPathedStorageObject<T>();
            // Starts at import 0, which is the file given by storageProvider itself.
            UInt32 currentImportID = 0;
            IStorageProvider currentStorageProvider = storageProvider;

            foreach (PathedStorageObjectMonikerEntry entry in this.ToArray())
            {
                IStorageProvider nextStorageProvider = null;
                // Consecutive entries with the same import id stay in the same provider; a change
                // in id resolves an import through the current provider.
                if (currentImportID == entry.ImportIdentifier)
                {
                    nextStorageProvider = currentStorageProvider;
                }
                else
                {
                    // currentStorageProvider and currentImportID are never updated, so every
                    // import id is resolved from the starting provider.
                    nextStorageProvider = currentStorageProvider.Imports.Resolve(entry.ImportIdentifier);
                }

                if (nextStorageProvider != null)
                {
                    IStorageObjectIdentified nextStorage = null;
                    // It may be possible that an entry in the bound side is not present in the target.  This can be caused by partial
                    // loading or external (or offline) editing.
                    nextStorage = nextStorageProvider.Identifiers.GetObjectFromUniqueIdentifier(entry.ObjectIdentifier.UniqueIdentifier);

                    if (nextStorage == null)
                    {
                        // One unresolved entry makes the whole binding fail and returns null, not
                        // a partial path.
                        ret = null;
                        break;
                    }

                    ret.Push(nextStorage);
                }
                else
                {
                    ret = null;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Return a new moniker that will start with the next import within the same file context
        /// </summary>
        /// <returns>a new moniker if possible</returns>
        public PathedStorageObjectMoniker RemoveFirstImport()
        {
            PathedStorageObjectMoniker ret = new PathedStorageObjectMoniker();

            PathedStorageObjectMonikerEntry firstEntry = this.First;
            if (firstEntry != null)
            {
                bool recordEntries = false;
                UInt32 lastImportReference = firstEntry.ImportIdentifier;

                foreach (PathedStorageObjectMonikerEntry entry in this.ToArray())
                {
                    // Skips the leading run of entries that share the first import id; everything
                    // after it is kept, even entries that come back to that id.
                    if (recordEntries == false && entry.ImportIdentifier != lastImportReference)
                    {
                        recordEntries = true;
                    }

                    if (recordEntries)
                    {
                        PathedStorageObjectMonikerEntry newEntry = new PathedStorageObjectMonikerEntry(entry);
                        ret.Push(newEntry);
                    }
                }
            }

            if (ret.Length == 0)
            {
                // Returns null instead of an empty moniker when every entry belonged to the first
                // import.
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Rebinds the leading entries that share the first import to the file containing this moniker.
        /// </summary>
        public void ReparentFirstImport()
        {
            PathedStorageObjectMonikerEntry firstEntry = this.First;
            if (firstEntry != null)
            {
                UInt32 lastImportReference = firstEntry.ImportIdentifier;

                foreach (PathedStorageObjectMonikerEntry entry in this.ToArray())
                {
                    if(entry.ImportIdentifier != lastImportReference )
                    {
                        break;
                    }

                    // Changes the entries in place; only the leading run is rebound to 0, the id
                    // for the file that holds this moniker.
                    entry.ImportIdentifier = 0;
                }
            }
        }
    }
}
