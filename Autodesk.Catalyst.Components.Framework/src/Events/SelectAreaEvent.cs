/*
 * Declares the void delegate that receives a SelectAreaEventContext.
 */
namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void SelectAreaEventContextHandler(SelectAreaEventContext context);
}
