/*
 * Hooks the vector publish command into the host application's plug-in lifecycle. OnActivate
 * stores the host in a static field that the later callbacks read, so it must run first.
 * OnCreateCommands registers the publish command, and OnCreateUI looks it up by the same
 * identifier to use as the handler of a menu item and a ribbon button, so commands must exist
 * before the UI is built. The ribbon button goes into another plug-in's publish split button when
 * that plug-in's control context exists.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn
{
    /// <summary>
    /// Implements the plug-in.
    /// </summary>
    internal class PlugIn : IPlugIn
    {
        #region Members

        /// <summary>
        /// Holds the the application.
        /// </summary>
        private static Application mApplication;

        /// <summary>
        /// Set in OnCreateUI under the plug-in identifier; it holds the menu item and ribbon button
        /// definitions made here.
        /// </summary>
        private static ControlContext mControlContext;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the application.
        /// </summary>
        public static Application Application
        {
            get
            {
                // Null until OnActivate runs, and also null when the host given there is not an
                // Application.
                return (mApplication);
            }
        }

        /// <see cref="IPlugIn.UniqueIdentifier" />
        string IPlugIn.UniqueIdentifier
        {
            get
            {
                return (Globals.UniqueIdentifier);
            }
        }

        /// <see cref="IPlugIn.Flags" />
        PlugInFlags IPlugIn.Flags
        {
            get
            {
                return (PlugInFlags.DisposeAtShutdown);
            }
        }

        #endregion

        #region Methods

        #region Interface Methods

        /// <see cref="IPlugIn.OnActivate" />
        void IPlugIn.OnActivate(IApplication application)
        {
            mApplication = application as Application;
        }

        /// <see cref="IPlugIn.OnDeactivate" />
        void IPlugIn.OnDeactivate()
        {
           
        }

        /// <see cref="IPlugIn.OnCreateCommands" />
        void IPlugIn.OnCreateCommands()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;

            // Registered here so that OnCreateUI can find it by Globals.CommandPublishVector and
            // bind it as a control handler.
            commands.Add(new CommandPublishVector(mApplication));
        }

        /// <see cref="IPlugIn.OnDestroyCommands" />
        void IPlugIn.OnDestroyCommands()
        {
           
        }

        /// <see cref="IPlugIn.OnCreateUI" />
        void IPlugIn.OnCreateUI()
        {
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            ApplicationMenuItem applicationMenuPublish = mApplication.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish") as ApplicationMenuItem;
            // The menu item is added only when the host menu has a Publish entry that is an
            // ApplicationMenuItem; otherwise only the ribbon button is built.
            if(applicationMenuPublish != null)
            {
                Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;

                var menuItem = mControlContext.ControlDefinitions.CreateApplicationMenuItem(Globals.AppMenuItemPublishVector);
                 menuItem.Text = Resources.appMenuItemPublishVector;
                 menuItem.Description = Resources.appMenuItemPublishVectorDesc;
                 menuItem.Icon = Resources.PublishVector;

                // The as cast gives a null handler if the registered command does not implement
                // the menu handler interface.
                menuItem.Handler = commands[Globals.CommandPublishVector] as IRibbonControlMenuItemHandler;

                applicationMenuPublish.Items.Add(menuItem);
            }
            CreateRibbonGroup(mControlContext, mApplication);
        }

        private void CreateRibbonGroup(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            // Uses the field rather than the context argument; on the call from OnCreateUI both
            // are the same object.
            RibbonControlButton ribbonControlButton = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.VectorPublisher);

            ribbonControlButton.Text = Properties.Resources.RibbonItemName;
            ribbonControlButton.Icon = Properties.Resources.PublishVector;
            // The same command instance as the menu item's handler, so both controls run one
            // publish command.
            ribbonControlButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Globals.CommandPublishVector];
            ribbonControlButton.KeyTip = "SG";

            string uniqueIdentifier = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            // The button is placed only if the UI.Commands plug-in has created its control
            // context; otherwise it stays defined here but appears on no ribbon.
            if (application.ControlManager.ControlContexts.Contains(uniqueIdentifier))
            {
                var ctx = mApplication.ControlManager.ControlContexts[uniqueIdentifier];

                var ribbonPageModelHome = ctx.ControlDefinitions.RibbonPages["Catalyst-Page-Model-Home"];
                // A host without the Home page or its Publish group leaves the button unplaced.
                if(ribbonPageModelHome != null)
                {
                    var ribbonPageGroupModelPublish = ribbonPageModelHome.Groups["Catalyst-Group-Model-Publish"];
                    if(ribbonPageGroupModelPublish != null)
                    {
                        // The button becomes an item of the existing split button, found by the
                        // publish plug-in's command identifier, rather than a separate control in
                        // the group.
                        var downloadSplitControl = ribbonPageGroupModelPublish.Controls[Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals.CommandPublish] as RibbonControlSplitButton;

                        downloadSplitControl.Items.Add(ribbonControlButton);
                    }
                }
            }
        }

        /// <see cref="IPlugIn.OnDestroyUI" />
        void IPlugIn.OnDestroyUI()
        {
           
        }

        /// <see cref="IPlugIn.RegisteredTypeFactories" />
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                return (null);
            }
        }

        /// <see cref="IPlugIn.OnCreatePropertiesUI(IPropertyUI)" />
        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        /// <see cref="IPlugIn.Settings" />
        IFrameworkSettings IPlugIn.Settings
        {
            get
            {
                return (null);
            }
        }
        #endregion

        #endregion
    }
}
