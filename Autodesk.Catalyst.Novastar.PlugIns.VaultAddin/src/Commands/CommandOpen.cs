/*
 * Opens a file from Vault into the application. OnExecute first makes sure a session is signed in,
 * choosing the login path by the plug-in's active login version, then checks file-view permission
 * and shows the shared file browser in open mode. When the user picks a file and a folder, the
 * local path is built from the mapped working folder, and a document already open at that path is
 * refused. Otherwise OpenFile downloads the copy as needed, sets its read-only state from the
 * check-out status, opens it and offers a check-out for a file not checked out. Failures inside
 * the try block become outcomes in the shared OutcomeManager, which the finally block reports.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
    class CommandOpen : Command
    {
        #region constructors
        public CommandOpen(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        { }
        #endregion

        #region Command members overrides
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandOpen;
            }
        }
        /// <summary>
        /// Does not require a signed-in session, because OnExecute performs the login itself when
        /// none exists.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }

                return true; 
            }
        }
        protected override void OnExecute()
        {
            // Login vault first
            if ((null == PlugIn.PlugIn.VaultSrvMgrInstance) ||
                (!PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn()))
            {
                // Vault2012 uses CommandLogIn.LogIn and Vault2013 uses CommandLogInVDF.Login; a
                // false result from either ends the command before anything is shown. For any
                // other version value, no login is attempted here.
                if (PlugIn.PlugIn.ActiveLoginBtnVersion == Globals.VaultServiceVersion.Vault2012)
                {
                    if (!CommandLogIn.LogIn(Application, true))
                    {
                        return;
                    }
                }
                else if (PlugIn.PlugIn.ActiveLoginBtnVersion == Globals.VaultServiceVersion.Vault2013)
                {
                    if (!CommandLogInVDF.Login())
                    {
                        return;
                    }
                }
            }

            // Checked again after the login step: a version matching neither branch, or a login
            // that returned true without a session, must still stop the command here.
            if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
            {
                return;
            }

            // Viewing files is required before the browser opens; a denial shows the error and
            // returns before the try block, so the outcome report in the finally block does not
            // run.
            if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsActionPermitted(VaultPermissions.PermissionViewFiles))
            {
                VaultUtility.PopNoPermissionError();
                return;
            }

            // A return inside this try block still passes through the finally block below. An
            // early exit (no browser manager, no browser, or an already open document) therefore
            // still shows the outcome dialog when error outcomes are present.
            try
            {
                VaultFileBrowserManager fileBrowserManager = VaultFileBrowserManager.GetInstance(Application);
                if (null == fileBrowserManager)
                {
                    return;
                }
                VaultFileBrowser vaultDialog = fileBrowserManager.GetVaultFileBrowser(DialogUsage.ForOpen);
                if (null == vaultDialog)
                {
                    return;
                }

                DialogResult result = vaultDialog.ShowDialog();
                if (DialogResult.OK == result)
                {
                    //download the file  
                    VaultFile chosenFile = vaultDialog.SelectedFile;
                    VaultFolder workingFolder = vaultDialog.SelectedFolder;
                    // The cursor of the document that was active before the open is saved here and
                    // assigned to the newly active document after OpenFile; it stays null when no
                    // document was active.
                    Cursor originCursor = null;
                    if (null != chosenFile && null != workingFolder)
                    {
                        if (null != Application.ActiveDocument)
                        {
                            Document doc = Application.ActiveDocument;
                            originCursor = doc.MDIChild.Cursor;
                        }
                        // download to local
                        string local_folder = VaultUtility.GetWorkingFolderByVirtualPath(workingFolder).FullName;
                        string filepath = Path.Combine(local_folder, chosenFile.Name);
                        foreach (Autodesk.Catalyst.Components.Framework.Objects.Document doc in Application.Documents)
                        {
                            // chosenFile may not be opened.
                            if (null != doc && string.Compare(doc.Storage.Filename, filepath) == 0)
                            {
                                ErrorMessageDialog openDocDialog = new ErrorMessageDialog(Resources.VaultWarningDialogTitle, Resources.DocumentOpenedErrorText);
                                openDocDialog.ShowDialog(Application);
                                // this document already active
                                return;
                            }
                        }
                        OpenFile(chosenFile, filepath);

                        // The environment-change event is raised with After timing once the
                        // document is open, then the saved cursor is put back.
                        Application.ApplicationEvents.FireEnvironmentChange(
                            new ApplicationEventContext(Application, this, Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.After));
                        Application.ActiveDocument.MDIChild.Cursor = originCursor; 
                    }
                }

                // The UI refresh message is queued whenever a document is active, even when the
                // browser was cancelled or no file was chosen.
                if (null != Application.ActiveDocument)
                {
                    UpdateUIMessage refreshUIMessage = new UpdateUIMessage(Application.ActiveDocument, true);
                    Application.ActiveDocument.DefaultWindow.MessageQueue.Add(refreshUIMessage);
                }
            }
            catch (Exception ex)
            {
                // A parsed message becomes an error outcome; otherwise the raw exception is
                // recorded through AddExceptioin.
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
            finally
            {
                // This command never calls ClearOutcomes, so this check sees every error outcome
                // the shared manager holds when the command ends.
                if (OutcomeManager.Instance.HasErrorOutcomes())
                {
                    // user failes
                    Autodesk.Catalyst.Components.Interfaces.Outcomes.VaultCommandFailedOutcome outcome = 
                        new Autodesk.Catalyst.Components.Interfaces.Outcomes.VaultCommandFailedOutcome(Resources.OpenFromVaultText);
                    OutcomeManager.Instance.PushOutcome(outcome);

                    OutcomeDialog dialog = new OutcomeDialog();
                    dialog.HelpTopic = "LINK_ID_OPENVAULT.htm";
                    dialog.ActiveCommandName = Resources.OpenFromVaultText;
                    dialog.ShowDialog(outcome);
                }
            }
        }

        /// <summary>
        /// Asks whether to check out a file that is not checked out. On Yes, VaultCheckOutDialog
        /// opens in check-out-on-open mode: OK checks the file out through DocumentUtility, and
        /// Cancel records the path in CheckOutFilePrompt; either way the method returns true. On
        /// No, or when the prompt is closed, the path is recorded and the method returns false. A
        /// null file, or one already checked out, also returns false.
        /// </summary>
        private bool HandleUncheckedOutFiles(VaultFile file, string filepath)
        {
            if (null == file)
            {
                return false;
            }

            if (!file.CheckedOut)
            {
                TaskDialog dialog = new TaskDialog("Prompt check out document");
                dialog.CommonButtons = TaskDialogCommonButtons.YesNo;
                dialog.DefaultButton = (int)CommonButtonId.Yes;
                dialog.AllowDialogCancellation = true;
                dialog.MainInstruction = string.Format(Resources.CheckOutPromptForOpen, file.Name);
                dialog.CustomMainIcon = System.Drawing.SystemIcons.Warning;
                dialog.WindowTitle = Resources.OpenFromVaultTitle;
                dialog.PositionRelativeToWindow = true;
                IntPtr mainhandle = Application.MDIParent.Window.Handle;
                TaskDialogResult result = (TaskDialogResult)dialog.Show(mainhandle);
                if (TaskDialogResult.Yes == result)
                {
                    // The check-out options carry the local path, the file and its parent Vault
                    // folder, and ReplaceLocalWithLatestVersion is turned off before the dialog is
                    // shown.
                    VaultFolder fileParentFolder = VaultUtility.GetVaultFolderByFile(file);
                    VaultCheckOutOptions options = new VaultCheckOutOptions(filepath, fileParentFolder, file);
                    options.ReplaceLocalWithLatestVersion = false;
                    VaultCheckOutDialog inputDialog = 
                        new VaultCheckOutDialog(options, VaultCheckOutDialog.CheckOutDialogMode.CheckOutOnOpen);
                    if (inputDialog.ShowDialog() == DialogResult.OK)
                    {
                        DocumentUtility.CheckOutFile(Application, options);
                    }
                    else
                    {
                        // Recording the path sets its CheckOutFilePrompt option to false, so
                        // GetCheckOutPromptOption returns false for it until
                        // ResetCheckOutPromptOption removes the entry.
                        CheckOutFilePrompt.AddCheckOutPromptOption(filepath);
                    }
                    return true;
                }
                else
                {
                    CheckOutFilePrompt.AddCheckOutPromptOption(filepath);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// A null file or an empty path returns at once. Otherwise the local copy is downloaded
        /// unless it exists, is writable and the user declines overwriting it. The document is then
        /// opened either way, and a file that is not checked out triggers the check-out prompt
        /// afterwards.
        /// </summary>
        public void OpenFile(VaultFile file, string fileFullPath)
        {
            if (null == file || string.IsNullOrEmpty(fileFullPath))
            {
                return;
            }

            // overwriteLocal starts true, so a missing file or an existing read-only one is
            // downloaded without asking; only an existing writable file prompts. Example: for a
            // writable local file where the user answers No, the local copy is opened as it is.
            bool overwriteLocal = true;
            FileInfo fif = new FileInfo(fileFullPath);
            if (fif.Exists)
            {
                if (!fif.IsReadOnly)
                {
                    // prompt: Overwrite writable files. Do you want to overwrite the local writable file "filename"?
                    TaskDialog dialog = new TaskDialog("Prompt for overwrite writable file");
                    dialog.CommonButtons = TaskDialogCommonButtons.YesNo;
                    dialog.DefaultButton = (int)CommonButtonId.Yes;
                    dialog.MainInstruction = string.Format(Resources.WritableFilePrompt, fileFullPath);
                    dialog.CustomMainIcon = System.Drawing.SystemIcons.Warning;
                    dialog.WindowTitle = Resources.VaultWarningDialogTitle;
                    dialog.PositionRelativeToWindow = true;
                    dialog.AllowDialogCancellation = true;
                    IntPtr mainhandle = PlugIn.PlugIn.Application.MDIParent.Window.Handle;
                    TaskDialogResult result = (TaskDialogResult)dialog.Show(mainhandle);
                    // Closing the dialog with Escape returns Cancel rather than No, and it keeps
                    // the local file as No does.
                    if (TaskDialogResult.Yes != result)
                    {
                        overwriteLocal = false;
                    }
                }
            }

            //download
            if ((!fif.Exists) || overwriteLocal)
            {
                // The ref flag reports the download result. Read-only is set only after a
                // successful download of a file that is not checked out, while a checked-out file
                // has read-only removed regardless of the flag.
                bool filesdownloadedsuccessfully = true;
                DocumentUtility.DownloadFile(file, fileFullPath, ref filesdownloadedsuccessfully);
                // download file should be writable, since it may be checkedout
                if (file.CheckedOut)
                {
                    DocumentUtility.RemoveFileReadonly(fileFullPath);
                }
                else
                {
                    if (filesdownloadedsuccessfully)
                    {
                        DocumentUtility.SetFileReadonly(fileFullPath);
                    }
                }
            }

            // after the file has been downloaded (if needed)
            // open the file
            DocumentUtility.OpenDocument(Application, fileFullPath);

            // for unchecked out file: after opening,
            // ask the user whether to check out the file
            if (!file.CheckedOut)
            {
                HandleUncheckedOutFiles(file, fileFullPath);
            }
        }
        #endregion
    }
}
