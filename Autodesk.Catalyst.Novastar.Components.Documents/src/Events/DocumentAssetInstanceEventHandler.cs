using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Events
{
    /// <summary>
    /// Every document asset instance event should have a handler to handle document asset instance events.
    /// </summary>
    /// <param name="context">The context passed in document asset instance event.</param>
    public delegate void DocumentAssetInstanceEventHandler(DocumentAssetInstanceEventContext context);
}
