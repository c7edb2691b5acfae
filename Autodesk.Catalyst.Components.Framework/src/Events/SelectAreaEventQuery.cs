/*
 * Declares the void delegate that receives a SelectAreaEventQueryContext.
 */
namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void SelectAreaEventQueryContextHandler(SelectAreaEventQueryContext context);
}
