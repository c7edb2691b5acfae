using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Events
{
    /// <summary>
    /// General delegate for interpolated events. This means the object has been accessed in a position that is incosistent and so must be
    /// interpolated. This define the method definition wich can be registered with a trait or trait system concerning itself
    /// with the netowrk.
    /// </summary>
    /// <param name="context">The context with the information about the event.</param>
    public delegate void TraitSystemInterpolatedEventHandler(TraitSystemInterpolatedEventContext context);
}
