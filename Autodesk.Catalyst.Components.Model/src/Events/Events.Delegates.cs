namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// Handler for the events of this assembly that hand on one event context of a given type.
    /// </summary>
    public delegate void BaseEventContextHandler<EventContext>(EventContext context);

    /// <summary>
    /// Handler for table view events.
    /// </summary>
    public delegate void TableViewEventContextHandler(TableViewEventsContext context);

    /// <summary>
    /// Handler for table master events.
    /// </summary>
    public delegate void TableMasterEventContextHandler(TableMasterEventsContext context);

    /// <summary>
    /// Handler for camera events.
    /// </summary>
    public delegate void CameraEventContextHandler(CameraEventContext context);

    /// <summary>
    /// Handler for component instance events.
    /// </summary>
    public delegate void ComponentInstanceEventContextHandler(ComponentInstanceEventContext context);
    public delegate void PathedComponentInstanceEventContextHandler(PathedComponentInstanceEventContext context);

    /// <summary>
    /// Handler for model window events.
    /// </summary>
    public delegate void ModelWindowEventContextHandler(ModelWindowEventContext context);

    /// <summary>
    /// Handler for the requests to draw a model window into an image.
    /// </summary>
    public delegate void DrawImageEventContextHandler(DrawImageEventContext context);

    /// <summary>
    /// Handler for parts list events.
    /// </summary>
    public delegate void PartsListEventContextHandler(PartsListEventContext context);

    /// <summary>
    /// Handler for image events.
    /// </summary>
    public delegate void ImagesEventContextHandler(ImagesEventContext context);
}
