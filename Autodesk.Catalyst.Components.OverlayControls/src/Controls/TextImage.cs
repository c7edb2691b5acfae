/*
 * A heads-up display control that draws an image with a centred line of text on it, and swaps the
 * image while the mouse is over a given region. Begin subscribes to the application's mouse moves,
 * and End unsubscribes and clears the in-region flag. Each move that crosses the region's edge
 * flips the flag, invalidates the display and redraws the document. Draw then picks the in-region
 * or out-of-region bitmap from that flag, falls back to the base control's drawing when the chosen
 * one is null, and draws the text last so it lies on top.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using DisplayText = Autodesk.Catalyst.Components.Display.Geometry.Text;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// A text over an image. Between Begin and End it follows the mouse: while the mouse is in its
    /// region it draws its in-region image, otherwise its out-of-region image (or its default
    /// image when those are not set).
    /// </summary>
    public class TextImage : Control
    {
        /// <summary>
        /// Font size of the text, set once in the constructor.
        /// </summary>
        private const int TEXT_SIZE = 13;

        private DisplayText mText;
        private Rectangle mRegion;
        private bool mIsMouseInRegion;

        public TextImage(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            mText = new DisplayText(GlobalStorageProvider.Instance, string.Empty);
            mText.FontSize = TEXT_SIZE;
            mText.Color = Color.White;
            mText.Alignment = DisplayText.TextAlignment.Near;
            mText.VerticalAlignment = DisplayText.VerticalTextAlignment.Near;
        }

        public string Text
        {
            get { return mText.Message; }
            set { mText.Message = value; }
        }

        public DisplayText.TextAlignment TextAlignment
        {
            get { return mText.Alignment; }
            set { mText.Alignment = value; }
        }

        /// <summary>
        /// Either image may be null; Draw then uses the base control's drawing in its place.
        /// </summary>
        public Bitmap ImageForMouseInRegion { get; set; }

        public Bitmap ImageForMouseOutRegion { get; set; }

        /// <summary>
        /// The area that counts as the mouse being on the control.
        /// </summary>
        public Rectangle Region
        {
            // Until set, the region is the empty rectangle, which contains no point, so the flag
            // stays false.
            get { return mRegion; }
            set { mRegion = value; }
        }

        public bool IsMouseInRegion
        {
            get { return mIsMouseInRegion; }
        }

        public virtual void Begin()
        {
            HeadsUpDisplay.Application.EventManager.MouseEvents.OnMouseEventMove += OnMouseEventMove;
        }

        public virtual void End()
        {
            HeadsUpDisplay.Application.EventManager.MouseEvents.OnMouseEventMove -= OnMouseEventMove;
            // Cleared without a redraw, so the in-region image can stay on screen until the
            // display is next drawn.
            mIsMouseInRegion = false;
        }

        /// <summary>
        /// Notes whether the mouse is in the region; a change draws the display again.
        /// </summary>
        public virtual void OnMouseEventMove(MouseEventContext context)
        {
            bool inRegion = mRegion.Contains(context.MouseEventArgs.Location);
            // Redraws only when the flag changes, not on every move inside or outside the region.
            if (inRegion != mIsMouseInRegion)
            {
                mIsMouseInRegion = inRegion;
                HeadsUpDisplay.Invalidate();
                HeadsUpDisplay.Document.Draw();
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only model draw contexts are drawn into; any other context gets nothing at all, not
            // even the base drawing.
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            Bitmap image = mIsMouseInRegion ? ImageForMouseInRegion : ImageForMouseOutRegion;
            if (image != null)
            {
                ImageSprite sprite = new ImageSprite(GlobalStorageProvider.Instance, image);
                // The sprite takes the bitmap's own pixel size at the control's top-left corner,
                // so an image larger or smaller than Extents is not scaled.
                sprite.Extents = new Rectangle(Extents.Location, image.Size);
                modelContext.Draw(sprite);
            }
            else
            {
                base.Draw(context);
            }
            // Empty text is not drawn at all.
            if (!string.IsNullOrEmpty(mText.Message))
            {
                Size size = mText.ComputeSize();
                // Centres the text in Extents using integer halves: Extents (10, 20, 100, 40) and
                // text measuring 60 × 14 give position (30, 33). The position is recomputed on
                // each draw, so it follows moves of the control and changes to the text.
                mText.Position = new Point3d(Extents.X + (Extents.Width - size.Width) / 2, Extents.Y + (Extents.Height - size.Height) / 2, 0);
                modelContext.Draw(mText);
            }
        }
    }
}
