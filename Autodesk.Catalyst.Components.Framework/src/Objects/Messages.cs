namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The window messages the application's main window takes.
    /// </summary>
    public enum Messages : uint
    {
        WM_CLOSE = 0x0010,
        WM_USER = 0x0400,
        /// <summary>
        /// Another start of the program handed a file over: lParam is the cookie of the launch
        /// information (Application.AddLaunchInfo).
        /// </summary>
        WM_LAUNCH = WM_USER + 1
    }
}
