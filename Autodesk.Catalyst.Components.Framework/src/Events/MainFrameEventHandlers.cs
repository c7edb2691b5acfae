/*
 * Declares one void delegate whose only argument is a MainFrameEventContext.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void MainFrameEventContextHandler(MainFrameEventContext ctx);
}
