namespace Autodesk.Catalyst.Components.Annotations.Events
{
    public delegate void NavigationChangedHandler(object sender, NavigationChangedEventsAgrs e);

    /// <summary>
    /// Kind of page move reported by a navigation change; SetValue marks a direct page choice.
    /// </summary>
    public enum NavigationChangedState
    {
        None,
        First,
        Last,
        Next,
        Previous,
        SetValue
    }
}
