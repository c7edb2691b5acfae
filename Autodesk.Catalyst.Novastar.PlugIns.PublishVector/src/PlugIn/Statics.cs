/*
 * Holds the SVG extension and the save-dialog filter parts shared by the vector publish command
 * and publisher.
 */
using Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn;
using Properties = Autodesk.Catalyst.Novastar.PlugIns.PublishVector.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVector.PlugIn
{
    public class Statics
    {
        /// <summary>
        /// Includes the leading dot, the same form Path.GetExtension returns.
        /// </summary>
        internal static readonly string SVG = ".svg";
        
        internal static readonly string SVGFileFilterDescription = Properties.Resources.SVGFileFilterDescription + " (*.svg)";
        internal static readonly string SVGFileFilterExtension = "*.svg";
    }
}
