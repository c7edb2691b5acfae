/*
 * Lets the application open and save its native *.nov files through the translator interfaces.
 * OnActivate keeps the framework Application, which Open later asks for the document. Open and
 * Save hand the work to the document collection and to the document's storage, and report success
 * or failure in their result objects. Only open and save are offered: the import, export and
 * update accessors return null, and the option methods keep no options.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.Components.Application.Translators
{
    /// <summary>
    /// The program's own file format (*.nov): a document is opened from its file and saved to it as
    /// the document's storage writes it.
    /// </summary>
    public class NativeTranslator : ITranslator, ITranslatorOpen, ITranslatorSave
    {
        /// <summary>
        /// Set only by OnActivate. Open needs it, so activation with the framework's Application
        /// type must come first; any other IApplication leaves this null.
        /// </summary>
        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;

        public void OnActivate(IApplication application)
        {
            mApplication = application as Autodesk.Catalyst.Components.Framework.Objects.Application;
        }

        public void OnDeactivate()
        {
        }

        public TranslatorCapabilities Capabilities
        {
            // The two flags are combined so that one value reports both open and save support.
            get { return TranslatorCapabilities.FileOpenOther | TranslatorCapabilities.FileSaveOther; }
        }

        public string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Translators.C4X.UniqueIdentifier; }
        }

        public string FileFilterDescription
        {
            get { return Autodesk.Catalyst.Components.Core.Utility.ApplicationInformation.Instance.Name + " (*.nov)"; }
        }

        public string FileFilterExtensions
        {
            get { return "*.nov"; }
        }

        public ITranslatorOpen TranslatorForOpen
        {
            get { return this; }
        }

        public ITranslatorSave TranslatorForSave
        {
            get { return this; }
        }

        public ITranslatorImport TranslatorForImport
        {
            get { return null; }
        }

        public ITranslatorExport TranslatorForExport
        {
            get { return null; }
        }

        public ITranslatorUpdate TranslatorForUpdate
        {
            get { return null; }
        }

        public TranslatorOpenOptions CreateOpenOptions()
        {
            return new TranslatorOpenOptions();
        }

        public void ReadOpenOptions(TranslatorOpenOptions options)
        {
        }

        public void WriteOpenOptions(TranslatorOpenOptions options)
        {
        }

        public void DisplayOpenOptions(TranslatorOpenOptions options)
        {
        }

        /// <summary>
        /// The document of the file; a file already open gives its document.
        /// </summary>
        public TranslatorOpenResults Open(TranslatorOpenOptions options)
        {
            // A null document means the open failed; a result built from false alone carries no
            // document.
            Document document = mApplication.Documents.OpenNative(options.FileName, options.OpenVisibly, options.OpenForReadOnly);
            if (document == null)
            {
                return new TranslatorOpenResults(false);
            }
            // Records on the document's storage that this translator opened it.
            document.Storage.TranslatorForOpen = this;
            return new TranslatorOpenResults(true, document);
        }

        public TranslatorSaveOptions CreateSaveOptions()
        {
            return new TranslatorSaveOptions();
        }

        public void ReadSaveOptions(TranslatorSaveOptions options)
        {
        }

        public void WriteSaveOptions(TranslatorSaveOptions options)
        {
        }

        public void DisplaySaveOptions(TranslatorSaveOptions options)
        {
        }

        public TranslatorSaveResults Save(TranslatorSaveOptions options)
        {
            Document document = options.Document as Document;
            // Anything other than a framework Document is reported as a failed save, and no file
            // is touched.
            if (document == null)
            {
                return new TranslatorSaveResults(false);
            }
            // The names are compared with ordinal, case-sensitive string equality. A match saves
            // in place through the parameterless SaveNative; any other name goes to the overload
            // that takes the file name.
            if (options.FileName == document.Storage.Filename)
            {
                document.Storage.SaveNative();
            }
            else
            {
                document.Storage.SaveNative(options.FileName);
            }
            return new TranslatorSaveResults(true);
        }
    }
}
