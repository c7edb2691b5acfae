namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Handler that gets the context of a detail view mask event.
    /// </summary>
    public delegate void DetailViewMaskEventContextHandler(
        DetailViewMaskEventContext context);
}
