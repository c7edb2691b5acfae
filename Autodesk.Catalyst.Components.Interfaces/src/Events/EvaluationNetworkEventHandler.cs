namespace Autodesk.Catalyst.Components.Interfaces.Events
{
    /// <summary>
    /// General delegate for most events including events not directly involing a trait, like vert list and render traits.
    /// This defines the method definition which can be registered with a trait or trait system concerning itself
    /// with the network. This means VertList, Render, Bounds, Position and any other trait NOT dependant upon a geometry trait.
    /// </summary>
    /// <param name="context">The context with the information about the event.</param>
    public delegate void EvaluationNetworkEventHandler(EvaluationNetworkEventContext context);

}
