using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.Components.Storage.Binary;
using Autodesk.Catalyst.UI.CommonResources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Collection of document objects in the current design session.
    /// 
    /// This interface is obtained off the Application object.
    /// </summary>
    public class Documents : IEnumerable<Document>
    {
        /// <summary>
        /// The list of documents.
        /// </summary>
        private List<Document> mDocuments = null;
        /// <summary>
        /// The application.
        /// </summary>
        private Application mApplication = null;
        /// <summary>
        /// Used to give a new Document a unique name: given/get/increment from this Documents object.
        /// </summary>
        private long lNewDocuments = 0;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Documents(Application application)
        {
            mApplication = application;
            mDocuments = new List<Document>();
        }

        public Application Application
        {
            get { return mApplication; }
        }

        /// <summary>
        /// Each Document object is named with a unique name.  This method will "return" the next unique 
        /// name, and increment the counter.
        /// 
        /// This "Index" is used for things like a new Document() within every application.  It names the 
        /// document something unique, like Default01, Default02, etc
        /// 
        /// Note: This counter is incremented per <c> Documents </c> Object, in which, a <c> Document </c> 
        /// is associated with a <c> Document </c> Object, and a <c> Dispatch Session </c> has its 
        /// own <c> Document Object </c>.
        /// </summary>
        internal long GetNextNewDocumentIndex()
        {
            // Pre-increment makes the first index 1, and the count is per collection and never
            // reused after a document is removed.
            return ++lNewDocuments;
        }
        public int Count
        {
            get
            {
                return mDocuments.Count;
            }
        }
        /// <summary>
        /// Adds the document of the given type, by getting it from the RegisteredTypeManager.
        /// Load the active sheet and showing it of the specified.
        /// </summary>
        /// <param name="documentType">The type of document to create.</param>
        /// <returns>A document of a registered type.</returns>
        public Document Add(Guid documentType)
        {
            return Add(documentType, true);
        }
        /// <summary>
        /// Adds the document of the given type with optional visible flag to show or hide sheets
        /// </summary>
        public Document Add(Guid documentType, bool bVisible)
        {
            //----- open the document
            IClientMDIParent clientMDIParent = Application.MDIParent;
            // Layout is suspended so that creating and adding the window does not cause repeated
            // MDI relayouts.
            if (clientMDIParent != null)
            {
                clientMDIParent.SuspendLayout();
            }
            // The Before event carries no document because none exists yet.
            Application.EventManager.DocumentEvents.FireDocumentOpened(new DocumentOpenEventContext(Application, Application, null, "", bVisible, EventContextTiming.Before));
            RegisteredTypeManager registeredTypeManager = Singletons.RegisteredTypeManager;
            RegisteredType registeredType = registeredTypeManager.Query(documentType);
            NewDocumentActivationContext activationContext = new NewDocumentActivationContext(Application);
            Document document = registeredType.Factory.Create(registeredType, activationContext) as Document;
            //Initialize the new document
            document.InitializeNew(bVisible);
            //----- put document into collection
            mDocuments.Add(document);
            Application.Windows.Add(document, bVisible);
            FireSetupPermanentCommands(document, bVisible);
            // Drawing stays suspended until the document is in the collection, has its window and,
            // when visible, is active, so it is not drawn half set up.
            document.DrawSuspend();
            //Fire an event on DocumentOpened with after status
            Application.EventManager.DocumentEvents.FireDocumentOpened(new DocumentOpenEventContext(Application, Application, document, "", bVisible, EventContextTiming.After));
            Document oldDoc = null;
            if (bVisible)
            {
                oldDoc = Application.ActiveDocument;
                if (oldDoc != null)
                {
                    // The previously active document's interactors are suspended so that they stop
                    // taking input once the new document takes focus.
                    oldDoc.Interactors.Suspend();
                }
                Application.SetActiveDocument(document);
            }
            document.DrawResume(false);
            if (clientMDIParent != null)
            {
                clientMDIParent.ResumeLayout();
            }
            document.Draw();
            if (document.ActiveSheet != null)
            {
                document.ActiveSheet.Fit();
            }
            Application.ApplicationEvents.FireEnvironmentChange(new ApplicationEventContext(Application, this, EventContextTiming.After));
            Application.EventManager.DocumentEvents.FireDocumentNewReady(new DocumentNewEventContext(Application, Application, document, bVisible, EventContextTiming.After));
            return document;
        }
        /// <summary>
        /// A shown document, once it has its window, gets the commands that stay with it for as
        /// long as it is open.
        /// </summary>
        private void FireSetupPermanentCommands(Document document, bool bVisible)
        {
            if (bVisible)
            {
                Application.EventManager.DocumentEvents.FireDocumentSetupPermanentCommands(new DocumentEventContext(Application, this, document, EventContextTiming.After));
            }
        }

        /// <summary>
        /// Adds a document from possible Storage
        /// </summary>
        /// <param name="document">Should be an already existing document, if the document does not exist it will be treated as a new document to be added.
        /// This operation is equavalent to OpenFile </param>
        public void Add(Document document, bool bVisible)
        {
            // Adding a document already in the collection does nothing and fires no events.
            if (mDocuments.Contains(document))
            {
                return;
            }
            Application.EventManager.DocumentEvents.FireDocumentOpened(new DocumentOpenEventContext(Application, Application, null, "", bVisible, EventContextTiming.Before));
            mDocuments.Add(document);
            document.DrawSuspend();
            Application.Windows.Add(document, bVisible);
            FireSetupPermanentCommands(document, bVisible);
            Application.EventManager.DocumentEvents.FireDocumentOpened(new DocumentOpenEventContext(Application, Application, document, "", bVisible, EventContextTiming.After));
            if (bVisible)
            {
                Application.SetActiveDocument(document);
            }
            document.DrawResume(false);
            Application.ApplicationEvents.FireEnvironmentChange(new ApplicationEventContext(Application, this, EventContextTiming.After));
            Application.EventManager.DocumentEvents.FireDocumentNewReady(new DocumentNewEventContext(Application, Application, document, bVisible, EventContextTiming.After));

        }
        /// <summary>
        /// Closes an instance of a drawing/model.
        /// </summary>
        /// <param name="document">An object reference to the open instance of the database.</param>
        internal void Close(Document document)
        {
            Set<Document> dependants = document.OpenDependants;
            // A document still used by other open documents is only hidden, because closing it
            // would break them.
            if (dependants.Count == 0)    // no one using this Document, so close document
            {
                Set<Document> dependencies = document.OpenDependencies;
                document.CloseProcessor();
                foreach (Document dependency in dependencies)    // recursively close all Documents used in this Document
                {
                    // Only hidden dependencies are closed; those the user has open stay open, and
                    // each Close applies the same dependant check in turn.
                    if (!dependency.Visible)
                    {
                        dependency.Close();
                    }
                }
            }
            else    // someone else is using this Document, so just set its visibility to false - i.e. hide it from the user
            {
                document.Visible = false;
            }

        }
        /// <summary>
        /// Removes an instance of a drawing/model.
        /// </summary>
        /// <param name="document">An object reference to the open instance of the database.</param>
        internal void Remove(Document document)
        {
            mDocuments.Remove(document); //remove the document from the collection
        }
        /// <summary>
        /// Open a file from the embedded child storage
        /// </summary>
        internal Document OpenEmbedded(IStorageProvider provider, StorageProviderDescriptorEmbeddedChildStorage descriptor)
        {
            foreach (Document document in this)
            {
                // The descriptor is compared by reference, so an equal but separate descriptor
                // object causes a second copy to be opened.
                if ((object)document.Storage.StorageProvider.Context.Descriptor == (object)descriptor)
                {
                    return document;
                }
            }
            DocumentStorage storage = new DocumentStorage();
            Document document_ = storage.OpenEmbedded(provider, descriptor);
            Application.EventManager.DocumentEvents.FireDocumentCreated(new DocumentCreatedEventContext(Application, Application, document_, "", true, EventContextTiming.Before));
            // Embedded documents are added hidden.
            Add(document_, false);
            Application.EventManager.DocumentEvents.FireDocumentCreated(new DocumentCreatedEventContext(Application, Application, document_, "", true, EventContextTiming.After));
            return document_;
        }
        public Document OpenNative(string sFileName, bool bVisible)
        {
            return OpenNative(sFileName, bVisible, false);
        }
        public Document OpenNative(string sFilename, bool bVisible, bool openForReadOnly)
        {
            return OpenNative(sFilename, bVisible, false, openForReadOnly);
        }
        public Document OpenNative(string sFilename, bool bVisible, bool bForceFullLoad, bool openForReadOnly)
        {
            return OpenNative(sFilename, bVisible, bForceFullLoad, true, openForReadOnly);
        }
        public Document OpenNative(string sFilename, bool bVisible, bool bForceFullLoad, bool bWindowed, bool openForReadOnly)
        {
            return OpenNative(sFilename, bVisible, bForceFullLoad, bWindowed, null, openForReadOnly);
        }

        public static bool IsOpeningNative { get; private set; }
        /// <summary>
        /// Open native Dispatch file from disk
        /// </summary>
        public Document OpenNative(string sFilename, bool bVisible, bool bForceFullLoad, bool bWindowed, Stream stream, bool bOpenReadOnly)
        {
            // A file that is already open is reused, matched by case-insensitive name, and is not
            // opened a second time.
            Document openedFile = GetOpenedFileDocument(sFilename, bVisible);
            if (openedFile != null)
            {
                return openedFile;
            }
            int version = 0;
            int restoreVersionResult = -1;
            if (stream == null)
            {
                // Only a file opened from disk can be a backup version; with a caller stream the
                // version dialog is skipped.
                restoreVersionResult = OpenOldVersion(ref sFilename, ref bOpenReadOnly, ref openedFile, ref version, bVisible);
                if (openedFile != null)
                {
                    return openedFile;
                }
                else if (restoreVersionResult == 0)
                {
                    return null;
                }
            }
            // This flag is static and is not reset if OpenNew throws.
            IsOpeningNative = true;
            DocumentStorage documentStorage = new DocumentStorage();
            Document document;
            if (bOpenReadOnly)
                document = documentStorage.OpenNew(sFilename, bForceFullLoad, stream, bOpenReadOnly);
            else
                document = documentStorage.OpenNew(sFilename, bForceFullLoad, stream);
            //Recover any old versions
            if (version > 0)
            {
                var storageProvider = documentStorage.StorageProvider as StorageProvider;
                if (storageProvider != null)
                {
                    // After a restore, the header takes the restored version so that the next save
                    // backs up into the right slot.
                    storageProvider.HeaderInformation.BackupVersion = (ushort)version;
                }
            }
            IsOpeningNative = false;
            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                // On failure the document is not added and its storage stays open; only the
                // stream's suppress mode is set.
                var failedMemoryFileStream = documentStorage.FileStream as Autodesk.Catalyst.Components.IO.MemoryFileStream;
                if (failedMemoryFileStream != null)
                {
                    failedMemoryFileStream.SuppressMode = true;
                }
                return null;
            }
            document.DrawSuspend();
            Application.EventManager.DocumentEvents.FireDocumentCreated(new DocumentCreatedEventContext(Application, Application, document, "", true, EventContextTiming.Before));
            IDocument documentInterface = document;
            Autodesk.Catalyst.Components.Interfaces.Traits.TraitSystem currentTraitSystem = documentInterface.ActiveTraitSystem;
            if (currentTraitSystem != null)
            {
                // Transitory membership is in effect while the document is added and activated,
                // and popped afterwards.
                currentTraitSystem.PushMode(Autodesk.Catalyst.Components.Interfaces.Traits.TraitSystemModes.TransitoryMembership);
            }
            Add(document, bVisible);
            if (bVisible)
            {
                Application.SetActiveDocument(document);
            }
            if (currentTraitSystem != null)
            {
                currentTraitSystem.PopMode();
            }
            Application.EventManager.DocumentEvents.FireDocumentCreated(new DocumentCreatedEventContext(Application, Application, document, "", true, EventContextTiming.After));
            document.DrawResume(false);
            document.Draw();
            var memoryFileStream = documentStorage.FileStream as Autodesk.Catalyst.Components.IO.MemoryFileStream;
            if (memoryFileStream != null)
            {
                memoryFileStream.SuppressMode = true;
            }
            return document;
        }
        /// <summary>
        /// Implements the enumerable interface for the collection.
        /// </summary>
        IEnumerator<Document> IEnumerable<Document>.GetEnumerator()
        {
            return mDocuments.GetEnumerator();
        }
        /// <summary>
        /// Implements the enumerable interface for the collection.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mDocuments.GetEnumerator();
        }

        private Document GetOpenedFileDocument(string fileName, bool bVisible)
        {
            foreach (Document document in this)
            {
                // File names are compared case-insensitively through ToLower, in keeping with
                // Windows paths.
                if (document.Storage.Filename.ToLower() == fileName.ToLower())
                {
                    if (bVisible && !document.Visible)
                    {
                        document.Visible = true;
                    }
                    return document;
                }
            }
            return null;
        }

        private int ShowOpenVersionDialog(string filename, bool bVisible, out string currentFilePath)
        {
            currentFilePath = null;
            int fileVersion = -1;
            bool isOldVersion = FileHandleUtil.IsOldVersionOf(filename, out currentFilePath, out fileVersion);
            if (!isOldVersion)
            {
                // -1 means the file is not a backup, so the caller opens it normally.
                return -1;
            }
            int dialogResult = -1;


            // A version of 0 cannot be restored, so only opening it stays possible.
            bool enableRestoreOldVersion = fileVersion > 0;
            bool fileExists = System.IO.File.Exists(currentFilePath);
            if (fileExists)
            {
                Document openedFile = GetOpenedFileDocument(currentFilePath, bVisible);
                if (openedFile != null)
                {
                    //If the file is already open, its most likely the same as the file its backing up
                    enableRestoreOldVersion = false;
                }
            }
            FileInfo fileInfo = new FileInfo(filename);
            OpenVersionDialog dialog = new OpenVersionDialog(fileInfo.Name, currentFilePath, fileExists, enableRestoreOldVersion);
            // Any dialog result other than OK or Cancel leaves -1, which is handled as if no
            // dialog had been shown.
            DialogResult res = dialog.ShowDialog(Application.MDIParent.Window);
            if (res == DialogResult.OK)
            {
                dialogResult = (int)dialog.OpenOption;
            }
            else if (res == DialogResult.Cancel)
            {
                dialogResult = 0;
            }
            return dialogResult;
        }

        private int OpenOldVersion(ref string fileName, ref bool openReadOnly, ref Document openedFile, ref int version, bool bVisible)
        {
            int dialogResult = -1;
            string currentFilePath = null;
            dialogResult = ShowOpenVersionDialog(fileName, bVisible, out currentFilePath);
            version = 0;
            if (dialogResult != -1)
            {
                if (dialogResult == (int)OpenVersionDialog.OpenOptions.OpenOldVersion)
                {
                    // An old version opened without restoring is read-only, so the backup is not
                    // changed by mistake.
                    openReadOnly = true;
                }
                else if (dialogResult == (int)OpenVersionDialog.OpenOptions.RestoreOldVersion)
                {
                    //We don't want to load a version over the top of an already open file!!
                    if (openedFile == null && FileHandleUtil.RestoreOldVersion(fileName, out currentFilePath, out version))
                    {
                        fileName = currentFilePath;
                        openReadOnly = false;
                    }
                }
                else if (dialogResult == (int)OpenVersionDialog.OpenOptions.OpenOriginalFile)
                {
                    fileName = currentFilePath;
                    // The original may already be open; if so, the caller returns that document.
                    openedFile = GetOpenedFileDocument(fileName, bVisible);
                }
            }
            return dialogResult;
        }
    }
}
