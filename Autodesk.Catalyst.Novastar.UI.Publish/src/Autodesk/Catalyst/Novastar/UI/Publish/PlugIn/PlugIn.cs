using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Document = Autodesk.Catalyst.Components.Framework.Objects.Document;
using PublishArea = Autodesk.Catalyst.Novastar.UI.Publish.HUD.PublishArea;
using EventContextTiming = Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming;
using Autodesk.Catalyst.Novastar.UI.Publish.HUD;
using Autodesk.Catalyst.Novastar.UI.Publish.HUD.Controls;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.Menus;
using Autodesk.Catalyst.Novastar.Components.Documents.Contexts;
using Autodesk.Catalyst.PlugIns.YouTubeWebServices.Services;
using Autodesk.Catalyst.PlugIns.FacebookWebServices.Services;

namespace Autodesk.Catalyst.Novastar.UI.Publish.PlugIn
{
	/// <summary>
	/// PlugIn class description:
	/// This class provides an implementation of the IPlugIn interface that
	/// contains the highest level of logic for this Catalyst Plugin
	/// </summary>
	class PlugIn : IPlugIn
	{
		//store the Application as a member field so it is easy to access
		private static Application mApplication;

		//store a mapping for Documents to PublishArea HUDs
		private static Dictionary<Document, PublishArea> mPublishAreaDocDict;
		/// <summary>
		/// Holds the options panel HUD for each open document, kept in step with
		/// mPublishAreaDocDict: both are filled when a document opens and both are emptied when it
		/// closes.
		/// </summary>
		private static Dictionary<Document, Autodesk.Catalyst.Novastar.UI.Publish.HUD.Controls.PublishAreaOptions> mPublishAreaOptionsDict;

		//Contextual Ribbon Controls for Publish Area context menu
		private static RibbonControlButton mEditPublishArea;
		/// <summary>
		/// Created once in OnCreateUI and reused by every publish area context menu; its check
		/// state is reset from the active document's frame each time the menu is shown.
		/// </summary>
		private static RibbonControlCheckBox mPublishAreaVisibility;

		/// <summary>
		/// Held so the services can be initialized when the application is ready and logged out on
		/// deactivation; both stay null until OnActivate runs.
		/// </summary>
		private YouTubeWebServices mYouTubeService;
		private FacebookWebServices mFacebookService;

		/// <summary>
		/// Returns the Application singleton
		/// </summary>
		public static Application Application
		{
			get { return mApplication; }
		}

        /// <summary>
        /// A property that stores and retrieves the current mapping of Documents to PublishArea HUDs
        /// </summary>
        public static Dictionary<Document, PublishArea> PublishAreaHUDDictionary
        {
            get { return mPublishAreaDocDict; }
            set { mPublishAreaDocDict = value; }
        }

		#region IPlugIn Members

		/// <summary>
		/// Should return a GUID-style string that uniquely identifies this plugin. 
		/// </summary>
		string IPlugIn.UniqueIdentifier
		{
			get { return Globals.UniqueIdentifier; }
		}

		/// <summary>
		/// Return flags that guide Catalyst in loading/unloading the plugin. 
		/// </summary>
		PlugInFlags IPlugIn.Flags
		{
			get { return PlugInFlags.Active; }
		}

		/// <summary>
		/// Called when the plugin should be activated. Any once-per-system objects should be initialized here.
		/// </summary>
		/// <param name="application">The application being managed by Catalyst.</param>
		void IPlugIn.OnActivate(IApplication application)
		{
            // The dictionaries are created before any document event is subscribed, so a handler
            // never sees a null map.
            mPublishAreaDocDict = new Dictionary<Document, PublishArea>();
            mPublishAreaOptionsDict = new Dictionary<Document, PublishAreaOptions>();

			// Every handler below dereferences mApplication, so activation assumes the host passes
			// a concrete Application and not just some other IApplication.
			mApplication = application as Application;

            mApplication.EventManager.DocumentEvents.OnDocumentEventOpened += new DocumentOpenEventContextHandler(DocumentEvents_OnDocumentEventOpened);
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventDeactivated);
            mApplication.EventManager.DocumentEvents.OnDocumentEventClosed += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);

            // Subscribe to the context menu even. We need to add our ribbon controls to the context menu if activated
            // on the publish HUD
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventShow += new ContextMenuEventShowContextHandler(ContextMenuEvents_OnContextMenuEventShow);

            // Create and register the YouTubeWebService
            mYouTubeService = new YouTubeWebServices();
            // Registration happens here, but sign-in waits for the ready event, because the shown
            // code calls Initialize only after the application reports it is ready.
            application.ServiceManager.RegisterService(mYouTubeService);

            // Create and register the FacebookWebService
            mFacebookService = new FacebookWebServices();
            application.ServiceManager.RegisterService(mFacebookService);
            //Listen to ApplicationEventReady
            mApplication.ApplicationEvents.OnApplicationEventReady += new ApplicationEventContextHandler(ApplicationEvents_OnApplicationEventReady);
		}

        //Attempt to login if there was active credentials from last session
        void ApplicationEvents_OnApplicationEventReady(ApplicationEventContext context)
        {
            // The ready event fires before and after; only the After pass starts the services, so
            // each Initialize runs once per ready notification.
            if (context.Timing == EventContextTiming.After)
            {
                if (mYouTubeService != null)
                {
                    mYouTubeService.Initialize();
                }

                if (mFacebookService != null)
                {
                    mFacebookService.Initialize();
                }

            }
        }

        /// <summary>
        /// React to a document about to be closed in Catalyst.
        /// </summary>
        /// <param name="context"></param>
        void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            // Cleanup runs on the Before pass, while the document still exists, so the HUDs can be
            // hidden before their document goes away.
            if (context.Timing == EventContextTiming.Before)
            {
                Document doc = context.Document;
                if (doc != null)
                {
                    PublishArea publishArea;
                    if (mPublishAreaDocDict.TryGetValue(doc, out publishArea))
                    {
                        // The frame is hidden before it is removed from the map; once removed,
                        // nothing here can reach it to hide it later.
                        publishArea.Hide();
                        mPublishAreaDocDict.Remove(doc);
                    }

                    PublishAreaOptions publishAreaOptions;
                    if(mPublishAreaOptionsDict.TryGetValue(doc, out publishAreaOptions))
                    {
                        publishAreaOptions.Hide();
                        mPublishAreaOptionsDict.Remove(doc);
                        // UnAdvice runs after the panel is out of the map, so no other handler can
                        // look it up once it has been detached.
                        publishAreaOptions.UnAdvice();
                        publishAreaOptions = null;
                    }

                }
            }
        }

        /// <summary>
        /// React to a document about to be deactivated in Catalyst
        /// </summary>
        /// <param name="context"></param>
        void DocumentEvents_OnDocumentEventDeactivated(DocumentEventContext context)
        {
            // Deactivation only hides the HUDs and keeps the map entries, so activating the
            // document again can show the same objects.
            if (context.Timing == EventContextTiming.Before)
            {
                Document doc = context.Document;
                if (doc != null)
                {
                    PublishArea publishArea;
                    if (mPublishAreaDocDict.TryGetValue(doc, out publishArea))
                    {
                        publishArea.Hide();
                    }

                    PublishAreaOptions publishAreaOptions;
                    if (mPublishAreaOptionsDict.TryGetValue(doc, out publishAreaOptions))
                    {
                        publishAreaOptions.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// React to a document having been activated in Catalyst.
        /// </summary>
        /// <param name="context"></param>
        void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
        {
            if (context.Timing == EventContextTiming.After)
            {
                Document doc = context.Document;
                if (doc != null)
                {
                    PublishArea publishArea;
                    if (mPublishAreaDocDict.TryGetValue(doc, out publishArea))
                    {
                        // Visible records the user's choice from the visibility toggle. A frame
                        // the user hid stays hidden when its document becomes active again, and
                        // IsShowing prevents showing it twice.
                        if (!publishArea.IsShowing() && publishArea.Visible)
                        {
                            publishArea.Show();
                        }
                    }

                    PublishAreaOptions publishAreaOptions;
                    if(mPublishAreaOptionsDict.TryGetValue(doc, out publishAreaOptions))
                    {
                        // Unlike the frame, the options panel has no visibility flag here, so it
                        // is always shown again on activation.
                        publishAreaOptions.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Respond to a document opened in Catalyst.
        /// This method creates and adds a PublishArea HUD to each opened document.
        /// </summary>
        /// <param name="context"></param>
        void DocumentEvents_OnDocumentEventOpened(DocumentOpenEventContext context)
        {
            // Documents opened without a window, when Visible is false, get no HUDs and no map
            // entries, so the other handlers skip them through TryGetValue.
            if (context.Timing == EventContextTiming.After && context.Visible == true)
            {
                Document doc = context.Document;
                if (doc != null)
                {
                    // This assumes the active sheet is an IllustrationSheet; any other sheet type
                    // makes the cast null and this line throws.
                    if ((doc.ActiveSheet as IllustrationSheet).PublishArea == null)
                    {
                        // Apply the default size in case one of the toggle buttons is clicked before the 2D HUD
                        if (mApplication.CommandManager.Commands.Count != 0)
                        {
                            // The command list is empty until OnCreateCommands has run, so a
                            // document opened earlier takes the fallback sizing below.
                            Command createDefaultPublishAreaCommand = mApplication.CommandManager.Commands[Globals.CommandCreateDefaultPublishArea];
                            createDefaultPublishAreaCommand.ExecuteContext = doc;
                            createDefaultPublishAreaCommand.Execute();
                            // ExecuteContext is cleared after the run so the shared command does
                            // not keep a reference to this document.
                            createDefaultPublishAreaCommand.ExecuteContext = null;
                        }
                        else
                        {
                            #region Use the largest predefined resolution that fits inside the client window
                            System.Drawing.Size clientWindowSize = doc.DefaultWindow.ClientWindowSize;
                            int width = 0;
                            int height =0;
                            foreach (var predefinedResolution in Autodesk.Catalyst.Novastar.UI.Publish.Objects.PredefinedResolutions.Instance)
                            {
                                // The loop keeps the last resolution that fits strictly inside the
                                // client area, not necessarily the largest one. If none fits, the
                                // frame is created as 0 by 0.
                                if (predefinedResolution.Width < clientWindowSize.Width && predefinedResolution.Height < clientWindowSize.Height)
                                {
                                    height = predefinedResolution.Height;
                                    width = predefinedResolution.Width;
                                }
                            }
                            
                            (doc.ActiveSheet as IllustrationSheet).PublishArea = new Autodesk.Catalyst.Components.Framework.Objects.PublishArea(doc, new System.Drawing.Size(width, height), 72); 
                            #endregion
                        }

                    }

                    // Create and show the Publish 2D HUD
                    PublishArea publishArea = new PublishArea(mApplication, doc);
                    // Add throws if the same document is opened twice without a close in between,
                    // because a document gets only one entry.
                    mPublishAreaDocDict.Add(doc, publishArea);
                    publishArea.Show();

                    // Create and show the Publish Options HUD
                    PublishAreaOptions publishAreaOptions = new PublishAreaOptions(mApplication, doc, (doc.ActiveSheet as IllustrationSheet).PublishArea);
                    // The options panel is bound to the sheet's PublishArea object that was
                    // assigned above, so that assignment has to happen first.
                    mPublishAreaOptionsDict.Add(doc, publishAreaOptions); 
                    publishAreaOptions.Show();

                }
            }
        }

        /// <summary>
        /// Called when the plugin should be deactivated. All other objects the plugin has created/added to the
        /// running Catalyst instance should be closed/removed in this method.
        /// </summary>
        void IPlugIn.OnDeactivate()
        {
            // Each new delegate compares equal to the one that was added, because it uses the same
            // target and method, so this removes the original subscription.
            mApplication.EventManager.DocumentEvents.OnDocumentEventOpened -= new DocumentOpenEventContextHandler(DocumentEvents_OnDocumentEventOpened);
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventDeactivated);
            mApplication.EventManager.DocumentEvents.OnDocumentEventClosed -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);

            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventShow -= new ContextMenuEventShowContextHandler(ContextMenuEvents_OnContextMenuEventShow);

            mApplication.ApplicationEvents.OnApplicationEventReady -= new ApplicationEventContextHandler(ApplicationEvents_OnApplicationEventReady);

            // Logging out at deactivation also disables any active publish areas, as the comments
            // below note.
            if (mYouTubeService != null)
            {
                //Will disable all publish areas if active
                mYouTubeService.Logout();
            }

            if(mFacebookService != null)
            {
                //Will disable all publish areas if active
                mFacebookService.Logout();
            }
            
        }

        /// <summary>
        /// Should create any commands that are unique to the Model/Illustration Business/UI Type.
        /// </summary>
        void IPlugIn.OnCreateCommands()
        {
            // Custom Commands Added to support user interaction
            mApplication.CommandManager.Commands.Add(new CommandEditPublishArea(mApplication));
            // The document open handler looks this command up by name, so it has to be registered
            // before it can size new frames.
            mApplication.CommandManager.Commands.Add(new CommandCreateDefaultPublishArea(mApplication));
            mApplication.CommandManager.Commands.Add(new CommandPublishAreaToggleVisibility(mApplication));

        }

        /// <summary>
        /// Called when the plugin should destroy the cached commands.
        /// </summary>
        void IPlugIn.OnDestroyCommands()
        {
        }

        /// <summary>
        /// Called when the plugin should create its UI (menus & context menus) for the current UI Type.Before calling, 
        /// Catalyst will set up the menu context correctly.
        /// </summary>
        void IPlugIn.OnCreateUI()
        {
            // Adding Ribbon with Publish button to the ModelUIContext
            // define the UI paramaters
            string controlContextName = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.UniqueIdentifier;
            // The ribbon is attached to the Commands plugin's control context; if that plugin has
            // not registered it, no publish UI is created.
            if (mApplication.ControlManager.ControlContexts.Contains(controlContextName))
            {
                ControlContext newControlContext = mApplication.ControlManager.ControlContexts[controlContextName];

                ControlDefinitions controlDefinitions = newControlContext.ControlDefinitions;

                // The ribbonPageName must match the name of the existing page to add the group to.
                string ribbonPageName = "Catalyst-Page-Model-Home";
                // The page is looked up by its fixed name. If the page is missing, the group and
                // both context controls are skipped, and mEditPublishArea and
                // mPublishAreaVisibility stay null.
                RibbonPage ribbonPage = newControlContext.ControlDefinitions.RibbonPages[ribbonPageName];

                if (ribbonPage != null)
                {
                    string groupName = "Catalyst-Group-Model-Publish";
                    RibbonPageGroup newGroup = controlDefinitions.CreateRibbonPageGroup(groupName);

                    newGroup.Text = Autodesk.Catalyst.Novastar.UI.Publish.Properties.Resources.RibbonGroupPublish;
                    newGroup.Order = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.RibbonPageGroupOrder.HomePublish;

                    // Insert at the end of the page
                    ribbonPage.Groups.Add(newGroup);

                    // Create the publish split button
                    RibbonControlSplitButton splitControl = CreatePublishSplitButton(controlDefinitions, mApplication);
                    splitControl.KeyTip = "P";
                    newGroup.Controls.Add(splitControl);

                    // Create the edit publish area button
                    String commandEditPubArea = Globals.CommandEditPublishArea;
                    mEditPublishArea = controlDefinitions.CreateRibbonControlButton(commandEditPubArea);
                    mEditPublishArea.Image = Autodesk.Catalyst.Novastar.UI.Publish.Properties.Resources.Edit;
                    mEditPublishArea.Text = Autodesk.Catalyst.Novastar.UI.Publish.Properties.Resources.EditPublishArea;
                    // The handler is looked up by the same name the control was created with, so
                    // the command names and control names have to match.
                    mEditPublishArea.Handler = (IRibbonControlButtonHandler)Application.CommandManager.Commands[commandEditPubArea];

                    // Create the toggle visibility button
                    String commandTogPubAreaVis = Globals.CommandPublishAreaToggleVisibility;
                    mPublishAreaVisibility = controlDefinitions.CreateRibbonControlCheckBox(commandTogPubAreaVis);
                    mPublishAreaVisibility.Image = Autodesk.Catalyst.Novastar.UI.Publish.Properties.Resources.Visibility_Enabled;
                    // IsChecked and CheckState are both set, here and when the menu opens, so the
                    // checkbox appears checked whichever one the control reads.
                    mPublishAreaVisibility.IsChecked = true;
                    mPublishAreaVisibility.CheckState = true;
                    mPublishAreaVisibility.Text = Autodesk.Catalyst.Novastar.UI.Publish.Properties.Resources.PublishAreaVisibility;
                    mPublishAreaVisibility.Handler = (IRibbonControlButtonHandler)Application.CommandManager.Commands[commandTogPubAreaVis];
                }
            }
        }

        /// <summary>
        /// Called when the plugin should destroy all Ui previously created.
        /// </summary>
        void IPlugIn.OnDestroyUI()
        {
        }

        /// <summary>
        /// For plugins that embed r2 objects (Scene, Animation, etc.), define a set
        /// of factories here. Return null if the plugin does not need this functionality.
        /// </summary>
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get { return null; }
        }

        /// <summary>
        /// Called when the plugin should create new properties UI if it has any.
        /// </summary>
        /// <param name="propUI"></param>
        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        /// <summary>
        /// Returns the settings this plugin would like CatalystApp to use for tolerances, etc.
        /// Return null if the plugin does not need this functionality.
        /// </summary>
        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }

        /// <summary>
        /// Shows the publish area context menu with the edit and
        /// visibility toggle ribbon controls.
        /// </summary>
        /// <param name="context"></param>
        void ContextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
        {
            if (context.Source is ContextMenuPublishAreaSource)
            {
                #pragma warning disable 219
                ContextMenuPublishAreaSource contextMenuSource = context.Source as ContextMenuPublishAreaSource;
                #pragma warning restore 219

                Autodesk.Catalyst.Novastar.UI.Publish.Menus.PublishAreaContextMenu contextMenu = new Autodesk.Catalyst.Novastar.UI.Publish.Menus.PublishAreaContextMenu(context);
                
                Autodesk.Catalyst.Components.Controls.Objects.RibbonControls controls = new Autodesk.Catalyst.Components.Controls.Objects.RibbonControls();
                
                controls.Add(mEditPublishArea);

                //checker for visibility and set checkbox value
                PublishArea publishArea;
                // TryGetValue throws if there is no active document, because null is not a valid
                // dictionary key. If the active document has no frame, the checkbox keeps its last
                // state.
                PlugIn.PublishAreaHUDDictionary.TryGetValue(PlugIn.Application.ActiveDocument, out publishArea);
                if (publishArea != null)
                {
                    mPublishAreaVisibility.IsChecked = publishArea.Visible;
                    mPublishAreaVisibility.CheckState = publishArea.Visible;
                }

                controls.Add(mPublishAreaVisibility);
                contextMenu.SetRibbonControls(controls);
                contextMenu.Show();
            }
        }
        #endregion

        #region PlugIn Setup Methods
        /// <summary>
        /// Create the Publish split button.
        /// </summary>
        /// <param name="controlDefinitions">Newly created control definitions</param>
        /// <param name="application">Reference to the current application</param>
        internal static RibbonControlSplitButton CreatePublishSplitButton(ControlDefinitions controlDefinitions, Application application)
        {
            String commandName = Globals.CommandPublish;
            // EmptyListAction together with the model's empty command means pressing the button
            // itself does nothing by default.
            RibbonControlSplitButton newControl = controlDefinitions.CreateRibbonControlSplitButton(commandName, RibbonListButtonStyle.EmptyListAction) as RibbonControlSplitButton;
            
            newControl.Text = Autodesk.Catalyst.Novastar.UI.Publish.Properties.Resources.RibbonGroupPublish;
            // The button keeps showing the list item that was chosen most recently.
            newControl.IsSynchronizedWithCurrentItem = true;
            newControl.IsSplit = true;
            newControl.ListStyle = RibbonSplitButtonListStyle.List;
            newControl.ListImageSize = RibbonImageSize.Large;
            newControl.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandEmptyForModel];

            return newControl;
        }

        #endregion

    }
}
