using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
    /// <summary>
    /// This command class check out a file from the vault and open in the application.
    /// </summary>
    public class CommandCheckOut : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandCheckOut"/> class.
        /// </summary>
        public CommandCheckOut(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Gets the unique identifier. Override this to return a unique identifier for your command.
        /// For example "ViewRotateCommand.CameraRotateCounterClockwiseCommand".
        /// </summary>
        /// <value>The unique identifier.</value>
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandCheckOut;
            }
        }


        /// <summary>
        /// Gets a value indicating whether the command is enabled. Override this
        /// to have your command be enabled or disabled dynamically. Must call the
        /// base after checking for disabled condition for the command events to fire.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public override bool Enabled
        {
            get
            {
                // The base check runs first so that the command events keep firing; every later
                // check can only disable the command.
                if (!base.Enabled)
                    return false;

                if (Application == null ||
                    Application.ActiveDocument == null)
                    return false;

                if (PlugIn.PlugIn.VaultSrvMgrInstance == null)
                    return false;

                if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
                    return false;

                // A document that cannot be saved has no local file to check out against.
                if (!Application.ActiveDocument.Storage.CanSave)
                    return false;

                string fullpath = Application.ActiveDocument.Storage.Filename;
                // Any failure while looking up the vault file, such as a lost connection, disables
                // the command instead of letting the exception escape the property getter.
                try
                {
                    VaultFile file = VaultUtility.GetVaultFileByLocalFile(fullpath);
                    if (file == null)
                        return false;
                    // A file that is already checked out cannot be checked out again, so the
                    // command stays disabled for it.
                    if (file.CheckedOut)
                        return false;

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Called when [execute]. Override this to do something when this command is executed.
        /// </summary>
        protected override void OnExecute()
        {
            // Check user permission
            if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsActionPermitted(VaultPermissions.PermissionCheckoutFiles))
            {
                VaultUtility.PopNoPermissionError();
                return;
            }

            // Sign-in is checked after permission, so a user who has signed out since the command
            // was enabled gets no permission error, only a silent return.
            if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
                return;


            // Earlier outcomes are cleared so that the error test below sees only failures from
            // this run.
            OutcomeManager.Instance.ClearOutcomes();

            try
            {
                string filename = Application.ActiveDocument.Storage.Filename;

                CheckOutFile(filename);
            }
            catch (Exception ex)
            {
                // A readable message from the parser is preferred; only when it gives none is the
                // raw exception recorded.
                string userError = ExceptionParser.Instance.GetMessage(ex);
                if (!string.IsNullOrEmpty(userError))
                {
                    OutcomeManager.Instance.AddOutcome(new Outcome(userError, OutcomeSeverity.Error));
                }
                else
                {
                    OutcomeManager.Instance.AddExceptioin(ex);
                }
            }

            // The summary outcome is pushed only when an error was recorded, and the dialog shows
            // it with the check-out help topic.
            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                VaultCommandFailedOutcome outcome = new VaultCommandFailedOutcome(Properties.Resources.CheckOutText);
                OutcomeManager.Instance.PushOutcome(outcome);

                // Show as dialog instead
                OutcomeDialog outcomeDialog = new OutcomeDialog();
                outcomeDialog.HelpTopic = "LINK_ID_CHECKOUT.htm";
                outcomeDialog.ActiveCommandName = Properties.Resources.CheckOutText;
                outcomeDialog.ShowDialog(outcome);
            }
        }

        /// <summary>
        /// Does nothing for an empty path, a file missing on disk, or a file the vault does not
        /// know; these cases add no outcome, so OnExecute shows no error dialog.
        /// </summary>
        private void CheckOutFile(string localFilename)
        {
            if (string.IsNullOrEmpty(localFilename) ||
                !File.Exists(localFilename))
                return;

            VaultFile vaultFile = VaultUtility.GetVaultFileByLocalFile(localFilename);
            if (vaultFile == null)
                return;

            VaultFolder vaultFolder =
                VaultUtility.GetVaultFolderByFile(vaultFile);
            VaultCheckOutOptions options =
                new VaultCheckOutOptions(localFilename, vaultFolder, vaultFile);

            VaultCheckOutDialog dlg = new VaultCheckOutDialog(options);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The check-out runs only on OK; cancelling leaves the vault and the document
                // unchanged.
                DocumentUtility.CheckOutFile(Application, options);
            }

            // The option of read-only in Novastar has been changed
            // Reasonable to update UI
            UpdateUIMessage msg = new UpdateUIMessage(Application.ActiveDocument, true);
            Application.ActiveDocument.DefaultWindow.MessageQueue.Add(msg);
        }
    }
}
