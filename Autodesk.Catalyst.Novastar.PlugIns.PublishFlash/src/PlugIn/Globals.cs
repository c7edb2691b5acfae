/*
 * Holds identifier strings fixed once on first use, each being this plug-in's assembly name
 * followed by a dot and a fixed suffix.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.PlugIn
{
    public class Globals
    {
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Renaming the assembly changes every identifier built below.
        /// </summary>
        public static readonly string AppMenuItemPublishFlash = UniqueIdentifier + ".AppMenuItemPublishFlash";
        public static readonly string CommandPublishFlash = UniqueIdentifier + ".CommandPublishFlash";
        public static readonly string FlashPublisher = UniqueIdentifier + ".FlashPublisher";
    }
}
