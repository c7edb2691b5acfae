/*
 * Declares three void delegate types, each taking a single context object: an automation-browser
 * context, a document context, or the plain EventContext.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Controls;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void AutomationBrowserEventHandler(AutomationBrowserEventContext context);

    public delegate void DocumentEventContextHandler(DocumentEventContext context);

    /// <summary>
    /// Takes the plain EventContext rather than one of the more specific context types.
    /// </summary>
    public delegate void EventContextHandler(EventContext context);

}
