/*
 * Runs the map-folders command: once a Vault session is signed in and folder viewing is permitted,
 * it shows MapFoldersDialog modally. Results go through the shared OutcomeManager singleton, which
 * is cleared just before the dialog opens. Any error outcome recorded after that ends the run with
 * a command-failed outcome and an outcome dialog. This includes an outcome made from an exception
 * thrown while the dialog is shown.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
    public class CommandMapFolders : Command
    {
         //constructiors
        public CommandMapFolders(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        { }


        // Command members overrides
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandMapFolders;
            }
        }

        /// <summary>
        /// Enabled only when the base command is enabled, the plug-in's Vault server manager
        /// exists, and that manager reports a signed-in session; a missing manager disables the
        /// command instead of throwing.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }

                if (null == PlugIn.PlugIn.VaultSrvMgrInstance)
                {
                    return false;
                }
                return PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn(); 
            }
        }

        protected override void OnExecute()
        {
            // The permission check comes before ClearOutcomes, so a denied run shows only the
            // no-permission error and leaves earlier outcomes untouched.
            if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsActionPermitted(VaultPermissions.PermissionViewFolders))
            {
                Utility.VaultUtility.PopNoPermissionError();
                return;
            }

            OutcomeManager.Instance.ClearOutcomes();
           
            try
            {
                MapFoldersDialog foldersDialog = new MapFoldersDialog();
                foldersDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                // ExceptionParser turns the exception into a message when it can; a null or empty
                // message falls back to recording the raw exception through AddExceptioin, so the
                // failure is still recorded.
                string error = Utility.ExceptionParser.Instance.GetMessage(ex);
                if (!string.IsNullOrEmpty(error))
                {
                    OutcomeManager.Instance.AddOutcome(new Outcome(error, OutcomeSeverity.Error));
                }
                else
                {
                    OutcomeManager.Instance.AddExceptioin(ex);
                }
            }

            // Any error outcome present since ClearOutcomes triggers the report: a
            // VaultCommandFailedOutcome named after the command is pushed and handed to
            // OutcomeDialog, which carries the help topic and the command name.
            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                // user failed
                Autodesk.Catalyst.Components.Interfaces.Outcomes.VaultCommandFailedOutcome outcome = 
                    new Autodesk.Catalyst.Components.Interfaces.Outcomes.VaultCommandFailedOutcome(Properties.Resources.MapFoldersText);
                OutcomeManager.Instance.PushOutcome(outcome);

                OutcomeDialog dialog = new OutcomeDialog();
                dialog.HelpTopic = "LINK_ID_MAPFOLDER.htm";
                dialog.ActiveCommandName = Properties.Resources.MapFoldersText;
                dialog.ShowDialog(outcome);
            }
        }
    }
}
