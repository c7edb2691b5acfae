using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// Event handler delegate for ManipulatedDrag.
    /// <param name="context">The event context.</param>
    public delegate void ModifierEventDragContextHandler(ModifierEventDragContext context);

    /// Event handler delegate for QueryComponentForObject.
    /// <param name="context">The event context.</param>
    public delegate void ModifierEventQueryComponentForObjectHandler(ModifierEventQueryComponentForObjectContext context);
}
