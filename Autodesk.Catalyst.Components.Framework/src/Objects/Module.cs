using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A plug-in or a translator found in an assembly of the plug-in folder. A module made from
    /// the plug-in cache has no assembly yet: its assembly is loaded when it is activated.
    /// </summary>
    public abstract class Module
    {
        #region Members

        private Application mApplication;
        private Assembly mAssembly;
        private AssemblyInformation mAssemblyInformation;
        private bool mActive;

        #endregion

        protected Module(Application application, Assembly assembly)
        {
            mApplication = application;
            mAssembly = assembly;
        }

        protected Module(Application application, AssemblyInformation assemblyInformation)
        {
            mApplication = application;
            mAssemblyInformation = assemblyInformation;
        }

        public Application Application
        {
            get { return mApplication; }
        }

        public Assembly Assembly
        {
            get { return mAssembly; }
            protected set { mAssembly = value; }
        }

        public bool IsLoaded
        {
            get { return mAssembly != null; }
        }

        public bool IsActive
        {
            get { return mActive; }
        }

        public abstract string UniqueIdentifier { get; }

        public AssemblyName AssemblyName
        {
            get
            {
                if (mAssembly != null)
                {
                    return mAssembly.GetName();
                }
                return new AssemblyName(mAssemblyInformation.FullName);
            }
        }

        /// <summary>
        /// The assemblies this module's assembly references, directly or through other modules
        /// of the collection.
        /// </summary>
        public IEnumerable<AssemblyName> GetAssembliesIndirectlyReferenced(Modules modules)
        {
            List<AssemblyName> result = new List<AssemblyName>();
            // The modules by assembly name, read once: a module's name is read from its assembly.
            ILookup<string, Module> byName = modules.ToLookup(module => module.AssemblyName.Name);
            Queue<Module> toVisit = new Queue<Module>();
            HashSet<string> visited = new HashSet<string>();
            toVisit.Enqueue(this);
            visited.Add(AssemblyName.Name);
            while (toVisit.Count > 0)
            {
                Module module = toVisit.Dequeue();
                if (!module.IsLoaded)
                {
                    continue;
                }
                foreach (AssemblyName referenced in module.Assembly.GetReferencedAssemblies())
                {
                    if (!visited.Add(referenced.Name))
                    {
                        continue;
                    }
                    result.Add(referenced);
                    foreach (Module other in byName[referenced.Name])
                    {
                        toVisit.Enqueue(other);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Activates the module once; a module from the cache loads its assembly first.
        /// </summary>
        public void Activate()
        {
            if (mActive)
            {
                return;
            }
            if (!IsLoaded)
            {
                // Loading the assembly upgrades this module in place and activates it.
                mApplication.PlugIns.DelayLoad(mAssemblyInformation);
                return;
            }
            mActive = true;
            OnActivate();
        }

        public void Deactivate()
        {
            if (!mActive)
            {
                return;
            }
            mActive = false;
            OnDeactivate();
        }

        protected abstract void OnActivate();

        protected abstract void OnDeactivate();
    }
}
