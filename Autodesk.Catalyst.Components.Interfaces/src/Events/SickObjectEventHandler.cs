using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Events
{
    /// <summary>
    /// A delegate defining the method syntax for subscription to sick object events.
    /// </summary>
    /// <param name="context">The context with the information about the event.</param>
    public delegate void SickObjectEventHandler(SickObjectEventContext context);
}
