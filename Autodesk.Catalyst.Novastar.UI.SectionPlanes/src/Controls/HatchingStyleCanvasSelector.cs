/*
 * Draws a heads-up panel on the canvas: a row of 24-pixel buttons that cycle the hatch pattern,
 * line weight and colour, step the scale, turn the angle, drag the panel and close it. Each
 * button's click changes the panel's own state where there is one and raises the matching event
 * with the new value. Changing Bounds moves every button with the panel, and the move button
 * changes Bounds while it is dragged. Show attaches the panel to the active document's default
 * window, and Hide detaches it from that same window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
using Button = Autodesk.Catalyst.Components.OverlayControls.Controls.Button;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Controls
{
    /// <summary>
    /// The small hatching panel shown on the canvas beside the pointer: a row of buttons that step
    /// the pattern, the line weight and the colour, grow the scale, turn the angle, move the panel
    /// and close it. Each change is raised as an event.
    /// </summary>
    internal class HatchingStyleCanvasSelector : Window
    {
        private const int ButtonSize = 24;
        private const double ScaleStep = 0.1;
        private const int AngleStep = 15;

        /// <summary>
        /// Patterns are cycled in this order, and SetPattern picks images by the same index, so the
        /// two arrays must keep the same order and length.
        /// </summary>
        private static readonly string[] Patterns = { Globals.HatchingStyleClearPatternItem, Globals.HatchingStylePatternANSI31Item, Globals.HatchingStylePatternANSI34Item, Globals.HatchingStylePatternANSI36Item };
        private static readonly string[] LineWeights = { Globals.HatchingStyleLineWeightOnePtItem, Globals.HatchingStyleLineWeightTwoPtItem, Globals.HatchingStyleLineWeightFourPtItem, Globals.HatchingStyleLineWeightSixPtItem };
        private static readonly Color[] Colors = { Color.Black, Color.Red, Color.Green, Color.Blue };

        private List<CanvasButton> mButtons = new List<CanvasButton>();
        private CanvasButton mPatternButton;
        private CanvasButton mCloseButton;
        private int mPattern;
        private int mLineWeight;
        /// <summary>
        /// The current colour; the colour button steps to the entry after it in Colors.
        /// </summary>
        private Color mColor = Color.Black;
        private int mAngle;
        /// <summary>
        /// Guards Show and Hide, so the panel is added to or removed from a window at most once.
        /// </summary>
        private bool mIsShowing;

        public HatchingStyleCanvasSelector(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            mPatternButton = AddButton(Globals.CanvasSelectorPatternBtn, Statics.BmpUnsetPattern, delegate
            {
                // The next pattern wraps around: from the last entry (index 3) it goes back to
                // index 0.
                RaisePattern(Patterns[(mPattern + 1) % Patterns.Length]);
            });
            AddButton(Globals.CanvasSelectorLineWeightBtn, Statics.IconLineWeight.ToBitmap(), delegate
            {
                // The line weight cycles through four entries, e.g. from index 3 back to 0, and
                // the event carries that entry's identifier.
                mLineWeight = (mLineWeight + 1) % LineWeights.Length;
                if (null != OnLineWeightChanged)
                    OnLineWeightChanged(this, LineWeights[mLineWeight]);
            });
            AddButton(Globals.CanvasSelectorColorWheelItem, Statics.IconLineColor.ToBitmap(), delegate
            {
                // A colour outside Colors has index -1, so the next colour is index 0, Black; from
                // Blue (index 3) it also wraps to Black.
                SetColor(Colors[(Array.IndexOf(Colors, mColor) + 1) % Colors.Length]);
                if (null != OnColorChanged)
                    OnColorChanged(this, mColor);
            });
            AddButton(Globals.CanvasSelectorScaleItem, Statics.IconLineWeight.ToBitmap(), delegate
            {
                // This button does not track a scale; every click raises the fixed step 0.1.
                if (null != OnScaleChanged)
                    OnScaleChanged(this, ScaleStep);
            });
            AddButton(Globals.CanvasSelectorRotateItem, Statics.IconHatchingStyle.ToBitmap(), delegate
            {
                // The angle advances 15 degrees modulo 360, e.g. 345 becomes 0, and an angle of
                // 350 set from outside becomes 5.
                SetAngle((mAngle + AngleStep) % 360);
                if (null != OnAngleChanged)
                    OnAngleChanged(this, mAngle);
            });
            AddButton(Globals.CanvasSelectorMoveItem, Statics.IconHatchingStyle.ToBitmap(), null).Moves = true;
            // The close button gets no click handler here; it is exposed through CloseButton.
            mCloseButton = AddButton(Globals.CanvasSelectorCloseItem, Statics.IconDelete.ToBitmap(), null);
            // Seven buttons make the panel 168 by 24 pixels, and setting Bounds places the
            // buttons.
            Bounds = new Rectangle(0, 0, ButtonSize * mButtons.Count, ButtonSize);
        }

        public event HatchingStylePatternEventHandler OnPatternChanged;
        public event HatchingStyleLineWeightEventHandler OnLineWeightChanged;
        public event HatchingStyleColorEventHandler OnColorChanged;
        public event HatchingStyleAngleEventHandler OnAngleChanged;
        public event HatchingStyleScaleEventHandler OnScaleChanged;

        public CanvasButton CloseButton
        {
            get { return mCloseButton; }
        }

        public void SetPattern(string idPattern)
        {
            // An unknown pattern identifier gives index -1, which is clamped to 0, so the button
            // shows the first pattern's image.
            mPattern = Math.Max(0, Array.IndexOf(Patterns, idPattern));
            Bitmap[] images = { Statics.BmpUnsetPattern, Statics.BmpPatternANSI31, Statics.BmpPatternANSI34, Statics.BmpPatternANSI36 };
            mPatternButton.SetImages(images[mPattern], images[mPattern], true);
        }

        public void SetColor(Color color)
        {
            mColor = color;
        }

        public void SetAngle(int degAngle)
        {
            mAngle = degAngle;
        }

        /// <summary>
        /// The buttons sit in a row from the panel's corner.
        /// </summary>
        public override Rectangle Bounds
        {
            get { return base.Bounds; }
            set
            {
                base.Bounds = value;
                // Button i sits i * 24 pixels right of the panel's left edge, e.g. the close
                // button (i = 6) at X + 144.
                for (int i = 0; null != mButtons && i < mButtons.Count; i++)
                {
                    mButtons[i].Extents = new Rectangle(value.X + i * ButtonSize, value.Y, ButtonSize, ButtonSize);
                }
            }
        }

        public override bool IsShowing()
        {
            return mIsShowing;
        }

        public override void Show()
        {
            // Without an active document there is no window to hold the panel, so Show does
            // nothing; it also does nothing if the panel is already showing.
            if (mIsShowing || null == Application.ActiveDocument)
                return;
            Document = Application.ActiveDocument;
            Window = Document.DefaultWindow;
            Window.HeadsUpDisplays.Add(this);
            mIsShowing = true;
        }

        public override void Hide()
        {
            if (!mIsShowing)
                return;
            // The panel is removed from the window it was added to in Show, even if the active
            // document has changed since.
            Window.HeadsUpDisplays.Remove(this);
            mIsShowing = false;
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return HitTest(point);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // The default attributes are pushed and popped around all the buttons, so their
            // drawing does not alter the context's state for other displays.
            PushDefaultAttributes(context);
            foreach (CanvasButton button in mButtons)
            {
                button.Draw(context);
            }
            PopDefaultAttributes(context);
        }

        private void RaisePattern(string idPattern)
        {
            SetPattern(idPattern);
            if (null != OnPatternChanged)
                OnPatternChanged(this, idPattern);
        }

        private CanvasButton AddButton(string id, Bitmap image, EventHandler click)
        {
            CanvasButton button = new CanvasButton(this) { UniqueIdentifier = id };
            button.SetImages(image, image, true);
            if (null != click)
                button.OnBtnClick += click;
            mButtons.Add(button);
            return button;
        }

        /// <summary>
        /// A button of the panel; the move button drags the whole panel.
        /// </summary>
        internal class CanvasButton : Button
        {
            public CanvasButton(HatchingStyleCanvasSelector selector)
                : base(selector)
            {
            }

            public event EventHandler OnBtnClick;

            public bool Moves { get; set; }

            public override void OnClick(PathedObject pathToObject)
            {
                // The click counts only if it landed on this button itself.
                if (pathToObject.Object == this && null != OnBtnClick)
                    OnBtnClick(this, EventArgs.Empty);
            }

            public override void OnSelectionEventDragMove(DragEventContext context)
            {
                if (!Moves || null == context.MouseEventContext)
                    return;
                Rectangle bounds = HeadsUpDisplay.Bounds;
                Point location = context.MouseEventContext.MouseEventArgs.Location;
                // Since Extents.X is bounds.X + i * 24 and Extents.Y is bounds.Y, the new corner
                // is the mouse position less i * 24 pixels in X; for the move button (i = 5), a
                // mouse at (300, 40) puts the panel at (180, 40).
                HeadsUpDisplay.Bounds = new Rectangle(new Point(location.X - Extents.X + bounds.X, location.Y - Extents.Y + bounds.Y), bounds.Size);
            }
        }
    }
}
