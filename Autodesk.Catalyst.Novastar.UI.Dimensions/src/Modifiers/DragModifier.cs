using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers
{
    /// <summary>
    /// Drag Modifier.
    /// </summary>
    internal class DragModifier : Modifier
    {
        #region Variables/Fields

        private object mDragObj;
        /// <summary>
        /// Screen-pixel offset from the drag start. It is zero outside a drag of mDragObj.
        /// </summary>
        private Vector2d mDragDelta = Vector2d.kZeroVec;
        /// <summary>
        /// Mouse location where a drag of mDragObj began. Point.Empty means no such drag is active.
        /// </summary>
        private Point mDragBeginPos = Point.Empty;

        #endregion

        #region Constructors/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DragModifier" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="dragObj">The drag obj.</param>
        public DragModifier(ModelDocument document, object dragObj) : base(document)
        {
            this.mDragObj = dragObj;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the drag delta.
        /// </summary>
        public Vector2d DragDelta
        {
            get { return this.mDragDelta; }
        }

        /// <summary>
        /// Gets the modifier components.
        /// </summary>
        public override ModifierComponents ModifierComponents
        {
            get { return new ModifierComponents(); }
        }

        #endregion
        #region Public members

        /// <summary>
        /// A press on this modifier's object, as a pick's path ends at it, may drag it.
        /// </summary>
        /// <param name="context">The context.</param>
        protected override void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            base.selectionEvents_OnSelectionEventDragPermitted(context);
            if (context.Selection != null && !context.Selection.Empty && context.Selection.PathedObject.Object == this.mDragObj)
                context.IsPermitted = true;
        }

        /// <summary>
        /// Called when [drag begin].
        /// </summary>
        /// <param name="context">The context.</param>
        public override void OnDragBegin(DragEventContext context)
        {
            // The object a selection's path ends at (a pick's path runs from the scene's nodes to
            // it) is compared with the dragged object.
            if (context.Selections != null)
            {
                foreach (Selection selection in context.Selections)
                {
                    if (selection.PathedObject.Object == this.mDragObj)
                    {
                        // Recorded only when the dragged selection is this modifier's object;
                        // other drags leave the origin untouched.
                        this.mDragBeginPos = context.MouseEventContext.MouseEventArgs.Location;
                        this.ModifierEvents.FireDragBegin(new ModifierEventDragContext(this.Application, this, context, this));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Called when [drag move].
        /// </summary>
        /// <param name="context">The context.</param>
        public override void OnDragMove(DragEventContext context)
        {
            if (context.Selections != null)
            {
                foreach (Selection selection in context.Selections)
                {
                    if (selection.PathedObject.Object == this.mDragObj)
                    {
                        // Measured from the drag start, not from the previous move. For example, a
                        // start at (100, 50) and the mouse at (130, 40) give (30, -10).
                        this.mDragDelta = new Vector2d(context.MouseEventContext.MouseEventArgs.X - this.mDragBeginPos.X, context.MouseEventContext.MouseEventArgs.Y - this.mDragBeginPos.Y);
                        this.ModifierEvents.FireDragMove(new ModifierEventDragContext(this.Application, this, context, this));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Called when [drag end].
        /// </summary>
        /// <param name="context">The context.</param>
        public override void OnDragEnd(DragEventEndContext context)
        {
            if (context.Selections != null)
            {
                foreach (Selection selection in context.Selections)
                {
                    if (selection.PathedObject.Object == this.mDragObj)
                    {
                        // Keeps the selection after the drag ends instead of letting the drag
                        // clear it.
                        context.ClearAfterDrag = false;
                        this.ModifierEvents.FireDragEnd(new ModifierEventDragContext(this.Application, this, context, this));
                        // Reset after FireDragEnd so that listeners still read the final delta
                        // during the event.
                        this.mDragDelta = Vector2d.kZeroVec;
                        this.mDragBeginPos = Point.Empty;
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
