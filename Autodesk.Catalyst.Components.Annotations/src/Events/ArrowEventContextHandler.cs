/*
 * Declares the delegate type for handlers taking one arrow event context.
 */
namespace Autodesk.Catalyst.Components.Annotations.Events
{
    public delegate void ArrowEventContextHandler(ArrowEventContext context);
}
