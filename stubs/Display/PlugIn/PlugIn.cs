// Stand-in for the renderer's plug-in: the framework finds it in bin/, it registers the renderer's
// storage types, its settings and its events, and it hands the renderer factory to the program.

using Autodesk.Catalyst.Components.Display.Events;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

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
            mViewEvents = new ViewEvents(application);
            mViewFidelityEvents = new ViewFidelityEvents(application);
            application.EventManager.Add(mViewEvents);
            application.EventManager.Add(mViewFidelityEvents);
        }

        void IPlugIn.OnDeactivate()
        {
            if (mApplication != null)
            {
                mApplication.EventManager.Remove(mViewEvents);
                mApplication.EventManager.Remove(mViewFidelityEvents);
                mApplication = null;
            }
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
