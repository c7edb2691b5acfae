using System.Reflection;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn
{
    /// <summary>
    /// The identifiers of the browser plug-in and of its commands, each prefixed with the
    /// assembly's name.
    /// </summary>
    public class Globals
    {
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        public static readonly string CommandChangeNodesCheckState = UniqueIdentifier + ".CommandChangeNodesCheckState";
        public static readonly string CommandFindInBrowser = UniqueIdentifier + ".CommandFindInBrowser";
        public static readonly string CommandDeleteNode = UniqueIdentifier + ".CommandDeleteNode";
    }
}
