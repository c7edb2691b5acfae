/*
 * Declares the delegate type for handlers taking one leader event context.
 */
namespace Autodesk.Catalyst.Components.Annotations.Events
{
    public delegate void LeaderEventContextHandler(LeaderEventContext context);
}
