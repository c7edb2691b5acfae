/*
 * Forms the base for a publisher's plug-in, turning a set of control ids, texts, icon and key tip
 * into a command and its UI. The loader is expected to call OnActivate, then OnCreateCommands,
 * then OnCreateUI. Activation stores the application, the command step builds and registers the
 * subclass's command, and the UI step hangs that command on an application menu item and a ribbon
 * button. The application reference is static, so every publisher plug-in shares the one set last.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Novastar.UI.Publish.Objects
{
    /// <summary>
    /// What a publisher's plug-in does: it registers the publish command and adds it under the
    /// application menu's Publish item and in the Home page's publish split button. It does not name
    /// IPlugIn itself, since the plug-in loader creates every IPlugIn type it finds; each publisher's
    /// plug-in does.
    /// </summary>
    public abstract class PublisherPlugIn
    {
        /// <summary>
        /// Static, so it is shared by all subclasses; the last OnActivate call sets it for every
        /// publisher's plug-in.
        /// </summary>
        private static Application mApplication;
        private readonly string mAppMenuItemId;
        private readonly string mAppMenuItemText;
        private readonly string mAppMenuItemDescription;
        private readonly string mRibbonButtonId;
        private readonly string mRibbonButtonText;
        private readonly Icon mIcon;
        private readonly string mKeyTip;
        /// <summary>
        /// Set in OnCreateCommands and used as the handler in OnCreateUI, so commands must be
        /// created before the UI.
        /// </summary>
        private Command mCommand;

        protected PublisherPlugIn(string appMenuItemId, string appMenuItemText, string appMenuItemDescription, string ribbonButtonId, string ribbonButtonText, Icon icon, string keyTip)
        {
            mAppMenuItemId = appMenuItemId;
            mAppMenuItemText = appMenuItemText;
            mAppMenuItemDescription = appMenuItemDescription;
            mRibbonButtonId = ribbonButtonId;
            mRibbonButtonText = ribbonButtonText;
            mIcon = icon;
            mKeyTip = keyTip;
        }

        /// <summary>
        /// Lets other code reach the application the plug-ins were activated with; it stays null
        /// until OnActivate runs.
        /// </summary>
        public static Application Application { get { return mApplication; } }

        /// <summary>
        /// The name of the publisher's assembly, which its Globals prefix their identifiers with.
        /// </summary>
        public string UniqueIdentifier { get { return GetType().Assembly.GetName().Name; } }

        public PlugInFlags Flags { get { return PlugInFlags.SupportsUICreation; } }

        protected abstract Command CreateCommand(Application application);

        /// <summary>
        /// Uses an "as" cast, so an IApplication of another type leaves the stored application
        /// null.
        /// </summary>
        public void OnActivate(IApplication application)
        {
            mApplication = application as Application;
        }

        public void OnDeactivate()
        {
        }

        public void OnCreateCommands()
        {
            // Each plug-in asks its subclass for the command once and registers that same
            // instance, which the menu item and the ribbon button later share.
            mCommand = CreateCommand(mApplication);
            mApplication.CommandManager.Commands.Add(mCommand);
        }

        public void OnDestroyCommands()
        {
        }

        public void OnCreateUI()
        {
            // The controls are defined in a context named after this plug-in's assembly, so each
            // publisher keeps its own context.
            ControlContext controlContext = mApplication.ControlManager.ControlContexts.Create(UniqueIdentifier);

            // The menu item is added only when the application menu has a Publish item of the
            // expected type; otherwise that step is skipped and the ribbon button is still built.
            ApplicationMenuItem appMenuItemPublish = mApplication.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish") as ApplicationMenuItem;
            if (appMenuItemPublish != null)
            {
                ApplicationMenuItem appMenuItem = controlContext.ControlDefinitions.CreateApplicationMenuItem(mAppMenuItemId);
                appMenuItem.Text = mAppMenuItemText;
                appMenuItem.Description = mAppMenuItemDescription;
                appMenuItem.Icon = mIcon;
                appMenuItem.Handler = mCommand;
                appMenuItemPublish.Items.Add(appMenuItem);
            }

            // The button is always created, but it is shown only if the split button below is
            // found.
            RibbonControlButton ribbonButton = controlContext.ControlDefinitions.CreateRibbonControlButton(mRibbonButtonId);
            ribbonButton.Text = mRibbonButtonText;
            ribbonButton.Icon = mIcon;
            ribbonButton.Handler = mCommand;
            ribbonButton.KeyTip = mKeyTip;

            // The publish split button is the Publish plug-in's, on the Home page of the commands' context.
            string uniqueId = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            // If the commands plug-in has not created its context, or the page, group or split
            // button is missing, each null check stops the lookup and the button is not placed
            // anywhere.
            if (mApplication.ControlManager.ControlContexts.Contains(uniqueId))
            {
                RibbonPage page = mApplication.ControlManager.ControlContexts[uniqueId].ControlDefinitions.RibbonPages["Catalyst-Page-Model-Home"];
                RibbonPageGroup publishGroup = page == null ? null : page.Groups["Catalyst-Group-Model-Publish"];
                // The split button's id is this Publish assembly's CommandPublish identifier,
                // which is not the subclass's own id.
                RibbonControlSplitButton publishSplitButton = publishGroup == null ? null : publishGroup.Controls[Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals.CommandPublish] as RibbonControlSplitButton;
                if (publishSplitButton != null)
                {
                    publishSplitButton.Items.Add(ribbonButton);
                }
            }
        }

        public void OnDestroyUI()
        {
        }

        public void OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        /// <summary>
        /// Returning null here means a publisher plug-in registers no type factories and provides
        /// no settings.
        /// </summary>
        public RegisteredTypeFactories RegisteredTypeFactories { get { return null; } }

        public IFrameworkSettings Settings { get { return null; } }
    }
}
