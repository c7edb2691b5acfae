using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Win32;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// Cursors made from the bytes of a cursor file kept as a resource.
	/// </summary>
	public static class ResourceUtilities
	{
		public static Cursor LoadCursor(byte[] cursorFile)
		{
			return new Cursor(new MemoryStream(cursorFile));
		}

		/// <summary>
		/// A cursor that keeps the colours of the file: the system loads it from a temporary copy.
		/// Where the system cannot, it is loaded as LoadCursor does.
		/// </summary>
		public static Cursor LoadCustomizeCursor(byte[] cursorFile)
		{
			TemporaryFile file = TemporaryFile.AcquireByExtension(".cur");
			try
			{
				File.WriteAllBytes(file, cursorFile);
				nint handle = User32.LoadCursorFromFile(file);
				if (handle != 0)
					return new Cursor(handle);
			}
			finally
			{
				file.Delete();
			}
			return LoadCursor(cursorFile);
		}
	}
}
