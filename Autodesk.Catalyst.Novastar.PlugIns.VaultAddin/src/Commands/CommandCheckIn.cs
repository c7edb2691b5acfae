/*
 * Adds the vault check-in command. Enabled makes the command available only with a signed-in vault
 * session, a savable document and a file checked out by this user on this machine. OnExecute
 * checks permission, saves pending changes, finds the vault file and hands it to CheckInFile,
 * which drives the dialog and the upload. Errors from any step become outcomes, and an outcome
 * dialog is shown when any of them is an error.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
    /// <summary>
    /// Checks the active document's file in to the vault, after the check-in dialog.
    /// </summary>
    public class CommandCheckIn : Command
    {
        public CommandCheckIn(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCheckIn; }
        }

        /// <summary>
        /// Enabled for a saved document whose file is checked out by this user on this machine.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                    return false;

                if (Application == null || Application.ActiveDocument == null)
                    return false;

                if (PlugIn.PlugIn.VaultSrvMgrInstance == null || !PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
                    return false;

                if (!Application.ActiveDocument.Storage.CanSave)
                    return false;

                // A failure while asking the vault about the file disables the command rather than
                // throwing from the property.
                try
                {
                    return VaultUtility.FileIsCheckedOutByMeOnCurrentMachine(Application.ActiveDocument.Storage.Filename);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        protected override void OnExecute()
        {
            // Without check-in permission an error is shown and nothing else runs, so no outcomes
            // are cleared or reported.
            if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsActionPermitted(VaultPermissions.PermissionCheckinFiles))
            {
                VaultUtility.PopNoPermissionError();
                return;
            }

            // Outcomes are cleared first so the error check below sees only what this run adds.
            OutcomeManager.Instance.ClearOutcomes();
            try
            {
                Document document = Application.ActiveDocument;
                string localFile = document.Storage.Filename;
                // What is checked in is the file, so the document's changes are saved first.
                if (document.IsDirty())
                    document.Storage.SaveNative();

                VaultFile vaultFile = VaultUtility.GetVaultFileByLocalFile(localFile);
                // A local file with no vault counterpart is skipped without an outcome.
                if (vaultFile != null)
                    CheckInFile(Application, vaultFile, localFile);
            }
            catch (Exception ex)
            {
                // A message the parser can read becomes an error outcome; otherwise the raw
                // exception is recorded.
                string error = ExceptionParser.Instance.GetMessage(ex);
                if (!string.IsNullOrEmpty(error))
                    OutcomeManager.Instance.AddOutcome(new Outcome(error, OutcomeSeverity.Error));
                else
                    OutcomeManager.Instance.AddExceptioin(ex);
            }

            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                // The failed-command outcome is pushed over the errors gathered above, and the
                // dialog is shown for it.
                VaultCommandFailedOutcome outcome = new VaultCommandFailedOutcome(Properties.Resources.CheckInText);
                OutcomeManager.Instance.PushOutcome(outcome);

                OutcomeDialog outcomeDialog = new OutcomeDialog();
                outcomeDialog.HelpTopic = "LINK_ID_CHECKIN.htm";
                outcomeDialog.ActiveCommandName = Properties.Resources.CheckInText;
                outcomeDialog.ShowDialog(outcome);
            }
        }

        /// <summary>
        /// Shows the check-in dialog for the local file of the vault file; accepting it checks the
        /// file in (in parts when it is above the part size). A failed check-in is thrown on.
        /// </summary>
        public static void CheckInFile(Application application, VaultFile vaultFile, string localFile)
        {
            VaultFolder folder = VaultUtility.GetVaultFolderByFile(vaultFile);
            VaultCheckInOptions options = new VaultCheckInOptions(localFile, folder);
            options.VaultFile = vaultFile;

            // The callback runs while the dialog is open, so its exception is kept here and
            // rethrown once the dialog closes, which sends it to OnExecute's catch.
            Exception failure = null;
            VaultCheckInDialog dialog = new VaultCheckInDialog(options, checkInOptions =>
            {
                try
                {
                    CheckIn(application, checkInOptions);
                    // The callback tells the dialog whether the check-in went through.
                    return true;
                }
                catch (Exception ex)
                {
                    failure = ex;
                    return false;
                }
            });
            dialog.ShowDialog();
            if (failure != null)
                throw failure;

            // The UI update is posted only after a check-in without failure.
            if (application.ActiveDocument != null)
                application.ActiveDocument.DefaultWindow.MessageQueue.Add(new UpdateUIMessage(application.ActiveDocument, true));
        }

        private static void CheckIn(Application application, VaultCheckInOptions options)
        {
            VaultSrvMgrBase manager = PlugIn.PlugIn.VaultSrvMgrInstance;
            string localFile = options.LocalFilename;
            // The whole file is read into memory first, and its last write time is sent with the
            // check-in.
            byte[] contents = File.ReadAllBytes(localFile);
            DateTime lastWrite = File.GetLastWriteTime(localFile);
            string name = Path.GetFileName(localFile);

            // A file larger than one part is uploaded in pieces; for example, a part size of 4 and
            // 10 bytes gives parts of 4, 4 and 2. The upload id starts empty, each call returns
            // the id passed to the next, and the finished upload is then checked in as a whole.
            if (contents.Length > manager.PartSizeInBytes)
            {
                Guid upload = Guid.Empty;
                for (long first = 0; first < contents.Length; first += manager.PartSizeInBytes)
                {
                    byte[] part = new byte[Math.Min(manager.PartSizeInBytes, contents.Length - first)];
                    Array.Copy(contents, first, part, 0, part.Length);
                    upload = manager.UploadFilePart(upload, part);
                }
                // The returned vault file replaces the one in the options.
                options.VaultFile = manager.CheckinUploadedFile(options.VaultFile.MasterId, options.Comments, options.KeepCheckedOut,
                    lastWrite, null, name, upload);
            }
            else
            {
                options.VaultFile = manager.CheckinFile(options.VaultFile.MasterId, options.Comments, options.KeepCheckedOut,
                    lastWrite, null, name, contents);
            }

            // The document is closed before its file is deleted, so nothing open still refers to
            // the removed file.
            if (options.CloseFileAndDeleteLocalCopies)
            {
                DocumentUtility.CloseOpenedDocument(application, localFile);
                DocumentUtility.DeleteLocalFile(localFile);
            }
            else if (!options.KeepCheckedOut)
            {
                // A file no longer checked out is kept read-only, as a download is.
                DocumentUtility.SetFileReadonly(localFile);
            }
        }
    }
}
