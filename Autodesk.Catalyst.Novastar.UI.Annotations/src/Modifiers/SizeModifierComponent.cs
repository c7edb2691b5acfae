/*
 * One resize handle of a SizeModifier, whose Identify value fixes where it sits, which cursor it
 * shows and which axes a drag changes. Events reach it through the owning modifier rather than
 * directly. OnDragBegin records the mouse position, the modifier's size and its centre in window
 * coordinates, then marks itself active. OnDragMove computes the total offset from that start,
 * resizes and recentres the modifier, fires the modifier's event, refreshes graphics and redraws.
 * OnDragEnd clears the records and the active mark. Every move works from the recorded start
 * rather than the previous move, so OnDragBegin must run before OnDragMove.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Graphics;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    // ===============================================================================
    /// <summary>
    /// Represents a Size Modifier component.
    /// </summary>
    public class SizeModifierComponent : ModelModifierComponent
    {
        // ===============================================================================
        /// <summary>
        /// Enumerates the SizeModifier component identifiers.
        /// </summary>
        public enum Identify
        {
            /// <summary>
            /// Order runs clockwise from the top-left corner; the code here uses the values only in
            /// switches, never their numbers.
            /// </summary>
            TopLeft,
            Top,
            TopRight,
            Right,
            BottomRigth,
            Bottom,
            BottomLeft,
            Left
        }

        // ---------------------------------------------------------------------------  
        private Identify mId = Identify.Top;

        /// <summary>
        /// Mouse location when the drag began, in window pixels; each move is measured against it.
        /// </summary>
        private Point mDragBeginPos = Point.Empty;
        /// <summary>
        /// Modifier size at drag start; OnUpdate adds the masked offset to this, not to the current
        /// size.
        /// </summary>
        private Size mDragBeginSize = Size.Empty;
        /// <summary>
        /// Modifier centre converted to window coordinates at drag start, the base for recentring
        /// on each move.
        /// </summary>
        private Point2d mDragBeginModifierPos = Point2d.kOrigin;

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="modifier">SizeModifier.</param>
        /// <param name="id">Id.</param>
        public SizeModifierComponent(SizeModifier modifier, Identify id)
            : base(modifier)
        {
            // make sure events are not handled directly by this modifier component every
            // time an event is fired in the document.  Instead, events are fired by the modifier
            // itself.
            EventsHandledDirectly = false;
            // Fixed for the life of the handle; no setter exists.
            mId = id;
        }
        
        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// SizeModifier.
        /// </summary>
        public SizeModifier SizeModifier
        {
            get
            {
                // Null if the base Modifier is not a SizeModifier; every other member here
                // dereferences it.
                return Modifier as SizeModifier;
            }
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// LocalPosition.
        /// </summary>
        public Point2d LocalPosition
        {
            get
            {
                // Screen-space results are absolute points around Position2d with y growing
                // downward. Local results are offsets from the origin with y growing upward, so
                // Bottom is +h/2 in one and -h/2 in the other. Halves use integer division, so a
                // 41x21 size gives offsets of 20 and 10.
                Point2d localPosition = new Point2d();
                Point2d position = SizeModifier.Position2d;

                // Example, ScreenSpace with Position2d (100,50) and size 40x20: TopLeft is at
                // (80,40), BottomRigth at (120,60) and Right at (120,50); in local space TopLeft
                // is (-20,10).
                switch (mId)
                {
                    case Identify.Bottom:
                        if (SizeModifier.ScreenSpace)
                        {
                            localPosition.x = position.x;
                            localPosition.y = position.y + SizeModifier.Size.Height / 2;
                        }
                        else
                        {
                            localPosition.x = 0.0;
                            // The minus applies before the division and C# integer division
                            // truncates toward zero, so a height of 21 gives -10.
                            localPosition.y = -SizeModifier.Size.Height / 2;
                        }

                        break;
                    case Identify.BottomLeft:
                        if (SizeModifier.ScreenSpace)
                        {
                            localPosition.x = position.x - SizeModifier.Size.Width / 2;
                            localPosition.y = position.y + SizeModifier.Size.Height / 2;
                        }
                        else
                        {
                            localPosition.x = -SizeModifier.Size.Width / 2;
                            localPosition.y = -SizeModifier.Size.Height / 2;
                        }

                        break;
                    case Identify.BottomRigth:
                        if (SizeModifier.ScreenSpace)
                        {
                            localPosition.x = position.x + SizeModifier.Size.Width / 2;
                            localPosition.y = position.y + SizeModifier.Size.Height / 2;
                        }
                        else
                        {
                            localPosition.x = SizeModifier.Size.Width / 2;
                            localPosition.y = -SizeModifier.Size.Height / 2;
                        }

                        break;
                    case Identify.Left:
                        if (SizeModifier.ScreenSpace)
                        {
                            localPosition.x = position.x - SizeModifier.Size.Width / 2;
                            localPosition.y = position.y;
                        }
                        else
                        {
                            localPosition.x = -SizeModifier.Size.Width / 2;
                            localPosition.y = 0.0;
                        }

                        break;
                    case Identify.Right:
                        if (SizeModifier.ScreenSpace)
                        {
                            localPosition.x = position.x + SizeModifier.Size.Width / 2;
                            localPosition.y = position.y;
                        }
                        else
                        {
                            localPosition.x = SizeModifier.Size.Width / 2;
                            localPosition.y = 0.0;
                        }
                        
                        break;
                    case Identify.Top:
                        if (SizeModifier.ScreenSpace)
                        {
                            localPosition.x = position.x;
                            localPosition.y = position.y - SizeModifier.Size.Height / 2;
                        }
                        else
                        {
                            localPosition.x = 0.0;
                            localPosition.y = SizeModifier.Size.Height / 2;
                        }
                        
                        break;
                    case Identify.TopLeft:
                        if (SizeModifier.ScreenSpace)
                        {
                            localPosition.x = position.x - SizeModifier.Size.Width / 2;
                            localPosition.y = position.y - SizeModifier.Size.Height / 2;
                        }
                        else
                        {
                            localPosition.x = -SizeModifier.Size.Width / 2;
                            localPosition.y = SizeModifier.Size.Height / 2;
                        }

                        break;
                    case Identify.TopRight:
                        if (SizeModifier.ScreenSpace)
                        {
                            localPosition.x = position.x + SizeModifier.Size.Width / 2;
                            localPosition.y = position.y - SizeModifier.Size.Height / 2;
                        }
                        else
                        {
                            localPosition.x = SizeModifier.Size.Width / 2;
                            localPosition.y = SizeModifier.Size.Height / 2;
                        }
                        
                        break;
                    // All eight named values are handled above; any other value returns the
                    // freshly constructed point.
                    default:
                        break;
                }

                return localPosition;
            }
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Id.
        /// </summary>
        public Identify Id
        {
            get
            {
                return mId;
            }
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Cursor.
        /// </summary>
        public override System.Windows.Forms.Cursor Cursor
        {
            get
            {
                // A disabled modifier shows whatever cursor the base class provides.
                if (!SizeModifier.Enabled)
                {
                    return base.Cursor;
                }

                // Each edge shares a two-way arrow with its opposite edge, and each corner uses
                // the diagonal arrow that runs through it.
                Cursor cursor = Cursors.Default;

                switch (mId)
                {
                    case Identify.Top:
                    case Identify.Bottom:
                        cursor = Cursors.SizeNS;
                        break;

                    case Identify.TopRight:
                    case Identify.BottomLeft:
                        cursor = Cursors.SizeNESW;
                        break;

                    case Identify.TopLeft:
                    case Identify.BottomRigth:
                        cursor = Cursors.SizeNWSE;
                        break;

                    case Identify.Right:
                    case Identify.Left:
                        cursor = Cursors.SizeWE;
                        break;
                }

                return cursor;                
            }
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Handles drag begin events.
        /// </summary>
        /// <param name="context">A DragEventContext.</param>
        public override void OnDragBegin(DragEventContext context)
        {
            // The base handler runs first; the three values recorded next are the baselines that
            // every later move is computed from.
            base.OnDragBegin(context);

            // start recording the mouse location
            mDragBeginPos = context.MouseEventContext.MouseEventArgs.Location;

            // record the SizeModifier's Size
            mDragBeginSize = SizeModifier.Size; 
            
            // record the SizeModifier's position in window space
            mDragBeginModifierPos =
                ModelModifier.ModelDocument.ActiveModelSheet.Scene.View.WorldToWindow(
                    SizeModifier.Position);

            // Set before the event fires so listeners, and SizeModifier.OperatingIdentify, can see
            // which handle is being dragged.
            SizeModifier.ActiveComponent = this;
            SizeModifier.ModifierEvents.FireDragBegin(
                new ModifierEventDragContext(
                    context.Application,
                    this,
                    context,
                    SizeModifier));
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Handles drag move events.
        /// </summary>
        /// <param name="context">A DragEventContext.</param>
        public override void OnDragMove(DragEventContext context)
        {
            base.OnDragMove(context);
            
            // calculate the distance the mouse has been dragged
            Vector2d dragVector =
                new Vector2d(
                    context.MouseEventContext.MouseEventArgs.X - mDragBeginPos.X,
                    context.MouseEventContext.MouseEventArgs.Y - mDragBeginPos.Y);

            // Runs before the event so listeners already see the new Size, Position and deltas.
            OnUpdate(dragVector);
            
            SizeModifier.ModifierEvents.FireDragMove(
                new ModifierEventDragContext(
                    context.Application,
                    this,
                    context,
                    SizeModifier));

            // Refreshes visual properties through the graphics factory of a pathed object rooted
            // at the modifier, then redraws the document so the handles follow the new size.
            TypedPathedObject<IDisplayNode, IDisplayNode> root = new TypedPathedObject<IDisplayNode, IDisplayNode>(SizeModifier);
            root.Object.GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(root, UpdateFlags.VisualProperties));
  
            SizeModifier.Document.Draw();
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Handles drag end events.
        /// </summary>
        /// <param name="context">A DragEventEndContext.</param>
        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);

            // don't reset drag begin size in OnDragEnd
            context.ClearAfterDrag = false;

            // clear the drag begin members
            mDragBeginPos = Point.Empty;
            mDragBeginSize = Size.Empty;
            mDragBeginModifierPos = Point2d.kOrigin;

            // Cleared before DragEnd fires, so listeners of that event see no active handle, and
            // OperatingIdentify would throw if read there.
            SizeModifier.ActiveComponent = null;
            SizeModifier.ModifierEvents.FireDragEnd(
                new ModifierEventDragContext(
                    context.Application,
                    this,
                    context,
                    SizeModifier));
        }

        /// ---------------------------------------------------------------------------  
        private void OnUpdate(Vector2d dragVector)
        {
            // delta becomes the size change and dragVector the centre shift. Each case zeroes, in
            // both, the axis the handle does not control. It also negates delta on axes where
            // moving toward smaller window coordinates (left or up) enlarges the box.
            Vector2d delta = dragVector;

            // Example, Left handle with start size 100x50 and mouse offset (-10, 7): delta becomes
            // (10, 0) and dragVector (-10, 0). The width grows to 110 and the centre moves 5 left,
            // so the right edge stays where it was.
            switch (mId)
            {
                case Identify.Bottom:
                    delta.x = 0.0;
                    dragVector.x = 0.0;
                    break;
                case Identify.BottomLeft:
                    delta.x *= -1.0;
                    break;
                case Identify.Left:
                    delta.x *= -1.0;
                    delta.y = 0.0;
                    dragVector.y = 0.0;
                    break;
                case Identify.Right:
                    delta.y = 0.0;
                    dragVector.y = 0.0;
                    break;
                case Identify.Top:
                    delta.x = 0.0;
                    delta.y *= -1.0;
                    dragVector.x = 0.0;
                    break;
                case Identify.TopLeft:
                    delta.x *= -1.0;
                    delta.y *= -1.0;
                    break;
                case Identify.TopRight:
                    delta.y *= -1.0;
                    break;
                // BottomRigth lands here, because dragging right and down already grows both
                // sides.
                default:
                    break;
            }

            SizeModifier.SizeDelta = delta;
            // Abs keeps the size non-negative when a handle is dragged past the opposite edge: a
            // start width of 100 with a Right drag of -130 gives 30.
            SizeModifier.Size =
                new Size(
                    System.Math.Abs(mDragBeginSize.Width + (int)delta.x),
                    System.Math.Abs(mDragBeginSize.Height + (int)delta.y));

            // calculate the new position in window space of the SizeModifier,
            // moved by half of the dragged distance
            Point2d newPosition = mDragBeginModifierPos + 0.5 * dragVector; 
            
            // Stored in window units; it is the same half step that was added to the start centre
            // above.
            SizeModifier.PositionDelta = 0.5 * dragVector; 

            // Only the world Position is updated; Position2d, which screen-space LocalPosition
            // uses, is not changed here.
            SizeModifier.Position =
                ModelModifier.ModelDocument.ActiveModelSheet.Scene.View.WindowToWorld(newPosition);
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// GraphicsFactory.
        /// </summary>
        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // Handles draw through their own shared singleton factory, separate from the one
                // the modifier uses.
                return SizeModifierComponentGraphicsFactory.Instance;
            }
        }
    }
}
