/*
 * Lets the user pick a file to export the active document to, using a Windows Forms save dialog
 * that opens in the last folder used. ShowDialog calls InitializeTranslators, builds export
 * options from the current Translator for the active document, shows the dialog and then drops the
 * options. While the dialog is open, the FileOk handler reads TranslatorOptions, which writes the
 * chosen file name onto those options. The handler then stores that file's folder in the
 * application settings, which the constructor reads for the next dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Support = Autodesk.Catalyst.UI.Controls.Support;
using Objects = Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.UI.Controls.Utility;
namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    public class ExportDialog : FileDialog
    {
        SaveFileDialog mDialog;
        TranslatorExportOptions mTranslatorOptions;

        public ExportDialog(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            :
            base(application)
        {

            mDialog = new SaveFileDialog();
            mDialog.FileOk += new CancelEventHandler(mDialog_FileOk);
            // This is read only once, when the dialog object is built, so a folder saved later by
            // FileOk is seen only by dialogs created afterwards.
            mDialog.InitialDirectory = Application.GeneralAppSettings.mFileSaveDialogState.strLastUsedFolder;
            // When this is false, Windows Forms shows the older-style save dialog instead of the
            // Vista-style one.
            mDialog.AutoUpgradeEnabled = false;

            Title = Autodesk.Catalyst.UI.Controls.Properties.Resources.ExportFileDialogTitle;            
        }


        public DialogResult ShowDialog()
        {
            InitializeTranslators();

            // The target file and folder need not exist yet, and OverwritePrompt asks before an
            // existing file is replaced.
            mDialog.CheckFileExists = false;
            mDialog.CheckPathExists = false;
            mDialog.OverwritePrompt = true;

            // With no translator, no options are prepared and TranslatorOptions stays null, so
            // FileOk leaves the remembered folder unchanged.
            if (Translator != null)
            {
                // never save off the actual options, need to create a return copy
                mTranslatorOptions = Translator.CreateExportOptions();
                // setup the document
                mTranslatorOptions.Document = (Autodesk.Catalyst.Components.Interfaces.Framework.IDocument)Application.ActiveDocument;

                Translator.ReadExportOptions(mTranslatorOptions);
            }

            // This blocks until the dialog closes, and FileOk runs inside this call while the
            // options prepared above are still held.
            DialogResult result = mDialog.ShowDialog();
            // The chosen file may belong to another translator, so options are built again on read.
            mTranslatorOptions = null;
   
            return result;           
        }

        #region properties
        /// <summary>
        /// Builds options on first read when none are held, and on every read overwrites FileName
        /// with the dialog's current FileName. Returns null only when there is no Translator.
        /// </summary>
        public TranslatorExportOptions TranslatorOptions
        {
            get
            {
                if (mTranslatorOptions == null && Translator != null)
                {
                    mTranslatorOptions = Translator.CreateExportOptions();
                    mTranslatorOptions.Document = (Autodesk.Catalyst.Components.Interfaces.Framework.IDocument)Application.ActiveDocument;
                    Translator.ReadExportOptions(mTranslatorOptions);
                }

                if (mTranslatorOptions != null)
                    mTranslatorOptions.FileName = mDialog.FileName;
                return mTranslatorOptions;
            }
        }
        public override System.Windows.Forms.FileDialog Dialog
        {
            get
            {
                return mDialog;
            }
        }
        public override TranslatorCapabilities TranslatorCapabilityFilter
        {
            get
            {
                return TranslatorCapabilities.Export | TranslatorCapabilities.ExportVisible;
            }
        }

        #endregion

        #region event handlers
        /// <summary>
        /// It never sets e.Cancel, so the dialog's own checks alone decide whether the file is
        /// accepted.
        /// </summary>
        protected virtual void mDialog_FileOk(object sender, CancelEventArgs e)
        {
            string path = "";

            // The remembered folder changes only when a translator exists. It is the folder of the
            // file, e.g. "C:\Work\part.dwg" gives "C:\Work".
            if (this.TranslatorOptions != null)
            {
                path = System.IO.Path.GetDirectoryName(this.TranslatorOptions.FileName);
                Application.GeneralAppSettings.mFileSaveDialogState.strLastUsedFolder = path;
            }
        }
        #endregion
    }
}
