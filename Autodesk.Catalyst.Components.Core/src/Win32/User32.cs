using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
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

		public static bool PostMessage(nint hWnd, uint msg, int wParam, int lParam)
		{
			return PostMessage(hWnd, msg, (nint)wParam, (nint)lParam);
		}

		public static bool PostMessage(nint hWnd, uint msg, uint wParam, uint lParam)
		{
			return PostMessage(hWnd, msg, (nint)wParam, (nint)lParam);
		}

		/// <summary>
		/// Under Mono, whose user32 has no PostMessage, the message goes into the queue of Mono's
		/// Windows Forms (its internal XplatUI.PostMessage), which hands it to the window's WndProc.
		/// </summary>
		private static bool PostMessage(nint hWnd, uint msg, nint wParam, nint lParam)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return PostMessageNative(hWnd, msg, wParam, lParam);
			}
			Assembly forms = typeof(System.Windows.Forms.Form).Assembly;
			Type msgType = forms.GetType("System.Windows.Forms.Msg");
			MethodInfo post = forms.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
				null, new Type[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
			return (bool)post.Invoke(null, new object[] { (IntPtr)hWnd, Enum.ToObject(msgType, (int)msg), (IntPtr)wParam, (IntPtr)lParam });
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "PostMessage")]
		private static extern bool PostMessageNative(nint hWnd, uint msg, nint wParam, nint lParam);

		/// <summary>
		/// Under Mono, whose user32 has no PeekMessage, no message is reported waiting (Mono's Windows
		/// Forms keeps its queue to itself); callers polling for a key (e.g. Escape to abort a long
		/// task) then see none.
		/// </summary>
		public static bool PeekMessage(ref MSG msg, nint hWnd, uint filterMin, uint filterMax, uint removeMessage)
		{
			if (Type.GetType("Mono.Runtime") != null)
			{
				return false;
			}
			return PeekMessageNative(ref msg, hWnd, filterMin, filterMax, removeMessage);
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "PeekMessage")]
		private static extern bool PeekMessageNative(ref MSG msg, nint hWnd, uint filterMin, uint filterMax, uint removeMessage);

		/// <summary>
		/// Under Mono, whose user32 has no GetActiveWindow, the active form of Windows Forms (none: 0).
		/// </summary>
		public static nint GetActiveWindow()
		{
			if (Type.GetType("Mono.Runtime") != null)
			{
				System.Windows.Forms.Form active = System.Windows.Forms.Form.ActiveForm;
				return active != null ? (nint)active.Handle : 0;
			}
			return GetActiveWindowNative();
		}

		[DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
		private static extern nint GetActiveWindowNative();

		/// <summary>
		/// Under Mono, whose user32 has no SetForegroundWindow, activates the form of the handle.
		/// </summary>
		public static bool SetForegroundWindow(nint hWnd)
		{
			if (Type.GetType("Mono.Runtime") != null)
			{
				System.Windows.Forms.Form form = System.Windows.Forms.Control.FromHandle((IntPtr)hWnd) as System.Windows.Forms.Form;
				if (form == null)
					return false;
				form.Activate();
				return true;
			}
			return SetForegroundWindowNative(hWnd);
		}

		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		private static extern bool SetForegroundWindowNative(nint hWnd);

		/// <summary>
		/// Under Mono, whose user32 has no WindowFromPoint, the innermost visible, enabled control of
		/// Windows Forms at the screen point, in the last opened top-level form that holds it
		/// (dialogs and tool windows open over the main window); none: 0.
		/// </summary>
		public static nint WindowFromPoint(Point point)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return WindowFromPointNative(point);
			}
			System.Windows.Forms.FormCollection forms = System.Windows.Forms.Application.OpenForms;
			for (int i = forms.Count - 1; i >= 0; i--)
			{
				System.Windows.Forms.Control control = forms[i];
				if (!forms[i].TopLevel || !control.Visible || !control.Bounds.Contains(point))
					continue;
				for (System.Windows.Forms.Control child = control; child != null; child = control.GetChildAtPoint(control.PointToClient(point), System.Windows.Forms.GetChildAtPointSkip.Invisible | System.Windows.Forms.GetChildAtPointSkip.Disabled))
					control = child;
				return (nint)control.Handle;
			}
			return 0;
		}

		[DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
		private static extern nint WindowFromPointNative(Point point);

		/// <summary>
		/// Places and sizes a window (flags of SWProperty). Under Mono, whose user32 has no
		/// SetWindowPos, the window's control is placed and, with SWP_SHOWWINDOW, shown.
		/// </summary>
		public static bool SetWindowPos(nint hWnd, nint hWndInsertAfter, int x, int y, int cx, int cy, int flags)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return SetWindowPosNative(hWnd, hWndInsertAfter, x, y, cx, cy, (uint)flags);
			}
			System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle((IntPtr)hWnd);
			if (control == null)
			{
				return false;
			}
			control.SetBounds(x, y, cx, cy);
			if ((flags & SWProperty.SWP_SHOWWINDOW) != 0)
			{
				control.Visible = true;
			}
			return true;
		}

		[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
		private static extern bool SetWindowPosNative(nint hWnd, nint hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

		/// <summary>
		/// Under Mono, whose user32 has no GetParent, the parent control of the window's control
		/// (none: 0).
		/// </summary>
		public static nint GetParent(nint hWnd)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return GetParentNative(hWnd);
			}
			System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle((IntPtr)hWnd);
			return control != null && control.Parent != null ? (nint)control.Parent.Handle : 0;
		}

		[DllImport("user32.dll", EntryPoint = "GetParent")]
		private static extern nint GetParentNative(nint hWnd);

		/// <summary>
		/// Under Mono, whose user32 has no LoadCursorFromFile, no cursor is loaded from a file (0, as
		/// for a file the system cannot load): the callers load it their own way or go without.
		/// </summary>
		public static nint LoadCursorFromFile(string fileName)
		{
			if (Type.GetType("Mono.Runtime") != null)
			{
				return 0;
			}
			return LoadCursorFromFileNative(fileName);
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "LoadCursorFromFile")]
		private static extern nint LoadCursorFromFileNative(string fileName);

		private static readonly Dictionary<nint, Graphics> mWindowGraphics = new Dictionary<nint, Graphics>();

		/// <summary>
		/// Under Mono, whose user32 has no GetWindowDC, the device context of System.Drawing's
		/// graphics on the window (its client window, which Mono's Windows Forms draws a text box's
		/// border in and which covers the window's own X window), kept until ReleaseDC.
		/// </summary>
		public static nint GetWindowDC(nint hWnd)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return GetWindowDCNative(hWnd);
			}
			Graphics graphics = Graphics.FromHwnd((IntPtr)hWnd);
			nint hdc = graphics.GetHdc();
			mWindowGraphics[hdc] = graphics;
			return hdc;
		}

		[DllImport("user32.dll", EntryPoint = "GetWindowDC")]
		private static extern nint GetWindowDCNative(nint hWnd);

		/// <summary>
		/// Under Mono, ends the graphics that GetWindowDC made the device context of.
		/// </summary>
		public static int ReleaseDC(nint hWnd, nint hDC)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return ReleaseDCNative(hWnd, hDC);
			}
			Graphics graphics;
			if (!mWindowGraphics.TryGetValue(hDC, out graphics))
				return 0;
			mWindowGraphics.Remove(hDC);
			graphics.ReleaseHdc((IntPtr)hDC);
			graphics.Dispose();
			return 1;
		}

		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		private static extern int ReleaseDCNative(nint hWnd, nint hDC);

		/// <summary>
		/// Under Mono, whose user32 has no GetIconInfo, the icon's handle (a picture of Mono's
		/// System.Drawing) stands as its colour bitmap and as its mask.
		/// </summary>
		public static bool GetIconInfo(nint hIcon, ref IconInfo iconInfo)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return GetIconInfoNative(hIcon, ref iconInfo);
			}
			iconInfo.hbmColor = iconInfo.hbmMask = hIcon;
			return true;
		}

		[DllImport("user32.dll", EntryPoint = "GetIconInfo")]
		private static extern bool GetIconInfoNative(nint hIcon, ref IconInfo iconInfo);

		/// <summary>
		/// Under Mono, whose user32 has no CreateIconIndirect, an icon is its colour bitmap's handle
		/// and a cursor is made by Mono's Windows Forms (its internal XplatUI.DefineCursor) from the
		/// picture, with the hotspot given.
		/// </summary>
		public static nint CreateIconIndirect(ref IconInfo iconInfo)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return CreateIconIndirectNative(ref iconInfo);
			}
			if (iconInfo.fIcon)
			{
				return iconInfo.hbmColor;
			}
			Bitmap picture = Bitmap.FromHicon((IntPtr)iconInfo.hbmColor);
			MethodInfo define = typeof(System.Windows.Forms.Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("DefineCursor", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			return (IntPtr)define.Invoke(null, new object[] { picture, Bitmap.FromHicon((IntPtr)iconInfo.hbmMask), Color.White, Color.White, iconInfo.xHotspot, iconInfo.yHotspot });
		}

		[DllImport("user32.dll", EntryPoint = "CreateIconIndirect")]
		private static extern nint CreateIconIndirectNative(ref IconInfo iconInfo);
	}

	/// <summary>
	/// Entry points of gdi32.dll.
	/// </summary>
	public static class Gdi32
	{
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(nint hObject);
	}

	/// <summary>
	/// Entry points of kernel32.dll.
	/// </summary>
	public static class Kernel32
	{
		/// <summary>
		/// The memory status of the system and of the process's address space. Under Mono, whose
		/// kernel32 has none, it is read from /proc/meminfo (physical memory and swap) and the
		/// address space of a 64-bit process (128 TB, less what the process has mapped).
		/// </summary>
		public static bool GlobalMemoryStatusEx(MEMORYSTATUSEX buffer)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return GlobalMemoryStatusExNative(buffer);
			}
			ulong total = 0, available = 0, swapTotal = 0, swapFree = 0;
			try
			{
				foreach (string line in System.IO.File.ReadAllLines("/proc/meminfo"))
				{
					string[] parts = line.Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length < 2)
						continue;
					ulong kb;
					if (!ulong.TryParse(parts[1], out kb))
						continue;
					switch (parts[0])
					{
						case "MemTotal": total = kb * 1024; break;
						case "MemAvailable": available = kb * 1024; break;
						case "SwapTotal": swapTotal = kb * 1024; break;
						case "SwapFree": swapFree = kb * 1024; break;
					}
				}
			}
			catch (System.IO.IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
			buffer.ullTotalPhys = total;
			buffer.ullAvailPhys = available;
			buffer.dwMemoryLoad = total == 0 ? 0u : (uint)(100 - available * 100 / total);
			buffer.ullTotalPageFile = total + swapTotal;
			buffer.ullAvailPageFile = available + swapFree;
			ulong addressSpace = IntPtr.Size == 8 ? 128UL << 40 : 2UL << 30;
			ulong mapped = (ulong)System.Diagnostics.Process.GetCurrentProcess().VirtualMemorySize64;
			buffer.ullTotalVirtual = addressSpace;
			buffer.ullAvailVirtual = mapped < addressSpace ? addressSpace - mapped : 0;
			buffer.ullAvailExtendedVirtual = 0;
			return true;
		}

		[DllImport("kernel32.dll", SetLastError = true, EntryPoint = "GlobalMemoryStatusEx")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool GlobalMemoryStatusExNative([In, Out] MEMORYSTATUSEX buffer);
	}

	/// <summary>
	/// The native memory status record; dwLength is set to its size as the call requires.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class MEMORYSTATUSEX
	{
		public uint dwLength;
		public uint dwMemoryLoad;
		public ulong ullTotalPhys;
		public ulong ullAvailPhys;
		public ulong ullTotalPageFile;
		public ulong ullAvailPageFile;
		public ulong ullTotalVirtual;
		public ulong ullAvailVirtual;
		public ulong ullAvailExtendedVirtual;

		public MEMORYSTATUSEX()
		{
			dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
		}
	}

	public enum WindowMessages : uint
	{
		WM_KEYFIRST = 0x0100,
		WM_KEYDOWN = 0x0100,
		WM_KEYLAST = 0x0109,
	}

	public enum VirtualKeys : uint
	{
		ESCAPE = 0x1B,
	}

	public enum PeekMessageType : uint
	{
		PM_REMOVE = 0x0001,
	}
}
