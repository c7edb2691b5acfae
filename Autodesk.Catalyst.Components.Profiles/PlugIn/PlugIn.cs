/*
 * Declares the plug-in to the host through explicit IPlugIn members, which can only be reached
 * through that interface. Its identifier comes from Globals, it sets no flags, it keeps no
 * settings and its hooks are empty. Its one task is to hand the host the shared Factory so that
 * stored profiles can be rebuilt.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Profiles.PlugIn
{
    /// <summary>
    /// Brings the profile's registered type into the application, so that documents holding
    /// profiles (arrowheads, shapes) load them back.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.None; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
        }

        void IPlugIn.OnDeactivate()
        {
        }

        void IPlugIn.OnCreateUI()
        {
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        void IPlugIn.OnCreateCommands()
        {
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                // Each read builds a new list, but every list holds the same singleton, so Profile
                // is registered only once.
                RegisteredTypeFactories factories = new RegisteredTypeFactories();
                factories.Add(Factory.Instance);
                return factories;
            }
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }
    }
}
