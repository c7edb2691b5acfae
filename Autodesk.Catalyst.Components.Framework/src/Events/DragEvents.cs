/*
 * Declares six void delegate types, each taking one context object: three for drag events
 * (general, end, query), two for drag-and-drop and its interactor, and one for the heads-up
 * display.
 */
namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void DragAndDropEventContextHandler(DragAndDropEventContext context);

    public delegate void DragAndDropInteractorEventContextHandler(DragAndDropInteractorEventContext context);

    public delegate void DragEventContextHandler(DragEventContext context);

    public delegate void DragEventEndContextHandler(DragEventEndContext context);

    public delegate void DragEventQueryContextHandler(DragEventQueryContext context);

    /// <summary>
    /// Sits with the drag delegates but takes a HeadsUpDisplayEventContext.
    /// </summary>
    public delegate void HeadsUpDisplayEventContextHandler(HeadsUpDisplayEventContext context);
}
