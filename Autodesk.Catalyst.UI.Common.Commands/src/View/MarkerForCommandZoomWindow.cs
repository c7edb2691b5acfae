/*
 * Draws the on-screen feedback for a zoom-window drag. ComputeViewRectangle turns the anchor point
 * Center and the current cursor position into a rectangle, then widens or heightens it around its
 * middle to match the aspect ratio of the window client area. Setting CursorPos recomputes Bounds
 * from that rectangle. GetDisplayList reads the cursor on each call. Before the drag it builds a
 * full-window cross-hair at Center; while IsDrawing is set it builds a small cross-hair at Center,
 * one at the middle of Bounds, and the outline of Bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.OverlayControls.Utils;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    public class MarkerForCommandZoomWindow : MarkerForCommand
    {
        public Rectangle ComputeViewRectangle()
        {
            // Point.Empty is (0,0), so a point exactly at the client origin counts as unset and no
            // rectangle is produced.
            if (mCursorPos == Point.Empty || Center == Point.Empty)
            {
                return Rectangle.Empty;
            }

            var intX = Math.Min(Center.X, mCursorPos.X);
            var intY = Math.Min(Center.Y, mCursorPos.Y);
            // The +1 counts both end pixels, so width and height are at least 1 and the ratio
            // below never divides by a zero height.
            var intNewWidth = Math.Abs(Center.X - mCursorPos.X) + 1;
            var intNewHeight = Math.Abs(Center.Y - mCursorPos.Y) + 1;

            // Do not zoom in too much!
            if (intNewWidth < 10)
            {
                // Only the width is tested: a cursor within 8 pixels of Center horizontally gives
                // a width under 10 and an empty rectangle.
                return Rectangle.Empty;
            }

            int nX, nY, nNewWidth, nNewHeight;
            // When the drag is wider than the window's shape, the width is kept and the height
            // grows; otherwise the height is kept and the width grows. Example: window 800x600,
            // Center (100,100), cursor (299,149) gives width 200 and height 50. The ratio 4
            // exceeds 1.33, so the height becomes 200*600/800 = 150, Y moves up by (150-50)/2 to
            // 50, and the result is (100,50,200,150).
            if ((double)intNewWidth / intNewHeight > (double)Window.ClientWindowRectangle.Width / Window.ClientWindowRectangle.Height)
            {
                nX = intX;
                nNewWidth = intNewWidth;
                nNewHeight = intNewWidth * Window.ClientWindowRectangle.Height / Window.ClientWindowRectangle.Width;
                // Shifting by half the added height keeps the rectangle centred on the dragged
                // area; integer division rounds that offset down.
                nY = intY - (nNewHeight - intNewHeight) / 2;
            }
            else
            {
                nY = intY;
                nNewHeight = intNewHeight;
                nNewWidth = intNewHeight * Window.ClientWindowRectangle.Width / Window.ClientWindowRectangle.Height;
                nX = intX - (nNewWidth - intNewWidth) / 2;
            }

            return new Rectangle(nX, nY, nNewWidth, nNewHeight);
        }

        public Point CursorPos
        {
            set
            {
                mCursorPos = value;
                // Bounds is refreshed on every cursor update, so it becomes Rectangle.Empty
                // whenever the drag is too narrow or a point is unset.
                Bounds = ComputeViewRectangle();
            }
        }

        public bool IsDrawing
        {
            get { return mIsDrawing; }
            set { mIsDrawing = value; }
        }

        /// <summary>
        /// Set from outside through IsDrawing; it chooses which shapes GetDisplayList builds.
        /// </summary>
        private bool mIsDrawing = false;
        private Point mCursorPos = new Point();

        public MarkerForCommandZoomWindow(Application app)
            : base(app)
        {
        }

        protected override List<DisplayListItem> GetDisplayList()
        {
            // Cursor.Position is in screen coordinates. Converting it to window client space makes
            // it comparable with Center before Bounds is recomputed.
            CursorPos = Window.MDIChild.PointToClientWindow(Cursor.Position);

            var displayList = new List<DisplayListItem>();
            var material = new StdMaterial(((StorageObject)Window.Document)._StorageProvider);

            material.DiffuseColor = mColor;
            material.AmbientColor = mColor;

            var colors = new Color[] { mColor };
            var appearanceAttribute = new AppearanceAttribute(material);
            var attributes = new Attributes();

            // One attribute set, with the highest byte depth layer, clipping turned off and
            // interaction longevity, is shared by every item in the list.
            var depthLayerAttribute = new DepthLayerAttribute(byte.MaxValue);
            var viewPlacementAttribute = new ViewPlacementAttribute();
            var clipabilityAttribute = new ClipabilityAttribute(false);
            var longevityAttribute = new LongevityAttribute(LongevityAttribute.Durations.Interaction);

            attributes.Add(depthLayerAttribute);
            attributes.Add(appearanceAttribute);
            attributes.Add(viewPlacementAttribute);
            attributes.Add(clipabilityAttribute);
            attributes.Add(longevityAttribute);

            if (!mIsDrawing)
            {
                // Sizing the cross-hair by the larger client dimension makes it span the window
                // before the drag starts.
                var drawListItem = new DisplayListItem(CreateCrossHair(Center, Math.Max(Window.ClientWindowRectangle.Width, Window.ClientWindowRectangle.Height), colors), attributes);
                displayList.Add(drawListItem);
            }
            else
            {
                var drawListItem = new DisplayListItem(CreateCrossHair(Center, 10, colors, true), attributes);
                displayList.Add(drawListItem);

                // Middle of the aspect-corrected rectangle; when Bounds is empty this falls at
                // (0,0).
                var pos = new Point(Bounds.X + Bounds.Width / 2, Bounds.Y + Bounds.Height / 2);
                drawListItem = new DisplayListItem(CreateCrossHair(pos, 10, colors), attributes);
                displayList.Add(drawListItem);
                // Outline of the aspect-corrected Bounds.
                var lines = CreateRectangle(Bounds, colors);
                drawListItem = new DisplayListItem(lines, attributes);
                displayList.Add(drawListItem);
            }

            return displayList;
        }
    }
}
