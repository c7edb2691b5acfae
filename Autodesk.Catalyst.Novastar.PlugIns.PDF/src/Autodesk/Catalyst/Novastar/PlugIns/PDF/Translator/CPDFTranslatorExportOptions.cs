/*
 * Holds the settings the PDF exporter reads: what to publish, the template and target file, title
 * and description text, image flags and the culture used to check and parse tags.
 */
using System.Globalization;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Translator
{
    public enum PublishType
    {
        TwoD,
        ThreeD,
        /// <summary>
        /// Aliases with the same values as TwoD and ThreeD, so either name compares equal.
        /// </summary>
        Publish2DPDF = TwoD,
        Publish3DPDF = ThreeD,
    }

    /// <summary>
    /// What the PDF translator exports: the document, its content, the template and the file.
    /// </summary>
    public class CPDFTranslatorExportOptions : TranslatorExportOptions
    {
        /// <summary>
        /// The culture is captured when the object is made; FileName stays null and PDFPublishType
        /// stays TwoD until they are set.
        /// </summary>
        public CPDFTranslatorExportOptions()
        {
            PublishObject = PublishContent.Document;
            Title = string.Empty;
            Description = string.Empty;
            TemplateFilename = string.Empty;
            CurrentCulture = CultureInfo.CurrentCulture;
        }

        public Application Application { get; set; }

        public PublishContent PublishObject { get; set; }

        public PublishType PDFPublishType { get; set; }

        public string TemplateFilename { get; set; }

        public string FileName { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public bool TransparentImages { get; set; }

        public bool EnableAntiAliasing { get; set; }

        public bool DisplayFileInViewer { get; set; }

        public CultureInfo CurrentCulture { get; set; }
    }
}
