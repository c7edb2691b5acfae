using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

using Autodesk.Catalyst.Components.Display.Geometry;

namespace Autodesk.Catalyst.Components.OverlayControls.Windows
{
    /// <summary>
    /// Where a menu opens against the rectangle that opened it.
    /// </summary>
    public enum MenuWindowLocationAnchor
    {
        Underneath,
        Above,
        Left,
        Right,
        BottomLeft,
        BottomCenter,
        BottomCentre = BottomCenter,
        TopLeft,
        TopRight,
        Center,
        Cursor,
        ParentRectangle
    }

    /// <summary>
    /// A heads-up display made of controls. It draws in the window's client coordinates, at its
    /// opacity; a hit test finds the control drawn last under the point, from what the display drew
    /// last time with each control as the hit test item of what it drew.
    /// </summary>
    public abstract class Window : HeadsUpDisplay
    {
        protected Document mDocument;

        private ModelHeadsUpDisplayDrawContext mLastDrawContext;

        protected Window(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// The document the display belongs to; until one is set, the document of its window.
        /// </summary>
        public new Document Document
        {
            get { return mDocument ?? base.Document; }
            set { mDocument = value; }
        }

        /// <summary>
        /// Starts a draw of the display: its opacity applies to all it draws.
        /// </summary>
        protected void PushDefaultAttributes(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                mLastDrawContext = modelContext;
                modelContext.PushAttribute(new OpacityAttribute((float)Opacity));
            }
        }

        protected void PopDefaultAttributes(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                modelContext.PopAttribute();
            }
        }

        /// <summary>
        /// The control under the point, relative to the display as GetHitItem is given it, or null.
        /// </summary>
        protected HeadsUpDisplayItem HitTest(Point point)
        {
            if (mLastDrawContext == null)
            {
                return null;
            }
            Point location = point;
            location.Offset(Bounds.Location);
            List<DisplayListItem> drawn = mLastDrawContext.DisplayList.Items;
            for (int i = drawn.Count - 1; i >= 0; i--)
            {
                // An image or a text counts only where it is drawn; what else a control draws
                // counts over the control's extents.
                Control control = mLastDrawContext.GetHitTestItem(drawn[i]) as Control;
                ImageSprite sprite = drawn[i].Geometry as ImageSprite;
                Text text = drawn[i].Geometry as Text;
                Rectangle where = sprite != null ? sprite.Extents : (text != null ? TextExtents(text) : (control != null ? control.Extents : Rectangle.Empty));
                if (control != null && control.HeadsUpDisplay == this && where.Contains(location))
                {
                    return control;
                }
            }
            return null;
        }

        /// <summary>
        /// Where a text is drawn: its size placed against its position as it is aligned.
        /// </summary>
        private static Rectangle TextExtents(Text text)
        {
            Size size = text.ComputeSize();
            int x = (int)text.Position.x - (text.Alignment == Text.TextAlignment.Center ? size.Width / 2 : text.Alignment == Text.TextAlignment.Right ? size.Width : 0);
            int y = (int)text.Position.y - (text.VerticalAlignment == Text.VerticalTextAlignment.Center ? size.Height / 2 : text.VerticalAlignment == Text.VerticalTextAlignment.Top ? 0 : size.Height);
            return new Rectangle(new Point(x, y), size);
        }
    }

    /// <summary>
    /// A display in a frame: a banner and a background that the content is fitted into.
    /// </summary>
    public abstract class FrameWindow : Window
    {
        private Frame mFrame;

        protected FrameWindow(Application application)
            : base(application)
        {
            mFrame = new Frame(this);
        }

        public Frame Frame
        {
            get { return mFrame; }
        }

        public FrameBanner Banner
        {
            get { return mFrame.Banner; }
            set { mFrame.Banner = value; }
        }

        public FrameBackground Background
        {
            get { return mFrame.Background; }
            set { mFrame.Background = value; }
        }

        public bool KnockOut
        {
            get { return mFrame.KnockOut; }
            set { mFrame.KnockOut = value; }
        }

        /// <summary>
        /// Sizes the frame to hold content of the size given; returns where the content goes.
        /// </summary>
        public Point Accomodate(Size requestedSize, int requestedPadding)
        {
            return mFrame.Accomodate(requestedSize, requestedPadding);
        }

        /// <summary>
        /// Draws the frame.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            mFrame.Draw(context);
        }
    }
}
