namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Handler that gets the context of a label event.
    /// </summary>
    public delegate void LabelEventContextHandler(LabelEventContext context);
}
