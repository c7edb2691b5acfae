using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The delegate type used with Win32 Window Events
    /// </summary>
    /// 
    /// <param name="ctx">The window event context.</param>
    public delegate void WindowEventContextHandler(WindowEventContext ctx);
}
