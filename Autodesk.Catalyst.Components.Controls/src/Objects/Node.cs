namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// A node of a tree of folders and items, as a browsing control hands it on (the current
    /// folder, the items dragged).
    /// </summary>
    public class Node
    {
    }
}
