namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    using Autodesk.Catalyst.Components.Core.Utility;

    /// <summary>
    /// Delegate for Handling Button Click
    /// </summary>
    /// <param name="sender">Sending Button</param>
    /// <param name="target">Target object</param>
    public delegate void TreeNodeButtonClick(TreeNodeButton sender, PathedObject target);
}
