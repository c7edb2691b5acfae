/*
 * Connects a Vault add-in to the host application and keeps the shared Vault state for the rest of
 * the add-in in static fields and properties. OnActivate subscribes to application and document
 * events, registers exception parsers and registers the Vault service. OnCreateCommands fills the
 * command collection, and OnCreateUI then builds menu items and a ribbon page whose handlers are
 * looked up by command name in that collection. The ribbon page is added to the host ribbon on the
 * first application-ready or document-activated event. Document events queue check-out messages,
 * offer check-in when a file closes and warn before out-of-date files update. OnDeactivate
 * reverses the subscriptions, signs out and saves the last chosen login version.
 */
using System;
using System.IO;
using System.Web.Services.Protocols;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Messages;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Service;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Settings;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility;
using Autodesk.Catalyst.Talrerex.Toolkits.VaultSrvBase.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Microsoft.Web.Services3;
using CoreSettings = Autodesk.Catalyst.Components.Core.Utility.Settings;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn
{
	/// <summary>
	/// Host-facing plug-in object; most state lives in static fields, so the static properties can
	/// be read by other add-in code without a reference to this instance.
	/// </summary>
	internal class PlugIn : IPlugIn
	{
		#region Feilds

		/// <summary>
		/// Set only in OnActivate, from the IApplication passed in; every handler and builder below
		/// reads it, so none of them work before activation.
		/// </summary>
		private static Application mApplication;
		/// <summary>
		/// Control context created in OnCreateUI under the plug-in's unique identifier; it owns the
		/// menu items and ribbon controls defined here.
		/// </summary>
		private static ControlContext mControlContext;
		/// <summary>
		/// Guards against adding the Vault ribbon page twice, since both the application-ready
		/// handler and the document-activated handler try to add it.
		/// </summary>
		private static bool mRibbonPagesLoaded;
		/// <summary>
		/// Built in OnCreateUI but only attached to the ribbon by the event handlers, so OnCreateUI
		/// must run before those events for the page to be non-null when added.
		/// </summary>
		private RibbonPage mVaultRibbonPage;
		/// <summary>
		/// Login split button created in CreateAccessGroup; its item order fixes the index mapping
		/// used by ActiveLoginBtnVersion (0 is the VDF login item, 1 is the plain login item).
		/// </summary>
		private static RibbonControlSplitButton mLogInSplitBtn;
		private static VaultSrvMgrBase mVaultSrvMgrInstance;
		/// <summary>
		/// Service version currently in use; the VaultSrvMgrInstance getter only runs its session
		/// check when this is Vault2012.
		/// </summary>
		private static Globals.VaultServiceVersion mCurrentVaultSrvVersion;
		/// <summary>
		/// Lazily read by the Settings property and written back by OnDeactivate; holds the last
		/// login version as the text "2013" or "2012".
		/// </summary>
		private static VaultVersionSettings mSettings;

		#endregion 

		#region Properties
		public static Application Application
		{
			get { return PlugIn.mApplication; }
		} 

		/// <summary>
		/// Shared Vault service manager. Assigning it also hands it the current Application, so a
		/// manager assigned before OnActivate gets whatever mApplication holds at that moment.
		/// </summary>
		public static VaultSrvMgrBase VaultSrvMgrInstance
		{
			set
			{
				PlugIn.mVaultSrvMgrInstance = value;
				PlugIn.mVaultSrvMgrInstance.Application = Application;
			}

			/// Automatically sign in when it has been signed out.
			get
			{
				// Only a signed-in manager on the 2012 service is probed; other versions and a
				// null manager are returned as they are.
				if (mVaultSrvMgrInstance != null
					&& mVaultSrvMgrInstance.IsSignedIn()
					&& CurrentVaultSrvVersion == Globals.VaultServiceVersion.Vault2012)
				{
					// GetRootFolder is a cheap server call used as a session probe, so every read
					// of this property while signed in to 2012 makes a round trip to the server.
					try
					{
						mVaultSrvMgrInstance.GetRootFolder();
					}
					catch (Exception exception)
					{
						// The SOAP parser extracts the server error code; only code "300" triggers
						// a re-sign-in, and any other exception from the probe is swallowed and
						// the manager is returned unchanged.
						SoapExceptionParser parser = new SoapExceptionParser();
						if (parser.GetErrorCode(exception) == "300")
						{
							mVaultSrvMgrInstance.ReSignIn();
						}
					}
				}
			
				return PlugIn.mVaultSrvMgrInstance;
			}
		} 
		

		/// the activate version of vault service.
		public static Globals.VaultServiceVersion CurrentVaultSrvVersion
		{
			get { return PlugIn.mCurrentVaultSrvVersion; }
			set
			{
				PlugIn.mCurrentVaultSrvVersion = value;
			}
		}

		/// <summary>
		/// Maps the login split button's current item to a service version: index 0 gives
		/// Vault2013, index 1 gives Vault2012, any other index gives None.
		/// </summary>
		public static Globals.VaultServiceVersion ActiveLoginBtnVersion
		{
			get
			{
				if (mLogInSplitBtn.CurrentIndex == 0)
				{
					return Globals.VaultServiceVersion.Vault2013;
				}
				else if (mLogInSplitBtn.CurrentIndex == 1)
				{
					return Globals.VaultServiceVersion.Vault2012;
				}
				else
				{
					return Globals.VaultServiceVersion.None;
				}
			}

			set
			{
				// Only Vault2012 and Vault2013 move the selection; None or any other value leaves
				// the current index as it was.
				switch (value)
				{
					case Globals.VaultServiceVersion.Vault2012:
						mLogInSplitBtn.CurrentIndex = 1;
						break;
					case Globals.VaultServiceVersion.Vault2013:
						mLogInSplitBtn.CurrentIndex = 0;
						break;
					default:
						break;
				}
			}
		}

		#endregion


		#region PlugIn

		#region Operations

		#region UI

		/// <summary>
		/// Retrieve the unique string that identifies a PlugIn
		/// </summary>
		public string UniqueIdentifier
		{
			get { return Globals.UniqueIdentifier; }
		}

		/// <summary>
		/// Retrieves a 'PlugInFlags' value to indicate to the framework which optional callbacks
		/// can be safely called on this PlugIn instance
		/// </summary>
		public PlugInFlags Flags
		{
			get { return PlugInFlags.FrameworkPlugIn; }
		}

		/// <summary>
		/// Receives notification when the PlugIn is activated.  The PlugIn should perform application 
		/// level initialization here since it can not rely on the OnCreateUI or OnCreateCommand to 
		/// have been invoked prior to this callback
		/// </summary>
		/// <param name="application">application the new PlugIn instance currently running within</param>
		public void OnActivate(IApplication application)
		{
			// The cast yields null if the host passes a different IApplication implementation, and
			// every line after it dereferences mApplication.
			mApplication = application as Application;

			// Application event
			mApplication.ApplicationEvents.OnApplicationEventReady += new ApplicationEventContextHandler(ApplicationEvents_OnApplicationEventReady);

			// Document event.
			mApplication.EventManager.DocumentEvents.OnDocumentEventActivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
			mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventDeactivated);
			mApplication.EventManager.DocumentEvents.OnDocumentEventModified += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventModified);
			mApplication.EventManager.DocumentEvents.OnDocumentEventSaveOnClose += new DocumentSaveOnCloseContextHandler(DocumentEvents_OnDocumentEventSaveOnClose);
			mApplication.EventManager.DocumentEvents.OnDocumentEventQueryClose += new DocumentEventQueryCloseContextHandler(DocumentEvents_OnDocumentEventQueryClose);
			mApplication.EventManager.DocumentEvents.OnDocumentEventUpdated += new DocumentUpdateEventContextHandler(DocumentEvents_OnDocumentEventUpdated);

			// Register new parsers
			ExceptionParser parser = ExceptionParser.Instance;
			// Registers message and error-code extraction per exception type;
			// ExceptionParser.Instance.GetMessage in PromptCheckInFile relies on these to turn
			// SOAP and web failures into readable text.
			parser.AddParser(typeof(SoapException), new SoapExceptionParser());
			parser.AddParser(typeof(System.Net.WebException), new WebExceptionParser());
			// ResponseProcessingException from the web services stack is handled by the same
			// parser as plain web exceptions.
			parser.AddParser(typeof(ResponseProcessingException), new WebExceptionParser());

			// The Vault service singleton is registered with the host; OnDeactivate unregisters
			// the same instance.
			mApplication.ServiceManager.RegisterService(VaultService.Instance);
		}


		/// <summary>
		/// Receives notification when the PlugIn is deactivated.  The PlugIn should perform application 
		/// level destruction here. Note that the application level PlugIn will only be deactivated upon
		/// exiting the application
		/// </summary>
		public void OnDeactivate()
		{
			// Unregisters the service first, then removes the event handlers; removing with
			// freshly created delegates works because delegates compare equal when target and
			// method match.
			mApplication.ServiceManager.UnregisterService(VaultService.Instance);

			// Application event
			mApplication.ApplicationEvents.OnApplicationEventReady -=
				new ApplicationEventContextHandler(ApplicationEvents_OnApplicationEventReady);

			// Document event.
			mApplication.EventManager.DocumentEvents.OnDocumentEventActivated -= 
				new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
			mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated -= 
				new DocumentEventContextHandler(DocumentEvents_OnDocumentEventDeactivated);
			mApplication.EventManager.DocumentEvents.OnDocumentEventModified -= 
				new DocumentEventContextHandler(DocumentEvents_OnDocumentEventModified);
			mApplication.EventManager.DocumentEvents.OnDocumentEventSaveOnClose -= 
				new DocumentSaveOnCloseContextHandler(DocumentEvents_OnDocumentEventSaveOnClose);
			mApplication.EventManager.DocumentEvents.OnDocumentEventQueryClose -= 
				new DocumentEventQueryCloseContextHandler(DocumentEvents_OnDocumentEventQueryClose);
			mApplication.EventManager.DocumentEvents.OnDocumentEventUpdated -=
				new DocumentUpdateEventContextHandler(DocumentEvents_OnDocumentEventUpdated);
			// A still-active session is ended without user interaction on exit; this read of
			// VaultSrvMgrInstance can itself trigger the 2012 session probe and re-sign-in.
			if (VaultSrvMgrInstance != null && VaultSrvMgrInstance.IsSignedIn())
			{
				VaultSrvMgrInstance.SignOutSilently();
			}

			// Settings are saved only if they were loaded earlier through the Settings property.
			if (mSettings != null)
			{
				// Anything other than Vault2013, including None, is stored as "2012";
				// ApplicationEvents_OnApplicationEventReady reads it back the same way.
				mSettings.LastLoginVaultVersion = 
					ActiveLoginBtnVersion == Globals.VaultServiceVersion.Vault2013 ?
					"2013" : "2012";
				CoreSettings.SerializeUserSettings(VaultVersionSettings.UniqueId, mSettings);
			}
		}


		/// <summary>
		/// Invoked when the framework is requesting that the PlugIn creates its UI entities
		/// </summary>
		public void OnCreateUI()
		{
			// Every control below is defined through this context, which is keyed by the plug-in's
			// unique identifier.
			mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);

			// Add menu item under Application Server
			ApplicationMenuItem vaultRootItem = mApplication.ApplicationMenu.GetApplicationMenuItemById("AppliationMenu-VaultServer") as ApplicationMenuItem;
			// Menu items are added only if the host exposes the Vault server menu; the ribbon page
			// is built either way.
			if (vaultRootItem != null)
			{
				// Handlers are taken from the command collection by name, so these lookups expect
				// OnCreateCommands to have added the commands already.
				Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;

				// Menu order: VDF login, login and logout, then a separator, then check in, check
				// out and undo check out.
				string cmdLogInVDF = Globals.CommandLogInVDF;
				ApplicationMenuItem item = mControlContext.ControlDefinitions.CreateApplicationMenuItem(cmdLogInVDF);
				item.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogInVDFText;
				item.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.AppMenuLogIn2013Description;
				item.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogIn_32x32;
				item.Handler = commands[cmdLogInVDF];
				vaultRootItem.Items.Add(item);

				string cmdLogIn = Globals.CommandLogIn;
				ApplicationMenuItem item2 = mControlContext.ControlDefinitions.CreateApplicationMenuItem(cmdLogIn);
				item2.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogInText;
				item2.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.AppMenuLogInDescription;
				item2.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogIn_32x32;
				item2.Handler = commands[cmdLogIn];
				vaultRootItem.Items.Add(item2);
				
				string cmdLogOut = Globals.CommandLogOut;
				ApplicationMenuItem item3 = mControlContext.ControlDefinitions.CreateApplicationMenuItem(cmdLogOut);
				item3.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogOutText;
				item3.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.AppMenuLogOutDescription;
				item3.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogOut_32x32;
				item3.Handler = commands[cmdLogOut];
				vaultRootItem.Items.Add(item3);
				
				// Separator divides the session commands above from the file-status commands
				// below.
				vaultRootItem.Items.Add(mControlContext.ControlDefinitions.CreateRibbonControlSeparator());

				string cmdCheckIn = Globals.CommandCheckIn;
				ApplicationMenuItem item4 = mControlContext.ControlDefinitions.CreateApplicationMenuItem(cmdCheckIn);
				item4.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.CheckInText;
				item4.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.AppMenuCheckInDescription;
				item4.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultCheckIn_32x32;
				item4.Handler = commands[cmdCheckIn];
				vaultRootItem.Items.Add(item4);

				string cmdCheckOut = Globals.CommandCheckOut;
				ApplicationMenuItem item5 = mControlContext.ControlDefinitions.CreateApplicationMenuItem(cmdCheckOut);
				item5.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.CheckOutText;
				item5.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.AppMenuCheckOutDescription;
				item5.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultCheckOut_32x32;
				item5.Handler = commands[cmdCheckOut];
				vaultRootItem.Items.Add(item5);

				string cmdUndoCheckOut = Globals.CommandUndoCheckOut;
				ApplicationMenuItem item6 = mControlContext.ControlDefinitions.CreateApplicationMenuItem(cmdUndoCheckOut);
				item6.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.UndoCheckOutText;
				item6.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.AppMenuUndoCheckOutDescription;
				item6.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultUndoCheckOut_32x32;
				item6.Handler = commands[cmdUndoCheckOut];
				vaultRootItem.Items.Add(item6);
			}

			// The page is only built and stored here; it reaches the ribbon later through the
			// application-ready or document-activated handler.
			mVaultRibbonPage = PlugIn.Create(PlugIn.mControlContext, PlugIn.mApplication);
		}

		/// <summary>
		/// Invoked when the framework is requesting that the PlugIn destroys its UI entities
		/// </summary>
		public void OnDestroyUI()
		{
		}

		/// <summary>
		/// Invoked when the framework is requesting that the PlugIn creates its command entities
		/// </summary>
		public void OnCreateCommands()
		{
			// Eleven commands are added, each given mApplication, so OnActivate must have run
			// first; their names must match the Globals.Command* ids the UI uses to look them up.
			Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
			// Create command
			commands.Add(new CommandCheckIn(mApplication));
			commands.Add(new CommandCheckOut(mApplication));
			commands.Add(new CommandUndoCheckOut(mApplication));
			commands.Add(new CommandLogIn(mApplication));
			commands.Add(new CommandLogOut(mApplication));
			commands.Add(new CommandOpen(mApplication));
			commands.Add(new CommandMapFolders(mApplication));
			commands.Add(new CommandGoToWorkspace(mApplication));
			commands.Add(new CommandInsert(mApplication));
			commands.Add(new CommandRefresh(mApplication));
			commands.Add(new CommandLogInVDF(mApplication));
		}

		/// <summary>
		/// Invoked when the framework is requesting that the PlugIn destroys its command entities
		/// </summary>
		public void OnDestroyCommands()
		{
		}

		/// <summary>
		/// Receives notification when the PlugIn is requested of create the PropertiesUI
		/// </summary>
		/// <param name="propUI">provides access to Features, Properties and Options</param>
		public void OnCreatePropertiesUI(IPropertyUI propUI)
		{
		}

		public RegisteredTypeFactories RegisteredTypeFactories
		{
			get
			{
				// No type factories are provided to the framework.
				return null;
			}
		}

		/// <summary>
		/// Loads the user settings on first read and caches them in the static field, so later
		/// reads and OnDeactivate share the same object.
		/// </summary>
		public IFrameworkSettings Settings
		{
			get
			{
				if (mSettings == null)
				{
					// Read settings
					mSettings =
						CoreSettings.DeserializeUserSettings<VaultVersionSettings>(VaultVersionSettings.UniqueId);
				}
				return mSettings;
			}
		}
		#endregion 

		#endregion

		#endregion

		#region Method

		/// <summary>
		/// Create vault ribbon page
		/// </summary>
		private static RibbonPage Create(ControlContext context, Application application)
		{
			// Builds the Vault ribbon page with the access group first and the file-status group
			// second.
			ControlDefinitions controlDefinitions = context.ControlDefinitions;
			
			RibbonPage page = controlDefinitions.CreateRibbonPage("Catalyst-Page-Model-Vault");
			page.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.RibbonPageVault;
			page.KeyTip = "T";
			page.Order = 65540u;
			
			// The access group also creates mLogInSplitBtn, so ActiveLoginBtnVersion is only
			// usable once this has run.
			RibbonPageGroup accessGroup = CreateAccessGroup(controlDefinitions, application);
			page.Groups.Add(accessGroup);
				
			RibbonPageGroup fileStatusGroup = CreateFileStatusGroup(controlDefinitions, application);
			page.Groups.Add(fileStatusGroup);

			return page;
		}

		/// <summary>
		/// Create access group on vault ribbon page
		/// </summary>
		private static RibbonPageGroup CreateAccessGroup(ControlDefinitions controlDefinitions, Application application)
		{
			RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup(
				"Catalyst-Group-Vault-Access");
			group.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.RibbonGroupAccessVault;
			group.KeyTip = "A";
			group.Order = Globals.RibbonPageGroupOrder.AccessVault;
			#region LogIn
			
			string cmdLogInVDF = Globals.CommandLogInVDF;
			// The split button and its first item share the VDF login command id and handler, so
			// clicking the main part runs the VDF login.
			mLogInSplitBtn = controlDefinitions.CreateRibbonControlSplitButton(
				cmdLogInVDF);
			mLogInSplitBtn.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogInText;
			// The selected list item becomes the split button's current item, which is the
			// CurrentIndex that ActiveLoginBtnVersion reads and sets.
			mLogInSplitBtn.IsSynchronizedWithCurrentItem = true;
			mLogInSplitBtn.IsSplit = true;
			mLogInSplitBtn.ListImageSize = RibbonImageSize.Small;
			mLogInSplitBtn.ListStyle = RibbonSplitButtonListStyle.LargeWithText;
			mLogInSplitBtn.RibbonControlSize = RibbonControlSize.Large;
			mLogInSplitBtn.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogIn_32x32;
			mLogInSplitBtn.Handler = application.CommandManager.Commands[cmdLogInVDF];
			mLogInSplitBtn.KeyTip = "L";

			RibbonControlButton vd2013LogInBtn =
				controlDefinitions.CreateRibbonControlButton(cmdLogInVDF);
			vd2013LogInBtn.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogInVDFText;
			vd2013LogInBtn.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogInText;
			vd2013LogInBtn.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogIn_32x32;
			vd2013LogInBtn.Image = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogIn_16x16.ToBitmap();
			vd2013LogInBtn.Handler = application.CommandManager.Commands[cmdLogInVDF];
			// Added first, so it sits at index 0 of the split button's items.
			mLogInSplitBtn.Items.Add(vd2013LogInBtn);
			
			string cmdLogIn = Globals.CommandLogIn;
			RibbonControlButton vaultServer2012LogInBtn = controlDefinitions.CreateRibbonControlButton(
				cmdLogIn);
			vaultServer2012LogInBtn.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogInText;
			vaultServer2012LogInBtn.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogInText;
			vaultServer2012LogInBtn.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogIn_32x32;
			vaultServer2012LogInBtn.Image = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogIn_16x16.ToBitmap();
			vaultServer2012LogInBtn.Handler = application.CommandManager.Commands[cmdLogIn];
			// Added second, so it sits at index 1 of the split button's items.
			mLogInSplitBtn.Items.Add(vaultServer2012LogInBtn);
			
			// The split button goes into the group only after both items are added, and the logout
			// button follows it.
			group.Controls.Add(mLogInSplitBtn);

			string cmdLogOut = Globals.CommandLogOut;
			RibbonControlButton buttonLogOut = controlDefinitions.CreateRibbonControlButton(
				cmdLogOut);
			buttonLogOut.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogOutText;
			buttonLogOut.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.LogOutText;
			buttonLogOut.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogOut_32x32;
			buttonLogOut.Image = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultLogOut_16X16.ToBitmap();
			buttonLogOut.Handler = application.CommandManager.Commands[cmdLogOut];
			buttonLogOut.KeyTip = "O";
			group.Controls.Add(buttonLogOut);
			#endregion

			#region open
			

			string cmdOpen = Globals.CommandOpen;
			RibbonControlButton buttonOpen = controlDefinitions.CreateRibbonControlButton(cmdOpen);
			buttonOpen.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.OpenFromVaultText;
			buttonOpen.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.OpenFromVaultText;
			buttonOpen.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultOpenFromVault_32x32;
			buttonOpen.Image = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultOpenFromVault_16x16.ToBitmap();
			buttonOpen.Handler = application.CommandManager.Commands[cmdOpen];
			buttonOpen.KeyTip = "P";
			
			group.Controls.Add(buttonOpen);
			#endregion

			#region insert

			string cmdInsert = Globals.CommandInsert;
			RibbonControlButton buttonInsert = controlDefinitions.CreateRibbonControlButton(cmdInsert);
			buttonInsert.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.InsertFromVaultText;
			buttonInsert.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.InsertFromVaultTitle;
			buttonInsert.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultInsertFromVault_32x32;
			buttonInsert.Image = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultInsertFromVault_16x16.ToBitmap();
			buttonInsert.Handler = application.CommandManager.Commands[cmdInsert];
			buttonInsert.KeyTip = "I";

			group.Controls.Add(buttonInsert);
			#endregion

			#region Separator1
			// Separates the login, open and insert buttons from the workspace subgroup.
			RibbonControlSeperator Separator1 = controlDefinitions.CreateRibbonControlSeparator();
			group.Controls.Add(Separator1);
			#endregion
			
			#region RibbonPageSubGroup

			#region Workspace Folder and map folders
			// Subgroup that stacks map-folders and go-to-workspace vertically, split by a row
			// break.
			RibbonPageSubGroup subGroup1 = controlDefinitions.CreateRibbonPageSubGroup("MappingFolderS");

			string cmdMapFolders = Globals.CommandMapFolders;
			RibbonControlButton Buttonmapfolders = controlDefinitions.CreateRibbonControlButton(cmdMapFolders);
			Buttonmapfolders.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.MapFoldersText;
			Buttonmapfolders.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.MapFoldersText;
			Buttonmapfolders.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultMapFolders_32x32;
			Buttonmapfolders.Image = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultMapFolders_16x16.ToBitmap();
			Buttonmapfolders.Handler = application.CommandManager.Commands[cmdMapFolders];
			Buttonmapfolders.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
			Buttonmapfolders.RibbonControlSize = RibbonControlSize.ExtraLarge;
			Buttonmapfolders.KeyTip = "M";
			subGroup1.Controls.Add(Buttonmapfolders);
			// Row break places the go-to-workspace button on its own row below map folders.
			subGroup1.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());

			string cmdGoToWorkspace = Globals.CommandGoToWorkspace;
			RibbonControlButton ButtonfileWorkspace = controlDefinitions.CreateRibbonControlButton(cmdGoToWorkspace);
			ButtonfileWorkspace.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.GoToWorkspaceText;
			ButtonfileWorkspace.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.GoToWorkspaceText;
			ButtonfileWorkspace.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.Folder_32x32;
			ButtonfileWorkspace.Handler = application.CommandManager.Commands[cmdGoToWorkspace];
			ButtonfileWorkspace.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
			ButtonfileWorkspace.RibbonControlSize = RibbonControlSize.ExtraLarge;
			ButtonfileWorkspace.KeyTip = "G";
			subGroup1.Controls.Add(ButtonfileWorkspace);
			#endregion
			
			group.Controls.Add(subGroup1);
			#endregion 
				
			return group;
		}

		/// <summary>
		/// Create File status group on vault ribbon page
		/// </summary>
		private static RibbonPageGroup CreateFileStatusGroup(ControlDefinitions controlDefinitions, Application application)
		{
			// Group holding check in, check out, undo check out and refresh, in that order.
			RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup(
				"Catalyst-Group-Vault-FileStatus");
			group.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.RibbonGroupFileStatusVault;
			group.KeyTip = "F";
			group.Order = Globals.RibbonPageGroupOrder.FileStatusVault;

			#region CheckIn

			string cmdCheckIn = Globals.CommandCheckIn;
			RibbonControlButton button = controlDefinitions.CreateRibbonControlButton(cmdCheckIn);
			button.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.CheckInText;
			button.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.CheckInText;
			button.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultCheckIn_32x32;
			button.Image = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultCheckIn_16x16.ToBitmap();
			button.Handler = application.CommandManager.Commands[cmdCheckIn];
			// Two-letter key tips ("CI", "CO") tell check in and check out apart, since both start
			// with C.
			button.KeyTip = "CI";
			group.Controls.Add(button);

			#endregion

			#region CheckOut

			string cmdCheckOut = Globals.CommandCheckOut;
			RibbonControlButton buttonCheckOut = controlDefinitions.CreateRibbonControlButton(cmdCheckOut);
			buttonCheckOut.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.CheckOutText;
			buttonCheckOut.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.CheckOutText;
			buttonCheckOut.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultCheckOut_32x32;
			buttonCheckOut.Image = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultCheckOut_16x16.ToBitmap();
			buttonCheckOut.Handler = application.CommandManager.Commands[cmdCheckOut];
			buttonCheckOut.KeyTip = "CO";
			group.Controls.Add(buttonCheckOut);

			#endregion

			#region Undo CheckOut

			string cmdUndoCheckOut = Globals.CommandUndoCheckOut;
			RibbonControlButton buttonUndoCheckOut = controlDefinitions.CreateRibbonControlButton(
				cmdUndoCheckOut);
			buttonUndoCheckOut.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.UndoCheckOutText;
			buttonUndoCheckOut.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.UndoCheckOutText;
			buttonUndoCheckOut.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultUndoCheckOut_32x32;
			buttonUndoCheckOut.Image = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultUndoCheckOut_16x16.ToBitmap();
			buttonUndoCheckOut.Handler = application.CommandManager.Commands[cmdUndoCheckOut];
			buttonUndoCheckOut.KeyTip = "U";
			group.Controls.Add(buttonUndoCheckOut);

			#endregion

			#region  refresh

			string cmdRefresh = Globals.CommandRefresh;
			RibbonControlButton buttonRefresh = controlDefinitions.CreateRibbonControlButton(cmdRefresh);
			buttonRefresh.Text = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.RefreshText;
			buttonRefresh.Description = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.RefreshDescription;
			// Unlike the other buttons, refresh sets only the large icon and no small image.
			buttonRefresh.Icon = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultRefresh;
			buttonRefresh.Handler = application.CommandManager.Commands[cmdRefresh];
			buttonRefresh.KeyTip = "R";
			group.Controls.Add(buttonRefresh);
			#endregion

			return group;
		}

		/// <summary>
		/// On the post-ready event, attaches the ribbon page once and restores the login split
		/// button choice from saved settings.
		/// </summary>
		private void ApplicationEvents_OnApplicationEventReady(ApplicationEventContext context)
		{
			if (context.Timing == EventContextTiming.After)
			{
				if (!mRibbonPagesLoaded)
				{
					mApplication.ControlManager.Ribbon.Pages.Add(mVaultRibbonPage);
					mRibbonPagesLoaded = true;
				}

				// Reading Settings here may deserialize them from disk on first use.
				VaultVersionSettings settings = this.Settings as VaultVersionSettings;
				if (settings != null)
				{
					// "2013" selects the VDF login item (index 0); any other stored value selects
					// the plain login item (index 1).
					PlugIn.ActiveLoginBtnVersion =
						settings.LastLoginVaultVersion == "2013" ?
						Globals.VaultServiceVersion.Vault2013 : Globals.VaultServiceVersion.Vault2012;
				}
			}
		}

		/// <summary>
		/// Also attaches the ribbon page, in case a document activates before the ready event;
		/// mRibbonPagesLoaded keeps the page from being added twice.
		/// </summary>
		void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
		{
			if (context.Timing == EventContextTiming.After)
			{
				if (!mRibbonPagesLoaded)
				{
					mApplication.ControlManager.Ribbon.Pages.Add(mVaultRibbonPage);
					mRibbonPagesLoaded = true;
				}
			}
		}

		/// <summary>
		/// After each modification, queues a check-out message on the document's default window so
		/// check-out handling runs through the window's message queue.
		/// </summary>
		void DocumentEvents_OnDocumentEventModified(DocumentEventContext context)
		{
			if (context.Timing == EventContextTiming.After)
			{
				context.Document.DefaultWindow.MessageQueue.Add(new CheckOutMessage(context.Document));
			}
		}

		/// <summary>
		/// Clears the stored check-out prompt choice for this file name when the document is
		/// deactivated.
		/// </summary>
		void DocumentEvents_OnDocumentEventDeactivated(DocumentEventContext context)
		{
			if (context.Timing == EventContextTiming.After)
			{
				CheckOutFilePrompt.ResetCheckOutPromptOption(context.Document.Storage.Filename);
			}
		}

		/// <summary>
		/// Offers check-in only after the save has finished and only when the file was saved back
		/// to the path it was opened from.
		/// </summary>
		void DocumentEvents_OnDocumentEventSaveOnClose(DocumentSaveOnCloseEventContext context)
		{
			if (context.Timing == EventContextTiming.After && context.SavedAtOpenPath)
			{
				PromptCheckInFile(context.Application, context.Document);
			}
		}

		/// <summary>
		/// Runs on every timing of the query-close event, with no Before/After check.
		/// </summary>
		void DocumentEvents_OnDocumentEventQueryClose(DocumentEventQueryCloseContext context)
		{
			// Read-only storage cannot be checked in from here, so no prompt is shown.
			if (!context.Document.Storage.CanSave)
			{
				return;
			}

			// Dirty documents get no prompt here; the save-on-close handler prompts after they are
			// saved at their open path.
			if (context.Document.IsDirty())
			{
				return;
			}

			PromptCheckInFile(context.Application, context.Document);
		}

		/// <summary>
		/// Works only in the Before phase, so cancelling the update can still take effect.
		/// </summary>
		void DocumentEvents_OnDocumentEventUpdated(DocumentUpdateEventContext context)
		{
			if (context.Timing == EventContextTiming.After)
			{
				return;
			}

			// With a document, checks its Vault state; without one, the update comes from a
			// translator and its target file name may be redirected to a Vault copy.
			if (context.Document != null)
			{
				Document document = context.Document;
				if (document == null)
				{
					return;
				}

				// No service manager means no Vault session to ask about file status, so the
				// update goes ahead.
				if (VaultSrvMgrInstance == null)
				{
					return;
				}

				FileStatusInVault fileStatus = VaultUtility.GetFileStatusInVault(document.Storage.Filename);
				bool checkedOutByMe = VaultUtility.FileIsCheckedOutByMeOnCurrentMachine(document.Storage.Filename);
				// Non-short-circuit &: both status queries above have run by now anyway; the
				// warning shows only for an out-of-date file that is not checked out by this user
				// on this machine.
				if (fileStatus == FileStatusInVault.OutOfDate &
					!checkedOutByMe)
				{
					TaskDialog taskDialog = new TaskDialog("Prompt document out of date");
					taskDialog.CommonButtons = TaskDialogCommonButtons.OK;
					taskDialog.DefaultButton = (int)TaskDialogResult.OK;
					taskDialog.AllowDialogCancellation = true;
					taskDialog.MainInstruction = 
						string.Format(Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.FileOutOfDatePrompt);
					taskDialog.CustomMainIcon = System.Drawing.SystemIcons.Warning;
					taskDialog.WindowTitle = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultWarningDialogTitle;
					taskDialog.PositionRelativeToWindow = true;
					TaskDialogResult buttonInfo = (TaskDialogResult)taskDialog.Show(mApplication.MDIParent.Window.Handle);
					// OK cancels the update, so the out-of-date local file is not updated; other
					// dialog results let it proceed.
					if ((int)TaskDialogResult.OK == (int)(buttonInfo))
					{
						context.EventCanceled = true;
					}
				}
			}
			else
			{
				// Options must be TranslatorUpdateOptions here, or the casts throw
				// InvalidCastException.
				string vaultFileName = string.Empty;
				// Resolves the component through Vault against the active document; a non-empty
				// out name replaces the file name the translator will use.
				VaultUtility.UpdateVaultComponent(mApplication.ActiveDocument, ((TranslatorUpdateOptions)context.Options).FileName, out vaultFileName);
				if (!string.IsNullOrEmpty(vaultFileName))
				{
					((TranslatorUpdateOptions)context.Options).FileName = vaultFileName;
				}
			}
		}
		#region Outcome

		/// <summary>
		/// Prompt user to check in the active file.
		/// </summary>
		private void PromptCheckInFile(Application application, Document document)
		{
			// Missing application, document, file name or service manager each end the prompt
			// silently.
			if (application == null || document == null)
			{
				return;
			}

			string localFile = document.Storage.Filename;
			if (string.IsNullOrEmpty(localFile))
			{
				return;
			}

			if (VaultSrvMgrInstance == null)
			{
				return;
			}

			// Outcomes are cleared first so GetLastOutcome in the catch block returns the failure
			// from this attempt.
			OutcomeManager.Instance.ClearOutcomes();
			try
			{
				VaultFile vaultFile = VaultUtility.GetVaultFileByLocalFile(localFile);
				// A local file not found in Vault needs no check-in, so the method returns without
				// prompting.
				if (vaultFile == null)
				{
					return;
				}

				if (VaultUtility.FileIsCheckedOutByMeOnCurrentMachine(vaultFile))
				{
					// Prompt user to decided to check in the active file or not.
					string messgae = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.CheckInOnClosePromptText;
					// The resource text is a format string that receives only the file name,
					// without its directory.
					messgae = string.Format(messgae, Path.GetFileName(localFile));
					string caption = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultWarningDialogTitle;
					TaskDialog taskDialog = new TaskDialog("Prompt check in");
					taskDialog.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
					taskDialog.DefaultButton = 2;
					taskDialog.MainInstruction = messgae;
					taskDialog.MainIcon = TaskDialogIcon.None;
					taskDialog.CustomMainIcon = System.Drawing.SystemIcons.Question;
					taskDialog.WindowTitle = caption;
					taskDialog.PositionRelativeToWindow = true;
					TaskDialogResult result = (TaskDialogResult)taskDialog.Show(document.Application.MDIParent.Window.Handle);
					// Only Yes checks the file in; No or dismissing the dialog leaves it checked
					// out.
					if (TaskDialogResult.Yes == result)
					{
						CommandCheckIn.CheckInFile(application, vaultFile, localFile);
					}
				}
			}
			catch (Exception ex)
			{
				// Uses a parser message when one is available, and otherwise records the raw
				// exception as the outcome.
				string message = ExceptionParser.Instance.GetMessage(ex);
				if (!string.IsNullOrEmpty(message))
				{
					OutcomeManager.Instance.AddOutcome(new Outcome(message, OutcomeSeverity.Error));
				}
				else
				{
					OutcomeManager.Instance.AddExceptioin(ex);
				}
				
				// Displays the single outcome recorded above, with the check-in help topic
				// attached.
				Outcome outcome = OutcomeManager.Instance.GetLastOutcome();
				OutcomeDialog outcomeDialog = new OutcomeDialog();
				outcomeDialog.HelpTopic = "LINK_ID_CHECKIN.htm";
				outcomeDialog.ActiveCommandName = Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties.Resources.VaultWarningDialogTitle;
				outcomeDialog.ShowDialog(outcome);
			}
		}

		#endregion

		#endregion
	}
}
