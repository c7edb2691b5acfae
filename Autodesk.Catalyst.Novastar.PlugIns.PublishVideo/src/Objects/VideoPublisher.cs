/*
 * Turns a storyboard into a single video file. OnPublish flattens the chosen storyboard, nested
 * storyboards included, into snapshot and transition entries, then creates the encoder and header
 * for the chosen type. It walks the entries: each transition is drawn frame by frame toward the
 * snapshot after it, and each snapshot is activated on the sheet's trait system and its image
 * repeated for its duration. Frames are drawn from the active trait layer, so the walk changes the
 * sheet's shown state and restores the original layer at the end, even on failure. Frame counts
 * come from a running time, so rounding errors do not add up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Video.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.AVI.Encoder;
using Autodesk.Catalyst.Novastar.PlugIns.F4V.Encoder;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Properties;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Talrerex.PlugIns.WMV.Encoder;
using Encoder = Autodesk.Catalyst.Components.Video.Objects.Encoder;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Objects
{
    /// <summary>
    /// Writes the storyboards of the document, or the current one, as one video: each snapshot held
    /// for its duration, each transition played into the snapshot after it, at the chosen size,
    /// through the AVI, WMV or H.264 encoder of the chosen type.
    /// </summary>
    public class VideoPublisher : Publisher
    {
        public VideoPublisher(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.AVIPublisher; }
        }

        private IllustrationSheet ActiveSheet
        {
            get { return ActiveDocument.ActiveSheet as IllustrationSheet; }
        }

        protected override void OnPublish(PublishOptions options)
        {
            VideoPublishOptions videoOptions = options as VideoPublishOptions;
            // With no video options or no illustration sheet, nothing is published and no error is
            // raised.
            if (videoOptions == null || ActiveSheet == null)
            {
                return;
            }

            List<SequenceEntry> entries = new List<SequenceEntry>();
            // Storyboard content covers only the active storyboard entry; any other content takes
            // the sheet's own storyboard entry.
            if (videoOptions.PublishContent == ContentType.Storyboard)
            {
                AddEntries(ActiveSheet.ActiveStoryboardSequenceEntry.Storyboard, entries);
            }
            else
            {
                AddEntries(ActiveSheet.StoryboardSequenceEntry.Storyboard, entries);
            }

            Encoder encoder;
            EncoderHeader header = CreateHeader(videoOptions, out encoder);
            // A failed start ends the publish with an IOException naming the file, before any
            // frame is drawn.
            if (!encoder.Start(header))
            {
                throw new IOException(Resources.EncoderFailed + " " + videoOptions.FileName);
            }

            TraitSystem traitSystem = ActiveSheet.TraitSystem;
            // Remembered so the finally block can return the sheet to the layer it showed before
            // publishing.
            TraitLayer activeTraitLayer = traitSystem.ActiveTraitLayer;
            try
            {
                TransitionSequenceEntry transition = null;
                // The video's time so far and the frames written for it: each entry gets the frames
                // that its end brings the video to.
                double time = 0;
                int written = 0;
                foreach (SequenceEntry entry in entries)
                {
                    SnapshotSequenceEntry snapshot = entry as SnapshotSequenceEntry;
                    // A transition is held until the next snapshot, which it leads into; a second
                    // transition before any snapshot replaces the first, and a transition at the
                    // end is never encoded.
                    if (snapshot == null)
                    {
                        transition = entry as TransitionSequenceEntry;
                        continue;
                    }
                    if (transition != null)
                    {
                        time += transition.Transition.Duration;
                        // Counted against the running total: were the rate 25, a 0.5 s transition
                        // from time 0 gives Math.Round(12.5) = 12 steps (rounded to even), and a
                        // following 0.5 s snapshot reaches 1.0 s, 25 frames, so it gets 13.
                        int steps = (int)Math.Round(time * Statics.FramesPerSecond) - written;
                        EncodeTransition(encoder, transition.Transition, snapshot.Snapshot, steps, videoOptions);
                        written += steps;
                        transition = null;
                    }
                    // Activated after the transition so that the frame is drawn in this snapshot's
                    // state and the next transition starts from it.
                    traitSystem.ActivateTraitLayer(snapshot.Snapshot);
                    using (Bitmap bitmap = DrawFrame(videoOptions))
                    {
                        // A snapshot shows for at least one frame.
                        time += snapshot.Snapshot.Duration;
                        // A zero-length snapshot still writes one frame, which puts written ahead
                        // of time, so the next entry's count is one frame smaller.
                        int frames = Math.Max(1, (int)Math.Round(time * Statics.FramesPerSecond) - written);
                        written += frames;
                        for (int i = 0; i < frames; i++)
                        {
                            encoder.Encode(new EncoderFrame { Bitmap = bitmap });
                        }
                    }
                }
            }
            finally
            {
                // Runs even when drawing or encoding throws, so the encoder is finished and the
                // sheet returns to its earlier layer.
                encoder.Finish(new EncoderFooter());
                encoder.Dispose();
                traitSystem.ActivateTraitLayer(activeTraitLayer);
            }
        }

        /// <summary>
        /// The snapshots and transitions of the storyboard in play order, those of the storyboards in it
        /// in their place.
        /// </summary>
        private static void AddEntries(Storyboard storyboard, List<SequenceEntry> entries)
        {
            // Depth-first: a nested storyboard's entries are spliced in where it stands, so the
            // list comes out flat in play order.
            foreach (SequenceEntry entry in storyboard.Sequence)
            {
                StoryboardSequenceEntry storyboardEntry = entry as StoryboardSequenceEntry;
                if (storyboardEntry != null)
                {
                    AddEntries(storyboardEntry.Storyboard, entries);
                }
                else
                {
                    entries.Add(entry);
                }
            }
        }

        /// <summary>
        /// The frames from the layer shown now to the snapshot, by the transition's acceleration; the
        /// last frame shows the snapshot.
        /// </summary>
        private void EncodeTransition(Encoder encoder, Transition transition, Snapshot snapshot, int frames, VideoPublishOptions options)
        {
            TraitSystem traitSystem = ActiveSheet.TraitSystem;
            // Interpolates from the layer active now, which is the previous snapshot's layer, or
            // the sheet's starting layer when the transition comes first.
            TraitInterpolationContext interpolationContext = new TraitInterpolationContext(traitSystem.ActiveTraitLayer, snapshot);
            // Counting from 1 to frames skips the starting state, which earlier frames already
            // show, and ends at parameter 1, the snapshot itself; zero frames writes nothing.
            for (int i = 1; i <= frames; i++)
            {
                double parameter = (double)i / frames;
                // Eases the linear parameter t: In gives t squared (0.5 becomes 0.25), Out gives 1
                // - (t - 1) squared (0.5 becomes 0.75), and InOut gives (sin(pi t - pi/2) + 1) / 2
                // (0.25 becomes about 0.146, 0.5 stays 0.5). Any other acceleration stays linear.
                switch (transition.Acceleration)
                {
                    case TransitionAcceleration.In:
                        parameter = parameter * parameter;
                        break;
                    case TransitionAcceleration.Out:
                        parameter = 1 - (parameter - 1) * (parameter - 1);
                        break;
                    case TransitionAcceleration.InOut:
                        parameter = (Math.Sin(parameter * Math.PI - Math.PI / 2) + 1) / 2;
                        break;
                }
                interpolationContext.Parameter = parameter;
                traitSystem.GetInterpolatedLayer(interpolationContext);
                // Each frame activates the interpolated state, so after the loop the active layer
                // is the last interpolated one until OnPublish activates the snapshot.
                traitSystem.ActivateTraitLayer(interpolationContext.InterpolatedState);
                using (Bitmap bitmap = DrawFrame(options))
                {
                    encoder.Encode(new EncoderFrame { Bitmap = bitmap });
                }
            }
        }

        private Bitmap DrawFrame(VideoPublishOptions options)
        {
            // With a publish area, frames take the area's size at 72 dpi rather than the video
            // width and height.
            if (options.UsePublishArea && ActiveSheet.PublishArea != null)
            {
                Size size = ActiveSheet.PublishArea.Size;
                return DrawImage(size.Width, size.Height, 72, DrawImageFlags.None, true);
            }
            // Without scaled annotations they keep their size on the screen, so the resolution
            // follows the video's width against the window's.
            int dpi = 72;
            if (!options.ScaleAnnotations && ActiveDocument.DefaultWindow.Size.Width > 0)
            {
                // For example, a 1280-wide video from a 640-wide window gives 72 * 1280 / 640 =
                // 144 dpi; the result is at least 1, and a window of width 0 keeps 72.
                dpi = Math.Max(1, (int)Math.Round(72.0 * options.VideoWidth / ActiveDocument.DefaultWindow.Size.Width));
            }
            return ActiveDocument.DefaultWindow.DrawImage(options.VideoWidth, options.VideoHeight, dpi, DrawImageFlags.None);
        }

        /// <summary>
        /// The encoder of the video type and its header: the file, the frame rate, the size and the
        /// quality (the AVI compressor's quality, the H.264 profile and passes).
        /// </summary>
        private static EncoderHeader CreateHeader(VideoPublishOptions options, out Encoder encoder)
        {
            Size size = new Size(options.VideoWidth, options.VideoHeight);
            switch (options.VideoType)
            {
                case VideoType.WMV:
                    encoder = new WMVEncoder();
                    return new EncoderHeader { Filename = options.FileName, FramesPerSecond = Statics.FramesPerSecond, Size = size };
                case VideoType.MP4:
                    encoder = new F4VEncoder();
                    F4VEncoderHeader f4vHeader = new F4VEncoderHeader { Filename = options.FileName, FramesPerSecond = Statics.FramesPerSecond, Size = size };
                    // Low maps to the VeryFast profile with a single first pass, High to VerySlow,
                    // and Medium or any other value to Medium; both of the latter use two passes.
                    f4vHeader.VideoQuality = options.VideoQuality == VideoQuality.Low ? H264Profile.VeryFast : options.VideoQuality == VideoQuality.High ? H264Profile.VerySlow : H264Profile.Medium;
                    f4vHeader.NPass = options.VideoQuality == VideoQuality.Low ? Pass.First : Pass.Two;
                    return f4vHeader;
                // AVI is also what any video type other than WMV and MP4 gets.
                default:
                    encoder = new AVIEncoder();
                    AVIEncoderHeader aviHeader = new AVIEncoderHeader { Filename = options.FileName, FramesPerSecond = Statics.FramesPerSecond, Size = size };
                    // The compressor's type, handler, key frame rate and data rate pass straight
                    // through from the options.
                    COMPRESSORVARS compressor = options.CompressorVars;
                    aviHeader.CompressorType = compressor.fccType;
                    aviHeader.CompressorHandler = compressor.fccHandler;
                    aviHeader.CompressorKeyFrameRate = compressor.lKey;
                    aviHeader.CompressorDataRate = compressor.lDataRate;
                    // The compressor's quality runs to 10000.
                    aviHeader.CompressorQuality = options.VideoQuality == VideoQuality.Low ? 2500u : options.VideoQuality == VideoQuality.High ? 10000u : 7500u;
                    return aviHeader;
            }
        }
    }
}
