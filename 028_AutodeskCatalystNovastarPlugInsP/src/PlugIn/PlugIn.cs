using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.PlugIn
{
    /// <summary>
    /// Adds the web site publish command under the application menu's Publish item and in the Home
    /// page's publish split button.
    /// </summary>
    internal class PlugIn : IPlugIn
    {
        private static Application mApplication;
        private static ControlContext mControlContext;

        public static Application Application { get { return mApplication; } }

        public string UniqueIdentifier { get { return Globals.UniqueIdentifier; } }

        public PlugInFlags Flags { get { return PlugInFlags.SupportsUICreation; } }

        public void OnActivate(IApplication application)
        {
            mApplication = application as Application;
        }

        public void OnDeactivate()
        {
        }

        public void OnCreateCommands()
        {
            mApplication.CommandManager.Commands.Add(new CommandPublishFlash(mApplication));
        }

        public void OnDestroyCommands()
        {
        }

        public void OnCreateUI()
        {
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            Command command = mApplication.CommandManager.Commands[Globals.CommandPublishFlash];

            ApplicationMenuItem appMenuItemPublish = mApplication.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish") as ApplicationMenuItem;
            if (appMenuItemPublish != null)
            {
                ApplicationMenuItem appMenuItemPublishFlash = mControlContext.ControlDefinitions.CreateApplicationMenuItem(Globals.AppMenuItemPublishFlash);
                appMenuItemPublishFlash.Text = Resources.AppMenuItemPublishFlashText;
                appMenuItemPublishFlash.Description = Resources.AppMenuItemPublishFlashDescription;
                appMenuItemPublishFlash.Icon = Resources.PublishFlash;
                appMenuItemPublishFlash.Handler = command;
                appMenuItemPublish.Items.Add(appMenuItemPublishFlash);
            }

            RibbonControlButton ribbonControlFlashPublisher = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.FlashPublisher);
            ribbonControlFlashPublisher.Text = Resources.RibbonItemPublishFlashName;
            ribbonControlFlashPublisher.Icon = Resources.PublishFlash;
            ribbonControlFlashPublisher.Handler = command;
            ribbonControlFlashPublisher.KeyTip = "W";

            string uniqueId = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            if (mApplication.ControlManager.ControlContexts.Contains(uniqueId))
            {
                RibbonPage page = mApplication.ControlManager.ControlContexts[uniqueId].ControlDefinitions.RibbonPages["Catalyst-Page-Model-Home"];
                RibbonPageGroup publishGroup = page == null ? null : page.Groups["Catalyst-Group-Model-Publish"];
                RibbonControlSplitButton publishSplitButton = publishGroup == null ? null : publishGroup.Controls[Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals.CommandPublish] as RibbonControlSplitButton;
                if (publishSplitButton != null)
                {
                    publishSplitButton.Items.Add(ribbonControlFlashPublisher);
                }
            }
        }

        public void OnDestroyUI()
        {
        }

        public void OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        public RegisteredTypeFactories RegisteredTypeFactories { get { return null; } }

        public IFrameworkSettings Settings { get { return null; } }
    }
}
