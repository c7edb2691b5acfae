using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// The delegate type used with Win32 WM_WINDOWPOSCHANGING Events
    /// </summary>
    /// 
    /// <param name="ctx">The window event context.</param>
    public delegate void WindowPosEventContextHandler(WindowPosEventContext ctx);
}
