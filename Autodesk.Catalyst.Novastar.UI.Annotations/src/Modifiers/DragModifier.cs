/*
 * Tracks mouse drags of one given object and relays them as modifier drag events. Each handler
 * scans the drag's selections for that object and acts only on the first match. The begin handler
 * records the mouse position, and the move handler turns the current position into a delta from
 * it, which DragDelta exposes. The end handler fires its event before resetting the delta and
 * start position, so listeners can still read the final delta.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using System.Drawing;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

    public class DragModifier : Modifier
    {
        public DragModifier( ModelDocument document, object dragObj )
            : base(document)
        {
            mDragObj = dragObj;
        }

        public Vector2d DragDelta
        {
            get { return mDragDelta; }
        }

        public override void OnDragBegin( DragEventContext context )
        {
            // The object a selection's path ends at (a pick's path runs from the scene's nodes to
            // it) is compared to the dragged object, so another object being dragged never fires
            // these events.
            if ( null != context.Selections )
            {
                foreach ( Selection selection in context.Selections )
                {
                    if ( selection.PathedObject.Object == mDragObj )
                    {
                        mDragBeginPos = context.MouseEventContext.MouseEventArgs.Location;
                        ModifierEvents.FireDragBegin(new ModifierEventDragContext(Application, this, context, this));
                        break;
                    }
                }
            }
        }

        public override void OnDragMove( DragEventContext context )
        {
            if ( null != context.Selections )
            {
                foreach ( Selection selection in context.Selections )
                {
                    if ( selection.PathedObject.Object == mDragObj )
                    {
                        // The delta is in mouse coordinates relative to the begin position, so a
                        // drag started at (100, 50) and now at (130, 40) gives (30, -10). If no
                        // matching begin was seen, the start is Point.Empty and the delta equals
                        // the raw position.
                        mDragDelta = new Vector2d(
                            context.MouseEventContext.MouseEventArgs.X - mDragBeginPos.X,
                            context.MouseEventContext.MouseEventArgs.Y - mDragBeginPos.Y
                        );
                        ModifierEvents.FireDragMove(new ModifierEventDragContext(Application, this, context, this));
                        break;
                    }
                }
            }
        }

        public override void OnDragEnd( DragEventEndContext context )
        {
            if ( null != (context as DragEventContext).Selections )
            {
                foreach ( Selection selection in (context as DragEventContext).Selections )
                {
                    if ( selection.PathedObject.Object == mDragObj )
                    {
                        // Only a drag of the tracked object turns off ClearAfterDrag; other drags
                        // leave it unchanged.
                        context.ClearAfterDrag = false;
                        ModifierEvents.FireDragEnd(new ModifierEventDragContext(Application, this, context, this));
                        mDragDelta = Vector2d.kZeroVec;
                        mDragBeginPos = Point.Empty;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A new, empty component set is returned on each read.
        /// </summary>
        public override ModifierComponents ModifierComponents
        {
            get { return new ModifierComponents(); }
        }

        /// <summary>
        /// The dragged object is matched by reference against the object at the end of each
        /// selection's path.
        /// </summary>
        private object mDragObj;
        private Vector2d mDragDelta = Vector2d.kZeroVec;
        private Point mDragBeginPos = Point.Empty;
    }
}
