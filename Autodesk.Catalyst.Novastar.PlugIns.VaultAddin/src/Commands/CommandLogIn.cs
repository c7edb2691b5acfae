using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using VaultSrvMgr = Autodesk.Catalyst.Talrerex.Toolkits.VaultSrv2012.Objects.VaultSrvMgr;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands
{
    /// <summary>
    /// Signs in to a vault server of the 2012 kind through the login dialog.
    /// </summary>
    internal class CommandLogIn : Command
    {
        public CommandLogIn(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandLogIn; }
        }

        /// <summary>
        /// Enabled while there is no manager or the manager is not signed in.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                    return false;

                return PlugIn.PlugIn.VaultSrvMgrInstance == null || !PlugIn.PlugIn.VaultSrvMgrInstance.IsSignedIn();
            }
        }

        protected override void OnExecute()
        {
            PlugIn.PlugIn.ActiveLoginBtnVersion = Globals.VaultServiceVersion.Vault2012;

            LogIn(Application, true);
        }

        /// <summary>
        /// Signs in with the 2012 manager: with useAutoSignIn, the last sign-in is repeated without
        /// the dialog when it asked to sign in automatically; otherwise the dialog asks, filled with
        /// the last sign-in. Tells whether the manager is signed in afterwards.
        /// </summary>
        public static bool LogIn(Autodesk.Catalyst.Components.Framework.Objects.Application application, bool useAutoSignIn)
        {
            PlugIn.PlugIn.CurrentVaultSrvVersion = Globals.VaultServiceVersion.Vault2012;
            PlugIn.PlugIn.VaultSrvMgrInstance = VaultSrvMgr.Instance;
            VaultSrvMgrBase manager = VaultSrvMgr.Instance;

            VaultLoginInfo lastLogin = manager.LoginInfo;
            while (!manager.IsSignedIn())
            {
                VaultLoginInfo loginInfo = lastLogin;
                if (!useAutoSignIn || lastLogin == null || !lastLogin.AutoSignIn)
                {
                    VaultLoginDialog dialog = new VaultLoginDialog(lastLogin);
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return false;
                    loginInfo = dialog.LoginInfo;
                }

                try
                {
                    manager.SignIn(loginInfo);
                }
                catch (Exception ex)
                {
                    string message = ExceptionParser.Instance.GetMessage(ex);
                    ErrorMessageDialog error = new ErrorMessageDialog(Properties.Resources.VaultWarningDialogTitle,
                        string.IsNullOrEmpty(message) ? ex.Message : message);
                    error.ShowDialog(application);
                    // The dialog asks again, filled with what was typed.
                    lastLogin = loginInfo;
                    useAutoSignIn = false;
                }
            }
            return true;
        }
    }
}
