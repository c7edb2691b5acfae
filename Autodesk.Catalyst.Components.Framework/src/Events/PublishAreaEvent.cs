/*
 * Declares the void delegate that receives a PublishAreaEventContext.
 */
namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void PublishAreaEventHandler(PublishAreaEventContext context);
}
