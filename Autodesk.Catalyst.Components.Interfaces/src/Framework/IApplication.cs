using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.UI;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Represents the host application.
    /// </summary>
    public interface IApplication
    {
        /// <summary>
        /// The client application hosting the framework.
        /// </summary>
        IClientApplication ClientApplication
        {
            // Read-only accessors; the application owns these objects and plug-ins reach shared
            // services through them.
            get;
        }

        /// <summary>
        /// The currently active document.
        /// </summary>
        IDocument ActiveDocument
        {
            // May change as documents are activated, so callers should not cache it across
            // activations.
            get;
        }

        /// <summary>
        /// The plug-ins loaded into the application.
        /// </summary>
        IPlugIns PlugIns
        {
            get;
        }

        /// <summary>
        /// The settings of the application.
        /// </summary>
        IFrameworkSettingsCollection Settings
        {
            get;
        }

        /// <summary>
        /// The event manager of the application.
        /// </summary>
        IEventManager EventManager
        {
            get;
        }

        /// <summary>
        /// The service manager of the application.
        /// </summary>
        IServiceManager ServiceManager
        {
            // Services are looked up by Guid through this manager.
            get;
        }

        /// <summary>
        /// Aborts the current rendering.
        /// </summary>
        /// <param name="bWait">True to wait for the abort to complete.</param>
        void AbortRender(bool bWait);
    }
}
