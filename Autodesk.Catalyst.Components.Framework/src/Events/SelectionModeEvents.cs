/*
 * Declares one void delegate type that takes a SelectionModeEventContext; selection-mode handlers
 * must match it.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void SelectionModeEventContextHandler(SelectionModeEventContext context);
}
