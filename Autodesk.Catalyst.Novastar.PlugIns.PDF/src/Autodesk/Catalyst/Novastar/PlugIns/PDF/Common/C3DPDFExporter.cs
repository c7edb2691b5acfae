using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.PDF.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.U3D;

using pdftron;
using pdftron.PDF;


namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Common
{
    /// <summary>
    /// Builds an interactive 3D PDF and accepts only tags that pass the 3D template check: the model
    /// is written as U3D by the U3D translator and shown by a 3D annotation in place of each Model
    /// tag, with the script that plays its animation; each published snapshot is a bookmark that
    /// plays it, and the document's script holds the snapshots.
    /// </summary>
    class C3DPDFExporter : CPDFExporter
    {
        private U3DTranslatorExportResults m_U3DResult = null;
        private byte[] m_U3D = null;
        /// <summary>
        /// The page of the first 3D annotation, which the bookmarks play; -1 while there is none.
        /// </summary>
        private int m_3DPageIndex = -1;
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

        public override bool Export()
        {
            string u3dFile = Path.GetTempFileName();
            try
            {
                CU3DTranslatorExportOptions options = new CU3DTranslatorExportOptions();
                options.PublishObject = m_options.PublishObject;
                options.Document = m_options.Document;
                options.FileName = u3dFile;
                m_U3DResult = (U3DTranslatorExportResults)m_application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.U3D.UniqueIdentifier].Export(options);
                if (!m_U3DResult.Succeeded)
                {
                    return false;
                }
                m_U3D = File.ReadAllBytes(u3dFile);
            }
            finally
            {
                File.Delete(u3dFile);
            }
            return base.Export();
        }

        /// <summary>
        /// The page's Model tags become 3D annotations of the model, the last first, so that taking
        /// one off leaves the places of those before it.
        /// </summary>
        protected override unsafe Page* AddDocumentPage(PDFDoc* output, Objects.TemplatePage templatePage)
        {
            Page* page = base.AddDocumentPage(output, templatePage);
            foreach (CustomTag tag in templatePage.Tags.OrderByDescending(t => IndexOfAnnot(templatePage.PDFPage, t.PDFAnnot)))
            {
                m_3DAnnotRect = tag.PDFRect;
                Page.AnnotRemove(page, Page.GetAnnot(page, IndexOfAnnot(templatePage.PDFPage, tag.PDFAnnot)));
                Page.Add3DAnnot(page, *m_3DAnnotRect, m_U3D, CJavaScript.GetAnimationControlJavascript());
                if (m_3DPageIndex < 0)
                {
                    m_3DPageIndex = PDFDoc.GetPageCount(output) - 1;
                }
            }
            return page;
        }

        /// <summary>
        /// A bookmark for each published snapshot that plays it, at the time its storyboard's
        /// animation reaches it; then the document's script with the snapshots.
        /// </summary>
        protected override unsafe void AddDocumentContent(PDFDoc* output)
        {
            if (m_3DPageIndex < 0)
            {
                return;
            }
            foreach (StoryboardSequenceEntry storyboard in Storyboards())
            {
                m_currentTime = 0;
                IEnumerable<SequenceEntry> sequence = m_options.PublishObject == PublishContent.Snapshot
                    ? new SequenceEntry[] { Sheet.ActiveSnapshotSequenceEntry } : storyboard.Storyboard.Sequence.ToArray();
                foreach (SequenceEntry entry in sequence)
                {
                    TransitionSequenceEntry transition = entry as TransitionSequenceEntry;
                    if (transition != null)
                    {
                        m_currentTime += transition.Transition.Duration;
                        continue;
                    }
                    SnapshotSequenceEntry snapshot = entry as SnapshotSequenceEntry;
                    if (snapshot == null)
                    {
                        continue;
                    }
                    m_previousTime = m_currentTime;
                    m_currentTime += snapshot.Snapshot.Duration;
                    Dictionary<string, Autodesk.Catalyst.Components.Interfaces.Core.Material> materials = new Dictionary<string, Autodesk.Catalyst.Components.Interfaces.Core.Material>();
                    m_U3DResult.GetModelMaterialMap(snapshot.Number, ref materials);
                    PDFDoc.AddBookmark(output, snapshot.Snapshot.DisplayName,
                        CJavaScript.GetBookmarkJavascript(m_3DPageIndex, m_previousTime, m_currentTime, snapshot.Snapshot.Description, new List<string>(), materials));
                }
            }
            PDFDoc.AddJavaScript(output, "Animation", CJavaScript.GetDocumentJavascript());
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
                    if (m_U3DResult != null)
                    {
                        m_U3DResult.Dispose();
                        m_U3DResult = null;
                    }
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
