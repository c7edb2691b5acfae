namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Where a row sits in its menu, which picks the background it draws.
    /// </summary>
    public enum MenuItemLocation
    {
        Middle,
        Top,
        Bottom,
        Single,
        SeparatorWithoutTitle,
        SeparatorWithTitle,
        SeparatorWithTitleTop
    }
}
