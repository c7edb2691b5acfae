/*
 * Export opens the template and reads every page's annotations whose contents pass IsValidTag into
 * typed tags. It then appends copies to a new PDF: document pages first, then, for each
 * storyboard, its storyboard pages followed, along its sequence, by transition and snapshot pages.
 * Each repeated copy goes through Fill, which writes text or a rendered image in place of each tag
 * and removes the tag's annotation. Images are drawn after switching the sheet's active trait
 * layer, so Export saves that layer first and restores it in its finally block, where it also
 * disposes the tags and closes both PDFs. Subclasses decide which tags are valid and may extend
 * document pages, image writing, final content and disposal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PDF.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PDF.Translator;
using pdftron;
using pdftron.PDF;

namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Common
{
    /// <summary>
    /// Writes a PDF from a template: each template page is copied once for the document, or once
    /// per storyboard, snapshot or transition by the tags it holds, and each copy's tags are filled
    /// with the names, numbers, descriptions, images and parts list of its storyboard, snapshot or
    /// transition. Tags this exporter does not take stay as they are.
    /// </summary>
    public abstract unsafe class CPDFExporter : IDisposable
    {
        protected readonly Application m_application;
        /// <summary>
        /// Cast from the base options in the constructor; an options object of another type throws
        /// InvalidCastException there.
        /// </summary>
        protected readonly CPDFTranslatorExportOptions m_options;
        /// <summary>
        /// Filled by ReadTemplate and emptied at the end of every Export, so each export reads the
        /// template anew.
        /// </summary>
        private readonly List<TemplatePage> m_templatePages = new List<TemplatePage>();

        protected CPDFExporter(Application application, TranslatorExportOptions options)
        {
            m_application = application;
            m_options = (CPDFTranslatorExportOptions)options;
        }

        /// <summary>
        /// The finalizer passes false so that overrides can tell it apart from an explicit Dispose.
        /// </summary>
        ~CPDFExporter()
        {
            Dispose(false);
        }

        protected abstract bool IsValidTag(string tagStr);

        protected IllustrationSheet Sheet
        {
            // Read anew on each use; null when the active sheet is not an IllustrationSheet, and
            // in that case Export returns false.
            get { return m_application.ActiveDocument.ActiveSheet as IllustrationSheet; }
        }

        public virtual bool Export()
        {
            // The library is initialized before any document is opened.
            PDFNet.Initialize();
            PDFDoc* template = PDFDoc.Open(m_options.TemplateFilename);
            // A missing template or sheet ends the export before the output document is created.
            if (template == null || Sheet == null)
            {
                return false;
            }

            PDFDoc* output = PDFDoc.Create();
            // Saved because Fill and DrawTransition activate other layers while drawing; the
            // finally block puts this one back.
            TraitLayer activeTraitLayer = Sheet.TraitSystem.ActiveTraitLayer;
            try
            {
                ReadTemplate(template);
                foreach (TemplatePage page in m_templatePages.Where(p => p.Kind == TemplatePage.PageKind.Document))
                {
                    AddDocumentPage(output, page);
                }
                foreach (StoryboardSequenceEntry storyboard in Storyboards())
                {
                    AddStoryboard(output, storyboard);
                }
                // Called after all pages exist, so overrides can add content that refers to them;
                // saving comes last.
                AddDocumentContent(output);
                PDFDoc.Save(output, m_options.FileName);
                return true;
            }
            finally
            {
                // Runs whether the export succeeds or throws: layer restored, tags disposed, page
                // list cleared, both documents closed.
                Sheet.TraitSystem.ActivateTraitLayer(activeTraitLayer);
                foreach (TemplatePage page in m_templatePages)
                {
                    page.Tags.ForEach(tag => tag.Dispose());
                }
                m_templatePages.Clear();
                PDFDoc.Close(output);
                PDFDoc.Close(template);
            }
        }

        /// <summary>
        /// The template's pages with their tags, each tag's text read.
        /// </summary>
        private void ReadTemplate(PDFDoc* template)
        {
            // Pages are read in template order, and every page becomes a TemplatePage even when it
            // holds no valid tag.
            for (int pageIndex = 0; pageIndex < PDFDoc.GetPageCount(template); pageIndex++)
            {
                Page* page = PDFDoc.GetPage(template, pageIndex);
                TemplatePage templatePage = new TemplatePage(page);
                for (int annotIndex = 0; annotIndex < Page.GetNumAnnots(page); annotIndex++)
                {
                    Annot* annot = Page.GetAnnot(page, annotIndex);
                    // Contents are trimmed before the check, so surrounding spaces do not make a
                    // tag invalid; annotations that fail IsValidTag are not recorded and stay as
                    // they are on copied pages.
                    string text = Annot.GetContents(annot).Trim();
                    if (!IsValidTag(text))
                    {
                        continue;
                    }
                    Rect rect = Annot.GetRect(annot);
                    CustomTag tag;
                    // The snapshot image pattern is tried before the transition image pattern; any
                    // other valid tag becomes a text tag.
                    if (System.Text.RegularExpressions.Regex.IsMatch(text, Statics.SnapshotImagePattern))
                        tag = new ImageTag(page, text, &rect, annot);
                    else if (System.Text.RegularExpressions.Regex.IsMatch(text, Statics.TransitionImagePattern))
                        tag = new TransitionImageTag(page, text, &rect, annot);
                    else
                        tag = new TextTag(page, text, &rect, annot);
                    // Tag text is parsed with the options' culture before the tag is stored.
                    tag.ParseTagText(m_options.CurrentCulture);
                    templatePage.Tags.Add(tag);
                }
                m_templatePages.Add(templatePage);
            }
        }

        /// <summary>
        /// Adds a copy of a page that is not repeated; the copy is returned.
        /// </summary>
        protected virtual Page* AddDocumentPage(PDFDoc* output, TemplatePage page)
        {
            // Document pages are copied without Fill, so their tags stay on the copy unless an
            // override handles them.
            return PDFDoc.PagePushBack(output, page.PDFPage);
        }

        /// <summary>
        /// Adds what belongs to the whole document once its pages are written.
        /// </summary>
        protected virtual void AddDocumentContent(PDFDoc* output)
        {
        }

        /// <summary>
        /// The storyboards of the publish: the sheet's, or the current one.
        /// </summary>
        protected IEnumerable<StoryboardSequenceEntry> Storyboards()
        {
            // Publishing a single storyboard or snapshot keeps only the active storyboard; any
            // other content takes every storyboard entry in the sheet's storyboard sequence.
            if (m_options.PublishObject == PublishContent.Storyboard || m_options.PublishObject == PublishContent.Snapshot)
            {
                return new[] { Sheet.ActiveStoryboardSequenceEntry };
            }
            return Sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>();
        }

        private void AddStoryboard(PDFDoc* output, StoryboardSequenceEntry storyboard)
        {
            // Storyboard pages come first for each storyboard and get no snapshot or transition,
            // so snapshot, transition and parts-list tags on them stay in place.
            foreach (TemplatePage page in m_templatePages.Where(p => p.Kind == TemplatePage.PageKind.Storyboard))
            {
                Fill(page, PDFDoc.PagePushBack(output, page.PDFPage), storyboard, null, null);
            }

            // Holds the latest transition met until the next snapshot that gets pages; e.g. for
            // the sequence S1, T1, S2 the output is S1's snapshot pages, then T1's transition
            // pages filled with S2, then S2's snapshot pages.
            TransitionSequenceEntry transition = null;
            foreach (SequenceEntry entry in storyboard.Storyboard.Sequence)
            {
                if (entry is TransitionSequenceEntry)
                {
                    transition = (TransitionSequenceEntry)entry;
                    continue;
                }
                SnapshotSequenceEntry snapshot = entry as SnapshotSequenceEntry;
                // In snapshot publishing only the active snapshot gets pages; a skipped snapshot
                // leaves the held transition as it is.
                if (snapshot == null || (m_options.PublishObject == PublishContent.Snapshot && snapshot != Sheet.ActiveSnapshotSequenceEntry))
                {
                    continue;
                }
                if (transition != null)
                {
                    foreach (TemplatePage page in m_templatePages.Where(p => p.Kind == TemplatePage.PageKind.Transition))
                    {
                        Fill(page, PDFDoc.PagePushBack(output, page.PDFPage), storyboard, snapshot, transition);
                    }
                    // Cleared once used, so each transition's pages are written once.
                    transition = null;
                }
                foreach (TemplatePage page in m_templatePages.Where(p => p.Kind == TemplatePage.PageKind.Snapshot))
                {
                    Fill(page, PDFDoc.PagePushBack(output, page.PDFPage), storyboard, snapshot, null);
                }
            }
        }

        /// <summary>
        /// Writes each tag's content in its rectangle on the copied page, in place of the tag.
        /// </summary>
        private void Fill(TemplatePage templatePage, Page* page, StoryboardSequenceEntry storyboard, SnapshotSequenceEntry snapshot, TransitionSequenceEntry transition)
        {
            // The copy's annotations are those of the template page; the last are filled first, so
            // that taking one off leaves the places of those before it.
            List<int> places = templatePage.Tags.Select(tag => IndexOfAnnot(templatePage.PDFPage, tag.PDFAnnot)).ToList();
            foreach (int index in Enumerable.Range(0, templatePage.Tags.Count).OrderByDescending(i => places[i]))
            {
                CustomTag tag = templatePage.Tags[index];
                // The copy's annotation at the same place as the template tag; this is the one
                // removed after filling.
                Annot* annot = Page.GetAnnot(page, places[index]);
                // The position comes from the template tag, so text and images land where the tag
                // sat on the template page.
                Rect rect = *tag.PDFRect;

                TransitionImageTag transitionImage = tag as TransitionImageTag;
                ImageTag image = tag as ImageTag;
                if (transitionImage != null)
                {
                    // A transition image needs both the transition and the snapshot after it;
                    // without them the tag stays on the copy.
                    if (transition == null || snapshot == null)
                        continue;
                    using (Bitmap bitmap = DrawTransition(transitionImage, transition, snapshot))
                        WriteImage(page, rect, bitmap);
                }
                else if (image != null)
                {
                    if (snapshot == null)
                        continue;
                    // The snapshot's trait layer is made active first so the drawn view shows that
                    // snapshot.
                    Sheet.TraitSystem.ActivateTraitLayer(snapshot.Snapshot);
                    using (Bitmap bitmap = DrawImage(image))
                        WriteImage(page, rect, bitmap);
                }
                else
                {
                    // A null text means the tag has no value for this page, and continue keeps its
                    // annotation.
                    string text = Text(tag.TagText, storyboard, snapshot, transition);
                    if (text == null)
                        continue;
                    Page.WriteText(page, rect, text, 10);
                }
                // Reached only after something was written; because places are taken in descending
                // order, removing this one leaves the lower places valid.
                Page.AnnotRemove(page, annot);
            }
        }

        /// <summary>
        /// Linear search by pointer identity; returns -1 when the annotation is not on the page.
        /// </summary>
        protected static int IndexOfAnnot(Page* page, Annot* annot)
        {
            for (int i = 0; i < Page.GetNumAnnots(page); i++)
            {
                if (Page.GetAnnot(page, i) == annot)
                    return i;
            }
            return -1;
        }

        protected virtual void WriteImage(Page* page, Rect rect, Bitmap image)
        {
            // The base writes the bitmap into the rectangle; overrides can change how images are
            // placed.
            Page.WriteImage(page, rect, image);
        }

        private string Text(string tag, StoryboardSequenceEntry storyboard, SnapshotSequenceEntry snapshot, TransitionSequenceEntry transition)
        {
            switch (tag)
            {
                // Storyboard values are always read because a storyboard is always passed;
                // snapshot, transition and parts-list values give null when their entry is
                // missing.
                case "Storyboard\\Name": return storyboard.Storyboard.Name;
                case "Storyboard\\Number": return storyboard.Number;
                case "Storyboard\\Description": return storyboard.Storyboard.Description;
                case "Snapshot\\Name": return snapshot == null ? null : snapshot.Snapshot.DisplayName;
                case "Snapshot\\Number": return snapshot == null ? null : snapshot.Number;
                case "Snapshot\\Description": return snapshot == null ? null : snapshot.Snapshot.Description;
                case "Transition\\Description": return transition == null ? null : transition.Transition.Description;
                case "PartsList": return snapshot == null ? null : PartsList();
                default: return null;
            }
        }

        /// <summary>
        /// The model's parts, one line each: the count of a part's instances and its name.
        /// </summary>
        private string PartsList()
        {
            StringBuilder list = new StringBuilder();
            // Instances are grouped by their child's name, and groups keep the order of first
            // appearance; e.g. three Bolt instances and one Nut give "3 Bolt", newline, "1 Nut".
            foreach (IGrouping<string, ComponentInstance> part in Sheet.Model.ComponentDefinition.ReferencedComponentInstances.Cast<ComponentInstance>().GroupBy(instance => instance.Child.Name))
            {
                list.Append(part.Count()).Append(' ').Append(part.Key).Append('\n');
            }
            // Only the trailing newline is trimmed; with no instances the result is an empty
            // string, not null, so the tag is still replaced.
            return list.ToString().TrimEnd('\n');
        }

        private Bitmap DrawImage(ImageTag tag)
        {
            Window window = m_application.ActiveDocument.DefaultWindow;
            // Transparency follows the options for both snapshot and transition images.
            DrawImageFlags flags = m_options.TransparentImages ? DrawImageFlags.TransparentBackground : DrawImageFlags.None;
            // The tag's DPI is used only when the tag asks for the publish area and the sheet has
            // one; otherwise 72 DPI is used, always at the tag's width and height.
            if (tag.UsePublishArea && Sheet.PublishArea != null)
            {
                return window.DrawImage(tag.Width, tag.Height, tag.DPI, flags);
            }
            return window.DrawImage(tag.Width, tag.Height, 72, flags);
        }

        /// <summary>
        /// The view the tag's time into the transition, from the snapshot before it to the one after.
        /// </summary>
        private Bitmap DrawTransition(TransitionImageTag tag, TransitionSequenceEntry transition, SnapshotSequenceEntry snapshot)
        {
            // The start state is the last snapshot before this transition in its parent
            // storyboard's sequence; with none before it, the layer active at this moment is used.
            SnapshotSequenceEntry previous = transition.Parent.Storyboard.Sequence.TakeWhile(entry => entry != transition).OfType<SnapshotSequenceEntry>().LastOrDefault();
            TraitLayer from = previous != null ? previous.Snapshot : Sheet.TraitSystem.ActiveTraitLayer;
            TraitInterpolationContext context = new TraitInterpolationContext(from, snapshot.Snapshot);
            // The tag's time is the interpolation parameter between the start state and the given
            // snapshot.
            context.Parameter = tag.Time;
            Sheet.TraitSystem.GetInterpolatedLayer(context);
            // The interpolated state is left active after drawing; Export's finally block restores
            // the original layer.
            Sheet.TraitSystem.ActivateTraitLayer(context.InterpolatedState);
            return DrawImage(tag);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The base releases nothing; overrides do their own cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// Writes a flat PDF of the template's 2D tags.
    /// </summary>
    public class PDF2DExporter : CPDFExporter
    {
        public PDF2DExporter(Application application, TranslatorExportOptions options)
            : base(application, options)
        {
        }

        protected override bool IsValidTag(string tagStr)
        {
            // A tag counts when TemplateUtility.IsValid2DTag accepts it in the options' culture.
            return TemplateUtility.IsValid2DTag(tagStr, m_options.CurrentCulture);
        }
    }
}
