/*
 * Creates a ShapeService and registers it with the application's service manager when activated,
 * then unregisters that same instance when deactivated. The UI, command and property hooks do
 * nothing, and no type factories or settings are supplied.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Shapes.PlugIn
{
    /// <summary>
    /// Registers the ShapeService with the application while the plug-in is active.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        private const string UniqueIdentifier = "{9B3F6D21-7C4E-4A58-B1E9-D0A2C5F8E346}";

        /// <summary>
        /// Kept because OnDeactivate receives no application, yet must reach the same service
        /// manager that OnActivate used.
        /// </summary>
        private IApplication mApplication;
        private ShapeService mShapeService;

        string IPlugIn.UniqueIdentifier
        {
            get { return UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.None; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
            mApplication = application;
            mShapeService = new ShapeService();
            application.ServiceManager.RegisterService(mShapeService);
        }

        void IPlugIn.OnDeactivate()
        {
            // Depends on OnActivate having run first, since both fields are only assigned there.
            mApplication.ServiceManager.UnregisterService(mShapeService);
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
            get { return null; }
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }
    }
}
