/*
 * Publishes the active document's storyboards as a Flash output folder: an F4V video and a PNG
 * preview per storyboard entry, a Storyboards.xml file, copied Flash templates, theme and locale
 * files, and an index.html. OnPublish runs these steps in a fixed order while commands are
 * suspended and a progress bar is shown. Each video is built by walking the entry's prepared
 * sequence entries, pairing an optional transition with the snapshot after it, and activating
 * interpolated or snapshot trait layers on the active sheet. After each activation the default
 * window is drawn into bitmaps at 15 frames per second. The fields carry per-run state shared
 * across these methods: video size, pass count and progress.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System;
using System.IO;
using System.Threading;
using Autodesk.Catalyst;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Video.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.F4V.Encoder;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Utility;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Encoder = Autodesk.Catalyst.Components.Video.Objects.Encoder;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Objects
{
    /// <summary>
    /// This is the flash Publisher
    /// </summary>
    public class FlashPublisher : Publisher
    {
        #region Fields

        /// <summary>
        /// Frame rate of every encoded video; it is also written into each encoder header.
        /// </summary>
        private const double mFPS = 15;
        /// <summary>
        /// Seconds between frames, 1/15 ≈ 0.0667; the transition and snapshot loops both advance
        /// their clock by this step.
        /// </summary>
        private const double mInterval = 1 / mFPS;

        // This is for low resolution preview images, because if the preview image is too small, will affect viewing
        private const int MIN_PREVIEW_IMAGE_WIDTH = 372;
        /// <summary>
        /// Together with the width above, this is a floor on preview size; for example, a 320x240
        /// video gives a 372x300 preview.
        /// </summary>
        private const int MIN_PREVIEW_IMAGE_HEIGHT = 300;

        /// <summary>
        /// Set at the start of OnPublish and written back at its end and by ResetPublisherStatus.
        /// </summary>
        private string mOldStatusText = string.Empty;

        /// <summary>
        /// Pass count for the video being encoded, set from the quality level; each frame's
        /// progress increment is divided by it so that all passes together add one pass's worth.
        /// </summary>
        private int mMaxPasses;
        /// <summary>
        /// Copied from the options for each video; used for the header size, the drawing size and
        /// the window-to-video scale.
        /// </summary>
        private int mVideoWidth;
        private int mVideoHeight;

        /// <summary>
        /// Progress added per encoded frame, 6.0 divided by the helper's total duration; for
        /// example, a total of 10 gives 0.6 per frame before dividing by the pass count.
        /// </summary>
        private double mProgressStep;
        /// <summary>
        /// Reset to 0 for each publish and truncated to an int when shown on the progress bar.
        /// </summary>
        private double mCurrentProgess;

        #endregion

        #region Constructors

        public FlashPublisher(Application application)
            : base(application)
        {
        }

        #endregion

        #region Properties

        public Sheet ActiveSheet
        {
            get
            {
                // Returns null when no document is active.
                return ActiveDocument == null ? null : ActiveDocument.ActiveSheet;
            }
        }

        public StoryboardSequenceEntry ActiveStoryboardSequenceEntry
        {
            get
            {
                // Reads the entry from the active sheet viewed as an IllustrationSheet.
                return (ActiveSheet as IllustrationSheet).ActiveStoryboardSequenceEntry;
            }
        }

        /// <summary>
        /// Puts the UI back the way OnPublish leaves it: it finishes a new F4V encoder with an
        /// empty footer, resumes suspended commands, hides the progress bar and restores the saved
        /// status text.
        /// </summary>
        public void ResetPublisherStatus()
        {
            Encoder encoder = new F4VEncoder();

            encoder.Finish(new EncoderFooter());

            Application.CommandManager.ResumeAll();

            Application.ControlManager.ProgressBar.Visible = false;

            Application.ControlManager.StatusBar.Text = mOldStatusText;
        }

        #endregion

        #region Publisher Members

        public override string UniqueIdentifier
        {
            get
            {
                // Key under which this publisher is identified.
                return Globals.FlashPublisher;
            }
        }

        /// <summary>
        /// Order matters here: videos and preview PNGs are written before the XML, and index.html
        /// is generated last from the Storyboards.xml name and the theme file name.
        /// </summary>
        protected override void OnPublish(PublishOptions options)
        {
            // Commands stay suspended until the matching ResumeAll near the end of this method.
            Application.CommandManager.SuspendAll();

            // The options are read as FlashPublishOptions; the helper and the status text below
            // both depend on them.
            FlashPublishOptions flashOptions = options as FlashPublishOptions;

            FlashPublishHelper helper = new FlashPublishHelper(flashOptions, Application);

            // Save the original status text, we need to resume it after publishing
            mOldStatusText = Application.ControlManager.StatusBar.Text;

            Application.ControlManager.StatusBar.Text = Resources.ProgressBarText + flashOptions.FolderName;
            Application.ControlManager.ProgressBar.Visible = true;

            mCurrentProgess = 0;

            // Per-frame progress step, shared by EncodeTransition and EncodeSnapshot through the
            // field.
            mProgressStep = 6.0 / helper.AllDuration;

            // Start to encode videos
            EncodeVideos(helper);

            // Start to generat preview images
            GeneratePreviewImages(helper);

            // Generate Storyboards.xml not reading from Locale.xml since it may be changed by user
            // Read all information current document has
            XmlGenerator xmlGen = new XmlGenerator(helper);

            // This name must match the one passed to HtmlGenerator below.
            xmlGen.Generate(Path.Combine(helper.OutputFolderName, "Storyboards.xml"));

            // Generate flash files in the specified folder
            GenerateFlashFiles(helper.OutputFolderName, options.CurrentLanguage);

            // Generate Html file after all of these are all finished
            HtmlGenerator webGen = new HtmlGenerator(helper, "Storyboards.xml", Path.GetFileName(FlashUtility.DefaultThemePath));

            // The page is written into the same output folder as the XML and the copied Flash
            // files.
            webGen.Generate(Path.Combine(helper.OutputFolderName, "index.html"));

            // Commands are resumed here, before the progress bar is set to 100 and hidden.
            Application.CommandManager.ResumeAll();

            // Complete this process
            Application.ControlManager.ProgressBar.Current = 100;

            Application.ControlManager.ProgressBar.Visible = false;

            Application.ControlManager.StatusBar.Text = mOldStatusText;
        }

        /// <summary>
        /// Saves the active trait layer and restores it afterwards, because encoding frames leaves
        /// the last snapshot of the last storyboard active.
        /// </summary>
        private void EncodeVideos(FlashPublishHelper helper)
        {
            TraitLayer activeTraitLayer = ActiveSheet.TraitSystem.ActiveTraitLayer;

            foreach (StoryboardSequenceEntry storyboardEntry in helper.StoryboardSequenceEntries)
            {
                // Each storyboard entry becomes its own video file.
                EncodeVideo(storyboardEntry, helper);
            }

            ActiveSheet.TraitSystem.ActivateTraitLayer(activeTraitLayer);
        }

        /// <summary>
        /// Writes one video named after the entry number into options.FolderName. Each pass
        /// restarts the encoder with the same header and re-encodes every frame. If Start returns
        /// false, the remaining passes are abandoned.
        /// </summary>
        private void EncodeVideo(StoryboardSequenceEntry storyboardEntry, FlashPublishHelper helper)
        {
            Encoder encoder = new F4VEncoder();
            FlashPublishOptions options = helper.FlashPublishOptions;

            mVideoWidth = options.VideoWidth;
            mVideoHeight = options.VideoHeight;

            F4VEncoderHeader header = new F4VEncoderHeader();
            header.FramesPerSecond = (float)mFPS;
            header.Size = new Size(mVideoWidth, mVideoHeight);

            string fileName = storyboardEntry.Number + ".f4v";            
            header.Filename = Path.Combine(options.FolderName, fileName);

            // Default compatibility is Flash
            header.Compatibility = VideoCompatibility.Flash;

            // Low maps to the VeryFast profile with one pass; Medium maps to Medium with two
            // passes; High maps to VerySlow with two passes.
            if (options.VideoQuality == VideoQuality.Low)
            {
                header.VideoQuality = H264Profile.VeryFast;
                header.NPass = Pass.First;
                mMaxPasses = 1;
            }
            else if (options.VideoQuality == VideoQuality.Medium)
            {
                header.VideoQuality = H264Profile.Medium;
                header.NPass = Pass.Two;
                mMaxPasses = 2;
            }
            else if (options.VideoQuality == VideoQuality.High)
            {
                header.VideoQuality = H264Profile.VerySlow;
                header.NPass = Pass.Two;
                mMaxPasses = 2;
            }
            else
            {
                // This branch is reached only for values outside the three defined members; only
                // the profile is set, and NPass and the pass count are left as they were.
                header.VideoQuality = H264Profile.Medium;
            }

            List<SequenceEntry> sequenceEntries = new List<SequenceEntry>();
            // PrepareFrames fills the list with the storyboard's transition and snapshot entries
            // in play order.
            helper.PrepareFrames(storyboardEntry.Storyboard, sequenceEntries);

            // The same frame list is encoded once per pass.
            for (int i = 0; i < mMaxPasses; i++)
            {
                if (!encoder.Start(header))
                {
                    return;
                }

                EncodeFrames(encoder, sequenceEntries, helper);

                // Finish encoding the file
                encoder.Finish(new EncoderFooter());
            }
        }  

        /// <summary>Encodes the frames.</summary>
        /// <param name="encoder">The encoder.</param>
        /// <param name="sequenceEntries">The sequence entries.</param>
        /// <param name="helper">The helper.</param>
        private void EncodeFrames(Encoder encoder, List<SequenceEntry> sequenceEntries, FlashPublishHelper helper)
        {
            // Entries are read as optional transition followed by snapshot; each transition is
            // blended into the snapshot after it.
            for (int indexOfSequenceEntry = 0; indexOfSequenceEntry < sequenceEntries.Count; )
            {
                // Example: for the list [T1, S1, S2, T2], the loop encodes T1 blended into S1
                // followed by S1, then S2 alone; T2 has no following snapshot and is dropped.
                TransitionSequenceEntry transitionSequenceEntry = null;
                SnapshotSequenceEntry newLayerSequenceEntry = null;

                if (sequenceEntries[indexOfSequenceEntry] is TransitionSequenceEntry)
                {
                    transitionSequenceEntry = sequenceEntries[indexOfSequenceEntry] as TransitionSequenceEntry;

                    indexOfSequenceEntry++;
                }

                // The bounds check handles a transition that is the last entry.
                if (indexOfSequenceEntry < sequenceEntries.Count && sequenceEntries[indexOfSequenceEntry] is SnapshotSequenceEntry)
                {
                    newLayerSequenceEntry = sequenceEntries[indexOfSequenceEntry] as SnapshotSequenceEntry;

                    indexOfSequenceEntry++;
                }

                // A transition is encoded only when a snapshot follows it, since that snapshot is
                // its target layer.
                if (transitionSequenceEntry != null && newLayerSequenceEntry != null)
                {
                    EncodeTransition(encoder, transitionSequenceEntry, newLayerSequenceEntry, helper);
                }

                if (newLayerSequenceEntry != null)
                {
                    // The entry just before the advanced index is newLayerSequenceEntry itself.
                    EncodeSnapshot(encoder, sequenceEntries[indexOfSequenceEntry - 1] as SnapshotSequenceEntry, helper);

                    // Activating the snapshot after encoding makes it the starting layer for the
                    // next transition, which reads the active layer as its old layer. This holds
                    // even when the snapshot's duration is 0 and EncodeSnapshot activated nothing.
                    ActiveSheet.TraitSystem.ActivateTraitLayer(newLayerSequenceEntry.Snapshot);
                }
            }
        }

        /// <summary>Encodes the transition.</summary>
        /// <param name="encoder">The encoder.</param>
        /// <param name="transitionSequenceEntry">The transition sequence entry.</param>
        /// <param name="newLayerSequenceEntry">The new layer sequence entry.</param>
        /// <param name="helper">The helper.</param>
        private void EncodeTransition(Encoder encoder, TransitionSequenceEntry transitionSequenceEntry, SnapshotSequenceEntry newLayerSequenceEntry, FlashPublishHelper helper)
        {
            // Interpolates from the active layer to the target snapshot and draws one frame per
            // interval over the transition's duration. Entries without a duration in
            // SequenceEntriesToNewDurations produce no frames.
            Size size = Application.ActiveDocument.DefaultWindow.Size;
            // Window width over video width; zero or negative falls back to 1 so the DPI below
            // stays defined.
            double scale = (double)size.Width / (double)mVideoWidth;

            if (scale == 0 || scale < 0)
            {
                scale = 1;
            }

            double transitionDuration = 0;

            if (helper.SequenceEntriesToNewDurations.ContainsKey(transitionSequenceEntry))
            {
                transitionDuration = helper.SequenceEntriesToNewDurations[transitionSequenceEntry];
            }

            if (transitionDuration > 0)
            {
                EncoderFrame encoderFrame = new EncoderFrame();

                TraitLayer oldLayer = ActiveSheet.TraitSystem.ActiveTraitLayer;
                TraitInterpolationContext interpolationContext = new TraitInterpolationContext(oldLayer, newLayerSequenceEntry.Snapshot);

                Bitmap bitmap = null;
                // The clock starts one interval in and runs while it is below the duration, so
                // both endpoints are left to the neighbouring snapshots. Example: a duration of
                // 0.5 gives frames at k/15 for k = 1 to 7, which is 7 frames.
                double startTime = mInterval;

                Application.ControlManager.StatusBar.Text = " startTime:" + startTime.ToString() + " durationTime:" + transitionDuration.ToString();

                while (startTime < transitionDuration)
                {
                    // Linear progress through the transition, strictly between 0 and 1.
                    double parameter = startTime / transitionDuration;

                    // Need to consider Acceleration
                    switch (transitionSequenceEntry.Transition.Acceleration)
                    {
                        case TransitionAcceleration.Constant:
                            {
                                interpolationContext.Parameter = parameter;
                                break;
                            }
                        // Ease in: for example, a progress of 0.5 becomes 0.25.
                        case TransitionAcceleration.In:
                            {
                                interpolationContext.Parameter = parameter * parameter;
                                break;
                            }
                        case TransitionAcceleration.Out:
                            {
                                // Ease out: for example, a progress of 0.5 becomes 1 - 0.25 =
                                // 0.75.
                                interpolationContext.Parameter = 1 - ((parameter - 1) * (parameter - 1));
                                break;
                            }
                        case TransitionAcceleration.InOut:
                            {
                                // Here we use Sin for the acceleration curve
                                interpolationContext.Parameter = (Math.Sin((parameter * Math.PI) - (Math.PI / 2)) + 1) / 2;
                                break;
                            }

                    }

                    try
                    {
                        // This fills interpolationContext.InterpolatedState, which is read on the
                        // next line.
                        ActiveSheet.TraitSystem.GetInterpolatedLayer(interpolationContext);

                        TraitLayer traitLayer = interpolationContext.InterpolatedState;

                        ActiveSheet.TraitSystem.ActivateTraitLayer(traitLayer);

                        // With a publish area, the image is drawn at the area's size and 72 DPI,
                        // not at the video size.
                        if (helper.FlashPublishOptions.UsePublishArea)
                        {
                            IllustrationSheet illustrationSheet = Application.ActiveDocument.ActiveSheet as IllustrationSheet;

                            PublishArea publishArea = illustrationSheet.PublishArea;

                            Size realImageSize = publishArea.Size;

                            bitmap = DrawImage(realImageSize.Width, publishArea.Size.Height, 72, DrawImageFlags.None, true);
                        }
                        else
                        {
                            // The DPI is 72 when annotations are scaled; otherwise it is 72
                            // divided by the window-to-video scale. For example, a 1280-wide
                            // window and a 640-wide video give a scale of 2 and 36 DPI.
                            bitmap = ActiveDocument.DefaultWindow.DrawImage(mVideoWidth, mVideoHeight, helper.FlashPublishOptions.ScaleAnnotations ? 72 : (int)Math.Round(72 / scale), DrawImageFlags.None);

                            // While the device-lost outcome is reported, the loop waits one second
                            // and redraws, keeping only the latest bitmap.
                            while (OutcomeManager.Instance.GetOutcomes().Contains(DeviceLostOutcome.Instance))
                            {
                                Thread.Sleep(1000);

                                bitmap = ActiveDocument.DefaultWindow.DrawImage(mVideoWidth, mVideoHeight, helper.FlashPublishOptions.ScaleAnnotations ? 72 : (int)Math.Round(72 / scale), DrawImageFlags.None);
                            }

                            if (bitmap == null)
                            {
                                // Skips the frame and moves on to the next time.
                                startTime += mInterval;
                                continue;
                            }
                        }

                        // This also catches a null bitmap from the publish-area branch; the frame
                        // is skipped.
                        if (bitmap == null)
                        {
                            startTime += mInterval;
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while interpolating or drawing drops only this frame, and
                        // the clock still advances.
                        bitmap = null;
                        startTime += mInterval;
                        continue;
                    }

                    encoderFrame.Bitmap = bitmap;

                    // Only a bitmap drawn in this iteration is passed on.
                    encoder.Encode(encoderFrame);

                    // Update the progress bar
                    mCurrentProgess += mProgressStep / mMaxPasses;

                    Application.ControlManager.ProgressBar.Current = (int)mCurrentProgess;

                    if (bitmap != null)
                    {
                        // The bitmap is disposed after Encode returns.
                        bitmap.Dispose();
                    }

                    startTime += mInterval;
                }
            }
        }
                
        /// <summary>Encodes the snapshot.</summary>
        /// <param name="encoder">The encoder.</param>
        /// <param name="snapshotSequenceEntry">The snapshot sequence entry.</param>
        /// <param name="helper">The helper.</param>
        private void EncodeSnapshot(Encoder encoder, SnapshotSequenceEntry snapshotSequenceEntry, FlashPublishHelper helper)
        {
            // Activates the snapshot, draws it once and encodes that same bitmap for every frame
            // of the duration, because each frame shows the same image.
            Size size = Application.ActiveDocument.DefaultWindow.Size;
            double scale = (double)size.Width / (double)mVideoWidth;

            if (scale == 0 || scale < 0)
            {
                scale = 1;
            }

            double startTime = 0;
            double durationTime = 0;

            if (helper.SequenceEntriesToNewDurations.ContainsKey(snapshotSequenceEntry))
            {
                durationTime = helper.SequenceEntriesToNewDurations[snapshotSequenceEntry];
            }

            // A missing or zero duration means nothing is activated or drawn here.
            if (durationTime > 0)
            {
                ActiveSheet.TraitSystem.ActivateTraitLayer(snapshotSequenceEntry.Snapshot);
                
                // Draw image will cost lots of time, so can't draw it every frame since they are all duplicated
                Bitmap bitmap = null;

                if (helper.FlashPublishOptions.UsePublishArea)
                {
                    IllustrationSheet illustrationSheet = Application.ActiveDocument.ActiveSheet as IllustrationSheet;

                    PublishArea publishArea = illustrationSheet.PublishArea;

                    Size realImageSize = publishArea.Size;

                    bitmap = DrawImage(realImageSize.Width, publishArea.Size.Height, 72, DrawImageFlags.None, true);
                }
                else
                {
                    bitmap = ActiveDocument.DefaultWindow.DrawImage(mVideoWidth, mVideoHeight, helper.FlashPublishOptions.ScaleAnnotations ? 72 : (int)Math.Round(72 / scale), DrawImageFlags.None);

                    while (OutcomeManager.Instance.GetOutcomes().Contains(DeviceLostOutcome.Instance))
                    {
                        Thread.Sleep(1000);

                        bitmap = ActiveDocument.DefaultWindow.DrawImage(mVideoWidth, mVideoHeight, helper.FlashPublishOptions.ScaleAnnotations ? 72 : (int)Math.Round(72 / scale), DrawImageFlags.None);
                    }
                }

                // If drawing fails, the snapshot contributes no frames.
                if (bitmap == null)
                {
                    return;
                }

                EncoderFrame encoderFrame = new EncoderFrame();

                startTime = 0;

                Application.ControlManager.StatusBar.Text = " startTime:" + startTime.ToString() + " durationTime:" + durationTime.ToString();

                // The clock starts at 0 and the loop is inclusive, so the endpoint counts. For
                // example, a duration of 1 gives frames at 0, 1/15 and onward up to about 1,
                // roughly 16 frames depending on floating-point accumulation.
                while (startTime <= durationTime)
                {
                    encoderFrame.Bitmap = bitmap;

                    encoder.Encode(encoderFrame);

                    // Update the progress bar
                    mCurrentProgess += mProgressStep / mMaxPasses;
                    
                    Application.ControlManager.ProgressBar.Current = (int)mCurrentProgess;

                    startTime += mInterval;
                }

                if (bitmap != null)
                {
                    // The single shared bitmap is disposed only after all of its frames are
                    // encoded.
                    bitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// This function is to generate images for html. Since html need to make them animation, we need to generate
        /// images for them to show in the preview browser window
        /// </summary>
        /// <param name="helper"></param>
        private void GeneratePreviewImages(FlashPublishHelper helper)
        {
            // Saves the active layer so it can be restored after drawing each storyboard's first
            // snapshot.
            TraitLayer currentLayer = ActiveSheet.TraitSystem.ActiveTraitLayer;

            // Make sure the image are not too small
            int imageWidth = helper.FlashPublishOptions.VideoWidth < MIN_PREVIEW_IMAGE_WIDTH ? MIN_PREVIEW_IMAGE_WIDTH : helper.FlashPublishOptions.VideoWidth;
            // The height gets the same floor treatment as the width above.
            int imageHeight = helper.FlashPublishOptions.VideoHeight < MIN_PREVIEW_IMAGE_HEIGHT ? MIN_PREVIEW_IMAGE_HEIGHT : helper.FlashPublishOptions.VideoHeight;

            foreach (StoryboardSequenceEntry storyboardEntry in helper.StoryboardSequenceEntries)
            {
                // Storyboards with no snapshot get no preview PNG.
                SnapshotSequenceEntry snapshotSequenceEntry = helper.FindFirstSnapshot(storyboardEntry.Storyboard, true);

                if (snapshotSequenceEntry != null)
                {
                    ActiveSheet.TraitSystem.ActivateTraitLayer(snapshotSequenceEntry.Snapshot);

                    Bitmap bitmap = ActiveDocument.DefaultWindow.DrawImage(imageWidth, imageHeight);

                    while (OutcomeManager.Instance.GetOutcomes().Contains(DeviceLostOutcome.Instance))
                    {
                        Thread.Sleep(1000);

                        bitmap = ActiveDocument.DefaultWindow.DrawImage(imageWidth, imageHeight);
                    }

                    if (bitmap != null)
                    {
                        // The PNG is named by entry number, the same number used for that entry's
                        // video file.
                        bitmap.Save(Path.Combine(helper.OutputFolderName, storyboardEntry.Number + ".png"), ImageFormat.Png);
                    }
                }
            }

            // Restores the layer that was active before the previews were drawn.
            ActiveSheet.TraitSystem.ActivateTraitLayer(currentLayer);
        }
        
        /// <summary>Generates the flash files.</summary>
        /// <param name="destFolder">The dest folder.</param>
        /// <param name="localeName">Name of the locale.</param>
        private void GenerateFlashFiles(string destFolder, string localeName)
        {
            // Load flash templates
            IOUtility.CopyDirectory(FlashUtility.TemplateFolderSwfPath, destFolder);

            string themeFullPath = FlashUtility.DefaultThemePath;

            // The theme keeps its file name, which is the name HtmlGenerator is given in
            // OnPublish.
            string destThemePathFile = Path.Combine(destFolder, Path.GetFileName(themeFullPath));

            File.Copy(themeFullPath, destThemePathFile, true);

            // The literal token LocaleName in the configured paths is replaced with the publish
            // language.
            string webTemplateFolder = FlashUtility.DefaultWebTemplatePath.Replace("LocaleName", localeName);

            IOUtility.CopyDirectory(webTemplateFolder, destFolder);

            string path = FlashUtility.LocaleFolderPath.Replace("LocaleName", localeName);
            string localeFile = Path.Combine(path, "Locale.xml");

            string destLocaleFile = Path.Combine(destFolder, "Locale.xml");

            // Existing files of the same name in the destination are overwritten.
            File.Copy(localeFile, destLocaleFile, true);
        }

        #endregion
    }
}
