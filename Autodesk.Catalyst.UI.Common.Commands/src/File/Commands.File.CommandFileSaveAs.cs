/*
 * Implements save-as for the active document by exporting it through a translator picked in an
 * ExportDialog. The dialog is titled with the Save resource and starts on the DWF translator. Only
 * when the user confirms with OK does the selected translator export, using the options from the
 * dialog. The command is repeatable and enabled only while a document is active.
 */
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Components.Interfaces;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.File
{
    #region CommandFileSaveAs

    internal class CommandFileSaveAs : Command
    {
        #region Construction
        public CommandFileSaveAs(Application application)
            : base(application)
        {
        }
        #endregion

        #region Command Methods

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandFileSaveAs; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        protected override void OnExecute()
        {
            ExportDialog dlg = new ExportDialog( this.Application );

            dlg.Title                = Resources.Save;
            dlg.DefaultTranslator    = Names.Translators.DWF.UniqueIdentifier;

            // Any other dialog result, such as cancel, exports nothing.
            if (DialogResult.OK == dlg.ShowDialog())
            {
                dlg.Translator.Export(dlg.TranslatorOptions);
            }
        }

        public override bool Enabled
        {
            get
            {
                return (null != this.Application.ActiveDocument);
            }
        }
        #endregion
    }
    #endregion
}
