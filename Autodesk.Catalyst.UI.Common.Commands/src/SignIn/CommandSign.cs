/*
 * Toggles sign-in through an IdentityAndStorageService and keeps the ribbon button's icon and
 * tooltip in step with the login state. GetService looks for the registered instance whose
 * UniqueIdentifier equals one fixed GUID. It temporarily unregisters each other instance of that
 * service type so the next lookup returns another one, then registers them all again. OnExecute
 * logs out when logged in and logs in otherwise; OnUpdateUI swaps the button between the signed-in
 * and signed-out icon and tooltip text. Both do nothing when no matching service is found.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Framework.Services;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.UI.Common.PlugIn;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.SignIn
{
    internal class CommandSign : Command
    {
        public CommandSign(Application application) : base(application)
        {
        }

        protected override void OnExecute()
        {
            var service = GetService();

            // Without a matching service the command does nothing.
            if (service == null)
                return;

            if (service.LoggedIn)
            {
                service.Logout();
            }
            else
            {
                service.Login();
            }
        }

        #region IObject

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandSign; }
        }

        #endregion

        #region Command

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            var service = GetService();

            if (service == null)
                return;

            // The button is looked up through the control manager by this command. If it is not a
            // RibbonControlButton or has no Support, nothing is updated.
            var button = Application.ControlManager.LookUpRibbonControlByCommand(this) as RibbonControlButton;

            if (button != null && button.Support != null)
            {
                // Checking the icon first lets repeated UI updates return early: the tooltip is
                // rewritten and refreshed only when the login state differs from what the button
                // already shows.
                if (service.LoggedIn)
                {
                    //if already signed in, just return, no need to set tool tip again
                    if (button.Icon == Statics.SignedInIcon)
                        return;
                    //set icon
                    button.Icon = Statics.SignedInIcon;

                    // The tooltip title is a label from resources followed by the signed-in user
                    // id.
                    if (button.ToolTips.Count > 0)
                    {
                        (button.ToolTips.ActiveToolTip() as FullToolTip).Title = Resources.ToolTipUserName +
                                                                                 service.UserId;
                        (button.ToolTips.ActiveToolTip() as FullToolTip).Content = Resources.TooltipContentSignedIn;
                    }
                }
                else
                {
                    if (button.Icon == Statics.SignedOutIcon)
                        return;

                    button.Icon = Statics.SignedOutIcon;

                    if (button.ToolTips.Count > 0)
                    {
                        (button.ToolTips.ActiveToolTip() as FullToolTip).Title = Resources.TooltipTitleNotSignedIn;
                        (button.ToolTips.ActiveToolTip() as FullToolTip).Content = Resources.TooltipContentNotSignedIn;
                    }
                }

                // Reached only after the icon was switched, so the refresh picks up the new title
                // and content.
                button.UpdateTooTip();
            }
        }

        #endregion

        #region protected 

        /// <summary>
        /// Steps through the registered services of the identity-and-storage type one at a time:
        /// each lookup returns one instance, and unregistering it lets the next lookup return a
        /// different one.
        /// </summary>
        protected IdentityAndStorageService GetService()
        {
            var serviceList = new List<IdentityAndStorageService>();
            IdentityAndStorageService result = null;
            var tempService =
                Application.ServiceManager.GetService(IdentityAndStorageService.IdentityAndStorageServiceType) as
                IdentityAndStorageService;

            // The loop stops at the first instance with the fixed GUID, or when the lookup yields
            // null, for example when none is left or the result is not an
            // IdentityAndStorageService.
            while (tempService != null)
            {
                if (tempService.UniqueIdentifier != new Guid("{6465406E-6798-47E7-A2Ab-B9A2FA2C2C4B}"))
                {
                    // Each non-matching service is unregistered so the lookup can move past it,
                    // and is remembered so it can be registered again.
                    Application.ServiceManager.UnregisterService(tempService);

                    serviceList.Add(tempService);
                }
                else
                {
                    // The matching service stays registered and the loop ends here.
                    result = tempService;
                    break;
                }

                tempService =
                    Application.ServiceManager.GetService(IdentityAndStorageService.IdentityAndStorageServiceType) as
                    IdentityAndStorageService;
            }

            // Registers every set-aside service again. If none matched, result stays null.
            foreach (var service in serviceList)
            {
                Application.ServiceManager.RegisterService(service);
            }

            return result;
        }

        #endregion
    }
}
