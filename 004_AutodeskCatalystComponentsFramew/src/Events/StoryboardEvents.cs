using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Controls;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Handler for storyboard events, taking a StoryboardEventContext.
    /// </summary>
    public delegate void StoryboardEventHandler(StoryboardEventContext context);
}
