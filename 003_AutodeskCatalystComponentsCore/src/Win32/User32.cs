using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Core.Win32
{
	/// <summary>
	/// Entry points of user32.dll.
	/// </summary>
	public static class User32
	{
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SendMessage(nint hWnd, int msg, int wParam, int lParam);
	}
}
