namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Selection handlers below each take their own context type.
    /// </summary>
    public delegate void SavedSelectionSetEventHandler(SavedSelectionSetEventContext context);

    public delegate void SelectionChangedEventQueryContextHandler(SelectionChangedEventQueryContext context);

    /// <summary>
    /// General selection handler, taking a SelectionEventContext.
    /// </summary>
    public delegate void SelectionEventContextHandler(SelectionEventContext context);

    public delegate void SelectionEventQueryAdornerHandler(SelectionEventQueryAdornerContext context);

    public delegate void SelectionEventQueryContextHandler(SelectionEventQueryContext context);

    public delegate void SelectionEventQueryMultiselectContextHandler(SelectionEventQueryMultiselectContext context);

    public delegate void SelectionEventQueryRibbonCategoriesHandler(SelectionEventQueryRibbonCategoriesContext context);

    public delegate void UnSelectEventQueryContextHandler(UnSelectEventQueryContext context);
}
