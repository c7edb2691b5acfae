/*
 * Base class for a one-format publisher: DoPublish hands the dialog's options to the subclass's
 * OnPublish, and the getters expose the application, the active illustration document and the
 * active sheet's storyboard or snapshot. DrawImage renders the active document's default window to
 * a bitmap, optionally cropped so the sheet's publish area fills exactly width by height pixels.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Publish.Objects
{
    /// <summary>
    /// Writes the active document out in one format; its publish command runs it with the options
    /// the publish dialog gathered.
    /// </summary>
    public abstract class Publisher
    {
        private readonly Application mApplication;

        protected Publisher(Application application)
        {
            mApplication = application;
        }

        public Application Application
        {
            get { return mApplication; }
        }

        public IllustrationDocument ActiveDocument
        {
            get { return mApplication.ActiveDocument as IllustrationDocument; }
        }

        /// <summary>
        /// The active sheet's current storyboard; null when there is none.
        /// </summary>
        public Storyboard ActiveStoryboard
        {
            get
            {
                // The as-casts yield null when there is no active document or the sheet is not an
                // IllustrationSheet, so these getters return null instead of throwing.
                IllustrationSheet sheet = ActiveDocument == null ? null : ActiveDocument.ActiveSheet as IllustrationSheet;
                return sheet == null || sheet.ActiveStoryboardSequenceEntry == null ? null : sheet.ActiveStoryboardSequenceEntry.Storyboard;
            }
        }

        /// <summary>
        /// The active sheet's current snapshot; null when there is none.
        /// </summary>
        public Snapshot ActiveSnapshot
        {
            get
            {
                IllustrationSheet sheet = ActiveDocument == null ? null : ActiveDocument.ActiveSheet as IllustrationSheet;
                return sheet == null || sheet.ActiveSnapshotSequenceEntry == null ? null : sheet.ActiveSnapshotSequenceEntry.Snapshot;
            }
        }

        public abstract string UniqueIdentifier { get; }

        public void DoPublish(PublishOptions options)
        {
            OnPublish(options);
        }

        protected abstract void OnPublish(PublishOptions options);

        /// <summary>
        /// Draws the active document's window; with usePublishArea, only what its publish area frames,
        /// at width by height.
        /// </summary>
        protected static Bitmap DrawImage(int width, int height, int dpi, DrawImageFlags flags, bool usePublishArea)
        {
            // The method is static, so it reads the static application instance rather than this
            // publisher's field.
            Document document = Application.ApplicationInstance.ActiveDocument;
            Window window = document.DefaultWindow;
            IllustrationSheet sheet = document.ActiveSheet as IllustrationSheet;
            // Falls back to rendering the whole window when no cropping was asked for or the sheet
            // has no publish area.
            if (!usePublishArea || sheet == null || sheet.PublishArea == null)
            {
                return window.DrawImage(width, height, dpi, flags);
            }

            // The frame is the publish area fitted into the window's client size, in window
            // pixels.
            Rectangle frame = HUD.PublishArea.FitFrame(window.ClientWindowSize, sheet.PublishArea.Size);
            // An empty frame would divide by zero in the scale factors below, so the whole window
            // is rendered instead.
            if (frame.Width <= 0 || frame.Height <= 0)
            {
                return window.DrawImage(width, height, dpi, flags);
            }
            // For example, width 800 with frame width 400 gives scaleX 2; a 1000-pixel window
            // renders at 2000, so the frame spans exactly 800 pixels.
            double scaleX = (double)width / frame.Width;
            double scaleY = (double)height / frame.Height;
            Size windowSize = window.ClientWindowSize;
            // The oversized render is disposed after copying; the returned bitmap is new and
            // belongs to the caller.
            using (Bitmap whole = window.DrawImage((int)System.Math.Round(windowSize.Width * scaleX), (int)System.Math.Round(windowSize.Height * scaleY), dpi, flags))
            {
                if (whole == null)
                {
                    return null;
                }
                // The crop starts at the scaled frame origin, so frame.X 300 becomes 600.
                Rectangle crop = new Rectangle((int)System.Math.Round(frame.X * scaleX), (int)System.Math.Round(frame.Y * scaleY), width, height);
                // Rounding can push the crop past the render's edge; clipping keeps it in bounds,
                // leaving any uncovered part of the image unpainted.
                crop.Intersect(new Rectangle(Point.Empty, whole.Size));
                Bitmap image = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.DrawImage(whole, new Rectangle(0, 0, crop.Width, crop.Height), crop, GraphicsUnit.Pixel);
                }
                return image;
            }
        }
    }
}
