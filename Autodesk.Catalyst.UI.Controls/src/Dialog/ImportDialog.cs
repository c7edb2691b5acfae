using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Controls.Utility;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    /// <summary>
    /// This is class for Importing.
    /// </summary>
    public class ImportDialog : FileDialog
    {
        #region "Private members"

        /// <summary>
        /// This private OpenFileDialog is exposed to the base class through Dialog.
        /// </summary>
        private OpenFileDialog mDialog;
        private TranslatorImportOptions mTranslatorOptions;                 
        #endregion

        #region "Constructors"

        /// <summary>
        /// This constructor of Importing.
        /// </summary>
        /// <param name="application"> Application object</param>
        public ImportDialog(Application application)
            : base(application)
        {
            // Unlike OpenDialog, this has no FileOk handler and no initial folder, so imports
            // neither use nor update the last used folder.
            mDialog = new OpenFileDialog();
            Title = Properties.Resources.ImportFileDialogTitle;
        } // ImportDialog()
        #endregion

        #region "Public properties"

        /// <summary>
        /// This property.
        /// </summary>
        public string FileName
        {
            set
            {
                // Preselects a file. Since Translator is resolved from this name, ShowDialog then
                // builds options for that file's translator.
                mDialog.FileName = value;
            }
        } // FileName

        /// <summary>
        /// This method show Importing Dialog.
        /// </summary>
        /// <returns></returns>
        public new DialogResult ShowDialog()
        {
            InitializeTranslators();
            // One file only, and it must exist.
            mDialog.Multiselect = false;
            mDialog.CheckFileExists = true;

            if (Translator != null)
            {
                mTranslatorOptions = Translator.CreateImportOptions();
                // The import target is the document active when the options are created, not when
                // they are used.
                mTranslatorOptions.Target = Application.ActiveDocument;
                Translator.ReadImportOptions(mTranslatorOptions);
            }

            DialogResult result = mDialog.ShowDialog();
            // The chosen file may belong to another translator, so options are built again on read.
            mTranslatorOptions = null;
            return result;
        } // public new DialogResult ShowDialog()
        #endregion

        #region Public property
              
        /// <summary>
        /// This property.
        /// </summary>
        public TranslatorImportOptions TranslatorOptions
        {
            get
           {
                // Built once per shown dialog and then reused; only FileName is refreshed from the dialog on each
                // read.
                if (mTranslatorOptions == null && Translator != null)
                {
                    mTranslatorOptions = Translator.CreateImportOptions();
                    mTranslatorOptions.Target = Application.ActiveDocument;
                    Translator.ReadImportOptions(mTranslatorOptions);
                }
                if (mTranslatorOptions != null)
                {
                    mTranslatorOptions.FileName = mDialog.FileName;
                }
                return mTranslatorOptions;
            }
        } // public TranslatorImportOptions TranslatorOptions

        /// <summary>
        /// This property.
        /// </summary>
        public override System.Windows.Forms.FileDialog Dialog
        {
            get
            {
                return mDialog;
            }
        } // Dialog

        /// <summary>
        /// This property.
        /// </summary>
        public override TranslatorCapabilities TranslatorCapabilityFilter
        {
            get
            {
                // Import accepts translators that read a file into an existing document.
                return (TranslatorCapabilities.ReadFile | TranslatorCapabilities.ExistentDocument);
            }
        } // TranslatorCapabilityFilter     
        #endregion
    } // public class ImportDialog : FileDialog
} // namespace Autodesk.Catalyst.UI.Controls.Dialog
