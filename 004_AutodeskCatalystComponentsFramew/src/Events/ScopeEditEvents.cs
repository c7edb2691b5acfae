using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Types;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Handler for scope edit events, taking a ScopeEditEventContext.
    /// </summary>
    public delegate void ScopeEditEventHandler(ScopeEditEventContext context);
}
