using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// What was learned about the plug-in assemblies in the last run, kept in the user settings
    /// ("PlugInCache"): for each assembly its plug-ins and translators, so that an unchanged
    /// assembly need not be loaded to know them.
    /// </summary>
    [Serializable]
    public class PlugInCache
    {
        private List<AssemblyInformation> mAssemblies = new List<AssemblyInformation>();

        public List<AssemblyInformation> Assemblies
        {
            get { return mAssemblies; }
            set { mAssemblies = value ?? new List<AssemblyInformation>(); }
        }

        public void Add(AssemblyInformation assemblyInformation)
        {
            if (!Contains(assemblyInformation))
            {
                mAssemblies.Add(assemblyInformation);
            }
        }

        /// <summary>
        /// Whether an entry for the same assembly file is there.
        /// </summary>
        public bool Contains(AssemblyInformation assemblyInformation)
        {
            return Find(assemblyInformation.Location) != null;
        }

        /// <summary>
        /// The entry of the assembly file, or null.
        /// </summary>
        public AssemblyInformation Query(FileInfo assemblyLocation)
        {
            return Find(assemblyLocation.FullName);
        }

        private AssemblyInformation Find(string location)
        {
            foreach (AssemblyInformation information in mAssemblies)
            {
                if (string.Equals(information.Location, location, StringComparison.OrdinalIgnoreCase))
                {
                    return information;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One plug-in assembly: where it is, when it was written, what it holds.
    /// </summary>
    [Serializable]
    public class AssemblyInformation
    {
        private List<PlugInInformation> mPlugIns = new List<PlugInInformation>();
        private List<TranslatorInformation> mTranslators = new List<TranslatorInformation>();

        public string Location { get; set; }

        public string FullName { get; set; }

        public DateTime Modified { get; set; }

        public List<PlugInInformation> PlugIns
        {
            get { return mPlugIns; }
            set { mPlugIns = value ?? new List<PlugInInformation>(); }
        }

        public List<TranslatorInformation> Translators
        {
            get { return mTranslators; }
            set { mTranslators = value ?? new List<TranslatorInformation>(); }
        }

        public void Add(PlugInInformation plugInInformation)
        {
            mPlugIns.Add(plugInInformation);
        }

        public void Add(TranslatorInformation translatorInformation)
        {
            mTranslators.Add(translatorInformation);
        }

        /// <summary>
        /// The entry still describes the file: it exists and was not written since.
        /// </summary>
        public bool IsValid()
        {
            FileInfo file = new FileInfo(Location ?? string.Empty);
            return file.Exists && file.LastWriteTime == Modified;
        }

        /// <summary>
        /// The assembly can wait to be loaded until one of its modules is activated: none of
        /// its plug-ins asks to be loaded on start-up and none brings types that stored
        /// documents may need.
        /// </summary>
        public bool IsLoadingDelayed()
        {
            if (mPlugIns.Count == 0 && mTranslators.Count == 0)
            {
                return false;
            }
            foreach (PlugInInformation plugIn in mPlugIns)
            {
                if ((plugIn.Flags & PlugInFlags.LoadOnStartUp) != 0 || plugIn.RegisteredTypeCount > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    [Serializable]
    public class PlugInInformation
    {
        public string UniqueIdentifier { get; set; }

        public int RegisteredTypeCount { get; set; }

        public PlugInFlags Flags { get; set; }
    }

    [Serializable]
    public class TranslatorInformation
    {
        public string UniqueIdentifier { get; set; }

        public string FileFilterDescription { get; set; }

        public string FileFilterExtensions { get; set; }

        public TranslatorCapabilities Capabilities { get; set; }
    }
}
