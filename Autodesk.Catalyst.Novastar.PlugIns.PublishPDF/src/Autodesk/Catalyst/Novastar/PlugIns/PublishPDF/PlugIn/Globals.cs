/*
 * Sets the PDF plug-in's identifier strings once, on first use, as its assembly name followed by a
 * dot and a fixed suffix.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.PlugIn
{
    public class Globals
    {
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// An assembly named X, for example, gives "X.AppMenuItemPublishPDF".
        /// </summary>
        public static readonly string AppMenuItemPublishPDF = UniqueIdentifier + ".AppMenuItemPublishPDF";
        public static readonly string CommandPublishPDF = UniqueIdentifier + ".CommandPublishPDF";
        public static readonly string PDFPublisher = UniqueIdentifier + ".PDFPublisher";
    }
}
