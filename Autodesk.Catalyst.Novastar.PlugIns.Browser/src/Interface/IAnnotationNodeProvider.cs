namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Interface
{
    using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;

    /// <summary>
    /// Provider for annotation nodes
    /// </summary>
    public interface IAnnotationNodeProvider
    {
        /// <summary>
        /// Gets the model node.
        /// </summary>
        /// <param name="browser">The browser.</param>
        /// <param name="groupNode">The group node.</param>
        /// <returns>ModelNode.</returns>
        ModelNode GetModelNode(BrowserHUD browser, AnnotationGroupNode groupNode);

        /// <summary>
        /// Creates the parent node.
        /// </summary>
        /// <param name="browserHud">The browser HUD parent.</param>
        /// <returns>MockNode.</returns>
        MockNode CreateParentNode(BrowserHUD browserHud);
    }
}
