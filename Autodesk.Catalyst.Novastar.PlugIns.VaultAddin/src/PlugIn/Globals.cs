/*
 * Central identifiers for the plug-in: each command ID is the executing assembly's name, a dot and
 * the command name. Nested types hold ribbon group order values and the Vault service versions
 * that CommandOpen uses to choose a login path.
 */
using System.Reflection;
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Commands;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.PlugIn
{
    public class Globals
    {
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above the command IDs;
        /// if it were placed below, it would still be null when they are built, and each ID would
        /// start with the dot. Example: an assembly named VaultAddin gives VaultAddin.CommandOpen.
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        public readonly static string CommandCheckIn = UniqueIdentifier + "." + "CommandCheckIn";
        public readonly static string CommandCheckOut = UniqueIdentifier + "." + "CommandCheckOut";
        public readonly static string CommandUndoCheckOut = UniqueIdentifier + "." + "CommandUndoCheckOut";
        public readonly static string CommandLogIn = UniqueIdentifier + "." + "CommandLogIn";
        public readonly static string CommandLogOut = UniqueIdentifier + "." + "CommandLogOut";
        public readonly static string CommandOpen = UniqueIdentifier + "." + "CommandOpen";
        public readonly static string CommandMapFolders = UniqueIdentifier + "." + "CommandMapFolders";
        public readonly static string CommandGoToWorkspace = UniqueIdentifier + "." + "CommandGoToWorkspace";
        public readonly static string CommandInsert = UniqueIdentifier + "." + "CommandInsert";
        public readonly static string CommandRefresh = UniqueIdentifier + "." + "CommandRefresh";
        // Vdf Login Command
        public readonly static string CommandLogInVDF = UniqueIdentifier + "." + "CommandLogInVDF";

        public static readonly string WorkingFolderSettings = "WorkingFolders";

        public class RibbonPageGroupOrder
        {
            public static readonly uint AccessVault = 1;
            public static readonly uint FileStatusVault = 2;
        }

        /// <summary>
        /// Values after None are implicit: Vault2012 is 1 and Vault2013 is 2.
        /// </summary>
        public enum VaultServiceVersion
        {
            None = 0,
            Vault2012,
            Vault2013
        }

    }
}
