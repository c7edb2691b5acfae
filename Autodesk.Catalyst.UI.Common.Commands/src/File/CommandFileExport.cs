/*
 * Opens the export dialog with the C4X translator preselected. If the user confirms with OK, it
 * exports through the translator and options chosen in the dialog. The command is repeatable and
 * is enabled only while a document is open.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.UI.Common.Commands.File
{
    public class CommandFileExport : Command
    {
        private ExportDialog mDialog;

        public CommandFileExport(Application application)
            : base(application) {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandFileExport; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        protected override void OnExecute()
        {
            // A new dialog is built on each run, so no choice carries over from a previous export;
            // the field only keeps the latest dialog.
            mDialog = new ExportDialog(Application);
            mDialog.DefaultTranslator = Names.Translators.C4X.UniqueIdentifier;
            if (mDialog.ShowDialog() == DialogResult.OK)
            {
                mDialog.Translator.Export(mDialog.TranslatorOptions);
            }
        }

        public override bool Enabled
        {
            get
            {
                return (Application.ActiveDocument == null)? false : true;
            }
        }
    }
}
