/*
 * Connects the documents assembly to the application as a plug-in. On activation it registers an
 * IllustrationDocumentService with the service manager. On deactivation it removes that same
 * instance, so OnActivate must come first. The framework gets the stored types from
 * Factory.Instance, and the service names the illustration document as the default type. The UI,
 * command and property hooks do nothing, and there are no settings.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.PlugIn
{
    /// <summary>
    /// Registers the illustration document's stored types, and makes the illustration document
    /// the kind of document a new file is.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        private Application mApplication;
        private IllustrationDocumentService mDocumentService;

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
            // The cast expects the framework's Application class. The service manager is reached
            // through it, and the reference is kept for OnDeactivate.
            mApplication = application as Application;
            mDocumentService = new IllustrationDocumentService();
            mApplication.ServiceManager.RegisterService(mDocumentService);
        }

        void IPlugIn.OnDeactivate()
        {
            // Unregisters the very instance stored at activation, then drops both references.
            mApplication.ServiceManager.UnregisterService(mDocumentService);
            mDocumentService = null;
            mApplication = null;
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
            // Builds a new collection on each call, always holding the one shared factory.
            get { return new RegisteredTypeFactories { Factory.Instance }; }
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }
    }

    /// <summary>
    /// A new document of the program is an illustration document.
    /// </summary>
    public class IllustrationDocumentService : DocumentService
    {
        private static readonly System.Guid kUniqueIdentifier = new System.Guid("{5B0C2D7E-8E3F-4A61-9D2C-7F1B3E6A9C40}");

        public override System.Guid UniqueIdentifier
        {
            get { return kUniqueIdentifier; }
        }

        public override RegisteredType DefaultDocumentType
        {
            // Looks up the registration under the GUID that Factory registered
            // IllustrationDocument with.
            get { return Singletons.RegisteredTypeManager.Query(Globals.RegisteredTypes.IllustrationDocument); }
        }
    }
}
