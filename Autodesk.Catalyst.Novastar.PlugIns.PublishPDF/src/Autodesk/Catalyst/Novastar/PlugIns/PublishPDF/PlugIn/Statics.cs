using System.IO;
using static Autodesk.Catalyst.Components.Core.Utility.Configuration;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Properties;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.PlugIn
{
    /// <summary>
    /// Shared paths, resources and limits for the PDF publish add-in, all fixed once when the class
    /// is first used.
    /// </summary>
    public class Statics
    {
        /// <summary>
        /// GlobalSettingsPath stores the GlobalSetting path of the product
        /// </summary>
        private static readonly string mGlobalSettingPath = GlobalSettingsLocation.FullName;

        /// <summary>
        /// Default Template folder
        /// </summary>
        internal static readonly string TemplateFolderPath3D = Path.Combine(mGlobalSettingPath, @"Templates\PDF\3D");

        /// <summary>
        /// The 2D template folder is also scanned for the languages offered in the publish dialog.
        /// </summary>
        internal static readonly string TemplateFolderPath2D = Path.Combine(mGlobalSettingPath, @"Templates\PDF\2D");

        internal static readonly string TemplateCustomTitle = Resources.Template2DCustomeTitle;

        internal static readonly System.Drawing.Bitmap TemplateCustomIcon = Resources.CustomeTemplate;


        /// <summary>
        /// The common extension name when publish PDF
        /// Leaving the extension missing might cause the function is unable to launch the associated PDF viewer, in Windows 7.
        /// </summary>
        internal static readonly string PDF = ".pdf";

        /// <summary>
        /// Limit on the whole output path after ".pdf" has been appended; a longer name is rejected
        /// before any file is touched.
        /// </summary>
        internal static readonly int FilenameMaxLength = 258; // the maximum path length is 259, include the null terminator
        /// <summary>
        /// Limit on the directory part alone, checked only once the full path is within
        /// FilenameMaxLength.
        /// </summary>
        internal static readonly int PathMaxLength = 248; // the maximum directory length is 248, exclude the null terminator
    }
}
