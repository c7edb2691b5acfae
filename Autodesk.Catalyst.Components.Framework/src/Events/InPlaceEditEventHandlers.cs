/*
 * Declares nine void delegate types for in-place editing. Each receives one context object for a
 * stage such as opening, showing, hiding or closing, a text or style change, or a size change.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void InPlaceEditChangeStyleHandler(InPlaceEditChangeStyleEventContext context);

    /// <summary>
    /// Its context type is spelled InplaceEditChangeTextEventContext, with a lowercase p, unlike
    /// the other context types here.
    /// </summary>
    public delegate void InPlaceEditChangeTextHandler(InplaceEditChangeTextEventContext context);

    public delegate void InPlaceEditClosedEventContextsHandler(InPlaceEditClosedEventContext context);

    /// <summary>
    /// Takes InPlaceEditEventContexts, a type name with a plural ending, as its single context.
    /// </summary>
    public delegate void InPlaceEditEventContextsHandler(InPlaceEditEventContexts context);

    public delegate void InPlaceEditHideEventContextsHandler(InPlaceEditHideEventContext context);

    public delegate void InPlaceEditOpenedEventContextsHandler(InPlaceEditOpenedEventContext context);

    public delegate void InPlaceEditShowEventContextsHandler(InPlaceEditShowEventContext context);

    public delegate void InPlaceEditSizeChangedHandler(InPlaceEditSizeChangedEventContext context);

    public delegate void InPlaceEditTextChangedHandler(InPlaceEditTextChangedEventContext context);
}
