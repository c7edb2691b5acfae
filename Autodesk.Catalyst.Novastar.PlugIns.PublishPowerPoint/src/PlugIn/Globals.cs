using Autodesk.Catalyst.Novastar.UI.Commands;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn
{
    /// <summary>
    /// Central list of identifier strings for the plug-in's menus and commands.
    /// </summary>
    public class Globals
    {
        // Keep our variables here so we don't need to hunt for them scattered across most of the files.
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        // Use these for the Catalyst menus and commands.
        public static readonly string AppMenuItemPublishPowerPoint  = UniqueIdentifier + ".AppMenuItemPublishPowerPoint";
        /// <summary>
        /// Each identifier is prefixed with the assembly name, so renaming the assembly changes
        /// every command and menu key registered with the host.
        /// </summary>
        public static readonly string CommandPublishPowerPoint      = UniqueIdentifier + ".CommandPublishPowerPoint";
        public static readonly string PowerPointPublisher           = UniqueIdentifier + ".PowerPointPublisher";
    }
}
