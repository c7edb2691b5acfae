/*
 * Refreshes the active document from Vault. Enabled requires an active document, the Vault server
 * manager, and a file status other than NotInVault, and any exception from the status lookup
 * counts as disabled. OnExecute calls RefreshTopDoc, which skips a file that is up to date and
 * unmodified and asks for confirmation when the document has unsaved changes. It then closes the
 * document, downloads the Vault copy over its local file and reopens it. Exceptions become
 * outcomes in the shared OutcomeManager and produce the failed-command dialog.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
    class CommandRefresh : Command
    {
        #region constructor
        public CommandRefresh(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        { }
        #endregion

        #region Command members overrides
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandRefresh;
            }
        }

        /// <summary>
        /// Each check returns false as soon as something is missing, so the file status is looked
        /// up only when an application, an active document and the Vault server manager all exist.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }

                if (null == Application)
                {
                    return false;
                }

                Document doc = Application.ActiveDocument;
                if (null == doc)
                {
                    return false;
                }

                if (null == PlugIn.PlugIn.VaultSrvMgrInstance)
                {
                    return false;
                }
                try
                {
                    FileStatusInVault fileStatus = VaultUtility.GetFileStatusInVault(doc.Storage.Filename);
                    if (FileStatusInVault.NotInVault == fileStatus)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        protected override void OnExecute()
        {
            RefreshTopDoc();
        }
        #endregion

        #region private methods
        void RefreshTopDoc()
        {
            Document doc = Application.ActiveDocument;
            if (null == doc)
            {
                return;
            }

            // With no LoginInfo the method returns before outcomes are cleared or shown.
            if (null == PlugIn.PlugIn.VaultSrvMgrInstance.LoginInfo)
            {
                return;
            }

            OutcomeManager.Instance.ClearOutcomes();

            try
            {
                string localFile = doc.Storage.Filename;
                // Early returns inside this try block leave the method completely, so the outcome
                // report after it runs only when the try block completes or throws.
                if(string.IsNullOrEmpty(localFile))
                {
                    return;
                }

                FileStatusInVault fileStatus = VaultUtility.GetFileStatusInVault(localFile);
                // Cases: up to date and unmodified returns here; modified, whether up to date or
                // not, goes to the prompt; out of date and unmodified refreshes without asking.
                if (FileStatusInVault.UpToDate == fileStatus && !doc.IsDirty())
                {
                    return;
                }

                if (doc.IsDirty())
                {
                    TaskDialog dialog = new TaskDialog("Prompt refresh document");
                    dialog.CommonButtons = TaskDialogCommonButtons.YesNo;
                    dialog.DefaultButton = (int)CommonButtonId.Yes;
                    dialog.AllowDialogCancellation = true;
                    dialog.MainInstruction = string.Format(Resources.RefreshPrompt);
                    dialog.CustomMainIcon = System.Drawing.SystemIcons.Warning;
                    dialog.WindowTitle = Resources.RefreshDescription;
                    dialog.PositionRelativeToWindow = true;
                    IntPtr mainhandle = Application.MDIParent.Window.Handle;
                    TaskDialogResult result = (TaskDialogResult)dialog.Show(mainhandle);
                    // Only an explicit Yes refreshes; No, or closing the dialog with Escape, cancels.
                    if (TaskDialogResult.Yes != result)
                    {
                        return;
                    }
                }
                // A local file with no matching Vault file ends the refresh quietly, before the
                // document is closed.
                VaultFile file = VaultUtility.GetVaultFileByLocalFile(localFile);
                if (null == file)
                {
                    return;
                }

                // The document is closed before the download writes the Vault copy over its local
                // file, and it is reopened from the same path afterwards.
                DocumentUtility.CloseOpenedDocument(Application, localFile);
                bool downloadSuccessfully = true;
                DocumentUtility.DownloadFile(file, localFile, ref downloadSuccessfully);
                DocumentUtility.OpenDocument(Application, localFile);
            }
            catch (Exception ex)
            {
                string error = ExceptionParser.Instance.GetMessage(ex);
                if (!string.IsNullOrEmpty(error))
                {
                    OutcomeManager.Instance.AddOutcome(new Outcome(error, OutcomeSeverity.Error));
                }
                else
                {
                    OutcomeManager.Instance.AddExceptioin(ex);
                }
            }

            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                // user fails
                Autodesk.Catalyst.Components.Interfaces.Outcomes.VaultCommandFailedOutcome outcome = 
                    new Autodesk.Catalyst.Components.Interfaces.Outcomes.VaultCommandFailedOutcome(Resources.RefreshText);
                OutcomeManager.Instance.PushOutcome(outcome);

                OutcomeDialog dialog = new OutcomeDialog();
                dialog.HelpTopic = "LINK_ID_REFRESHVAULT.htm";
                dialog.ActiveCommandName = Resources.RefreshText;
                dialog.ShowDialog(outcome);
            }
        } 
        #endregion
    }
}
