using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Events
{
    /// <summary>
    /// General delegate for most events including events not directly involving a trait, like vert list and render traits.
    /// This defines the method definition which can be registered with a trait system concerning itself
    /// with the network.
    /// </summary>
    /// <param name="context">The context with the information about the event.</param>
    public delegate void TraitSystemEventHandler(TraitSystemEventContext context);

}
