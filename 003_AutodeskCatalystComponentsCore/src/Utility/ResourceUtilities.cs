using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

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
				nint handle = LoadCursorFromFile(file);
				if (handle != 0)
					return new Cursor(handle);
			}
			catch (DllNotFoundException)
			{
			}
			catch (EntryPointNotFoundException)
			{
			}
			finally
			{
				file.Delete();
			}
			return LoadCursor(cursorFile);
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern nint LoadCursorFromFile(string fileName);
	}
}
