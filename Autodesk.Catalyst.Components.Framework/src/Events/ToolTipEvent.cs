/*
 * Declares the void delegate that receives a ToolTipEventQueryContentsContext.
 */
namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void ToolTipEventsQueryContentsHandler(ToolTipEventQueryContentsContext context);
}
