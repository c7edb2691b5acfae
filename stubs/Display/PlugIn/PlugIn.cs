// Stand-in for the renderer's plug-in: the framework finds it in bin/, it registers the renderer's
// storage types, its settings and its events, and it hands the renderer factory to the program.

using Autodesk.Catalyst.Components.Display.Events;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Types;
using FrameworkEvents = Autodesk.Catalyst.Components.Interfaces.Framework.Events.Events;

namespace Autodesk.Catalyst.Components.Display.PlugIn
{
    public class PlugIn : IPlugIn
    {
        private static PlugIn sInstance;

        private readonly Settings mSettings = new Settings();
        private IApplication mApplication;
        private ViewEvents mViewEvents;
        private ViewFidelityEvents mViewFidelityEvents;

        public PlugIn()
        {
            sInstance = this;
        }

        /// <summary>
        /// The plug-in the framework created last.
        /// </summary>
        public static PlugIn Instance
        {
            get { return sInstance; }
        }

        public ViewEvents ViewEvents
        {
            get { return mViewEvents; }
        }

        public ViewFidelityEvents ViewFidelityEvents
        {
            get { return mViewFidelityEvents; }
        }

        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.LoadOnStartUp; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
            mApplication = application;
            Singletons.RendererFactory = Factory.Instance;
            mViewEvents = Register(application, new ViewEvents(application));
            mViewFidelityEvents = Register(application, new ViewFidelityEvents(application));
            // The display settings (rendering quality...) are found as this plug-in's settings.
            if (application != null && application.Settings != null)
            {
                application.Settings.Map(mSettings.UniqueIdentifier, Globals.UniqueIdentifier);
            }
        }

        /// <summary>
        /// The event set the application's event manager holds under the same identifier, or the
        /// given one, which is then added to it.
        /// </summary>
        private static T Register<T>(IApplication application, T events) where T : FrameworkEvents
        {
            IEventManager manager = application == null ? null : application.EventManager;
            if (manager == null)
            {
                return events;
            }
            T registered = manager[events.UniqueIdentifier] as T;
            if (registered != null)
            {
                return registered;
            }
            manager.Add(events);
            return events;
        }

        void IPlugIn.OnDeactivate()
        {
            if (mApplication != null && mApplication.EventManager != null)
            {
                mApplication.EventManager.Remove(mViewEvents);
                mApplication.EventManager.Remove(mViewFidelityEvents);
            }
            mApplication = null;
            Factory.Instance.ShutDown();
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
                RegisteredTypeFactories factories = new RegisteredTypeFactories();
                factories.Add(Factory.Instance);
                return factories;
            }
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get { return mSettings; }
        }
    }
}
