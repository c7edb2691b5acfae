using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Events
{
    /// <summary>
    /// Called by a document when an asset is added, removed or modified 
    /// It will not be called if the asset is already added Or
    /// if it is being removed and doesn't exist.
    /// </summary>
    /// <param name="context">States for each asset.</param>
    public delegate void AssetEventHandler(AssetEventContext context);
}
