/*
 * Connects this provider assembly to the host framework: it reports Globals.UniqueIdentifier as
 * its identity, asks for commands to be loaded automatically, and registers Factory.Instance as
 * its only type factory. Every activation, command and UI hook is empty, and no settings object is
 * supplied.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.PlugIn
{
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using System;

    public class PlugIn : IPlugIn
    {
        public PlugIn()
        {
        }

        #region IPlugIn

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
                // Only AutoLoadCommands is set; no other flag is combined with it.
                return PlugInFlags.AutoLoadCommands;
            }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
        }

        void IPlugIn.OnDeactivate()
        {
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
            get
            {
                // A new collection is built on every read, each one holding the same
                // Factory.Instance.
                RegisteredTypeFactories factory = new RegisteredTypeFactories();
                factory.Add(Factory.Instance);

                return factory;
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

        #endregion IPlugIn
    }
}
