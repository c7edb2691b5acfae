/*
 * Implements the host's plugin interface entirely through explicit members, so they are reachable
 * only through that interface. The plugin identifies itself by the assembly name and reports no
 * flags. It contributes no commands, UI, type factories or settings, and only records the host
 * application between activation and deactivation.
 */
using System;

using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Types;
namespace Autodesk.Catalyst.Components.Storage.PlugIn
{
    /// <summary>
    /// Main plugin class.
    /// </summary>
    public class PlugIn : Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn
    {

        #region IPlugIn Methods
        
        string Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        Autodesk.Catalyst.Components.Interfaces.Framework.PlugInFlags Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.Flags
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Framework.PlugInFlags.None; }
        }
        /// <summary>
        /// Static, so it is shared by every instance. It holds the application from the last
        /// OnActivate and is null before activation and after OnDeactivate, so readers must check
        /// for null.
        /// </summary>
        public static Autodesk.Catalyst.Components.Interfaces.Framework.IApplication Application;
        void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnActivate(Autodesk.Catalyst.Components.Interfaces.Framework.IApplication application)
        {
            Application = application;
        }

        void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnDeactivate()
        {
            Application = null;
        }

        void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnCreateCommands()
		{}

        void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnDestroyCommands()
		{}

        void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnCreateUI()
		{}

        void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnDestroyUI()
		{}

        Autodesk.Catalyst.Components.Interfaces.Types.RegisteredTypeFactories Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.RegisteredTypeFactories
		{
			get 
			{
				// No factory container is supplied; the host receives null.
				return null;
			}
		}
        void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnCreatePropertiesUI(Autodesk.Catalyst.Components.Interfaces.Framework.IPropertyUI propUI)
        {}

        Autodesk.Catalyst.Components.Interfaces.Framework.IFrameworkSettings Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.Settings
        {
            get { return null; }
        }
        #endregion
    }
}
