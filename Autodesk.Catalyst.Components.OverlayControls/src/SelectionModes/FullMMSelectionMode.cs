using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Menus;

namespace Autodesk.Catalyst.Components.OverlayControls.SelectionModes
{
    /// <summary>
    /// A selection mode for determining current and preselected context menu items.
    /// </summary>
    public class FullMMSelectionMode : FilterSelectionMode
    {
        /// <summary>
        /// Create the FullMMSelectionMode singleton.
        /// </summary>
        public static FullMMSelectionMode Instance = new FullMMSelectionMode();

        /// <summary>
        /// Initalizes a new instance of the FullMMSelectionMode class.
        /// </summary>
        public FullMMSelectionMode()
        {
        }

        /// <summary>
        /// Returns true if the supplied path entry is allowed to be selected or preselected.
        /// </summary>
        /// <param name="pathEntry">The path entry to check.</param>
        /// <returns>True if the path is allowed to be selected.</returns>
        public override Boolean IsAllowed(object pathEntry)
        {
            Boolean isAllowed = false;

            // The "is" check also admits subclasses of these two types. Every other pick target is
            // rejected.
            if (pathEntry is MarkingMenuItem ||
                pathEntry is ContextMenuItem)
            {
                isAllowed = true;
            }

            return isAllowed;
        }

        /// <summary>
        /// Returns the types that this selection mode supports.
        /// </summary>
        /// <param name="contextSelFilter">The selection filter in use.</param>
        /// <returns>The list of supported types.</returns>
        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            List<Type> supportedTypes = new List<Type>();
            // Keep this list in step with IsAllowed. Both name exactly the same two types.
            supportedTypes.Add(typeof(MarkingMenuItem));
            supportedTypes.Add(typeof(ContextMenuItem));
            return supportedTypes;
        }

        /// <summary>
        /// Call back during selection process for mode to filter the selection.
        /// </summary>
        /// <param name="window"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        protected override Selection OnSelect(Window window, MouseEventContext context)
        {
            // Base filtering runs first. An empty result is returned as is, and no pre-select
            // event is fired for it.
            Selection selection = base.OnSelect(window, context);
            if (selection.Empty)
            {
                return selection;
            }

            // Only HUD selections go through IsAllowed and the event. Other non-empty selections
            // pass through unchanged.
            HeadsUpDisplaySelection selectionInHud = selection as HeadsUpDisplaySelection;
            if (selectionInHud != null)
            {
                // Verify that this selection is allowed by this selection mode.
                Boolean isAllowed = false;

                // Get the last TypedPathedObject, i.e. the HUD item for sure.
                PathedObject obj = new PathedObject(selection.PathedObject);

                // Check to see if this path is allowed by this selection mode.
                isAllowed = IsAllowed(obj.Object);

                // The event fires even when isAllowed is false, so subscribers are told about
                // every HUD candidate.
                SelectionEventQueryContext eventContext
                    = new SelectionEventQueryContext(this.Application, window, selection);

                // Notify applications of this event.
                SelectionEvents.FirePreSelectPermitted(eventContext);

                // If event subscriber blocks the selection or pathed object is not valid for
                // current selection mode, return an empty path.
                if (!eventContext.IsPermitted || !isAllowed)
                {
                    // A rejection keeps the selection context but drops the path. The caller gets
                    // an empty selection, never null.
                    selection = new Selection(selection.SelectionContext, null);
                }

                return selection;
            }
            return selection;
        }

        /// <summary>
        /// Disable drag events immediately to prevent unwanted drag events.
        /// </summary>
        /// <param name="eventContext"></param>
        protected override void OnMouseEventMove(MouseEventContext eventContext)
        {
            // It is very important to abandon the drag mode as early as possible because
            // it is possible that the mouse move event will be bundled with the
            // mouse down event when the mouse is still being dragged slightly.
            // This could be caused due to a jittery mouse or a user who does not
            // get out of the mouse down + move sequense soon enough when
            // clicking/not trying to drag
            if (this.SelectionEvents.IsDragEnabled)
            {
                this.SelectionEvents.DisableDrag();
            }
            // The base handler runs after drag has been turned off, so it processes this move with
            // drag disabled.
            base.OnMouseEventMove(eventContext);
        }

        /// <summary>
        /// The body is empty, so this mode skips the base leave handling completely.
        /// </summary>
        protected override void OnMouseEventLeave(EventContext eventContext)
        {
            // Do nothing here.
        }
    }
}
