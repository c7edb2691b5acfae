using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Contexts
{
    /// <summary>
    /// The context menu of the publish area.
    /// </summary>
    public class ContextMenuPublishAreaSource : ContextMenuSource
    {
    }
}
