/*
 * Handles mouse presses and releases for a selection mode that adds drag support on top of its
 * sibling-filter base. On a left or right press, the first item of the active document's highlight
 * set is wrapped in a selection and offered to drag listeners. If they permit it, drag is enabled,
 * and a drag-enabled event can also be fired. On release, an active drag is ended through the
 * listeners, which can ask for the highlight and selection sets to be cleared, and then drag is
 * disabled. The two handlers share state through SelectionEvents and the stored press position.
 */
namespace Autodesk.Catalyst.UI.Common.Selections
{
    using System.Collections.Generic;
    using System.Drawing;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Selections;

    /// <summary>
    /// Selection mode to mimic sub-object behavior in CADA
    /// </summary>
    public class ReorientTriadSelectionMode : SiblingFilterSelectionMode
    {
        #region Interface

        /// <summary>
        /// Constructor with initial filters only
        /// </summary>
        /// <param name="firstFilter">Filter for the first selection element (if any)</param>
        /// <param name="secondFilter">Filter for the second selection element</param>
        public ReorientTriadSelectionMode(FilterSelectionMode firstFilter, FilterSelectionMode secondFilter)
            : base(firstFilter, secondFilter)
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Mouse down - checking if selected and/or dragging
        /// </summary>
        /// <param name="eventContext">Mouse down context</param>
        protected override void OnMouseEventDown(MouseEventContext eventContext)
        {
            // if the drag events don't think that we we're dragging then we should
            // do a new highlightset if one exists
            if (SelectionEvents.IsDragActive)
            {
                // Returning here skips both storing the press position and the
                // DrawSuspend/DrawResume pair, so a press during an active drag changes nothing.
                return;
            }

            mMouseDownPosition = eventContext.MouseEventArgs.Location;

            // Drawing is suspended on this document and resumed at the end, so any redraws caused
            // by the drag events below happen once.
            Document document = Application.ActiveDocument;
            if (document != null)
            {
                document.DrawSuspend();
            }

            // Other buttons, such as the middle button, skip the drag query but still get the
            // suspend and resume.
            if (document != null &&
                ((eventContext.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left) ||
                 (eventContext.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)))
            {
                HighlightSet hiSet = document.HighlightSet;
                // With an empty highlight set nothing is offered, and only item 0 becomes the
                // dragged selection even when several items are highlighted.
                if (hiSet.Count > 0)
                {
                    DefaultSelectionContext sc = new DefaultSelectionContext();
                    Selection selection = new Selection(sc, hiSet[0]);
                    List<Selection> selections = new List<Selection>();
                    selections.Add(selection);

                    DragEventQueryContext dragQuery = new DragEventQueryContext(Application, eventContext.Sender, 
                        selection, selections, eventContext);
                    // Listeners decide through IsPermitted and DrageEnableEvent on this query
                    // object, which are read right after the call.
                    SelectionEvents.FireDragPermitted(dragQuery);

                    if (dragQuery.IsPermitted == true)
                    {
                        SelectionEvents.EnableDrag(selections);

                        if (dragQuery.DrageEnableEvent == true)
                        {
                            // The event args are rebuilt from the press's button, clicks, X and Y,
                            // with the wheel delta set to 0.
                            MouseEventContext dragEnableContext = new MouseEventContext(eventContext.Application,
                                eventContext.Sender,
                                new System.Windows.Forms.MouseEventArgs(eventContext.MouseEventArgs.Button,
                                eventContext.MouseEventArgs.Clicks,
                                eventContext.MouseEventArgs.X,
                                eventContext.MouseEventArgs.Y, 0));

                            // This reads ActiveSelection and DragTargets from SelectionEvents
                            // after EnableDrag, not the local selection list.
                            DragEventContext dragEnableQuery = new DragEventContext(Application, eventContext.Sender, 
                                SelectionEvents.ActiveSelection, SelectionEvents.DragTargets, dragEnableContext);
                            SelectionEvents.FireDragEnabled(dragEnableQuery);
                        }
                    }
                }
            }

            if (document != null)
            {
                document.DrawResume(true);
            }
        }

        /// <summary>
        /// Mouse up - checking for state changes
        /// </summary>
        /// <param name="eventContext">Mouse up context</param>
        protected override void OnMouseEventUp(MouseEventContext eventContext)
        {
            Document doc = Application.ActiveDocument;
            if (doc != null)
            {
                doc.DrawSuspend();
            }

            // Listeners see the drag end and can set ClearAfterDrag to empty both the highlight
            // and selection sets.
            if (SelectionEvents.IsDragActive == true)
            {
                DragEventEndContext dragEndyQuery = new DragEventEndContext(Application, eventContext.Sender,
                    SelectionEvents.ActiveSelection, SelectionEvents.DragTargets, eventContext);

                SelectionEvents.FireDragEnd(dragEndyQuery);

                if (dragEndyQuery.ClearAfterDrag)
                {
                    Application.ActiveDocument.HighlightSet.Clear();
                    Application.ActiveDocument.SelectionSet.Clear();
                }
            }

            // This is checked after FireDragEnd, so drag-disabled fires only if no drag is active
            // at this point.
            if (SelectionEvents.IsDragActive == false)
            {
                DragEventContext dragDisableQuery = new DragEventContext(Application, eventContext.Sender, 
                    SelectionEvents.ActiveSelection, SelectionEvents.DragTargets, null);
                SelectionEvents.FireDragDisabled(dragDisableQuery);
            }

            // Drag is disabled on every release, whether or not a drag was running.
            SelectionEvents.DisableDrag();

            if (doc != null)
            {
                doc.DrawResume(true);
            }

            // The stored press position is overwritten with (-1, -1) once the release has been
            // handled.
            this.mMouseDownPosition = new Point(-1, -1);
        }

        #endregion Internal Methods
    }
}
