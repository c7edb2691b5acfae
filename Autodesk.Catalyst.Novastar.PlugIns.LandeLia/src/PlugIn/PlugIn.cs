/*
 * Connects this plug-in to the host application. On activation it creates and registers the
 * LandeLia service, picks the target environment from the application settings and gives the
 * service its provider credentials. It then waits for the application-ready event before
 * initializing the service. The host then calls OnCreateCommands, which adds the storage admin
 * command, and OnCreateUI, which adds a menu item bound to that command by id. Globals supplies
 * identifiers derived from the assembly name and credentials chosen by environment, so
 * environment360 must be set before those credentials are read.
 */
using System;
using System.Configuration;


using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;

using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Components.Controls.Objects;

using Autodesk.Catalyst.Components.Framework.Events;

using Autodesk.Catalyst.PlugIns.LandeLia.Services;
using CommandCollection = Autodesk.Catalyst.Components.Framework.Objects.Commands;

namespace Autodesk.Catalyst.Novastar.PlugIns.LandeLia.PlugIn
{
    /// <summary>
    /// A plugin that lets users login into the Autodesk web sites directly and store files in their cloud storage accounts.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        /// <summary>
        /// Created in OnActivate; the ready handler checks it for null before calling Initialize.
        /// </summary>
        Autodesk.Catalyst.PlugIns.LandeLia.Services.LandeLia mLandeLia;
        Application mApplication;
        /// <summary>
        /// Static, so it is shared by all instances and replaced on each OnCreateUI call.
        /// </summary>
        private static ControlContext mControlContext = null;

        #region Public Property

        /// <summary>
        /// Static and read by Globals.ConsumerKey and ConsumerSecret. Until OnActivate assigns it,
        /// it holds the enum default, Development (0), for which both credentials are empty.
        /// </summary>
        public static Environments360 environment360;

        #endregion

        public PlugIn()
        {
        }

        #region Implementation of IPlugIn

        string IPlugIn.UniqueIdentifier
        {
            get
            {
                return Globals.UniqueIdentifier;
            }
        }

        PlugInFlags IPlugIn.Flags
        {
            get
            {
                return PlugInFlags.Activatable;
            }
        }

        void IPlugIn.OnActivate(Autodesk.Catalyst.Components.Interfaces.Framework.IApplication application)
        {
            mLandeLia = new Autodesk.Catalyst.PlugIns.LandeLia.Services.LandeLia();
            application.ServiceManager.RegisterService(mLandeLia);
            // Compared ignoring case. A missing, empty or unrecognised value falls back to
            // Production. For example, "staging" gives Staging, while "QA" gives Production.
            string environmentName = ConfigurationManager.AppSettings["360Environment"];
            if (string.IsNullOrEmpty(environmentName))
            {
                environment360 = Environments360.Production;
            }
            else if (string.Compare(environmentName, "Development", true) == 0)
            {
                environment360 = Environments360.Development;
            }
            else if (string.Compare(environmentName, "Staging", true) == 0)
            {
                environment360 = Environments360.Staging;
            }
            else if (string.Compare(environmentName, "Production", true) == 0)
            {
                environment360 = Environments360.Production;
            }
            else
            {
                environment360 = Environments360.Production;

            }

            // These run after environment360 is set, so the credentials match the chosen
            // environment. With Development, the key and secret are both empty strings.
            mLandeLia.AddProviderInfo("ConsumerKey", Globals.ConsumerKey);
            mLandeLia.AddProviderInfo("ConsumerSecret", Globals.ConsumerSecret);
            mLandeLia.AddProviderInfo("ServiceID", Globals.ServiceID);

            // Requires the host to pass the concrete Application type, because every later
            // callback uses mApplication directly.
            this.mApplication = application as Application;
            // Service initialization is deferred to this event instead of running during
            // activation.
            this.mApplication.ApplicationEvents.OnApplicationEventReady += new ApplicationEventContextHandler(ApplicationEvents_OnApplicationEventReady);
        }

        private void ApplicationEvents_OnApplicationEventReady(ApplicationEventContext context)
        {
            // Only the After timing triggers initialization, and the handler ignores the event at
            // any other timing.
            if (context.Timing == EventContextTiming.After)
            {
                if (mLandeLia != null)
                {
                    mLandeLia.Initialize();
                    
                }
            }
        }

        void IPlugIn.OnDeactivate()
        {
            // Removing a newly constructed delegate works because C# delegate removal matches by
            // target and method, not by instance.
            this.mApplication.ApplicationEvents.OnApplicationEventReady -= new ApplicationEventContextHandler(ApplicationEvents_OnApplicationEventReady);
        }

        void IPlugIn.OnCreateCommands()
        {
            // This must run before OnCreateUI, which fetches this command by its id from the same
            // collection.
            mApplication.CommandManager.Commands.Add(new Novastar.PlugIns.LandeLia.Commands.CommandStorageAdmin(mApplication));
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);

            // Looks up the host's accounts menu by a fixed id; if it is not found, no menu item is
            // added.
            Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuItem appMenuAccounts = mApplication.ApplicationMenu.GetApplicationMenuItemById("AppliationMenu-ADSKAccounts") as Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuItem;

            
            if (appMenuAccounts != null)
            {
                CommandCollection commands = mApplication.CommandManager.Commands;

                ApplicationMenuItem nameMenuItem =
                mControlContext.ControlDefinitions.CreateApplicationMenuItem(Globals.AppMenuItemStorageAdmin);

                nameMenuItem.Text = Novastar.PlugIns.LandeLia.Properties.Resources.StorageAdminRibbon;
                nameMenuItem.Icon = Novastar.PlugIns.LandeLia.Properties.Resources.StorageAdminIcon;
                nameMenuItem.Description = Novastar.PlugIns.LandeLia.Properties.Resources.StorageAdminDesc;
                // The cast requires the command stored under Globals.CommandStorageAdmin to
                // implement the menu handler interface, so clicking the item runs that command.
                nameMenuItem.Handler = (IRibbonControlMenuItemHandler)commands[Globals.CommandStorageAdmin];
                nameMenuItem.KeyTip = "SA";

                appMenuAccounts.Items.Add(nameMenuItem);
            }
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                // The plug-in registers no type factories, and it returns no settings object below
                // either.
                return null;
            }
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get
            {
                return null;
            }
        }

        #endregion

    }

    /// <summary>
    /// The values are Development 0, Staging 1 and Production 2. PlugIn.OnActivate maps the
    /// configured name onto one of these.
    /// </summary>
    public enum Environments360
    {
        Development = 0,
        Staging,
        Production
    }

    /// <summary>
    /// A collection of static fields that are used within this plugin.
    /// </summary>
    public class Globals
    {
        #region Public Static Fields

        /// <summary>
        /// The command and menu identifiers below derive from this. For example, an assembly named
        /// LandeLia gives the command id LandeLia.CommandStorageAdmin.
        /// </summary>
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Production and Staging each return their own key, and any other environment returns an
        /// empty string. ConsumerSecret below follows the same rule.
        /// </summary>
        public static string ConsumerKey
        {
            get
            {
                if (PlugIn.environment360 == Environments360.Production)
                    return "YOUR_PRODUCTION_CONSUMER_KEY";

                if (PlugIn.environment360 == Environments360.Staging)
                    return "YOUR_STAGING_CONSUMER_KEY";

                return string.Empty;
            }
        }

        public static string ConsumerSecret
        {
            get
            {
                if (PlugIn.environment360 == Environments360.Production)
                    return "YOUR_PRODUCTION_CONSUMER_SECRET";

                if (PlugIn.environment360 == Environments360.Staging)
                    return "YOUR_STAGING_CONSUMER_SECRET";

                return string.Empty;
            }
        }

        /// <summary>
        /// Given to the LandeLia service as the "ServiceID" provider entry during activation.
        /// </summary>
        public static readonly string ServiceID = "my";

        public static readonly string CommandStorageAdmin = UniqueIdentifier + ".CommandStorageAdmin";
        public static readonly string StorageAdmin = UniqueIdentifier + ".StorageAdmin";
        public static readonly string AppMenuItemStorageAdmin = UniqueIdentifier + ".MenuItemStorageAdmin";

        #endregion

        public class RegisteredTypeFactories
        {
        }

        public class RegisteredTypes
        {
        }

        public class RegisteredTypeVersions
        {
        }
    }
}
