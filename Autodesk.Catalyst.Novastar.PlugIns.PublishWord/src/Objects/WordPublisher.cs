/*
 * Publishes the active sheet's storyboards and snapshots into a copy of a Word template. OnPublish
 * opens the copy, reads its tags and walks the sequence, recursing through nested storyboards.
 * Each visible snapshot fills a copy of the snapshot template with text, a rendered image and
 * parts-list tables. It then adds either a still image or interpolated transition images, followed
 * by a transition page. Rendering works by activating trait layers on the sheet, so the layer that
 * was active before is saved first and restored before saving. mCurrentProgress and mProgressRate
 * carry the progress-bar percentage across the whole recursive walk.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using System.Drawing;
using System.Threading;
using Image = System.Drawing.Image;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects
{
    /// <summary>Publishes a design to a Word document.</summary>
    public class WordPublisher : Autodesk.Catalyst.Novastar.UI.Publish.Objects.Publisher
    {
        #region Member Variables

        /// <summary>
        /// Running progress percentage. OnPublish sets it to 1, and AddSnapshotToDocument adds each
        /// snapshot's share before the rounded value goes to the progress bar.
        /// </summary>
        private double mCurrentProgress;

        /// <summary>
        /// Percentage per unit of duration, set to 100 divided by the duration of the content being
        /// published. For example, a duration of 40 gives 2.5 per unit.
        /// </summary>
        private double mProgressRate;

        #endregion

        #region Constructors

        public WordPublisher(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        #endregion

        #region Properties

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Globals.WordPublisher; }
        }

        /// <summary>
        /// Requires the active sheet to be an IllustrationSheet. For any other sheet the as-cast
        /// yields null and the member access throws.
        /// </summary>
        public Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry ActiveStoryboardSequenceEntry
        {
            get { return (ActiveDocument.ActiveSheet as IllustrationSheet).ActiveStoryboardSequenceEntry; }
        }

        /// <summary>
        /// Same IllustrationSheet requirement as ActiveStoryboardSequenceEntry.
        /// </summary>
        public Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry ActiveSnapshotSequenceEntry
        {
            get { return (ActiveDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the template to the target file, fills it according to PublishContent, removes
        /// the template controls and saves. The status bar shows progress while this runs.
        /// </summary>
        protected override void OnPublish(PublishOptions options)
        {
            WordPublishOptions wordOptions = options as WordPublishOptions;

            // Options of any other type end the call silently, before any file is copied.
            if (wordOptions == null)
            {
                return;
            }

            // Copy the word file to fileName and open it.
            File.Copy(wordOptions.TemplateFileName, wordOptions.FileName, true);
            // The copy can carry the template's read-only attribute. Clearing it lets
            // document.Save write to the file.
            var fileInfo = new FileInfo(wordOptions.FileName);
            fileInfo.IsReadOnly = false;

            // Saved so the status bar text can be put back after publishing.
            string savedStatusBarText = Application.ControlManager.StatusBar.Text;
            Application.ControlManager.StatusBar.Text = Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Properties.Resources.ProgressBarText + wordOptions.FileName;
            Application.ControlManager.ProgressBar.Visible = true;
            Application.ControlManager.ProgressBar.Current = 0;
            mCurrentProgress = 0; mCurrentProgress++;
            mProgressRate++;
            WordDocument document = null;
            try
            {
                document = WordDocument.Open(wordOptions.FileName);
                // The culture is built from CurrentLanguage; new CultureInfo throws for a name it
                // does not recognise.
                document.ReadTags(new CultureInfo(wordOptions.CurrentLanguage));

                // Snapshot and transition rendering activates other layers. This one is
                // reactivated after the content has been added.
                TraitLayer activeTraitLayer = ActiveDocument.ActiveSheet.TraitSystem.ActiveTraitLayer;
                ContentType publishContent = wordOptions.PublishContent;
                switch (publishContent)
                {
                    case ContentType.All:
                        // The last visible snapshot is found once for the whole storyboard. Only
                        // that snapshot is treated as the end of the content, even when it sits
                        // inside a nested storyboard.
                        mProgressRate = 100.0 / ActiveDocument.ActiveSheet.StoryboardSequenceEntry.Storyboard.Duration;
                        Snapshot lastSnapshot = FindLastSnapshot(ActiveDocument.ActiveSheet.StoryboardSequenceEntry);
                        // The root's entries are walked here rather than passing the root to
                        // _AddStoryboardToDocument. As a result the root gets no storyboard header
                        // and its Visible flag is not checked.
                        foreach (SequenceEntry subStoryboardEntry in ActiveDocument.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence)
                        {
                            if (subStoryboardEntry is StoryboardSequenceEntry)
                            {
                                _AddStoryboardToDocument(document, subStoryboardEntry as StoryboardSequenceEntry, lastSnapshot, wordOptions);
                            }
                            else if (subStoryboardEntry is SnapshotSequenceEntry)
                            {
                                var snapshotEntry = subStoryboardEntry as SnapshotSequenceEntry;
                                AddSnapshotToDocument(document, snapshotEntry, lastSnapshot != null && snapshotEntry.Snapshot.Equals(lastSnapshot), wordOptions);
                            }
                        }
                        break;
                    case ContentType.CurrentStoryboard:
                        // AddStoryboardToDocument finds the last snapshot within the current
                        // storyboard only.
                        mProgressRate = 100.0 / ActiveStoryboardSequenceEntry.Storyboard.Duration;
                        AddStoryboardToDocument(document, ActiveStoryboardSequenceEntry, wordOptions);
                        break;
                    case ContentType.CurrentSnapshot:
                        mProgressRate = 100.0 / (ActiveDocument.ActiveSheet as IllustrationSheet).ActiveSnapshotSequenceEntry.Snapshot.Duration;
                        // A single snapshot is always the end of the content. It therefore gets a
                        // still image, with no transition images, transition page or page break.
                        AddSnapshotToDocument(document, ActiveSnapshotSequenceEntry, true, wordOptions);
                        break;
                }

                ActiveDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(activeTraitLayer);
                // Template controls are removed only after every copy has been made from them, and
                // before saving.
                document.RemoveTemplateControls();
                document.Save();
            }
            finally
            {
                // Close runs even when publishing throws.
                if (document != null)
                {
                    document.Close();
                }
            }
            // Reached only when no exception escaped. The bar is set to 100 whatever the
            // accumulated value is.
            Application.ControlManager.ProgressBar.Current = 100;
            Application.ControlManager.StatusBar.Text = savedStatusBarText;
            Application.ControlManager.ProgressBar.Visible = false;
        }

        /// <summary>
        /// Finds the last snapshot inside this storyboard, then publishes it with that snapshot as
        /// the end marker.
        /// </summary>
        private void AddStoryboardToDocument(WordDocument document, StoryboardSequenceEntry storyboardEntry, WordPublishOptions options)
        {
            Snapshot lastSnapshot = FindLastSnapshot(storyboardEntry);
            _AddStoryboardToDocument(document, storyboardEntry, lastSnapshot, options);
        }

        /// <summary>
        /// Publishes one storyboard recursively. lastSnapshot is passed unchanged to nested
        /// storyboards, so every level compares against the same final snapshot.
        /// </summary>
        private void _AddStoryboardToDocument(WordDocument document, StoryboardSequenceEntry storyboardEntry, Snapshot lastSnapshot, WordPublishOptions options)
        {
            // An invisible storyboard skips its whole subtree, and its snapshots add nothing to
            // the progress bar.
            if (document == null || storyboardEntry == null || !storyboardEntry.Storyboard.Visible)
            {
                return;
            }

            // Storyboards with no entries or zero duration produce no header and no content.
            if (storyboardEntry.Storyboard.Sequence.Count == 0 || storyboardEntry.Storyboard.Duration == 0.0)
            {
                return;
            }

            // A fresh copy of the storyboard template control is filled each time, so the template
            // stays available for the next storyboard. Storyboard fields get no snapshot tag
            // (null).
            if (document.StoryboardTemplate != null && document.StoryboardTemplate.ContentControl != null)
            {
                var control = document.CopyContentControl(document.StoryboardTemplate.ContentControl);
                document.UpdateText(control, Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Statics.StoryboardNumber, storyboardEntry.Number, null);
                document.UpdateText(control, Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Statics.StoryboardName, storyboardEntry.Storyboard.Name, null);
                document.UpdateText(control, Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Statics.StoryboardDescription, storyboardEntry.Storyboard.Description, null);
            }

            // Only storyboard and snapshot entries are handled here. Each transition is processed
            // together with the snapshot before it.
            foreach (SequenceEntry subStoryboardEntry in storyboardEntry.Storyboard.Sequence)
            {
                if (subStoryboardEntry is StoryboardSequenceEntry)
                {
                    _AddStoryboardToDocument(document, subStoryboardEntry as StoryboardSequenceEntry, lastSnapshot, options);
                }
                else if (subStoryboardEntry is SnapshotSequenceEntry)
                {
                    bool endOfPublishContent = false;
                    var snapshotEntry = subStoryboardEntry as SnapshotSequenceEntry;
                    if (lastSnapshot != null && snapshotEntry.Snapshot.Equals(lastSnapshot))
                    {
                        endOfPublishContent = true;
                    }
                    AddSnapshotToDocument(document, subStoryboardEntry as SnapshotSequenceEntry, endOfPublishContent, options);
                }
            }
        }

        /// <summary>
        /// Publishes one snapshot: it advances progress, fills a snapshot template copy, and adds a
        /// still or transition images. Non-final snapshots then get a transition page.
        /// </summary>
        private void AddSnapshotToDocument(WordDocument document, SnapshotSequenceEntry snapshotEntry, bool endOfPublishContent, WordPublishOptions options)
        {
            if (document == null || snapshotEntry == null)
            {
                return;
            }

            // Get the snapshot sequence entry
            int index = snapshotEntry.Parent.Storyboard.Sequence.IndexOf(snapshotEntry);
            // The entry right after the snapshot in its parent's sequence is read as the
            // snapshot's transition. That transition is used for progress, the description and
            // images.
            TransitionSequenceEntry transitionEntry = snapshotEntry.Parent.Storyboard.Sequence.ElementAt(index + 1) as TransitionSequenceEntry;
            // Progress advances even for invisible snapshots, so hidden content still moves the
            // bar. For example, snapshot duration 3, transition duration 2 and rate 2 add 10.
            mCurrentProgress += (snapshotEntry.Snapshot.Duration + transitionEntry.Transition.Duration) * mProgressRate;
            Application.ControlManager.ProgressBar.Current = (int)Math.Round(mCurrentProgress);
            // Returning here also skips the snapshot's transition page.
            if (!snapshotEntry.Snapshot.Visible)
            {
                // The snapshot is invisible, so we do not publish it.
                return;
            }
            // Activating the snapshot's layer makes the default window show this snapshot when it
            // is rendered.
            Application.ActiveDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(snapshotEntry.Snapshot);

            // Set the description in the snapshot template content control
            if (document.SnapshotTemplate != null && document.SnapshotTemplate.ContentControl != null)
            {
                var control = document.CopyContentControl(document.SnapshotTemplate.ContentControl);
                // The three snapshot text fields receive the snapshot's Tag, while the transition
                // description below receives null.
                document.UpdateText(control, Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Statics.SnapshotNumber, snapshotEntry.Number, snapshotEntry.Snapshot.Tag);
                document.UpdateText(control, Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Statics.SnapshotName, snapshotEntry.Snapshot.DisplayName, snapshotEntry.Snapshot.Tag);
                document.UpdateText(control, Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Statics.SnapshotDescription, snapshotEntry.Snapshot.Description, snapshotEntry.Snapshot.Tag);

                var imageTag = document.SnapshotTemplate.ImageTag;
                if (imageTag != null)
                {
                    int dpi = imageTag.DPI;
                    var flags = new DrawImageFlags();
                    // dpi is passed by reference because the window path replaces it. The flags
                    // actually used come back out, so the tag records the real rendering settings.
                    var image = GetImageFromActiveLayer(imageTag.Width, imageTag.Height, options, ref dpi, out flags, imageTag.UsePublishArea);
                    // Builds Tag;publishArea;width;height;dpi;transparent;highQuality with Y/N
                    // flags, e.g. Tag followed by ";N;640;480;36;Y;N". GetImageFromActiveLayer
                    // only sets TransparentBackground or None, so the high-quality field is N
                    // here.
                    string obTag = snapshotEntry.Snapshot.Tag;
                    obTag += imageTag.UsePublishArea ? ";Y" : ";N";
                    obTag += ";" + imageTag.Width.ToString();
                    obTag += ";" + imageTag.Height.ToString();
                    obTag += ";" + dpi.ToString();
                    obTag += ";" + ((flags & DrawImageFlags.TransparentBackground) > 0 ? "Y" : "N");
                    obTag += ";" + ((flags & DrawImageFlags.HighQuality) > 0 ? "Y" : "N");
                    document.UpdateImage(control, imageTag, image, snapshotEntry.Snapshot.UniqueID.ToString(), obTag);
                    // UpdateImage has already consumed the image, so it is disposed here.
                    image.Dispose();
                }

                document.UpdateText(control, Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Statics.TransitionDescription, transitionEntry.Transition.Description, null);

                // Get the content control "Snapshot Parts List" in the template
                XmlNode list = document.GetSubContentControl(control, Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Statics.SnapshotPartsList);
                // Each table annotation marked PublishOffCanvas gets its own clone of the
                // parts-list placeholder, in annotation order. The placeholder is then removed, so
                // with no such tables the list disappears entirely.
                if (list != null)
                {
                    XmlNode insertAfter = list;
                    // Annotations come from the top-level component definition, not from the
                    // snapshot, so every snapshot walks the same set.
                    var topLevelComponent = ActiveDocument.GetTopLevelComponentDefinition();

                    foreach (var annotation in topLevelComponent.Annotations)
                    {
                        TableAnnotation tableAnnotation = annotation as TableAnnotation;

                        if (tableAnnotation != null && tableAnnotation.PublishOffCanvas)
                        {
                            // Clone the content control "Snapshot Parts List".  
                            XmlNode cloneList = list.CloneNode(true);

                            // The cloned content control must remove its sub-node <w:id> to avoid conflicts. 
                            XmlNamespaceManager xmlnm = new XmlNamespaceManager(cloneList.OwnerDocument.NameTable);
                            xmlnm.AddNamespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                            XmlNode idNode = cloneList.SelectSingleNode("./w:sdtPr/w:id", xmlnm);
                            if (idNode != null)
                            {
                                idNode.ParentNode.RemoveChild(idNode);
                            }

                            // Append the cloned content control "Snapshot Parts List" to its parent, i.e., insert it after the content control "Snapshot Parts List"
                            list.ParentNode.InsertAfter(cloneList, insertAfter);

                            // Render the 3D table annotation in the document
                            tableAnnotation.IsPublishingOffCanvas = true;
                            // The table's position in the document's backend data is appended to
                            // the snapshot tag as "Tag;index".
                            int tableIndex = document.AddTableAnnotationToBackendData(tableAnnotation.UniqueID.ToString());
                            string obTag = snapshotEntry.Snapshot.Tag;
                            obTag += ";" + tableIndex.ToString();
                            document.UpdateTable(cloneList, tableAnnotation, obTag);
                            // IsPublishingOffCanvas is true only while UpdateTable renders this
                            // one table.
                            tableAnnotation.IsPublishingOffCanvas = false;
                            // Advancing the insertion point keeps each new clone after the
                            // previous one, which preserves annotation order.
                            insertAfter = cloneList;
                            
                        }
                    }

                    // Remove the original content control "Snapshot Parts List" from the parent which is the control for Snapshot.
                    list.ParentNode.RemoveChild(list);
                }

                // Show the snapshot image or the transition images
                if (endOfPublishContent)
                {
                    // Show the snapshot image
                    ShowSnapshotImageByDefault(document, snapshotEntry.Snapshot, control, document.SnapshotTemplate, options);
                    // The final snapshot ends without AddTransitionToDocument and without a page
                    // break.
                    return;
                }
                else
                {
                    // Show the transition images
                    List<TransitionImageTag> imageTags = document.SnapshotTemplate.TransitionImageTags;
                    Snapshot nextSnapshot;
                    // For a transition with duration, the snapshot template's own transition image
                    // slots are filled. A zero-length transition shows the snapshot still instead.
                    if (transitionEntry.Transition.Duration > 0)
                    {
                        // When no next snapshot exists, GetTransitionImage returns null and
                        // UpdateImageControl leaves each slot unchanged.
                        nextSnapshot = FindNextSnapshot(snapshotEntry.Parent, snapshotEntry, true);
                        foreach (TransitionImageTag transitionImageTag in imageTags)
                        {
                            Image image = GetTransitionImage(transitionEntry.Transition, snapshotEntry.Snapshot, nextSnapshot, options, transitionImageTag);
                            UpdateImageControl(document, control, transitionImageTag, image);
                        }
                    }
                    else
                    {
                        ShowSnapshotImageByDefault(document, snapshotEntry.Snapshot, control, document.SnapshotTemplate, options);
                    }
                    document.AddPageBreak();
                }
            }

            // Also reached when the document has no snapshot template, so transition pages can
            // still be produced.
            AddTransitionToDocument(document, transitionEntry, snapshotEntry, options);
        }

        /// <summary>
        /// Adds a page for a non-zero transition from a transition template copy. Each template
        /// image slot gets an interpolated frame between this snapshot and the next visible one.
        /// </summary>
        private void AddTransitionToDocument(WordDocument document, TransitionSequenceEntry transitionEntry, SnapshotSequenceEntry previousSnapshotEntry, WordPublishOptions options)
        {
            if (document == null || transitionEntry == null || previousSnapshotEntry == null || options == null)
            {
                return;
            }

            if (document.TransitionTemplate == null || document.TransitionTemplate.ContentControl == null)
            {
                return;
            }

            // Zero-length transitions get no page.
            if (transitionEntry.Transition.Duration == 0)
            {
                return;
            }

            var control = document.CopyContentControl(document.TransitionTemplate.ContentControl);
            if (control == null)
            {
                return;
            }

            // Set the description in the transition template content control
            document.UpdateText(control, Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn.Statics.TransitionDescription, transitionEntry.Transition.Description, null);

            // Get the transitions between control and nextControl
            Snapshot nextSnapshot = FindNextSnapshot(previousSnapshotEntry.Parent, previousSnapshotEntry, true);
            List<TransitionImageTag> imageTags = document.TransitionTemplate.ImageTags;
            foreach (TransitionImageTag imageTag in imageTags)
            {
                Image image = GetTransitionImage(transitionEntry.Transition, previousSnapshotEntry.Snapshot, nextSnapshot, options, imageTag);
                // Frames are rendered in the order of the template's image tags. Each one
                // reactivates the previous snapshot before interpolating.
                UpdateImageControl(document, control, imageTag, image);
            }

            document.AddPageBreak();
        }

        /// <summary>
        /// Writes an image into a control and disposes it. A null image leaves the control
        /// unchanged.
        /// </summary>
        private void UpdateImageControl(WordDocument document, XmlNode contentControl, ImageTag imageTag, Image image)
        {
            if (contentControl == null || imageTag == null)
            {
                return;
            }

            if (image != null)
            {
                document.UpdateImage(contentControl, imageTag, image, null, null);
                image.Dispose();
            }
        }

        /// <summary>
        /// Shows a snapshot as a still image. The first transition image slot receives the image,
        /// and all other slots are removed from the control.
        /// </summary>
        private void ShowSnapshotImageByDefault(WordDocument document, Snapshot snapshot, XmlNode snapshotControl, SnapshotTemplate template, WordPublishOptions options)
        {
            var transitionImageTags = template.TransitionImageTags;
            // With no slots, nothing is rendered and nothing is removed.
            if (transitionImageTags == null || transitionImageTags.Count == 0)
            {
                return;
            }
            // Reactivated because transition rendering may have left an interpolated layer active.
            Application.ActiveDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(snapshot);

            var transitionImageTag = transitionImageTags[0];
            // This overload discards any dpi change made by the window path, so the tag's own DPI
            // is not altered.
            var image = GetImageFromActiveLayer(transitionImageTag.Width, transitionImageTag.Height, options, transitionImageTag.DPI, transitionImageTag.UsePublishArea);
            // The plain snapshot Tag is stored here, not the extended tag built in
            // AddSnapshotToDocument.
            document.UpdateImage(snapshotControl, transitionImageTag, image, snapshot.UniqueID.ToString(), snapshot.Tag);
            image.Dispose();

            // Remove other Shared Images controls in snapshotControl
            for (int index = 1; index < transitionImageTags.Count; index++)
            {
                // Starts at index 1 because slot 0 now holds the still image.
                transitionImageTag = transitionImageTags[index];
                document.RemoveControl(snapshotControl, transitionImageTag);
            }
        }

        /// <summary>
        /// Convenience overload that drops the resulting dpi and flags.
        /// </summary>
        private Image GetImageFromActiveLayer(int width, int height, WordPublishOptions options, int dpi, bool usePublishArea)
        {
            DrawImageFlags flags = new DrawImageFlags();
            return GetImageFromActiveLayer(width, height, options, ref dpi, out flags, usePublishArea);
        }

        /// <summary>
        /// Renders the current active layer. Using the publish area keeps the given dpi, while the
        /// window path derives dpi from the window-to-image width ratio.
        /// </summary>
        private Image GetImageFromActiveLayer(int width, int height, WordPublishOptions options, ref int dpi, out DrawImageFlags flags, bool usePublishArea)
        {
            flags = options.TransparentBackgroundInImages ? DrawImageFlags.TransparentBackground : DrawImageFlags.None;

            var windowSize = Application.ActiveDocument.DefaultWindow.Size;
            Image image = null;
            if (usePublishArea)
            {
                // The publish-area path leaves dpi as passed in.
                image = Publisher.DrawImage(width, height, dpi, flags, true);
            }
            else
            {
                // For example, a 1280-wide window and a 640-wide image give a scale of 2 and a dpi
                // of round(72 / 2) = 36, unless ScaleAnnotations forces 72. A zero or negative
                // ratio falls back to a scale of 1.
                double scale = (double)windowSize.Width / width;
                if (scale == 0 || scale < 0)
                {
                    scale = 1;
                }
                dpi = options.ScaleAnnotations ? 72 : (int)Math.Round(72 / scale, 0);

                image = Application.ActiveDocument.DefaultWindow.DrawImage(width, height, dpi, flags);
                // Retries every second for as long as the outcome manager reports
                // DeviceLostOutcome. There is no retry limit.
                while (OutcomeManager.Instance.GetOutcomes().Contains(DeviceLostOutcome.Instance))
                {
                    // Not ready to capture image yet.  Wait one second and retry.
                    Thread.Sleep(1000);

                    image = Application.ActiveDocument.DefaultWindow.DrawImage(width, height, (options.ScaleAnnotations ? 72 : (int)Math.Round(72 / scale, 0)), flags);
                }
            }

            return image;
        }

        /// <summary>
        /// Renders one frame of a transition. It interpolates from previousSnapshot to nextSnapshot
        /// at the tag's Time, shaped by the acceleration, and activates that state before drawing.
        /// </summary>
        private Image GetTransitionImage(Transition transition, Snapshot previousSnapshot, Snapshot nextSnapshot, WordPublishOptions options, TransitionImageTag imageTag)
        {
            // Returns null when either snapshot is missing, for example after the final visible
            // snapshot.
            if (transition == null || previousSnapshot == null || nextSnapshot == null)
            {
                return null;
            }

            // Do not publish the zero-length transitions
            if (transition.Duration == 0)
            {
                return null;
            }

            Application.ActiveDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(previousSnapshot);

            TraitInterpolationContext interpolationContext = new TraitInterpolationContext(previousSnapshot, nextSnapshot);

            // Maps Time t through the acceleration curve. At t = 0.5: Linear gives 0.5, Fast (t²)
            // 0.25, Slow (1-(t-1)²) 0.75, and Sigmoidal ((sin(πt-π/2)+1)/2) 0.5. Any other
            // acceleration value leaves Parameter as the context set it.
            double parameter = imageTag.Time;
            switch (transition.Acceleration)
            {
                case TransitionAcceleration.Linear:
                    interpolationContext.Parameter = parameter;
                    break;
                case TransitionAcceleration.Fast:
                    interpolationContext.Parameter = parameter * parameter;
                    break;
                case TransitionAcceleration.Slow:
                    interpolationContext.Parameter = 1 - (parameter - 1) * (parameter - 1);
                    break;
                case TransitionAcceleration.Sigmoidal:
                    interpolationContext.Parameter = (Math.Sin(parameter * Math.PI - Math.PI / 2) + 1) / 2;
                    break;
            }

            // GetInterpolatedLayer fills InterpolatedState. Activating that state makes the window
            // draw the in-between pose.
            Application.ActiveDocument.ActiveSheet.TraitSystem.GetInterpolatedLayer(interpolationContext);
            Application.ActiveDocument.ActiveSheet.TraitSystem.ActivateTraitLayer(interpolationContext.InterpolatedState);

            Autodesk.Catalyst.Components.Framework.Objects.Window window = Application.ActiveDocument.DefaultWindow;
            // Without a default window no frame is produced and null is returned.
            if (window != null)
            {
                return GetImageFromActiveLayer(imageTag.Width, imageTag.Height, options, imageTag.DPI, imageTag.UsePublishArea);
            }

            return null;
        }

        /// <summary>
        /// Finds the first visible snapshot after startSequenceEntry. It looks into nested
        /// storyboards via FindFirstSnapshot and, if nothing follows, climbs to the parent after
        /// this storyboard's entry.
        /// </summary>
        private Snapshot FindNextSnapshot(StoryboardSequenceEntry storyboardEntry, SequenceEntry startSequenceEntry, bool traceToParent)
        {
            Snapshot nextSnapshot = null;
            if (storyboardEntry == null || startSequenceEntry == null)
            {
                return nextSnapshot;
            }

            int index = storyboardEntry.Storyboard.Sequence.IndexOf(startSequenceEntry);
            // An entry not in this storyboard yields null, even with traceToParent set.
            if (index < 0)
            {
                // Doesn't belong to the storyboard
                return nextSnapshot;
            }

            // The search starts just after the start entry, so the start snapshot itself is never
            // returned. Transition entries match neither branch and are skipped.
            index++;
            while (index < storyboardEntry.Storyboard.Sequence.Count)
            {
                var entry = storyboardEntry.Storyboard.Sequence.ElementAt(index);
                if (entry is SnapshotSequenceEntry)
                {
                    var snapshotEntry = storyboardEntry.Storyboard.Sequence.ElementAt(index) as SnapshotSequenceEntry;
                    if (!snapshotEntry.Snapshot.Visible)
                    {
                        // Skip the invisible TraitLayer.
                        index++;
                        continue;
                    }
                    nextSnapshot = snapshotEntry.Snapshot;
                    break;
                }
                else if (entry is StoryboardSequenceEntry)
                {
                    var snapshot = FindFirstSnapshot(entry as StoryboardSequenceEntry);
                    if (snapshot != null)
                    {
                        nextSnapshot = snapshot;
                        break;
                    }
                }
                index++;
            }

            if (nextSnapshot == null && storyboardEntry != null)
            {
                if (traceToParent)
                {
                    // Climbing stops when a Parent is null, because the null check at the top then
                    // returns null.
                    nextSnapshot = FindNextSnapshot(storyboardEntry.Parent, storyboardEntry, true);
                }
            }
            return nextSnapshot;
        }

        /// <summary>
        /// Depth-first search for the first visible snapshot, descending into nested storyboards in
        /// sequence order. Only snapshot visibility is checked, not the nested storyboard's Visible
        /// flag.
        /// </summary>
        private Snapshot FindFirstSnapshot(StoryboardSequenceEntry storyboardEntry)
        {
            Snapshot firstSnapshot = null;
            if (storyboardEntry == null)
            {
                return firstSnapshot;
            }

            foreach (SequenceEntry sequenceEntry in storyboardEntry.Storyboard.Sequence)
            {
                if (sequenceEntry is SnapshotSequenceEntry)
                {
                    var snapshotEntry = sequenceEntry as SnapshotSequenceEntry;
                    if (!snapshotEntry.Snapshot.Visible)
                    {
                        // Skip the invisible TraitLayer.
                        continue;
                    }
                    firstSnapshot = snapshotEntry.Snapshot;
                    break;
                }
                else if (sequenceEntry is StoryboardSequenceEntry)
                {
                    var snapshot = FindFirstSnapshot(sequenceEntry as StoryboardSequenceEntry);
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
        /// Mirror of FindFirstSnapshot that walks the sequence backwards from the last entry. It
        /// returns the last visible snapshot, looking inside nested storyboards.
        /// </summary>
        private Snapshot FindLastSnapshot(StoryboardSequenceEntry storyboardEntry)
        {
            Snapshot lastSnapshot = null;
            if (storyboardEntry == null)
            {
                return lastSnapshot;
            }

            int index = storyboardEntry.Storyboard.Sequence.Count - 1;
            while (index >= 0)
            {
                var entry = storyboardEntry.Storyboard.Sequence.ElementAt(index);
                if (entry is SnapshotSequenceEntry)
                {
                    var snapshotEntry = entry as SnapshotSequenceEntry;
                    if (!snapshotEntry.Snapshot.Visible)
                    {
                        // Skip the invisible TraitLayer.
                        index--;
                        continue;
                    }
                    lastSnapshot = snapshotEntry.Snapshot;
                    break;
                }
                else if (entry is StoryboardSequenceEntry)
                {
                    // A nested storyboard with no visible snapshot falls through and the search
                    // moves to the previous entry.
                    var snapshot = FindLastSnapshot(entry as StoryboardSequenceEntry);
                    if (snapshot != null)
                    {
                        lastSnapshot = snapshot;
                        break;
                    }
                }
                index--;
            }
            return lastSnapshot;
        }

        #endregion
    }
}
