using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
	/// <summary>
	/// Command Log Out
	/// </summary>
	internal class CommandLogOut : Command
	{
		/// <summary>
		/// The class constructor.
		/// </summary>
		public CommandLogOut(Autodesk.Catalyst.Components.Framework.Objects.Application application)
			: base(application) { }

		/// <summary>
		/// The unique identifier for this command.
		/// (Read Only)
		/// (Overrides)
		/// </summary>
		public override String UniqueIdentifier
		{ get { return Globals.CommandLogOut; } }

        /// <summary>
        /// Determines whether or not the command can be executed.
        /// If the command cannot be executed then the containing button will be disabled.
        /// (Read Only)
        /// (Overrides)
        /// </summary>
        public override Boolean Enabled
        {
        	get
        	{
        	    // The manager is null-checked before IsSignedIn is called, so a missing manager
        	    // disables the button instead of throwing.
        	    if (!base.Enabled)
					return false;
				
				if (PlugIn.PlugIn.VaultSrvMgrInstance == null)
					return false;
			
					if (PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn())
						return true;
		
				return false;
	        }
        }

		/// <summary>
		/// Executes the command.
		/// </summary>
		protected override void OnExecute()
		{
			PlugIn.PlugIn.VaultSrvMgrInstance.SignOut();

            //for vault 2012, show the dialog to ask whether to log in
            if (PlugIn.PlugIn.CurrentVaultSrvVersion == Globals.VaultServiceVersion.Vault2012)
            {
                // Only the 2012 service asks whether to sign in again. The user has already been
                // signed out, and choosing OK starts a new sign-in.
                String userName = PlugIn.PlugIn.VaultSrvMgrInstance.LoginInfo.UserName;
                VaultSignOutDialog dlgSignOut = new VaultSignOutDialog(userName);
                System.Windows.Forms.DialogResult DlgSignOutResult = dlgSignOut.ShowDialog();
                if (DlgSignOutResult == System.Windows.Forms.DialogResult.OK)
                    CommandLogIn.LogIn(this.Application, false);
            }

            //for each browser, clean the file selection
            VaultFileBrowserManager fileBrowserMgr = VaultFileBrowserManager.GetInstance(this.Application);
            // With no browser manager there is nothing to clear, so the command ends after signing
            // out.
            if (fileBrowserMgr == null)
            {
                return;
            }

            // The open and insert browsers are fetched and cleared separately. Either one may be
            // null, and a missing one does not stop the other from being cleared.
            VaultFileBrowser vaultFileBrowser = fileBrowserMgr.GetVaultFileBrowser(DialogUsage.ForOpen);
            if (vaultFileBrowser != null)
            {
                vaultFileBrowser.ClearSelectedFiles();
            }

            vaultFileBrowser = fileBrowserMgr.GetVaultFileBrowser(DialogUsage.ForInsert);
            if (vaultFileBrowser != null)
            {
                vaultFileBrowser.ClearSelectedFiles();
            }
		}
	}
}
