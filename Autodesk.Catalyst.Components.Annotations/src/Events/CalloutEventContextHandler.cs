/*
 * Declares the delegate type for handlers taking one callout event context.
 */
namespace Autodesk.Catalyst.Components.Annotations.Events
{
    public delegate void CalloutEventContextHandler(CalloutEventContext context);
}
