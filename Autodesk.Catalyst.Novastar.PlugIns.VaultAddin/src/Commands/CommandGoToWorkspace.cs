using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
	/// <summary>
	/// Command CommandGoToWorkspace
	/// </summary>
	public class CommandGoToWorkspace: Command
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public CommandGoToWorkspace(Autodesk.Catalyst.Components.Framework.Objects.Application application)
			: base(application) { }

		/// <summary>
		/// The unique identifier for this command.
		/// (Read Only)
		/// (Overrides)
		/// </summary>
		public override string UniqueIdentifier
		{ get { return Globals.CommandGoToWorkspace; } }

		/// <summary>
		/// Gets a boolean value indicating whether or not the command should be enabled.
		/// If the command cannot be executed then the containing button will be disabled.
		/// (Read Only)
		/// (Overrides)
		/// </summary>
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
		}

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void OnExecute()
        {
            //if hasn't logged in yet, open the log in dialog
            if (PlugIn.PlugIn.VaultSrvMgrInstance == null || !PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
            {
                // The sign-in path follows the active login button's version. Any other version
                // falls through here without a sign-in attempt.
                if (PlugIn.PlugIn.ActiveLoginBtnVersion == Globals.VaultServiceVersion.Vault2012)
                {
                    // A false result ends the command without opening any folder.
                    if (!CommandLogIn.LogIn(this.Application, true))
                        return;
                }
                else if (PlugIn.PlugIn.ActiveLoginBtnVersion == Globals.VaultServiceVersion.Vault2013)
                {
                    CommandLogInVDF.Login();

                    // Success is read back from the manager rather than from the Login call.
                    if (!PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
                        return;
                }
            }

            //open the currently loaded file folder
			bool isByCurrentFile = false;
            // File-system and server failures are caught here and turned into outcomes, so they do
            // not escape the command.
            try
            {
				//if the current file is stored in a Vault working folder, show current file folder
				if (this.Application.ActiveDocument != null && this.Application.ActiveDocument.Storage.CanSave)
				{
					String strFile = this.Application.ActiveDocument.Storage.Filename;
					String strVirtualFilePath = Utility.VaultUtility.GetVirtualPathByLocalFilePath(strFile);
					// A null or empty virtual path means the file is not in a vault working
					// folder. In that case the root's working folder is opened instead.
					if (!String.IsNullOrEmpty(strVirtualFilePath))
					{
						isByCurrentFile = true;
						String strDir = System.IO.Path.GetDirectoryName(strFile);
						// Starting a process on a directory path opens that folder in the Windows
						// shell.
						System.Diagnostics.Process.Start(strDir);
					}
				}
			
				//if hasn't open a Vault file yet, open Vault root folder
				if (!isByCurrentFile)
				{
					Talrerex.Toolkits.VaultSrvBase.Objects.VaultFolder vf = PlugIn.PlugIn.VaultSrvMgrInstance.GetRootFolder();
					System.IO.DirectoryInfo di = Utility.VaultUtility.GetWorkingFolderByVirtualPath(vf);
					// If no working folder is found for the root, nothing opens and no error is
					// reported.
					if (di != null)
						System.Diagnostics.Process.Start(di.FullName);
				}
			}
            catch (System.Exception ex)
            {
                // A parsed message is used when one exists. Otherwise the raw exception is
                // recorded.
                String strMessage = Utility.ExceptionParser.Instance.GetMessage(ex);
                if (!String.IsNullOrEmpty(strMessage))
                    OutcomeManager.Instance.AddOutcome(new Outcome(strMessage, OutcomeSeverity.Error));
                else
                    OutcomeManager.Instance.AddExceptioin(ex);
            }
            
            // If there are any errors then show then by creating an outcome and invoking the default outcome dialog.
            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                // Collected errors are shown under an outcome named for this command, with the
                // workspace help topic.
                VaultCommandFailedOutcome outcome = new VaultCommandFailedOutcome(Properties.Resources.GoToWorkspaceText);
                OutcomeManager.Instance.PushOutcome(outcome);
                // Create the outcome dialog and invoke it.
                Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog dlg = new Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog();
                dlg.HelpTopic = "LINK_ID_WORKSPACE.htm";
                dlg.ActiveCommandName = Properties.Resources.GoToWorkspaceText;
                dlg.ShowDialog(outcome);
            }
        }
    }
}
