/*
 * Managed signature for a native hook callback; handles, parameters and result are pointer-sized.
 */
namespace Autodesk.Catalyst.Components.Core.Win32
{
    public delegate nint OfnHookProc(nint hWnd, ushort msg, nint wParam, nint lParam);
}
