using System;

using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.U3D;

using pdftron;
using pdftron.PDF;


namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Common
{
    /// <summary>
    /// Builds an interactive 3D PDF and accepts only tags that pass the 3D template check.
    /// </summary>
    class C3DPDFExporter : CPDFExporter
    {
        private U3DTranslatorExportResults m_U3DResult = null;
        private double m_currentTime = 0;
        private double m_previousTime = 0;
        /// <summary>
        /// Raw pointer into PDFNet memory; valid only while the owning document remains open.
        /// </summary>
        private unsafe Rect* m_3DAnnotRect = null; //Store a pointer to the 3D annotation rectangle
        /// <summary>
        /// Progress is a percentage from 0 to 100; each task advances it by up to the rate value,
        /// 100 by default.
        /// </summary>
        private double m_dCurrentProgress = 0.0;    // 0-100
        private double m_dProgressRate = 100.0;	    // corresponds to the maximum progress % a task is allocated

        public C3DPDFExporter(Autodesk.Catalyst.Components.Framework.Objects.Application application, TranslatorExportOptions options)
            : base(application, options)
        {
        }

        protected override bool IsValidTag(string tagStr)
        {
            return TemplateUtility.IsValid3DTag(tagStr);
        }

        private unsafe void WriteImageToPage(PDFDoc* doc, Objects.TemplatePage templatePage, Objects.ImageTag imageTag, System.Drawing.Bitmap image)
        {
        }

        #region IDisposable Members
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            else
            {
                base.Dispose(false);
                return;
            }
        }
        #endregion
    }
}
