namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn
{
    /// <summary>
    /// Central list of identifier strings for the plug-in's menus and commands, each prefixed with
    /// the assembly name.
    /// </summary>
    public class Globals
    {
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        public static readonly string AppMenuItemPublishWord = UniqueIdentifier + ".AppMenuItemPublishWord";
        public static readonly string CommandPublishWord = UniqueIdentifier + ".CommandPublishWord";
        public static readonly string WordPublisher = UniqueIdentifier + ".WordPublisher";
    }
}
