/*
 * Sign-in comes first, by the login route of whichever vault version was last chosen; a declined
 * sign-in ends the command quietly. The vault browser then picks a file, which is downloaded to
 * the local working folder matching its vault folder and passed to the file insert command's
 * shared routine along with its vault path and UTC file time. Failures inside the try become
 * outcomes instead of escaping, and a single failure dialog sums them up at the end.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
    /// <summary>
    /// Inserts a model file chosen in the vault into the active illustration: the file is
    /// downloaded into its working folder and inserted as the file insert command does, keeping
    /// its vault path and modification time.
    /// </summary>
    internal class CommandInsert : Command
    {
        public CommandInsert(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandInsert; }
        }

        public override bool Enabled
        {
            // Only illustration documents can receive the insert, and the cast in OnExecute relies
            // on this check.
            get { return base.Enabled && Application.ActiveDocument is IllustrationDocument; }
        }

        protected override void OnExecute()
        {
            // A null manager counts as signed out, so the first use of the command always goes
            // through a login.
            if (PlugIn.PlugIn.VaultSrvMgrInstance == null || !PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
            {
                bool signedIn = PlugIn.PlugIn.ActiveLoginBtnVersion == Globals.VaultServiceVersion.Vault2013
                    ? CommandLogInVDF.Login() : CommandLogIn.LogIn(Application, true);
                if (!signedIn)
                    return;
            }

            // Outcomes left over from earlier commands are cleared so that the error check at the
            // end reflects only this run.
            OutcomeManager.Instance.ClearOutcomes();
            try
            {
                VaultFileBrowser browser = VaultFileBrowserManager.GetInstance(Application).GetVaultFileBrowser(DialogUsage.ForInsert);
                // A cancelled dialog or an incomplete selection returns before anything is
                // downloaded and records no outcome.
                if (browser.ShowDialog() != DialogResult.OK || browser.SelectedFile == null || browser.SelectedFolder == null)
                    return;

                VaultFile file = browser.SelectedFile;
                string localFile = Path.Combine(VaultUtility.GetWorkingFolderByVirtualPath(browser.SelectedFolder).FullName, file.Name);
                bool downloaded = true;
                DocumentUtility.DownloadFile(file, localFile, ref downloaded);
                // The working copy is made read-only only if the download reports success and the
                // file is not checked out to the user.
                if (downloaded && !file.CheckedOut)
                    DocumentUtility.SetFileReadonly(localFile);

                Translator translator = browser.GetTranslator(Path.GetExtension(file.Name).TrimStart('.'));
                // When no translator matches the extension, both the translator and the options
                // stay null and are still passed on to InsertFile.
                TranslatorOpenOptions options = translator == null ? null : translator.CreateOpenOptions();
                if (options != null)
                    options.FileName = localFile;
                CommandFileInsert.InsertFile(Application, (IllustrationDocument)Application.ActiveDocument, translator, options,
                    VaultUtility.CombineVirtualPath(browser.SelectedFolder.FullName, file.Name), file.ModDate.ToFileTimeUtc());
            }
            catch (Exception ex)
            {
                // A message from the exception parser is preferred; an empty one falls back to
                // recording the raw exception.
                string error = ExceptionParser.Instance.GetMessage(ex);
                if (!string.IsNullOrEmpty(error))
                    OutcomeManager.Instance.AddOutcome(new Outcome(error, OutcomeSeverity.Error));
                else
                    OutcomeManager.Instance.AddExceptioin(ex);
            }

            // Exceptions thrown during login happen before the try block and never reach this
            // point.
            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                VaultCommandFailedOutcome outcome = new VaultCommandFailedOutcome(Properties.Resources.InsertFromVaultText);
                OutcomeManager.Instance.PushOutcome(outcome);

                OutcomeDialog dialog = new OutcomeDialog();
                dialog.ActiveCommandName = Properties.Resources.InsertFromVaultText;
                dialog.ShowDialog(outcome);
            }
        }
    }
}
