/*
 * Builds the plug-in identifier from the executing assembly's simple name and derives every
 * command identifier by appending a fixed suffix to it.
 */
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.UI.Update.Plugin
{
    /// <summary>
    /// Identifiers of the plug-in and of its commands.
    /// </summary>
    public class Globals
    {
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Example: an assembly named A gives A.CommandAssetsUpdateAll, the key the plug-in uses
        /// for the update command and its button.
        /// </summary>
        public static readonly string CommandUpdateAll = UniqueIdentifier + ".CommandAssetsUpdateAll";
        public static readonly string CommandSetUpdatePaths = UniqueIdentifier + ".CommandSetUpdatePaths";
        public static readonly string CommandReplaceFromLocal = UniqueIdentifier + ".CommandReplaceFromLocal";
        public static readonly string CommandReplaceFromVault = UniqueIdentifier + ".CommandReplaceFromVault";
        public static readonly string CommandCheckFileStatus = UniqueIdentifier + ".CommandCheckFileStatus";
    }
}
