using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.PlugIn
{
    /// <summary>
    /// Adds the video publish command under the application menu's Publish item and in the Home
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
            mApplication.CommandManager.Commands.Add(new CommandPublishVideo(mApplication));
        }

        public void OnDestroyCommands()
        {
        }

        public void OnCreateUI()
        {
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            Command command = mApplication.CommandManager.Commands[Globals.CommandPublishAVI];

            ApplicationMenuItem appMenuItemPublish = mApplication.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish") as ApplicationMenuItem;
            if (appMenuItemPublish != null)
            {
                ApplicationMenuItem appMenuItemPublishAVI = mControlContext.ControlDefinitions.CreateApplicationMenuItem(Globals.AppMenuItemPublishAVI);
                appMenuItemPublishAVI.Text = Resources.AppMenuItemPublishAVIText;
                appMenuItemPublishAVI.Description = Resources.AppMenuItemPublishAVIDescription;
                appMenuItemPublishAVI.Icon = Resources.PublishAnimation;
                appMenuItemPublishAVI.Handler = command;
                appMenuItemPublish.Items.Add(appMenuItemPublishAVI);
            }

            RibbonControlButton ribbonControlAVIPublisher = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.AVIPublisher);
            ribbonControlAVIPublisher.Text = Resources.RibbonItemPublishAVIName;
            ribbonControlAVIPublisher.Icon = Resources.PublishAnimation;
            ribbonControlAVIPublisher.Handler = command;
            ribbonControlAVIPublisher.KeyTip = "V";

            string uniqueId = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            if (mApplication.ControlManager.ControlContexts.Contains(uniqueId))
            {
                RibbonPage page = mApplication.ControlManager.ControlContexts[uniqueId].ControlDefinitions.RibbonPages["Catalyst-Page-Model-Home"];
                RibbonPageGroup publishGroup = page == null ? null : page.Groups["Catalyst-Group-Model-Publish"];
                RibbonControlSplitButton publishSplitButton = publishGroup == null ? null : publishGroup.Controls[Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals.CommandPublish] as RibbonControlSplitButton;
                if (publishSplitButton != null)
                {
                    publishSplitButton.Items.Add(ribbonControlAVIPublisher);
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
