/*
 * Registers the DWF publish command with the host and offers it in two places. One is an item at
 * the top of the application menu's Publish entry; the other is a button inside the publish split
 * button of the model Home ribbon page. OnActivate stores the application in a static field, and
 * every later step reads from it. The UI code looks up the command by Globals.CommandPublishDWF,
 * so OnCreateCommands has to have added it before OnCreateUI runs. The remaining interface members
 * are empty or return null.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Controls;

using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Commands;
using APIApp = Autodesk.Catalyst.Components.Framework.Objects.Application;
using System.Windows.Forms;
using DWFCommands = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.PlugIn
{
    // Interface methods

    internal class PlugIn : Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn
    {
        /// <summary>
        /// Static, so other classes can reach the host through the Application property after
        /// activation.
        /// </summary>
        private static APIApp mApplication;
        private static ControlContext mControlContext;


        public static APIApp Application
        {
            get { return mApplication; }
        }

        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.AlwaysLoad; }
        }

        void IPlugIn.OnActivate(Autodesk.Catalyst.Components.Interfaces.Framework.IApplication application)
        {
            // The as-cast gives null when the host object is not an APIApp. The command and UI
            // methods use this field without a null check.
            mApplication = application as APIApp;
        }

        void IPlugIn.OnDeactivate()
        {
        }

        void IPlugIn.OnCreateCommands()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Commands appCommands = mApplication.CommandManager.Commands;
            // The command is given the application so it can work with the host when it runs.
            appCommands.Add(new CommandPublishDWF(mApplication));

        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
            // Creates this plug-in's own control context, named by its identifier. The new menu
            // item and the ribbon button are defined in it.
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            //----- Using ApplicationMenuItem to create the control, because its Handler is IRibbonControlMenuItemHandler
            ApplicationMenuItem continuePublish = mApplication.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish") as ApplicationMenuItem;
            // If the Publish menu item is missing, the menu changes are skipped, but the ribbon
            // button is still created below.
            if (continuePublish != null)
            {
                Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
                // The existing Publish menu item itself is repointed to the DWF command, so
                // choosing it runs a DWF publish.
                continuePublish.Handler = commands[Globals.CommandPublishDWF];

                ApplicationMenuItem publishItem = mControlContext.ControlDefinitions.CreateApplicationMenuItem(Globals.AppMenuItemPublishDWF);
                publishItem.Text = Properties.Resources.AppMenuItemPublishDWF;
                publishItem.Description = Properties.Resources.AppMenuItemPublishDWFDesc;
                publishItem.Icon = Properties.Resources.Publish_DWF;
                publishItem.Handler = commands[Globals.CommandPublishDWF];

                // Inserting at index 0 places the DWF item ahead of any existing Publish
                // sub-items.
                continuePublish.Items.Insert(0, publishItem);
            }
            CreateRibbonGroup(mControlContext, mApplication);
        }       

        void IPlugIn.OnDestroyUI()
        {
        }
        private void CreateRibbonGroup(ControlContext context, APIApp application)
        {
            ControlDefinitions defs = context.ControlDefinitions;
            // The button is defined in this plug-in's context (the same one passed in as context),
            // so its id is prefixed with this assembly's name.
            RibbonControlButton btnPublishToDWF = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.DWFPublisher);
            btnPublishToDWF.Text = Properties.Resources.RibbonItemName;
            btnPublishToDWF.Icon = Properties.Resources.Publish_DWF;
            btnPublishToDWF.Handler = application.CommandManager.Commands[Globals.CommandPublishDWF];
            btnPublishToDWF.KeyTip = "WF";
            string uiName = DWFCommands.UniqueIdentifier;
            // The button is only placed if the UI commands plug-in has registered its context.
            // Otherwise it is defined but appears nowhere on the ribbon.
            if (application.ControlManager.ControlContexts.Contains(uiName))
            {
                ControlContext cxt = mApplication.ControlManager.ControlContexts[uiName];
                string strPageHome = "Catalyst-Page-Model-Home";
                RibbonPage pageHome = cxt.ControlDefinitions.RibbonPages[strPageHome];
                if (pageHome != null)
                {
                    string strGroupPublish = "Catalyst-Group-Model-Publish";
                    RibbonPageGroup gp = pageHome.Groups[strGroupPublish];
                    if (gp != null)
                    {
                        // Looks up the publish control by the Publish plug-in's command id and
                        // treats it as a split button. The DWF button is added after its existing
                        // items.
                        RibbonControlSplitButton btnSplit = gp.Controls[Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals.CommandPublish] as RibbonControlSplitButton;
                        btnSplit.Items.Add(btnPublishToDWF);
                    }
                }
            }

        }
        /// <summary>
        /// This plug-in supplies no type factories or settings, so both getters return null.
        /// </summary>
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get { return null; }
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }
        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }
    }
}
