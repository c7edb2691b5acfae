using System;
using System.Text;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents;
using System.Drawing;
using System.Resources;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile
{
    /// <summary>
    /// This element serves as the root of all the extensions implemented by this 
    /// plug-in.  The plug-in can effectively add or remove any number of components offered 
    /// by this plug-in at runtime or compile-time, respectively.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        /// <summary>
        /// This identifier is used to identify any components that are specific to this plug-in.
        /// </summary>
        public virtual string UniqueIdentifier { get { return Globals.UniqueIdentifier; } }

        /// <summary>
        /// Always return saveable.
        /// </summary>
        public virtual PlugInFlags Flags { get { return PlugInFlags.Saveable; } }

        #region Plug-In Events
        
        /// <summary>
        /// This event occurs when this plug-in is activated at runtime.
        /// </summary>
        /// <param name="application">The application used in context</param>
        public virtual void OnActivate(IApplication application)
        {
            // Stored in a static field, so every PlugIn instance shares the last activated
            // application.
            mApplication = (Application)application;
        }

        /// <summary>
        /// This event occurs when this plug-in is deactivated at runtime.
        /// </summary>
        public virtual void OnDeactivate()
        {
        }

        /// <summary>
        /// This event occurs after this plug-in is activated at runtime.  Provides the opportunity
        /// for commands to be created.
        /// </summary>
        public virtual void OnCreateCommands()
        {
            // Must run before OnCreateUI, which fetches this command by id and casts it to the
            // menu and button handler interfaces.
            mApplication.CommandManager.Commands.Add(new CommandPublishMobile(mApplication));
            mApplication.CommandManager.Commands.Add(new CommandPublishWeb(mApplication));
        }

        /// <summary>
        /// This event occurs before this plug-in is deactivated.  Provides the opportunity for
        /// commands to be destroyed.
        /// </summary>
        public virtual void OnDestroyCommands()
        {
        }

        /// <summary>
        /// This event occurs after this plug-in is activated at runtime.  Provides the opportunity
        /// for UI element to be creted.
        /// </summary>
        public virtual void OnCreateUI()
        {
            // Add command controls
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);

            // Add application menu item
            ApplicationMenuItem applicationMenuItemPublish = (ApplicationMenuItem)mApplication.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish");
            // The host publish menu may be absent; then only the ribbon entry is added.
            if (null != applicationMenuItemPublish)
            {
                // nested handler 
                applicationMenuItemPublish.Handler = (IRibbonControlMenuItemHandler)mApplication.CommandManager.Commands[Globals.CommandPublishMobile];

                // add publish mobile menu item
                ApplicationMenuItem applicationMenuItemPublishMobile = mControlContext.ControlDefinitions.CreateApplicationMenuItem((Globals.AppMenuItemPublishMobile));
                // Text and icon come from this assembly's resources; a missing key gives null text
                // or a null icon rather than an exception at this point.
                applicationMenuItemPublishMobile.Text = Resources.GetString("AppMenuItemPublishMobile");
                applicationMenuItemPublishMobile.Icon = (Icon)Resources.GetObject("PublishToMobile");
                // The same command object serves as handler for the parent menu, this item and the
                // ribbon button.
                applicationMenuItemPublishMobile.Handler = (IRibbonControlMenuItemHandler)mApplication.CommandManager.Commands[Globals.CommandPublishMobile];

                // Index 0 puts the mobile entry first in the publish submenu.
                applicationMenuItemPublish.Items.Insert(0, applicationMenuItemPublishMobile);

                // add publish web menu item, after the mobile one
                ApplicationMenuItem applicationMenuItemPublishWeb = mControlContext.ControlDefinitions.CreateApplicationMenuItem(Globals.AppMenuItemPublishWeb);
                applicationMenuItemPublishWeb.Text = Resources.GetString("AppMenuItemPublishWeb");
                applicationMenuItemPublishWeb.Handler = (IRibbonControlMenuItemHandler)mApplication.CommandManager.Commands[Globals.CommandPublishWeb];
                applicationMenuItemPublish.Items.Insert(1, applicationMenuItemPublishWeb);
            }

            // Runs whether or not the application menu item was found.
            CreateRibbonGroup(mControlContext, mApplication);
        }

        /// <summary>
        /// This event occurs before this plug-in is deactivated.  Provides the opportunity for
        /// UI element to be destroyed.
        /// </summary>
        public virtual void OnDestroyUI()
        {
        }

        #endregion

        #region IPlugIn Members

        /// <summary>
        /// This collection of delegates is provided by a plug-in to offer a simple but flexible
        /// mechanism for registering type factories for a given framework object.
        /// </summary>
        /// <remarks>
        /// Attempting to register such factories during OnActivate, OnCreate or OnCreateUI typically fails
        /// due to lazy initialization of the supporting registry.  For this reason, a plug-in should
        /// *NEVER* register type factories in this manner.  Please see MSDN documentation for more information.
        /// </remarks>
        public virtual RegisteredTypeFactories RegisteredTypeFactories { get { return null; } }

        /// <summary>
        /// This event occurs after this plug-in is activated at runtime.  Provides the opportunity
        /// for properties UI element to be creted.
        /// </summary>
        /// <param name="propUI">The property UI used in context</param>
        public virtual void OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }
        #endregion

        #region IPlugIn Members

        /// <summary>
        /// Design Settings for the plugin
        /// </summary>
        public virtual IFrameworkSettings Settings { get { return null; } }

        #endregion

        #region Member Variables

        /// <summary>
        /// Resource stream storage
        /// </summary>
        private static ResourceManager _pResources;  // ref the UI resource file

        /// <summary>
        /// Application held by the host executable
        /// </summary>
        static Application mApplication = null;                       // ref to the primary app

        /// <summary>
        /// the control context
        /// </summary>
        static ControlContext mControlContext = null;                 // ref to the UI

        #endregion

        #region /Construction/Destruction/
        #endregion

        #region /Methods/

        /// <summary>
        /// Singleton pattern resource load function
        /// </summary>
        public static ResourceManager Resources
        {
            // Created lazily on first use and then reused; the static field is not guarded for
            // concurrent first access.
            get
            {
                if (null == _pResources)
                {
                    // Looks up resources named after the PlugIn type in this assembly.
                    _pResources = new ResourceManager(typeof(PlugIn));
                }
                return _pResources;
            }
        }

        /// <summary>
        /// Create the UI for THIS plugin
        /// </summary>
        /// <param name="context"></param>
        /// <param name="application"></param>
        private void CreateRibbonGroup(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            ///--- new publish mode - Mobile device
            RibbonControlButton publishMobileRibbonControlButton = mControlContext.ControlDefinitions.CreateRibbonControlButton(
                Globals.MobilePublisher);
            // The ribbon text uses its own resource key, separate from the menu item text.
            publishMobileRibbonControlButton.Text = Resources.GetString("MobilePublishRibbonItemName");
            publishMobileRibbonControlButton.Icon = (Icon)Resources.GetObject("PublishToMobile");
            publishMobileRibbonControlButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Globals.CommandPublishMobile];
            // Key tip "PM" is the keyboard access letters shown for this item.
            publishMobileRibbonControlButton.KeyTip = "PM";

            // grab the control context of the main UI
            String contextName = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            // The main UI plug-in's context may not be loaded; if it is absent the button is
            // created but never placed on the ribbon.
            if (application.ControlManager.ControlContexts.Contains(contextName))
            {
                ControlContext UIControlContext = mApplication.ControlManager.ControlContexts[contextName];
                // These ids must match the page and group created by the main UI plug-in; a
                // mismatch leaves the button unplaced.
                String pageName = @"Catalyst-Page-Model-Home";    // model home page
                String modelGroupName = @"Catalyst-Group-Model-Publish"; // existing publish group

                // grab the menu
                RibbonPage homePage = UIControlContext.ControlDefinitions.RibbonPages[pageName];
                // Each level is null-checked, but the control lookup and the split button casts
                // below are not, so a missing or differently typed publish control throws.
                if (homePage != null)
                {
                    RibbonPageGroup modelGroup = homePage.Groups[modelGroupName];
                    // make existing list button push a default item
                    if (modelGroup != null)
                    {
                        ((RibbonControlSplitButton)modelGroup.Controls[Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals.CommandPublish]).Items.Add(publishMobileRibbonControlButton);
                    }
                }
            }
        }
        #endregion
    }
}
