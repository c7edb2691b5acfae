using System;
using System.Windows.Forms;
using System.IO;
using System.Web.Services.Protocols;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Outcome = Autodesk.Catalyst.Components.Interfaces.Outcomes.Outcome;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
    public class CommandUndoCheckOut : Autodesk.Catalyst.Components.Framework.Objects.Command
    {
        public CommandUndoCheckOut(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        #region Override

        public override string UniqueIdentifier
        {
            get { return Globals.CommandUndoCheckOut; }
        }

        /// <summary>
        /// Enabled only for a saveable active document whose vault file is checked out, with
        /// CreateUserName matching the signed-in user name ignoring case; any lookup exception
        /// disables the command instead of propagating.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                    return false;

                if (base.Application == null || base.Application.ActiveDocument == null)
                    return false;

                if (PlugIn.PlugIn.VaultSrvMgrInstance == null)
                    return false;

                if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
                    return false;

                if (!base.Application.ActiveDocument.Storage.CanSave)
                    return false;

                String localFile = base.Application.ActiveDocument.Storage.Filename;
                try
                {
                    VaultFile vaultFile = VaultUtility.GetVaultFileByLocalFile(localFile);

                    if (vaultFile == null)
                        return false;

                    if (vaultFile.CheckedOut && String.Compare(vaultFile.CreateUserName, PlugIn.PlugIn.VaultSrvMgrInstance.LoginInfo.UserName, true) == 0)
                        return true;
                    else
                        return false;
                } 
                catch 
                { 
                    return false; 
                }
            }
        }

        protected override void OnExecute()
        {
            // Undoing a checkout is gated on the file delete permission; without it the user gets
            // the no-permission error and nothing changes.
            if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsActionPermitted(VaultPermissions.PermissionUndoCheckoutFiles))
            {
                VaultUtility.PopNoPermissionError();
                return;
            }

            String localFile = base.Application.ActiveDocument.Storage.Filename;
            // Silently does nothing when the active document has no local file on disk.
            if (String.IsNullOrEmpty(localFile) || !File.Exists(localFile))
                return;

            // Outcomes are cleared first so the error dialog at the end reflects only this run.
            OutcomeManager.Instance.ClearOutcomes();
            try
            {
                VaultFile vaultFile = VaultUtility.GetVaultFileByLocalFile(localFile);
                if (vaultFile == null)
                    return;

                //ensure the file has been checked out
                if (!vaultFile.CheckedOut)
                    return;

                VaultFolder parentVaultFolder = VaultUtility.GetVaultFolderByFile(vaultFile);

                VaultUndoCheckOutOptions undoCheckOutOptions = new VaultUndoCheckOutOptions(localFile, vaultFile, parentVaultFolder);
                VaultUndoCheckOutDialog vaultUndoCheckOutDialog = new VaultUndoCheckOutDialog(undoCheckOutOptions);
                if (vaultUndoCheckOutDialog.ShowDialog() == DialogResult.OK)
                {
                    byte[] updatedFileContained = null;

                    // The working copy is replaced only when the document has unsaved changes and
                    // the user asked for replacement in the dialog.
                    bool replaceWorkingCopy = base.Application.ActiveDocument.IsDirty() && undoCheckOutOptions.ReplaceWorkingCopy;
                    //The UndoCheckOut method will automatically update the local file with the latest version.
                    try
                    {
                        vaultFile = PlugIn.PlugIn.VaultSrvMgrInstance.UndoCheckoutFile(vaultFile.MasterId, replaceWorkingCopy, out updatedFileContained);
                    }
                    catch (SoapException ex)
                    {
                        // On server error code 1101 the undo is retried without replacing the
                        // working copy, and the latest version is then downloaded in parts into
                        // the local file's directory under the same name. Any other SOAP error goes
                        // on to the catch below and is shown, and nothing more is done.
                        if (VaultExceptionHandler.GetErrorCodeString(ex) == "1101")
                        {
                            replaceWorkingCopy = false;
                            vaultFile = PlugIn.PlugIn.VaultSrvMgrInstance.UndoCheckoutFile(vaultFile.MasterId, replaceWorkingCopy, out updatedFileContained);

                            String localDirectory = Path.GetDirectoryName(undoCheckOutOptions.LocalFilename);
                            String filename = Path.GetFileName(undoCheckOutOptions.LocalFilename);
                            DocumentUtility.DownloadFileInParts(vaultFile.Id, new DirectoryInfo(localDirectory), filename);
                            updatedFileContained = File.ReadAllBytes(undoCheckOutOptions.LocalFilename);
                        }
                        else
                            throw;
                    }

                    //Like GetLatestVersion function, we just make the read-only file local copy a temp read-write file,
                    //and then make the temp read-write file as read-only file.
                    bool replaceLocalFile = base.Application.ActiveDocument.IsDirty() && vaultUndoCheckOutDialog.UndoCheckOutOptions.ReplaceWorkingCopy;
                    // This rechecks the dirty flag and dialog choice instead of reusing
                    // replaceWorkingCopy, so it stays true after the 1101 retry, and
                    // updatedFileContained then holds the file downloaded in parts.
                    if (replaceLocalFile)
                    {
                        // Dirty state is cleared before closing so the close does not act on the
                        // unsaved changes that are being discarded.
                        base.Application.ActiveDocument.ClearDirty();

                        //close opened document and save the updated vault file to local copy
                        DocumentUtility.CloseOpenedDocument(base.Application, localFile);
                        DocumentUtility.DeleteLocalFile(localFile);
                        DocumentUtility.SaveFile(localFile, updatedFileContained);

                        // SetAttributes overwrites all attributes, leaving the file exactly
                        // read-only as a non-checked-out copy should be.
                        File.SetAttributes(localFile, FileAttributes.ReadOnly);

                        DocumentUtility.OpenDocument(base.Application, localFile);
                    }
                    else //otherwise, we need to update the attribute to read only else the ReadOnlyAsset will not work properly
                    {
                        File.SetAttributes(localFile, FileAttributes.ReadOnly);
                    }

                    // Resets the stored checkout prompt choice for this file now that it is no
                    // longer checked out.
                    CheckOutFilePrompt.ResetCheckOutPromptOption(localFile);

                    //update the UI after file get latest version
                    UpdateUIMessage updateUiMessage = new UpdateUIMessage(base.Application.ActiveDocument, true);
                    base.Application.ActiveDocument.DefaultWindow.MessageQueue.Add(updateUiMessage);
                }
            }
            catch (Exception ex)
            {
                String exceptionMessage = ExceptionParser.Instance.GetMessage(ex);
                if (!String.IsNullOrEmpty(exceptionMessage))
                    OutcomeManager.Instance.AddOutcome(new Outcome(exceptionMessage, OutcomeSeverity.Error));
                else
                    OutcomeManager.Instance.AddExceptioin(ex);
            }

            // Any error outcome collected above, including ones added by the helpers, produces one
            // failure dialog for the command.
            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                VaultCommandFailedOutcome outcome = new VaultCommandFailedOutcome(Properties.Resources.UndoCheckOutText);
                OutcomeManager.Instance.PushOutcome(outcome);
                Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog errorMessage = new Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog();
                errorMessage.HelpTopic = "LINK_ID_UNDOCHECKOUT.htm";
                errorMessage.ActiveCommandName = Properties.Resources.UndoCheckOutText;
                errorMessage.ShowDialog(outcome);
            }
        }
        #endregion
    }
}
