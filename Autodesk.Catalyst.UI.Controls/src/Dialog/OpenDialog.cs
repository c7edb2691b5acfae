using System;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Controls.Utility;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    /// <summary>
    /// This is class for Opening.
    /// </summary>
    public class OpenDialog : FileDialog
    {
        #region "Private members"
        private System.Windows.Forms.OpenFileDialog mDialog;
        private TranslatorOpenOptions mTranslatorOptions;
        #endregion

        #region "Constructors"

        /// <summary>
        /// This constructor of openning.
        /// </summary>
        /// <param name="application"> Application object </param>
        public OpenDialog(Application application)
            : base(application)
        {
            mDialog = new System.Windows.Forms.OpenFileDialog();
            mDialog.FileOk += new CancelEventHandler(mDialog_FileOk);
            // Start in the folder the last accepted file came from; FileOk keeps this value
            // current.
            mDialog.InitialDirectory = Application.GeneralAppSettings.mFileOpenDialogState.strLastUsedFolder;
            Title = Properties.Resources.OpenFileDialogTitle;

        } // OpenDialog()
        #endregion

        #region "Public methods"

        /// <summary>
        /// This method show openning dialog.
        /// </summary>
        /// <returns></returns>
        public new DialogResult ShowDialog()
        {
            InitializeTranslators();
            // One file only, and it must exist before the dialog accepts it.
            mDialog.Multiselect = false;
            mDialog.CheckFileExists = true;

            // Translator here follows whatever FileName the dialog holds before it is shown.
            if (Translator != null)
            {
                mTranslatorOptions = Translator.CreateOpenOptions();
                Translator.ReadOpenOptions(mTranslatorOptions);
            }

            return mDialog.ShowDialog();
        } // public new DialogResult ShowDialog()                  
        #endregion

        #region "Public properties"

        /// <summary>
        /// This property.
        /// </summary>
        public TranslatorOpenOptions TranslatorOptions
        {
            get
            {
                // Options are built once and then reused; only FileName is refreshed from the
                // dialog on each read.
                if (mTranslatorOptions == null && Translator != null)
                {
                    mTranslatorOptions = Translator.CreateOpenOptions();
                    Translator.ReadOpenOptions(mTranslatorOptions);
                }
                if (mTranslatorOptions != null)
                {
                    mTranslatorOptions.FileName = mDialog.FileName;
                }
                return mTranslatorOptions;
            }
        } // public TranslatorOpenOptions TranslatorOptions

        /// <summary>
        /// This property.
        /// </summary>
        public override System.Windows.Forms.FileDialog Dialog
        {
            get
            {
                return mDialog;
            }
        }// public override System.Windows.Forms.FileDialog Dialog

        /// <summary>
        /// This property.
        /// </summary>
        public override TranslatorCapabilities TranslatorCapabilityFilter
        {
            get
            {
                // Open accepts translators that read a file into a new document; ImportDialog asks
                // for an existing one instead.
                return (TranslatorCapabilities.ReadFile | TranslatorCapabilities.NewDocument);
            }
        } // public override TranslatorCapabilities TranslatorCapabilityFilter
        #endregion

        #region "Private methods"
        void mDialog_FileOk(object sender, CancelEventArgs e)
        {
            String sLastUsedFolder = "";
            mTranslatorOptions = null;
            // FileOk fires when the user confirms a file, before the dialog closes. The folder is
            // saved only when a translator matched the file. It is the folder of the file, e.g.
            // C:\work\a.dwg gives C:\work.
            if (TranslatorOptions != null)
            {
                sLastUsedFolder = System.IO.Path.GetDirectoryName(TranslatorOptions.FileName);
                Application.GeneralAppSettings.mFileOpenDialogState.strLastUsedFolder = sLastUsedFolder;
            }
        } //void mDialog_FileOk(object sender, CancelEventArgs e)  
        #endregion
    } // public class OpenDialog : FileDialog
} // namespace Autodesk.Catalyst.UI.Controls.Dialog
