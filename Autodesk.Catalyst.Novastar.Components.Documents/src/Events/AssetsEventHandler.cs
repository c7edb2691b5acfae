namespace Autodesk.Catalyst.Novastar.Components.Documents.Events
{
    /// <summary>
    /// Called by a document when assets are added, removed or modified 
    /// Assets being modified may not exist within the document
    /// </summary>
    /// <param name="context">The state of asset information for each asset</param>
    public delegate void AssetsEventHandler(AssetsEventContext context);
}
