using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Represents a plug-in of the application.
    /// </summary>
    public interface IPlugIn
    {
        /// <summary>
        /// The unique identifier of the plug-in.
        /// </summary>
        string UniqueIdentifier
        {
            // Must be unique among loaded plug-ins; settings are mapped to plug-ins by this
            // identifier.
            get;
        }

        /// <summary>
        /// The properties of the plug-in.
        /// </summary>
        PlugInFlags Flags
        {
            // LoadOnStartUp is a preference, not a guarantee of loading order.
            get;
        }

        /// <summary>
        /// Called when the plug-in is activated.
        /// </summary>
        void OnActivate(IApplication application);

        /// <summary>
        /// Called when the plug-in is deactivated.
        /// </summary>
        void OnDeactivate();

        /// <summary>
        /// Called to create the user interface.
        /// </summary>
        void OnCreateUI();

        /// <summary>
        /// Called to destroy the user interface.
        /// </summary>
        void OnDestroyUI();

        /// <summary>
        /// Called to create the commands.
        /// </summary>
        void OnCreateCommands();

        /// <summary>
        /// Called to destroy the commands.
        /// </summary>
        void OnDestroyCommands();

        /// <summary>
        /// Called to create the properties user interface.
        /// </summary>
        void OnCreatePropertiesUI(IPropertyUI propUI);

        /// <summary>
        /// The registered type factories of the plug-in.
        /// </summary>
        RegisteredTypeFactories RegisteredTypeFactories
        {
            // Types the plug-in contributes, used where storage resolves a registered type.
            get;
        }

        /// <summary>
        /// The settings of the plug-in.
        /// </summary>
        IFrameworkSettings Settings
        {
            get;
        }
    }
}
