using System.Reflection;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A plug-in of the application: the IPlugIn found in an assembly, or its entry in the
    /// plug-in cache until the assembly is loaded.
    /// </summary>
    public class PlugIn : Module, IPlugIn
    {
        #region Members

        private IPlugIn mPlugIn;
        private PlugInInformation mPlugInInformation;
        private bool mCommandsCreated;
        private bool mUICreated;

        #endregion

        public PlugIn(Application application, Assembly assembly, IPlugIn plugIn)
            : base(application, assembly)
        {
            mPlugIn = plugIn;
        }

        public PlugIn(Application application, AssemblyInformation assemblyInformation, PlugInInformation plugInInformation)
            : base(application, assemblyInformation)
        {
            mPlugInInformation = plugInInformation;
        }

        /// <summary>
        /// Gives a plug-in made from the cache the definition found once its assembly is loaded.
        /// </summary>
        internal void SetPlugIn(Assembly assembly, IPlugIn plugIn)
        {
            Assembly = assembly;
            mPlugIn = plugIn;
        }

        public IPlugIn InternalPlugIn
        {
            get { return mPlugIn; }
        }

        public override string UniqueIdentifier
        {
            get { return mPlugIn != null ? mPlugIn.UniqueIdentifier : mPlugInInformation.UniqueIdentifier; }
        }

        public PlugInFlags Flags
        {
            get { return mPlugIn != null ? mPlugIn.Flags : mPlugInInformation.Flags; }
        }

        public IFrameworkSettings Settings
        {
            get { return mPlugIn != null ? mPlugIn.Settings : null; }
        }

        public RegisteredTypeFactories RegisteredTypeFactories
        {
            get { return mPlugIn != null ? mPlugIn.RegisteredTypeFactories : null; }
        }

        protected override void OnActivate()
        {
            // The plug-in's types are known before it runs, so documents it stores can be read.
            RegisteredTypeFactories factories = mPlugIn.RegisteredTypeFactories;
            if (factories != null)
            {
                Singletons.RegisteredTypeManager.RegisterTypeFactories(factories);
            }
            mPlugIn.OnActivate(Application);
        }

        protected override void OnDeactivate()
        {
            if (mUICreated)
            {
                mUICreated = false;
                mPlugIn.OnDestroyUI();
            }
            if (mCommandsCreated)
            {
                mCommandsCreated = false;
                mPlugIn.OnDestroyCommands();
            }
            mPlugIn.OnDeactivate();
        }

        /// <summary>
        /// Lets an active plug-in add its commands, once.
        /// </summary>
        public void CreateCommands()
        {
            if (IsActive && !mCommandsCreated)
            {
                mCommandsCreated = true;
                mPlugIn.OnCreateCommands();
            }
        }

        /// <summary>
        /// Lets an active plug-in build its user interface, once, when the application has one.
        /// </summary>
        public void CreateUI()
        {
            if (IsActive && !mUICreated && Application.ControlManager != null)
            {
                mUICreated = true;
                mPlugIn.OnCreateUI();
            }
        }

        #region IPlugIn

        void IPlugIn.OnActivate(IApplication application)
        {
            Activate();
        }

        void IPlugIn.OnDeactivate()
        {
            Deactivate();
        }

        void IPlugIn.OnCreateUI()
        {
            CreateUI();
        }

        void IPlugIn.OnDestroyUI()
        {
            mPlugIn.OnDestroyUI();
        }

        void IPlugIn.OnCreateCommands()
        {
            CreateCommands();
        }

        void IPlugIn.OnDestroyCommands()
        {
            mPlugIn.OnDestroyCommands();
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
            mPlugIn.OnCreatePropertiesUI(propUI);
        }

        #endregion
    }
}
