/*
 * Builds a PowerPoint file from a copy of a template and fills it with the active document, one
 * storyboard or one snapshot. OnPublish opens the copy and walks storyboard sequences recursively.
 * Each visible storyboard gets a title slide, and each visible snapshot gets a slide with a
 * rendered image and tables. A transition that follows a snapshot can add a slide of interpolated
 * images. Rendering depends on shared state: the sheet's active trait layer is switched to each
 * snapshot or interpolated state before drawing, and the layer that was active at the start is
 * restored before saving. The last visible snapshot is looked up first so that no transition slide
 * follows the end of the published content.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Utility;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using DocumentFormat.OpenXml.Packaging;
using Image = System.Drawing.Image;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects
{
    public class PowerPointPublisher : Publisher
    {
        /// <summary>
        /// Running progress in percent, reset to 1 at each publish and advanced once per snapshot
        /// entry processed, rounded when pushed to the progress bar.
        /// </summary>
        private double mCurrentProgress;
        /// <summary>
        /// Percent per unit of duration, set to 100 divided by the duration of the published
        /// content; for a storyboard of duration 20 it is 5, so a snapshot of 3 followed by a
        /// transition of 1 adds 20.
        /// </summary>
        private double mProgressRate;

        public PowerPointPublisher(Application application)
            : base(application)
        {
        }

        public StoryboardSequenceEntry ActiveStoryboardSequenceEntry
        {
            get
            {
                // Expects the active sheet to be an IllustrationSheet, since the cast yields null
                // for any other sheet type.
                return (ActiveDocument.ActiveSheet as IllustrationSheet).ActiveStoryboardSequenceEntry;
            }
        }

        public override string UniqueIdentifier
        {
            get 
            {
                return Globals.PowerPointPublisher;
            }
        }

        protected override void OnPublish(PublishOptions options)
        {
            var powerPointOptions = options as PowerPointPublishOptions;
            // Options of any other type make publishing a no-op, and no output file is created.
            if (powerPointOptions == null)
            {
                return;
            }

            // Overwrites any existing output file; clearing read-only on the copy lets the
            // presentation be saved even if the template carried that attribute.
            File.Copy(powerPointOptions.TemplateFilename, powerPointOptions.Filename, true);
            FileInfo fileInfo = new FileInfo(powerPointOptions.Filename);
            fileInfo.IsReadOnly = false;

            // Status text is kept so it can be put back once publishing has finished.
            string statusBarText = Application.ControlManager.StatusBar.Text;
            Application.ControlManager.ProgressBar.Visible = true;
            Application.ControlManager.ProgressBar.Current = 0;

            PowerPointPresentation presentation = null;
            try
            {
                presentation = PresentationUtility.OpenPresentation(powerPointOptions.Filename);
                presentation.ReadTemplateSlides(new CultureInfo(powerPointOptions.CurrentLanguage));

                // Kept because each snapshot and transition image activates a different layer; it
                // is reactivated before saving.
                TraitLayer activeLayer = ActiveDocument.ActiveSheet.TraitSystem.ActiveTraitLayer;

                mCurrentProgress = 0;
                // Progress starts at 1, not 0.
                mCurrentProgress++;

                switch (powerPointOptions.PublishContent)
                {
                    case ContentType.Document:
                        // Document case: the last snapshot is searched across the whole root
                        // storyboard, and nested storyboards go straight to
                        // _AddStoryboardToPresentation so that only the document's final visible
                        // snapshot suppresses its transition slide.
                        mProgressRate = 100d / ActiveDocument.ActiveSheet.StoryboardSequenceEntry.Storyboard.Duration;

                        Snapshot lastSnapshot = FindLastSnapshot(ActiveDocument.ActiveSheet.StoryboardSequenceEntry);
                        foreach (SequenceEntry sequenceEntry in ActiveDocument.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence)
                        {
                            if (sequenceEntry is StoryboardSequenceEntry)
                            {
                                this._AddStoryboardToPresentation(presentation, sequenceEntry as StoryboardSequenceEntry, lastSnapshot, powerPointOptions);
                            }
                            else if (sequenceEntry is SnapshotSequenceEntry)
                            {
                                var snapshotEntry = sequenceEntry as SnapshotSequenceEntry;
                                // A null lastSnapshot means no snapshot at this level is treated
                                // as the end of the content.
                                this.AddSnapshotToPresentation(presentation, snapshotEntry, lastSnapshot != null && snapshotEntry.Snapshot.Equals(lastSnapshot), powerPointOptions);
                            }
                        }
                        break;

                    case ContentType.Storyboard:
                        // Storyboard case: the wrapper looks up the last snapshot within this
                        // storyboard only, so its final snapshot gets no transition slide.
                        mProgressRate = 100d / ActiveStoryboardSequenceEntry.Storyboard.Duration;

                        this.AddStoryboardToPresentation(presentation, ActiveStoryboardSequenceEntry, powerPointOptions);
                        break;

                    case ContentType.Snapshot:
                        // Single snapshot: the rate makes the snapshot's own duration worth 100
                        // percent, and passing true as end of content means no transition slide is
                        // added.
                        mProgressRate = 100d / (ActiveDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry.Snapshot.Duration;

                        this.AddSnapshotToPresentation(presentation, (ActiveDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry, true /*end of story*/, powerPointOptions);
                        break;
                }

                // Restored before saving so the document ends in the state the user left it.
                ActiveDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(activeLayer);
                presentation.Save();
            }
            finally
            {
                if (presentation != null)
                {
                    // Runs on success and on exception alike; the copied file stays on disk either
                    // way.
                    presentation.Close();
                }
            }

            // Restore the status bar and progress bar
            this.Application.ControlManager.ProgressBar.Current = 100;
            this.Application.ControlManager.StatusBar.Text = statusBarText;
            this.Application.ControlManager.ProgressBar.Visible = false;
        }

        /// <summary>
        /// Emits the storyboard slide before its contents, so slides follow the sequence
        /// depth-first. lastSnapshot is passed unchanged through the recursion. Transition entries
        /// are not handled here, because AddSnapshotToPresentation looks ahead to them.
        /// </summary>
        private void _AddStoryboardToPresentation(PowerPointPresentation presentation, StoryboardSequenceEntry storyboardEntry, Snapshot lastSnapshot, PowerPointPublishOptions options)
        {
            if (presentation == null || storyboardEntry == null)
                return;

            //check if storyboard should be published, old files are compatible to new modus
            if (!storyboardEntry.Storyboard.Visible)
            {
                // An invisible storyboard is skipped together with all nested entries, so its
                // snapshots add nothing to progress.
                return;
            }

            //empty storyboards shouldn't be published
            if (storyboardEntry.Storyboard.Sequence.Count == 0 || storyboardEntry.Storyboard.Duration == 0)
            {
                // A storyboard with no entries or a total duration of 0 gets no slide.
                return;
            }

            // Add a storyboard slide for the storyboard
            SlidePart slidePart = presentation.CopySlide(presentation.StoryboardTemplateSlide);
            presentation.UpdateText(slidePart, Statics.StoryboardName, storyboardEntry.Storyboard.Name);
            presentation.UpdateText(slidePart, Statics.StoryboardDescription, storyboardEntry.Storyboard.Description);

            // Process the sequence entries in the storyboard
            foreach (SequenceEntry sequenceEntry in storyboardEntry.Storyboard.Sequence)
            {
                if (sequenceEntry is StoryboardSequenceEntry)
                {
                    // A nested storyboard gets its own title slide followed by its contents.
                    _AddStoryboardToPresentation(presentation, sequenceEntry as StoryboardSequenceEntry, lastSnapshot, options);
                }
                else if (sequenceEntry is SnapshotSequenceEntry)
                {
                    bool isEndOfStoryBoard = false;
                    SnapshotSequenceEntry snapshotEntry = sequenceEntry as SnapshotSequenceEntry;
                    if (lastSnapshot != null && snapshotEntry.Snapshot.Equals(lastSnapshot))
                    {
                        isEndOfStoryBoard = true;
                    }

                    AddSnapshotToPresentation(presentation, sequenceEntry as SnapshotSequenceEntry, isEndOfStoryBoard, options);
                }
            }
        }

        /// <summary>
        /// Used for single-storyboard publishing, where the end of content is the last visible
        /// snapshot inside this storyboard.
        /// </summary>
        private void AddStoryboardToPresentation(PowerPointPresentation presentation, StoryboardSequenceEntry storyboardEntry, PowerPointPublishOptions options)
        {
            Snapshot lastSnapshot = FindLastSnapshot(storyboardEntry);
            _AddStoryboardToPresentation(presentation, storyboardEntry, lastSnapshot, options);
        }

        private void AddSnapshotToPresentation(PowerPointPresentation presentation, SnapshotSequenceEntry snapshotSequenceEntry, bool endOfPublishContent, PowerPointPublishOptions options)
        {
            if (presentation == null || snapshotSequenceEntry == null)
                return;

            // Looks up the entry's position in its parent storyboard so the entry after it can be
            // inspected.
            int nextIndex = snapshotSequenceEntry.Parent.Storyboard.Sequence.IndexOf(snapshotSequenceEntry);
            // The entry right after a snapshot is expected to be a transition; that entry's
            // duration feeds progress and decides whether a transition slide is added; a
            // snapshot with no following transition entry is published without a transition.
            TransitionSequenceEntry transitionSequenceEntry = snapshotSequenceEntry.Parent.Storyboard.Sequence.ElementAtOrDefault(nextIndex + 1) as TransitionSequenceEntry;
            // Progress is added before the visibility check, so hidden snapshots still advance the
            // bar, by their own duration plus that of the following transition.
            mCurrentProgress += (snapshotSequenceEntry.Snapshot.Duration + (transitionSequenceEntry != null ? transitionSequenceEntry.Transition.Duration : 0)) * mProgressRate;

            Application.ControlManager.ProgressBar.Current = (int)Math.Round(mCurrentProgress);

            //check if snapshot should be published, old files are compatible to new modus
            if (!snapshotSequenceEntry.Snapshot.Visible)
            {
                return;
            }

            // The snapshot's layer must be active so the rendered image and tables show its state;
            // it stays active when the method returns.
            Application.ActiveDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(snapshotSequenceEntry.Snapshot);

            // Add a snapshot slide for the snapshot
            SlidePart slidePart = presentation.CopySlide(presentation.SnapshotSlideTemplate.TemplateSlidePart);
            presentation.UpdateText(slidePart, Statics.StoryboardName, snapshotSequenceEntry.Parent.Storyboard.Name);
            presentation.UpdateText(slidePart, Statics.StoryboardDescription, snapshotSequenceEntry.Parent.Storyboard.Description);
            presentation.UpdateText(slidePart, Statics.SnapshotName, snapshotSequenceEntry.Snapshot.DisplayName);
            presentation.UpdateText(slidePart, Statics.SnapshotDescription, snapshotSequenceEntry.Snapshot.Description);

            // An image is rendered only when the template has an image tag, using that tag's
            // width, height, DPI and publish-area setting.
            if (presentation.SnapshotSlideTemplate != null && presentation.SnapshotSlideTemplate.ImageTag != null)
            {
                int width = presentation.SnapshotSlideTemplate.ImageTag.Width;
                int height = presentation.SnapshotSlideTemplate.ImageTag.Height;

                Image image = GetImageFromActiveLayer(width, height, 
                    presentation.SnapshotSlideTemplate.ImageTag.DPI, 
                    presentation.SnapshotSlideTemplate.ImageTag.UsePublishArea, options);
                presentation.UpdateImage(slidePart, presentation.SnapshotSlideTemplate.ImageTag, image);
                // The image is disposed once UpdateImage has placed it into the slide.
                image.Dispose();
            }

            Annotations annotations = ActiveDocument.GetTopLevelComponentDefinition().Annotations;

            foreach (Annotation annotation in annotations)
            {
                var table = annotation as TableAnnotation;
                if (table == null || !table.PublishOffCanvas)
                {
                    continue;
                }

                // IsPublishingOffCanvas is set only while UpdateTable runs. This loop runs for
                // every published snapshot, each time with the table slide template.
                table.IsPublishingOffCanvas = true;
                presentation.UpdateTable(presentation.TableSlideTemplate, Statics.SnapshotPartsList, table);
                table.IsPublishingOffCanvas = false;
            }

            // Add an transition slide, if necessary
            if (endOfPublishContent || presentation.TransitionSlideTemplate == null ||
                transitionSequenceEntry == null || transitionSequenceEntry.Transition.Duration == 0)
                return;
            // Reached only when content continues, a transition template exists and the following
            // transition has a nonzero duration. The search crosses into parent storyboards, so a
            // transition ending a nested storyboard blends into the first visible snapshot after
            // it at an outer level.
            Snapshot nextSnapshot = FindNextSnapshot(snapshotSequenceEntry.Parent,
                snapshotSequenceEntry, true);
            string transitionDescription = transitionSequenceEntry.Transition.Description;
            slidePart = presentation.CopySlide(presentation.TransitionSlideTemplate.TemplateSlidePart);
            PresentationUtility.ReplacePlaceholderWithText(slidePart, Statics.TransitionDescription,
                transitionDescription);
            // One image is produced per tag, each at that tag's own point along the transition.
            foreach (TransitionImageTag imageTag in presentation.TransitionSlideTemplate.ImageTags)
            {
                Image transitionImage = GetTransitionImage(transitionSequenceEntry.Transition, snapshotSequenceEntry.Snapshot,
                    nextSnapshot, options, imageTag);
                PresentationUtility.ReplacePlaceholderWithImage(slidePart, imageTag.TagText, transitionImage);
                transitionImage.Dispose();
            }
        }

        /// <summary>
        /// Renders whatever trait layer is currently active, so callers activate a snapshot or an
        /// interpolated state first.
        /// </summary>
        private Image GetImageFromActiveLayer(int width, int height, int dpi, bool usePublishArea, PowerPointPublishOptions options)
        {
            Image image = null;

            DrawImageFlags flags = options.TransparentBackgroundInImages ? DrawImageFlags.Transparent : DrawImageFlags.None;
            Size docWindowSize = Application.ActiveDocument.DefaultWindow.Size;

            if (usePublishArea)
            {
                // With a publish area, the DPI from the tag is used as given.
                image = Publisher.DrawImage(width, height, dpi, flags, true);
            }
            else
            {
                // Without a publish area, the passed DPI is replaced. The zoom factor is the
                // window width over the image width, and a non-positive result falls back to 1.
                double zoomFactor = (double)docWindowSize.Width / (double)width;
                if (zoomFactor == 0 || zoomFactor < 0.0f)
                {
                    zoomFactor = 1.0f;
                }

                // For a window 1000 wide and an image 2000 wide, the zoom is 0.5 and the DPI is
                // round(72 / 0.5) = 144; with ScaleAnnotations set, the DPI is always 72.
                dpi = options.ScaleAnnotations ? 72 : (int)Math.Round(72d / zoomFactor, 0);
                image = Application.ActiveDocument.DefaultWindow.DrawImage(width, height, dpi, flags);

                // Redraw while the graphics device is lost
                while (OutcomeManager.Instance.GetOutcomes().Contains(DeviceLostOutcome.Instance))
                {
                    // While the outcome manager reports a lost device, waits one second and
                    // redraws, repeating until that outcome clears.
                    System.Threading.Thread.Sleep(1000);

                    image = Application.ActiveDocument.DefaultWindow.DrawImage(width, height, options.ScaleAnnotations ? 72 : (int)Math.Round(72d / zoomFactor, 0), flags);
                }
            }

            return image;
        }

        /// <summary>
        /// Activates the previous snapshot, interpolates toward the next one at the tag's time
        /// shaped by the transition's acceleration, activates the result and renders it. Returns
        /// null if any input is null or there is no default window.
        /// </summary>
        private Image GetTransitionImage(Transition transition, Snapshot previousSnapshot, Snapshot nextSnapshot, PowerPointPublishOptions options, TransitionImageTag imageTag)
        {
            if (transition == null || previousSnapshot == null || nextSnapshot == null)
                return null;

            // The previous snapshot is activated first so that the interpolation starts from its
            // state.
            ActiveDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(previousSnapshot);

            TraitInterpolationContext context = new TraitInterpolationContext(previousSnapshot, nextSnapshot);

            double t = imageTag.Time;

            // Each curve maps 0 to 0 and 1 to 1, and differs only in between. Other acceleration
            // values leave Parameter as the context had it.
            switch (transition.Acceleration)
            {
                case TransitionAcceleration.OneToOne:
                    // Linear: at t = 0.5 the parameter is 0.5.
                    context.Parameter = t;
                    break;
                case TransitionAcceleration.ExpoToOne:
                    // Slow start: at t = 0.5 the parameter is 0.25.
                    context.Parameter = t * t;
                    break;
                case TransitionAcceleration.OneToExpo:
                    // Fast start: at t = 0.5 the parameter is 1 - 0.25 = 0.75.
                    context.Parameter = 1 - (t - 1) * (t - 1);
                    break;
                case TransitionAcceleration.Logistic:
                    // Ease in and out: at t = 0.5, sin(0) = 0 gives 0.5; at t = 0.25, (1 - 0.7071)
                    // / 2 ≈ 0.146.
                    context.Parameter = (Math.Sin(t * Math.PI - Math.PI / 2) + 1) / 2;
                    break;
            }

            ActiveDocument.ActiveSheet.TraitSystem.GetInterpolatedLayer(context);
            // The interpolated state stays active after return until the next snapshot activates
            // its own layer or OnPublish restores the original one.
            ActiveDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(context.InterpolatedState);

            Autodesk.Catalyst.Components.Framework.Objects.Window window = Application.ActiveDocument.DefaultWindow;
            if (window != null)
            {
                // Uses the tag's ImageWidth and ImageHeight, sized per transition image tag.
                Image image = GetImageFromActiveLayer(imageTag.ImageWidth, imageTag.ImageHeight, imageTag.DPI, imageTag.UsePublishArea, options);
                return image;
            }
            return null;
        }

        /// <summary>
        /// Returns the first visible snapshot after startSequenceEntry, looking inside nested
        /// storyboards depth-first. With traceToParent set, it continues after this storyboard in
        /// its parent. For a sequence [S1, T1, SB[S2 hidden, S3], S4], starting from S1 it returns
        /// S3.
        /// </summary>
        private Snapshot FindNextSnapshot(StoryboardSequenceEntry storyboardEntry, SequenceEntry startSequenceEntry, bool traceToParent)
        {
            Snapshot nextSnapshot = null;
            if (storyboardEntry == null || startSequenceEntry == null)
                return nextSnapshot;

            int i = storyboardEntry.Storyboard.Sequence.IndexOf(startSequenceEntry);
            // If the start entry is not in this sequence, the result is null and no parent search
            // happens.
            if (i < 0)
                return nextSnapshot;

            i++;
            for (; i < storyboardEntry.Storyboard.Sequence.Count; i++)
            {
                SequenceEntry sequenceEntry = storyboardEntry.Storyboard.Sequence.ElementAt(i);
                if (sequenceEntry is SnapshotSequenceEntry)
                {
                    SnapshotSequenceEntry snapshotSEntry = storyboardEntry.Storyboard.Sequence.ElementAt(i) as SnapshotSequenceEntry;
                    //check if snapshot should be published, old files are compatible to new modus
                    if (!snapshotSEntry.Snapshot.Visible)
                    {
                        continue;
                    }

                    nextSnapshot = snapshotSEntry.Snapshot;
                    break;
                }
                else if (sequenceEntry is StoryboardSequenceEntry)
                {
                    // A nested storyboard with no visible snapshot is passed over and the scan
                    // continues after it.
                    Snapshot snapshot = FindFirstSnapshot(sequenceEntry as StoryboardSequenceEntry);
                    if (snapshot != null)
                    {
                        nextSnapshot = snapshot;
                        break;
                    }
                }
            }

            if (nextSnapshot == null && storyboardEntry != null)
            {
                if (traceToParent)
                {
                    // Climbs one level, using this storyboard entry as the start, so the search
                    // resumes just after it. The climb stops when a snapshot is found or a null
                    // parent hits the null check.
                    nextSnapshot = FindNextSnapshot(storyboardEntry.Parent, storyboardEntry, true);
                }
            }

            return nextSnapshot;
        }

        /// <summary>
        /// Returns the first visible snapshot in sequence order, descending into nested
        /// storyboards; returns null if there is none.
        /// </summary>
        private Snapshot FindFirstSnapshot(StoryboardSequenceEntry storyboardEntry)
        {
            Snapshot firstSnapshot = null;
            if (storyboardEntry == null)
                return firstSnapshot;

            foreach (SequenceEntry sequenceEntry in storyboardEntry.Storyboard.Sequence)
            {
                if (sequenceEntry is SnapshotSequenceEntry)
                {
                    SnapshotSequenceEntry snapshotEntry = sequenceEntry as SnapshotSequenceEntry;
                    //check if snapshot should be published, old files are compatible to new modus
                    if (!snapshotEntry.Snapshot.Visible)
                    {
                        continue;
                    }

                    firstSnapshot = snapshotEntry.Snapshot;
                    break;
                }

                if (sequenceEntry is StoryboardSequenceEntry)
                {
                    Snapshot snapshot = FindFirstSnapshot(sequenceEntry as StoryboardSequenceEntry);
                    if (snapshot != null)
                    {
                        firstSnapshot = snapshot;
                        break;
                    }
                }
            }

            return firstSnapshot;
        }

        /// <summary>
        /// Mirror of FindFirstSnapshot: scans from the end and returns the last visible snapshot,
        /// descending into nested storyboards from their end.
        /// </summary>
        private Snapshot FindLastSnapshot(StoryboardSequenceEntry storyboardEntry)
        {
            Snapshot lastSnapshot = null;
            if (storyboardEntry == null)
                return lastSnapshot;

            for (int i = storyboardEntry.Storyboard.Sequence.Count - 1; i >= 0; i--)
            {
                SequenceEntry sequenceEntry = storyboardEntry.Storyboard.Sequence.ElementAt(i);
                if (sequenceEntry is SnapshotSequenceEntry)
                {
                    SnapshotSequenceEntry snapshotEntry = sequenceEntry as SnapshotSequenceEntry;
                    //check if snapshot should be published, old files are compatible to new modus
                    if (!snapshotEntry.Snapshot.Visible)
                    {
                        continue;
                    }

                    lastSnapshot = snapshotEntry.Snapshot;
                    break;
                }

                if (sequenceEntry is StoryboardSequenceEntry)
                {
                    Snapshot snapshot = FindLastSnapshot(sequenceEntry as StoryboardSequenceEntry);
                    if (snapshot != null)
                    {
                        lastSnapshot = snapshot;
                        break;
                    }
                }
            }

            return lastSnapshot;
        }
    }
}
