/*
 * Draws a small heads-up-display tab for one transition: an icon matching the transition's
 * acceleration kind, over a background that follows the transition's selection state. The
 * constructor copies the acceleration from the owning TransitionControl, and the Acceleration
 * setter rebuilds the icon sprite whenever the value changes. Each Draw recomputes layout first,
 * so the background images and the icon position track the current selection and extents. Clicks
 * and mouse-ups forward selection to the owning transition, and every mouse-up also raises a
 * context-menu show event through the application's event manager.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Contexts;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Transition;
using Control = Autodesk.Catalyst.Components.OverlayControls.Controls.Control;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls
{
    public class AccelerationControl : Control
    {
        #region Constructors

        /// <summary>
        /// Keeps the owning transition control, which supplies the initial acceleration and the
        /// selection state used for layout, clicks and menus.
        /// </summary>
        public AccelerationControl(HeadsUpDisplay heasUpDisplay, TransitionControl transitionControl)
            : base(heasUpDisplay)
        {
            mTransitonControl = transitionControl;

            // The setter rebuilds the icon only when this value differs from the field's default
            // enum value. The explicit ResetAcceleration call below covers the equal case, so
            // mAccelerationSprite is never null once construction ends.
            Acceleration = mTransitonControl.Transition.Acceleration;
            // Starts with the unselected pair; PerformLayout replaces it on every draw according
            // to the transition's selection.
            SetImages(Statics.TransitionLeftNormalHighlighted,
                Statics.TransitionLeftNormal);
            ResetAcceleration();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Changing the value swaps the icon sprite immediately, and assigning the same value does
        /// nothing. The transition itself is not updated here.
        /// </summary>
        public TransitionAcceleration Acceleration
        {
            get
            {
                return mAcceleration;
            }
            set
            {
                if (mAcceleration != value)
                {
                    mAcceleration = value;
                    ResetAcceleration();
                }
            }
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.TransitionAcceleration;
            }
        }

        #endregion

        #region HeadsUpDisplayItem

        /// <summary>
        /// Layout runs before the base draw so the background already reflects selection. The icon
        /// is then drawn fully opaque on top, and the attribute push and pop stay paired so later
        /// items are unaffected. With a non-model context only the background is drawn.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            PerformLayout();
            base.Draw(context);

            ModelHeadsUpDisplayDrawContext drawContext = context as ModelHeadsUpDisplayDrawContext;

            if (drawContext != null)
            {
                drawContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);
                drawContext.Draw(mAccelerationSprite);
                drawContext.PopAttribute();
            }
        }

        #endregion HeadsUpDisplayItem

        #region Control

        /// <summary>
        /// Specifies that the control cannot be selected so that selection 
        /// is passed through to the parents of the control.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only a left click selects, and an already selected transition is not selected again.
        /// </summary>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            base.OnMouseEventClick(context);

            // Select the transition if it is the left mouse button
            if ((context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left) &&
                (!mTransitonControl.Selected))
            {
                mTransitonControl.Select();
            }
        }

        /// <summary>
        /// Unlike the click handler, this does not check the button: releasing any button selects
        /// the transition if needed and then requests the context menu.
        /// </summary>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);

            if (!mTransitonControl.Selected)
            {
                mTransitonControl.Select();
            }

            ShowContextMenu();
        }
        #endregion Control

        /// <summary>
        /// Current acceleration kind; it is set through the property so that the sprite stays in
        /// step.
        /// </summary>
        private TransitionAcceleration mAcceleration;
        /// <summary>
        /// Icon for mAcceleration. ResetAcceleration replaces it and PerformLayout positions it.
        /// </summary>
        private ImageSprite mAccelerationSprite;

        private TransitionControl mTransitonControl;

        /// <summary>
        /// Offsets of the icon from the control's top-left corner; only Left and Top are read here.
        /// Because the field is static, it is shared by every instance.
        /// </summary>
        public static readonly Margins PADDING = new Margins(4, 2, 3, 2);

        /// <summary>
        /// Creates a fresh sprite for the current acceleration from the global storage provider;
        /// each call replaces the previous sprite object.
        /// </summary>
        private void ResetAcceleration()
        {
            switch (Acceleration)
            {
                case TransitionAcceleration.Linear:
                    mAccelerationSprite = new ImageSprite(
                        GlobalStorageProvider.Instance,
                        Statics.AccelerationLinear);
                    break;

                case TransitionAcceleration.Accelerating:
                    mAccelerationSprite = new ImageSprite(
                        GlobalStorageProvider.Instance,
                        Statics.AccelerationAccelerating);
                    break;

                case TransitionAcceleration.Decelerating:
                    mAccelerationSprite = new ImageSprite(
                        GlobalStorageProvider.Instance,
                        Statics.AccelerationDecelerating);
                    break;

                case TransitionAcceleration.Smooth:
                    mAccelerationSprite = new ImageSprite(
                        GlobalStorageProvider.Instance,
                        Statics.AccelerationSmooth);
                    break;

                // Any value outside the four known kinds falls back to the linear icon, so a
                // sprite always exists.
                default:
                    mAccelerationSprite = new ImageSprite(
                        GlobalStorageProvider.Instance,
                        Statics.AccelerationLinear);
                    break;
            }
        }

        /// <summary>
        /// Chooses the selected or normal background pair from the transition's current selection,
        /// then places the icon at its own width and height. For example, with Extents at (100, 50)
        /// the icon lands at (100 + PADDING.Left, 50 + PADDING.Top).
        /// </summary>
        private void PerformLayout()
        {
            // +Enhancement 21,668
            if (mTransitonControl.Selected)
            {
                SetImages(Statics.TransitionLeftSelectedHighlighted,
                    Statics.TransitionLeftSelected);
            }
            else
            {
                SetImages(Statics.TransitionLeftNormalHighlighted,
                    Statics.TransitionLeftNormal);
            }
            // -Enhancement 21,668

            // Position the acceleration type icon inside the padding
            mAccelerationSprite.Extents =
                new Rectangle(Extents.X + PADDING.Left,
                    Extents.Y + PADDING.Top,
                    mAccelerationSprite.Extents.Width,
                    mAccelerationSprite.Extents.Height);
        }

        /// <summary>
        /// Raises a context-menu show request for this control. The source wraps this control, the
        /// trigger ties it to this heads-up display, and the control's extents and the display's
        /// window are passed for placement.
        /// </summary>
        private void ShowContextMenu()
        {
            ContextMenuEvents contextMenuEvents = HeadsUpDisplay.Application.EventManager.ContextMenuEvents;

            ContextMenuSource contextMenuSource = new ContextMenuAccelerationControlSource(this);

            ContextMenuTrigger contextMenuTrigger =
                new ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay, this);

            Point thisControlLocation = Extents.Location;

            System.Windows.Forms.MouseEventArgs mouseEventArgs = new System.Windows.Forms.MouseEventArgs(
                                                            System.Windows.Forms.MouseButtons.None,
                                                            0,
                                                            thisControlLocation.X,
                                                            thisControlLocation.Y,
                                                            0);

            MouseEventContext mouseEventContext = new MouseEventContext(HeadsUpDisplay.Application, this, mouseEventArgs);

            ContextMenuEventShowContext contextMenuEventShowContext =
                new ContextMenuEventShowContext(Extents, contextMenuSource, contextMenuTrigger, HeadsUpDisplay.Window);

            // Hands the request to the handlers registered with the event manager; nothing here
            // waits for or reads a result.
            contextMenuEvents.FireShow(contextMenuEventShowContext);
        }
    }
}
