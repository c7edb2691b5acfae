using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn;
using CoreSettings = Autodesk.Catalyst.Components.Core.Utility.Settings;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Settings
{
    /// <summary>
    /// One mapping of a vault folder (virtual path, e.g. "$/Designs") to a local working folder.
    /// </summary>
    public class WorkingFolderEntry
    {
        public WorkingFolderEntry()
        {
        }

        public WorkingFolderEntry(string virtualPath, string physicalPath)
        {
            VirtualPath = virtualPath;
            PhysicalPath = physicalPath;
        }

        public string VirtualPath { get; set; }

        public string PhysicalPath { get; set; }
    }

    public class WorkingFolderList : List<WorkingFolderEntry>
    {
    }

    /// <summary>
    /// The working folder mappings of one vault on one server, kept in the user settings folder
    /// (Globals.WorkingFolderSettings, the server and the vault name make the file name).
    /// </summary>
    public class WorkingFolderSettings
    {
        private readonly string mName;

        private WorkingFolderSettings(string server, string vault)
        {
            mName = Globals.WorkingFolderSettings + "_" + server + "_" + vault;
        }

        public static WorkingFolderSettings GetWorkingFolderSettings(string server, string vault)
        {
            if (string.IsNullOrEmpty(vault))
                return null;
            return new WorkingFolderSettings(server, vault);
        }

        public WorkingFolderList ReadWorkingFolderList()
        {
            return CoreSettings.DeserializeUserSettings<WorkingFolderList>(mName) ?? new WorkingFolderList();
        }

        public void WriteWorkingFolderList(WorkingFolderList list)
        {
            CoreSettings.SerializeUserSettings(mName, list);
        }
    }
}
