using System;
using System.Reflection;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.UI;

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

        public Application()
            : base(new NovastarApplicationInformation())
        {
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

        private void AddApplicationMenuItem(string uniqueIdentifier, string text)
        {
            ApplicationMenuItem item = new ApplicationMenuItem(uniqueIdentifier);
            item.Text = text;
            ApplicationMenu.Items.Add(item);
        }
    }
}
