using System;
using System.Reflection;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.UI;
using ViewSettingsOfUser = Autodesk.Catalyst.Novastar.Components.Application.Settings.ViewSettings;

namespace Autodesk.Catalyst.Novastar.Components.Application.Objects
{
    /// <summary>
    /// The program's application: the framework's application with the program's names and
    /// versions, and the application menu items that the plug-ins fill with their own entries.
    /// </summary>
    public class Application : Autodesk.Catalyst.Components.Framework.Objects.Application
    {
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        public static readonly string CommandWelcomeScreen = string.Concat(UniqueIdentifier, ".CommandWelcomeScreen");

        private ViewSettingsOfUser mViewSettings;

        public Application()
            : base(new NovastarApplicationInformation())
        {
        }

        /// <summary>
        /// The user's view settings, read from the user settings folder when first asked for.
        /// </summary>
        public ViewSettingsOfUser ViewSettings
        {
            get
            {
                if (mViewSettings == null)
                {
                    mViewSettings = Autodesk.Catalyst.Components.Core.Utility.Settings.DeserializeUserSettings<ViewSettingsOfUser>(ViewSettingsOfUser.UniqueId)
                        ?? new ViewSettingsOfUser();
                }
                return mViewSettings;
            }
        }

        /// <summary>
        /// Begins the framework's application, then adds the application menu items that the
        /// plug-ins look up by identifier when they make their user interface.
        /// </summary>
        public override void OnApplicationBegin(IClientApplication clientApplication)
        {
            base.OnApplicationBegin(clientApplication);
            AddApplicationMenuItem(ApplicationMenuItems.ApplicationMenuItemPublish, "Publish");
            AddApplicationMenuItem(ApplicationMenuItems.ApplicationMenuItemVaultServer, "Vault Server");
            AddApplicationMenuItem("AppliationMenu-ADSKAccounts", "Accounts");
            AddApplicationMenuItem(ApplicationMenuItems.ApplicationMenuItemJALRANIXAccounts, "Sign In");
        }

        /// <summary>
        /// The view settings are written back when the application ends.
        /// </summary>
        public override void OnApplicationEnd()
        {
            if (mViewSettings != null)
            {
                Autodesk.Catalyst.Components.Core.Utility.Settings.SerializeUserSettings(ViewSettingsOfUser.UniqueId, mViewSettings);
            }
            base.OnApplicationEnd();
        }

        private void AddApplicationMenuItem(string uniqueIdentifier, string text)
        {
            ApplicationMenuItem item = new ApplicationMenuItem(uniqueIdentifier);
            item.Text = text;
            ApplicationMenu.Items.Add(item);
        }
    }
}
