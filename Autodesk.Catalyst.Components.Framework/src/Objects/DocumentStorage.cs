using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.Components.IO;
using Autodesk.Catalyst.Components.Storage.Binary;
using System;
using System.IO;
using System.Windows.Forms;
using BinaryReader = System.IO.BinaryReader;
using BinaryWriter = System.IO.BinaryWriter;
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Represents a storage stream which contains
    /// an image of a document.
    /// </summary>
    public class DocumentStorage
    {
        /// <summary>
        /// The <typeparamref name="Document"/>
        /// which owns this storage.
        /// </summary>
        private Document mDocument;
        /// <summary>
        /// The storage stream for the document.
        /// </summary>
        private Stream mStream;
        /// <summary>
        /// The name of the file where the document
        /// is stored.  If the name is blank, then
        /// the file is not directly associated with
        /// any file on disk.
        /// </summary>
        private string mFilename = "";
        /// <summary>
        /// The <typeparamref name="BinaryReader"/>
        /// which binds the document to the storage stream.
        /// </summary>
        private BinaryReader mReader;
        /// <summary>
        /// The native context for the document's state.
        /// </summary>
        private StorageContext mStorageContext;
        /// <summary>
        /// The storage provider for the document's state.
        /// </summary>
        private StorageProvider mStorageProvider;
        /// <summary>
        /// The <typeparamref name="ITranslator"/> which
        /// opened the document.
        /// </summary>
        private ITranslator mTranslatorForOpen;
        /// <summary>
        /// The <typeparamref name="ITranslator"/> which
        /// is responsible for saving the document.
        /// </summary>
        private ITranslator mTranslatorForSave;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DocumentStorage()
        {
        }
        /// <summary>
        /// Constructor parameterized by document.
        /// </summary>
        /// <param name="document">
        /// The document which owns this storage.
        /// </param>
        public DocumentStorage(Document document)
        {
            mDocument = document;
        }
        /// <summary>
        /// Property getter for the document which owns this storage.
        /// </summary>
        public Document Document
        {
            get
            {
                return mDocument;
            }
        }
        /// <summary>
        /// Sets the document which owns this storage.
        /// </summary>
        /// <param name="document"></param>
        public void SetDocument(Document document)
        {
            mDocument = document;
        }
        /// <summary>
        /// Property accessor for the file name.
        /// </summary>
        public string Filename
        {
            get
            {
                return mFilename;
            }
            set
            {
                mFilename = value;
            }
        }
        /// <summary>
        /// Property accessor for the stream which contains storage
        /// for the document.
        /// </summary>
        public FileStream FileStream
        {
            get
            {
                return mStream as FileStream;
            }
        }
        /// <summary>
        /// Property accessor for the binary reader which loads
        /// the storage for the document.
        /// </summary>
        public BinaryReader BinaryReader
        {
            get
            {
                return mReader;
            }
        }
        /// <summary>
        /// Property accessor for the storage context for
        /// the document.
        /// </summary>
        public IStorageContext StorageContext
        {
            get
            {
                return mStorageContext;
            }
        }
        /// <summary>
        /// Property accessor for the storage provider for
        /// the document.
        /// </summary>
        public IStorageProvider StorageProvider
        {
            get
            {
                return mStorageProvider;
            }
        }
        /// <summary>
        /// Property accessor for the translator which opened this document
        /// </summary>
        public ITranslator TranslatorForOpen
        {
            get
            {
                return mTranslatorForOpen;
            }
            set
            {
                mTranslatorForOpen = value;
            }
        }
        /// <summary>
        /// Property accessor for the translator which saves this document
        /// </summary>
        public ITranslator TranslatorForSave
        {
            get
            {
                return mTranslatorForSave;
            }
            set
            {
                mTranslatorForSave = value;
            }
        }
        /// <summary>
        /// Helper method to find translator for save from either for save or for open
        /// </summary>
        public ITranslatorSave GetTranslatorForSave(out TranslatorSaveOptions translatorSaveOptions)
        {
            // Returns null with null options when neither translator is set or the chosen
            // translator offers no saver; callers must check both.
            ITranslatorSave translatorForSave = null;
            translatorSaveOptions = null;
            // if we have translator for save then use that
            ITranslator translatorForOpen = mTranslatorForSave != null ? mTranslatorForSave : mTranslatorForOpen;
            // else if we have translator for open then use that 
            if (translatorForOpen != null)
            {
                translatorForSave = translatorForOpen.TranslatorForSave;
            }
            // If we found a saver then create default options and set Doc and FileName
            if (translatorForSave != null)
            {
                // Options are filled with this storage's document and current file name, so a
                // caller wanting another target must overwrite FileName afterwards.
                translatorSaveOptions = translatorForSave.CreateSaveOptions();
                translatorSaveOptions.Document = Document;
                translatorSaveOptions.FileName = Filename;
            }
            return translatorForSave;
        }
        /// <summary>
        /// Returns if the document can be saved
        /// </summary>
        public bool CanSave
        {
            get
            {
                TranslatorSaveOptions translatorSaveOptions;
                // Saving in place needs both a saver and a file name; a document that has never
                // been stored has an empty name and reports false.
                return (GetTranslatorForSave(out translatorSaveOptions) != null && mFilename.Length > 0);
            }
        }
        /// <summary>
        /// Initializes this storage container for a new file.
        /// </summary>
        public void InitializeNew()
        {
            // A new document gets memory-backed storage with no reader and no file stream, so
            // Detach and the FileStream property have nothing from disk to act on.
            var descriptor = new StorageProviderDescriptorMemory();
            mStorageContext = new StorageContext(descriptor);
            mStorageProvider = new StorageProvider(mStorageContext);
        }
        /// <summary>
        /// Creates a document whose storage is in the input provider.  This
        /// document is not loaded/navigated to storage until it needs to be.
        /// </summary>
        /// <param name="parent">
        /// The input provider where the new storage is created.
        /// </param>
        /// <param name="descriptor">
        /// The descriptor of the embedded storage container.
        /// </param>
        /// <returns>
        /// The document whose storage is in the input provider.
        /// </returns>
        public Document OpenEmbedded(IStorageProvider parent, StorageProviderDescriptorEmbeddedChildStorage descriptor)
        {
            // Embedded documents have no path of their own, so the descriptor's Guid text serves
            // as the file name and display name.
            mFilename = descriptor.Guid.ToString();
            IStorageProvider childProvider = parent.LoadEmbeddedStorage(descriptor);
            if (childProvider != null)
            {
                // The cast assumes the parent returns the concrete StorageProvider; any other
                // implementation would give null and fail on the next line.
                mStorageProvider = childProvider as StorageProvider;
                mStorageContext = mStorageProvider.Context;
                // When the child storage cannot be loaded, the fields stay as they were and the
                // current document, possibly null, is returned.
                mDocument = childProvider.LoadObject("Document") as Document;
                mDocument.Storage = this;
                mDocument.SetDisplayNameFromFileName(mFilename);
            }
            return mDocument;
        }
        /// <summary>
        /// Opens a single embedded child document
        /// </summary>
        public static Document OpenEmbeddedChild(IStorageProvider parent, StorageProviderDescriptorEmbeddedChildStorage descriptor)
        {
            // Unlike OpenEmbedded, this static helper binds the document to no DocumentStorage, so
            // its Storage is left as the loader set it.
            string fileLable = descriptor.Guid.ToString();
            IStorageProvider childProvider = parent.LoadEmbeddedStorage(descriptor);
            if (childProvider != null)
            {
                Document document = childProvider.LoadObject("Document") as Document;
                document.SetDisplayNameFromFileName(fileLable);
                return document;
            }
            return null;
        }
        /// <summary>
        /// Get the embedded documents from the dispatch file, without the application specific data
        /// </summary>
        public static Tuple<T[], BinaryReader> GetEmbeddedDocuments<T>(string fileName, EmbeddedStorageType type) where T : Document
        {
            //Make sure outcomes are cleared
            OutcomeManager.Instance.ClearOutcomes();
            var embeddedDocuments = new System.Collections.Generic.List<T>();
            BinaryReader binaryReader = null;
            try
            {
                StorageProviderDescriptorFile descriptor = new StorageProviderDescriptorFile(fileName);
                StorageContext storageContext = new StorageContext(descriptor);
                Stream stream = null;
                // The stream is opened read-only with shared reading, so other readers of the same
                // file are not blocked.
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                binaryReader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
                StorageProvider storageProvider = new StorageProvider(storageContext, binaryReader);
                StorageProviderDescriptorEmbeddedChildStorage[] childImportEntries = storageProvider.GetImportEntryGuids(type);
                foreach (var childImportEntry in childImportEntries)
                {
                    var childDocument = OpenEmbeddedChild(storageProvider, childImportEntry);
                    // Children whose type is not T are skipped silently rather than reported.
                    if(childDocument != null && childDocument is T)
                    {
                        embeddedDocuments.Add(childDocument as T);
                    }
                }
                // The reader is returned still open because lazily loaded child documents may read
                // from it later; the caller owns closing it.
                return new Tuple<T[], BinaryReader>(embeddedDocuments.ToArray(), binaryReader);
            }
            catch (Exception e)
            {
                // A failure is recorded as an outcome instead of thrown, and the documents
                // collected before it are still returned, with a reader that may be null or open.
                OutcomeManager.Instance.AddExceptioin(e);
            }
            return new Tuple<T[], BinaryReader>(embeddedDocuments.ToArray(), binaryReader);
        }
        /// <summary>
        /// Open a new file
        /// </summary>
        public Document OpenNew(string filename, bool bForceFullLoad, Stream fileStream, bool openReadOnly = false)
        {
            mFilename = filename;
            mReader = null;
            // A stream supplied by the caller is read but never kept in mStream, so Detach and
            // Shutdown do not close it; the caller keeps ownership.
            if (fileStream != null)
            {
                mStream = null;
                mReader = new Autodesk.Catalyst.Components.IO.BinaryReader(fileStream);
            }
            else
            {
                //Open a file from disk
                mStream = openReadOnly ? new MemoryFileStream(mFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) : new MemoryFileStream(mFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
                mReader = new Autodesk.Catalyst.Components.IO.BinaryReader(mStream);
            }
            StorageProviderDescriptorFile descriptor = new StorageProviderDescriptorFile(mFilename);
            mStorageContext = new StorageContext(descriptor);
            mStorageProvider = new StorageProvider(mStorageContext, mReader);
            // Creating the provider may report errors such as a bad header through the outcome
            // manager; if any error is present, storage is released and null is returned.
            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                Shutdown();
                return null;
            }
            IStorageContext storageContext = mStorageContext;
            IStorageProvider storageProvider = mStorageProvider;
            // Holding Shift while opening forces a full load, the same as passing bForceFullLoad.
            if ((Control.ModifierKeys & Keys.Shift) != 0 || bForceFullLoad)
            {
                storageContext.Flags = StorageContextFlags.Full;
            }
            mDocument = storageProvider.LoadObject("Document") as Document;
            mDocument.Storage = this;
            mDocument.SetDisplayNameFromFileName(filename);
            // After a full load nothing more is read from the file, so the file handle is released
            // at once; a partial load keeps it open for reads on demand.
            if (((ulong)storageContext.Flags & (ulong)StorageContextFlags.Full) != 0)
            {
                Detach();
            }
            return mDocument;
        }
        /// <summary>
        /// Open a file from disk, if the provided filename is not already existing on disk, the <c> Load </c> methods will fail
        /// </summary>
        public Document OpenNew(string filename, bool bForceFullLoad)
        {
            return OpenNew(filename, bForceFullLoad, null);
        }
        /// <summary>
        /// Backup the file
        /// </summary>
        private void BackupOldVersion()
        {
            // A document never tied to storage has no header and therefore no backup to keep.
            if (mStorageProvider == null)
            {
                return;
            }
            // The header, refreshed by the write just made, is one past the file on disk: minus
            // one names that file's slot. A BackupVersion of 0 wraps around to 65535 through the
            // ushort cast.
            ushort oldVersionBackup = (ushort)(mStorageProvider.HeaderInformation.BackupVersion - 1);
            FileHandleUtil.SaveOldVersion(mDocument.Application, mFilename, oldVersionBackup);
        }
        /// <summary>
        /// Save to Native
        /// </summary>
        public void SaveNative()
        {
            // The document is first written to a temporary file so the original file stays
            // readable for lazy loads during the save, and is only replaced once the new image is
            // complete.
            Components.Core.Utility.TemporaryFile temporaryFile = Components.Core.Utility.TemporaryFile.AcquireByExtension(".nov");
            // The file descriptor passed is the real file name, so the saved image refers to the
            // original file rather than the temporary one.
            SaveNative((string)temporaryFile, mFilename, null);
            // The reader keeps the original file open; it must be closed before the backup copy
            // and the overwrite below.
            if (mStorageProvider != null && mReader != null)
                mReader.Close();
            BackupOldVersion();
            // Overwriting the file leaves the provider reading from a closed reader, so further
            // lazy loads need the document to be reopened.
            File.Copy((string)temporaryFile, mFilename, true);
        }
        /// <summary>
        /// Save to native
        /// </summary>
        public void SaveNative(string filename)
        {
            SaveNative(filename, filename, null);
        }
        /// <summary>
        /// Saves the container stream.
        /// </summary>
        public void Save(IStorageProvider storageProvider)
        {
            storageProvider.SaveObject("Document", Document);
        }
        /// <summary>
        /// Saves the stream to disk
        /// </summary>
        public void SaveNative(string filename, string filedescriptor, Stream fileStream)
        {
            if (Components.Core.Utility.ApplicationInformation.IsPerfMonActive)
            {
                Metrics.TimeSpentSaving.Instance.Start();
            }
            bool shouldBeHidden = false;
            var fileInformation = new FileInfo(filename);
            if (fileInformation.Exists)
            {
                // A read-only target is reported as an outcome and nothing is written; the timing
                // started above is not stopped on this path.
                if (fileInformation.IsReadOnly)
                {
                    OutcomeManager.Instance.AddOutcome(new FileReadOnlyOutcome());
                    return;
                }
                // The Hidden attribute is taken off before writing and put back after the save.
                if ((fileInformation.Attributes & System.IO.FileAttributes.Hidden) != 0)
                {
                    shouldBeHidden = true;
                    fileInformation.Attributes &= ~System.IO.FileAttributes.Hidden;
                }
            }
            // Saving onto the file this storage was read from goes through the temporary-file
            // route, because writing over it directly would destroy data the provider may still
            // need to read.
            if (mStorageProvider != null && filename.Equals(mFilename, StringComparison.CurrentCultureIgnoreCase))
            {
                SaveNative();
            }
            else
            {
                Stream fileWriter = null;
                if(fileStream != null)
                {
                    fileWriter = fileStream;   
                }
                else
                {
                    fileWriter = new MemoryFileStream(filename, FileMode.Create, FileAccess.ReadWrite);
                }
                BinaryWriter binaryWriter = null;
                // Holding Alt writes with the framework's standard BinaryWriter rather than the
                // component writer.
                if ((Control.ModifierKeys & Keys.Alt) != 0)
                {
                    binaryWriter = new BinaryWriter(fileWriter);
                }
                else
                {
                    binaryWriter = new Autodesk.Catalyst.Components.IO.BinaryWriter(fileWriter);
                }
                StorageProviderDescriptorFile journalStorageProviderDescriptor = new StorageProviderDescriptorFile(filedescriptor);
                // The descriptor is changed on the live context, so this storage refers to the new
                // file name from here on even though mFilename is not updated.
                mStorageContext.StorageProviderDescriptor = journalStorageProviderDescriptor;
                StorageContext journalContext = new StorageContext(mStorageContext);
                // The journal provider is built from the existing provider so that objects not yet
                // loaded can still be copied from the source file.
                StorageProvider journalStorageProvider = new StorageProvider(mStorageProvider, journalContext, binaryWriter);
                IStorageProvider storageProvider = journalStorageProvider;
                Save(storageProvider);
                journalStorageProvider.Close();
                if (mStorageProvider != null)
                {
                    mStorageProvider.HeaderInformation.BackupVersion = journalStorageProvider.HeaderInformation.BackupVersion;
                }
                var writerAsMemoryFileStream = fileWriter as MemoryFileStream;
                // Only a MemoryFileStream holds a cache to save; a caller stream of any other type
                // has already been written to directly.
                if (writerAsMemoryFileStream != null)
                    writerAsMemoryFileStream.SaveCacheToDisk();
                binaryWriter.Close();
                // Only a stream created here is closed; one passed in by the caller is left for
                // the caller to dispose.
                if (fileStream == null)
                {
                    fileWriter.Close();
                    fileWriter.Dispose();
                }
            }
            if (shouldBeHidden)
            {
                fileInformation.Attributes |= System.IO.FileAttributes.Hidden;
            }
            if (Components.Core.Utility.ApplicationInformation.IsPerfMonActive)
            {
                Metrics.TimeSpentSaving.Instance.Stop();
            }
        }
        /// <summary>
        /// Closes the file stream and binary reader, does not deallocate the document.
        /// </summary>
        public void Detach()
        {
            // This assumes a provider exists; calling it after Shutdown or before any open would
            // fail here.
            mStorageProvider.Close();
            if (mReader != null)
            {
                mReader.Close();
            }
            if (mStream != null)
            {
                mStream.Close();
                mStream.Dispose();
            }
            mReader = null;
            mStream = null;
        }
        /// <summary>
        /// Shutdown the <c> Storage Binary Provider </c> gracefully
        /// </summary>
        public void Shutdown()
        {
            // Detach runs first so the reader and stream are closed before the provider is
            // disposed.
            Detach();
            if (mStorageProvider != null)
            {
                mStorageProvider.Dispose();
                mStorageProvider = null;
            }
            mStorageProvider = null;
            mStorageContext = null;
        }
        /// <summary>
        /// Find a handle for this storage
        /// </summary>
        public bool FindHandle(object source, out StorageObjectHandle<IStorageObject> handle)
        {
            bool foundHandle = false;
            handle = null;
            if (mStorageProvider != null)
            {
                foundHandle = mStorageProvider.FindHandle(source, out handle);
            }
            return foundHandle;
        }
    }
}
