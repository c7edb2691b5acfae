namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// On hover begin handler
    /// </summary>
    internal delegate void OnHoverBeginHandler();

    /// <summary>
    /// On hover end handler
    /// </summary>
    internal delegate void OnHoverEndHandler();
}
