/*
 * Opens the PDF and scans the annotations of every page in order, trimming each one's contents and
 * testing it with the 2D or 3D tag check, and returns true at the first match. A file that cannot
 * be opened, or one with no match, gives false.
 */
using pdftron.PDF;

namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Common
{
    public partial class TemplateUtility
    {
        /// <summary>
        /// A template is a PDF with at least one tag of its kind (2D or 3D).
        /// </summary>
        private static unsafe bool ValidTemplate(string filename, bool is2D, System.Globalization.CultureInfo currentLanguage)
        {
            PDFDoc* doc = PDFDoc.Open(filename);
            if (doc == null)
            {
                return false;
            }
            try
            {
                for (int pageIndex = 0; pageIndex < PDFDoc.GetPageCount(doc); pageIndex++)
                {
                    Page* page = PDFDoc.GetPage(doc, pageIndex);
                    for (int annotIndex = 0; annotIndex < Page.GetNumAnnots(page); annotIndex++)
                    {
                        string tag = Annot.GetContents(Page.GetAnnot(page, annotIndex)).Trim();
                        if (is2D ? IsValid2DTag(tag, currentLanguage) : IsValid3DTag(tag))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            finally
            {
                // Runs on every exit, including the early true, so a document once opened is
                // always closed.
                PDFDoc.Close(doc);
            }
        }
    }
}
