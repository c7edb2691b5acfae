using System;

namespace Autodesk.Catalyst.Components.Core.Win32
{
    // Define the callback function type
    public delegate int callback ( IntPtr wHwnd, int wmsg, int wParam, int lParam );
}
