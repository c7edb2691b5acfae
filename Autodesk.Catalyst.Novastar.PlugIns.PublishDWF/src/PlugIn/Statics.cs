/*
 * Holds the DWF and DWFX extensions, the parts of the save dialog filter, and the path length
 * limits used by the publish command.
 */
using Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.Properties;


namespace Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.PlugIn
{
    public class Statics
    {
        /// <summary>
        /// Compared against lowercased extensions in the publish command, so it must stay
        /// lowercase.
        /// </summary>
        internal static readonly string DWF = ".dwf";
        internal static readonly string DWFFileFilterDescription = Resources.DWFFileFilterDescription + " (*.dwf)";
        internal static readonly string DWFFileFilterExtension = "*.dwf";

        internal static readonly string DWFX = ".dwfx";
        internal static readonly string DWFxFileFilterDescription = Resources.DWFxFileFilterDescription + " (*.dwfx)";
        internal static readonly string DWFxFileFilterExtension = "*.dwfx";

        internal static readonly int FilenameMaxLength = 258; // MAX_PATH - "<drive>:\" - null char
        internal static readonly int PathMaxLength = 248;     // MAX_PATH - <file name with ext> - null char
    }
}
