namespace Autodesk.Catalyst.Components.Interfaces.Style
{
    /// <summary>
    /// Where the lines of a text stand across its box.
    /// </summary>
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Where the text stands up and down its box.
    /// </summary>
    public enum VerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }
}
