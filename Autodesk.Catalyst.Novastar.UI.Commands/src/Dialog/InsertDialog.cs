using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.UI.Controls.Dialog;
using FileDialog = Autodesk.Catalyst.UI.Controls.Dialog.FileDialog;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Dialog
{
    /// <summary>
    /// The dialog that picks a CAD file to insert into the illustration, and the translator that
    /// reads it, out of the translators named when it is made.
    /// </summary>
    public class InsertDialog : FileDialog
    {
        private OpenFileDialog mDialog;
        private TranslatorOpenOptions mTranslatorOptions;

        /// <summary>
        /// A dialog with the given title, file name and default extension that offers the files of
        /// the given translators.
        /// </summary>
        public InsertDialog(string title, string fileName, string defaultExtension, Set<string> translatorIdentifiers)
            : base(Application.ApplicationInstance)
        {
            mDialog = new OpenFileDialog();
            mDialog.FileName = fileName;
            mDialog.DefaultExt = defaultExtension;
            mDialog.FileOk += new CancelEventHandler(mDialog_FileOk);
            mDialog.InitialDirectory = Application.GeneralAppSettings.mFileOpenDialogState.strLastUsedFolder;
            Title = title;
            TranslatorIdentifierFilter = translatorIdentifiers;
        }

        /// <summary>
        /// The file to insert. A name set here (a file handed to the command) needs no dialog; the
        /// translators are recognized so that Translator follows it.
        /// </summary>
        public string FileName
        {
            get { return mDialog.FileName; }
            set
            {
                InitializeTranslators();
                mDialog.FileName = value;
                mTranslatorOptions = null;
            }
        }

        /// <summary>
        /// The description of the file filter chosen in the dialog.
        /// </summary>
        public string CurrentFilter
        {
            get
            {
                string[] parts = (mDialog.Filter ?? string.Empty).Split('|');
                int index = 2 * (mDialog.FilterIndex - 1);
                return index >= 0 && index < parts.Length ? parts[index] : string.Empty;
            }
        }

        public new DialogResult ShowDialog()
        {
            InitializeTranslators();
            mDialog.Multiselect = false;
            mDialog.CheckFileExists = true;
            mTranslatorOptions = null;
            return mDialog.ShowDialog();
        }

        /// <summary>
        /// The open options of the translator for the chosen file, read from the translator's
        /// settings once per file.
        /// </summary>
        public TranslatorOpenOptions TranslatorOptions
        {
            get
            {
                if (mTranslatorOptions == null)
                {
                    mTranslatorOptions = GetTranslatorOptions(Translator);
                }
                return mTranslatorOptions;
            }
        }

        /// <summary>
        /// The open options of the given translator for the chosen file; null without a translator.
        /// </summary>
        public TranslatorOpenOptions GetTranslatorOptions(Translator translator)
        {
            if (translator == null)
            {
                return null;
            }
            TranslatorOpenOptions options = translator.CreateOpenOptions();
            translator.ReadOpenOptions(options);
            options.FileName = mDialog.FileName;
            return options;
        }

        public bool IsAsmFile(string fileName)
        {
            return TranslatorFileRecognizer.IsAsmFile(fileName);
        }

        public Translator GetTranslatorForAsm()
        {
            return TranslatorFileRecognizer.GetTranslatorForAsm();
        }

        public override System.Windows.Forms.FileDialog Dialog
        {
            get { return mDialog; }
        }

        /// <summary>
        /// Insert reads a file with the translators that open one.
        /// </summary>
        public override TranslatorCapabilities TranslatorCapabilityFilter
        {
            get { return TranslatorCapabilities.ReadFile | TranslatorCapabilities.NewDocument; }
        }

        private void mDialog_FileOk(object sender, CancelEventArgs e)
        {
            string folder = System.IO.Path.GetDirectoryName(mDialog.FileName);
            if (!string.IsNullOrEmpty(folder))
            {
                Application.GeneralAppSettings.mFileOpenDialogState.strLastUsedFolder = folder;
            }
        }
    }
}
