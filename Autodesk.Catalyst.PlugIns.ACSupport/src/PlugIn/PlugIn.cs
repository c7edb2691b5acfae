/*
 * Adds view cube and navigation bar support to the host. Activation keeps the application and maps
 * the navigation tool settings to this plug-in, and command creation then adds the cube and bar
 * toggle commands, so it needs activation to have run first. The registered factories expose the
 * plug-in's document types. The user's navigation settings are one static object shared by every
 * interactor. It is read from user settings on first access and written back on deactivation only
 * if it was read.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.PlugIns.ACSupport.Commands.View;
using CoreSettings = Autodesk.Catalyst.Components.Core.Utility.Settings;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.PlugIns.ACSupport.PlugIn
{
    /// <summary>
    /// The view cube and navigation bar of the model windows: their toggle commands, the types
    /// that the shot library keeps in documents and the user's settings of the navigation tools.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        private Application mApplication;
        /// <summary>
        /// Shared by all plug-in instances and documents; stays null until AppSettings is first
        /// read.
        /// </summary>
        private static Objects.Settings sSettings;

        /// <summary>The user's settings of the navigation tools, read on first use.</summary>
        public static Objects.Settings AppSettings
        {
            get
            {
                // If deserialization yields null, the field stays null and the next read tries
                // again.
                if (sSettings == null)
                {
                    sSettings = CoreSettings.DeserializeUserSettings<Objects.Settings>(Names.Settings.NavigationToolSettings.UniqueIdentifier);
                }
                return sSettings;
            }
        }

        string IPlugIn.UniqueIdentifier { get { return Globals.UniqueIdentifier; } }

        PlugInFlags IPlugIn.Flags { get { return PlugInFlags.Activatable | PlugInFlags.HasSettings; } }

        void IPlugIn.OnActivate(IApplication application)
        {
            // The direct cast throws if the host passes another IApplication type;
            // OnCreateCommands uses this field.
            mApplication = (Application)application;
            mApplication.Settings.Map(Names.Settings.NavigationToolSettings.UniqueIdentifier, Globals.UniqueIdentifier);
        }

        void IPlugIn.OnDeactivate()
        {
            // A session that never read the settings writes nothing back.
            if (sSettings != null)
            {
                CoreSettings.SerializeUserSettings<Objects.Settings>(Names.Settings.NavigationToolSettings.UniqueIdentifier, sSettings);
            }
        }

        void IPlugIn.OnCreateCommands()
        {
            mApplication.CommandManager.Commands.Add(new CommandACViewCube(mApplication));
            mApplication.CommandManager.Commands.Add(new CommandACNavBar(mApplication));
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                // A new collection is built on each read, holding just this plug-in's factory.
                RegisteredTypeFactories factories = new RegisteredTypeFactories();
                factories.Add(Factory.Instance);
                return factories;
            }
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        IFrameworkSettings IPlugIn.Settings
        {
            // Reading this loads the user settings if they are not yet loaded.
            get { return AppSettings; }
        }
    }

    public class Globals
    {
        /// <summary>
        /// The assembly's simple name, so renaming the assembly changes the plug-in's identity.
        /// </summary>
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        public class RegisteredTypeFactories
        {
            public static System.Guid Default = new System.Guid("{6B0E3C71-2D4A-4F58-9E16-8A7C5D3B2F40}");
        }
    }
}
