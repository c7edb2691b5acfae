/*
 * Connects the plug-in to the host application. Activation keeps the application and maps the
 * identity-and-storage settings key to this plug-in's identifier. The Settings property lazily
 * loads the user settings under that same key, and deactivation writes them back under it.
 * Commands, UI, properties UI and type factories are left empty.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Settings = Autodesk.Catalyst.PlugIns.LandeLia.Objects.Settings;
using CoreSettings = Autodesk.Catalyst.Components.Core.Utility.Settings;

namespace Autodesk.Catalyst.PlugIns.LandeLia.PlugIn
{
    public class PlugIn : IPlugIn
    {
        private Application mApplication;
        private Settings mSettings;

        public PlugIn()
        {
        }

        string IPlugIn.UniqueIdentifier { get { return Globals.UniqueIdentifier; } }
        /// <summary>
        /// Reports HasSettings, which matches the Settings property below returning a loaded
        /// settings object.
        /// </summary>
        PlugInFlags IPlugIn.Flags { get { return PlugInFlags.HasSettings; } }

        void IPlugIn.OnActivate(IApplication application)
        {
             // The cast to the concrete Application throws InvalidCastException if the host passes
             // any other IApplication implementation.
             mApplication = (Application)application;
             mApplication.Settings.Map(Names.Settings.IdentityAndStorageSettings.UniqueIdentifier, ((IPlugIn)this).UniqueIdentifier);
        }

        void IPlugIn.OnDeactivate()
        {
            // Settings are saved only if the Settings getter was called at some point, so a
            // session that never requested them writes nothing.
            if (mSettings != null)
            {
                CoreSettings.SerializeUserSettings<Settings>(Names.Settings.IdentityAndStorageSettings.UniqueIdentifier, mSettings);
            }
        }

        void IPlugIn.OnCreateCommands()
        {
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
            // Returning null means this plug-in registers no type factories.
            get { return null; }
        }


        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get
            {
                // Loads only on first access and then reuses the same instance, so any changes
                // made to it are what OnDeactivate serializes.
                if (mSettings == null)
                {
                    mSettings = CoreSettings.DeserializeUserSettings<Settings>(Names.Settings.IdentityAndStorageSettings.UniqueIdentifier);
                }

                return mSettings;
            }
        }
    }
}
