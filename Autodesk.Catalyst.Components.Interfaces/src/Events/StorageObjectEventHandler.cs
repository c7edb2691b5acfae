using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Events
{
    /// <summary>
    /// The interface to indicate a callback from an Events class
    /// </summary>
    /// <param name="context">The context with the information about the event.</param>
    public delegate void StorageObjectEventHandler(StorageObjectEventContext context);
}
