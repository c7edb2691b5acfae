using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn
{
    #region - - - Plugin - - -

    /// <summary>
    /// Plug-in entry point; the host calls OnActivate first, then OnCreateCommands before
    /// OnCreateUI, since the menu item and ribbon button look up the command by id.
    /// </summary>
    internal class PlugIn : Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn
    {
        #region - - - Private Members - - -

        /// <summary>
        /// Static so that other classes in the add-in can reach the host application through
        /// PlugIn.Application once OnActivate has run.
        /// </summary>
        private static Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        private static Autodesk.Catalyst.Components.Controls.Objects.ControlContext mControlContext;

        #endregion - - - Private Members - - -

        #region - - - Properties - - -

        public static Autodesk.Catalyst.Components.Framework.Objects.Application Application { get { return mApplication; } }

        #endregion - - - Properties - - -

        #region - - - Construction - - -

        public PlugIn()
        {
        }

        #endregion - - - Construction - - -

        #region - - - IPlugIn Impliementation - - -

        public string UniqueIdentifier { get { return Globals.UniqueIdentifier; } }

        public Autodesk.Catalyst.Components.Interfaces.Framework.PlugInFlags Flags { get { return Autodesk.Catalyst.Components.Interfaces.Framework.PlugInFlags.SupportsUICreation; } }

        public void OnActivate(Autodesk.Catalyst.Components.Interfaces.Framework.IApplication application)
        {
            // The "as" cast leaves this null if the host passes another IApplication type, and
            // every later callback would then fail on it.
            mApplication = application as Autodesk.Catalyst.Components.Framework.Objects.Application;
        }

        public void OnDeactivate()
        {
        }

        public void OnCreateUI()
        {
            // The context is stored because CreateRibbonGroup creates its button through it;
            // OnCreateUI must run before that method.
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);

            // The menu entry is added only if the host's Publish menu item exists; without it the
            // step is skipped quietly.
            Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuItem appMenuItemPublish = mApplication.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish") as Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuItem;
            if (appMenuItemPublish != null)
            {
                Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;

                Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuItem appMenuItemPublishWord = mControlContext.ControlDefinitions.CreateApplicationMenuItem(Globals.AppMenuItemPublishWord);
                appMenuItemPublishWord.Text = Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties.Resources.AppMenuItemPublishWordText;
                appMenuItemPublishWord.Description = Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties.Resources.AppMenuItemPublishWordDescription;
                appMenuItemPublishWord.Icon = Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties.Resources.Publish_Word;
                // The command is resolved by id here, so OnCreateCommands must already have
                // registered it.
                appMenuItemPublishWord.Handler = commands[Globals.CommandPublishWord];

                appMenuItemPublish.Items.Add(appMenuItemPublishWord);
            }

            CreateRibbonGroup();
        }

        public void OnDestroyUI()
        {
        }

        public void OnCreateCommands()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
            commands.Add(new PublishWord.Commands.CommandPublishWord(mApplication));
        }

        public void OnDestroyCommands()
        {
        }

        public void OnCreatePropertiesUI(Autodesk.Catalyst.Components.Interfaces.Framework.IPropertyUI propUI)
        {
        }

        /// <summary>
        /// Returns null because this plug-in registers no type factories and has no settings of its
        /// own.
        /// </summary>
        public Autodesk.Catalyst.Components.Interfaces.Types.RegisteredTypeFactories RegisteredTypeFactories { get { return null; } }

        public Autodesk.Catalyst.Components.Interfaces.Framework.IFrameworkSettings Settings { get { return null; } }

        #endregion - - - IPlugIn Impliementation - - -
        #region - - - Private Methods - - -

        /// <summary>
        /// Puts the publish button into the Publish split button on the model Home page, which
        /// belongs to another plug-in's control context. Each level (context, page, group, split
        /// button) is checked, and if any is missing the button is created but shown nowhere.
        /// </summary>
        private void CreateRibbonGroup()
        {
            Autodesk.Catalyst.Components.Controls.Objects.ControlDefinitions controlDefinitions = mControlContext.ControlDefinitions;

            Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton ribbonControlWordPublisher = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.WordPublisher);
            ribbonControlWordPublisher.Text = Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties.Resources.RibbonItemPublishWordName;
            ribbonControlWordPublisher.Icon = Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties.Resources.Publish_Word;
            ribbonControlWordPublisher.Handler = mApplication.CommandManager.Commands[Globals.CommandPublishWord];
            // Keyboard access key for the button in the ribbon.
            ribbonControlWordPublisher.KeyTip = "W";

            string uniqueId = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            if (mApplication.ControlManager.ControlContexts.Contains(uniqueId))
            {
                Autodesk.Catalyst.Components.Controls.Objects.ControlContext publishContext = mApplication.ControlManager.ControlContexts[uniqueId];

                string pageId = "Catalyst-Page-Model-Home";
                Autodesk.Catalyst.Components.Controls.Objects.RibbonPage page = publishContext.ControlDefinitions.RibbonPages[pageId];

                if (page != null)
                {
                    string publishGroupId = "Catalyst-Group-Model-Publish";
                    Autodesk.Catalyst.Components.Controls.Objects.RibbonPageGroup publishGroup = page.Groups[publishGroupId];

                    if (publishGroup != null)
                    {
                        Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton publishSplitButton = publishGroup.Controls[Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals.CommandPublish] as Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton;
                        if(publishSplitButton != null)
                        {
                            publishSplitButton.Items.Add(ribbonControlWordPublisher);
                        }
                    }
                }
            }
        }

        #endregion - - - Private Methods - - -
    }

    #endregion - - - Plugin - - -
}
