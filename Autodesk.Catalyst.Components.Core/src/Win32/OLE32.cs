using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Autodesk.Catalyst.Components.Core.Win32
{
	/// <summary>
	/// Entry points of ole32.dll for structured storage files.
	/// </summary>
	public static class OLE32
	{
		/// <summary>
		/// 0 (S_OK) when the file is a structured storage file.
		/// </summary>
		[DllImport("ole32.dll", CharSet = CharSet.Unicode)]
		public static extern int StgIsStorageFile(string fileName);

		[DllImport("ole32.dll", CharSet = CharSet.Unicode)]
		public static extern int StgOpenStorage(string fileName, IStorage priority, STGM mode, nint snbExclude, uint reserved, out IStorage storage);

		[DllImport("ole32.dll")]
		public static extern int CreateStreamOnHGlobal(nint hGlobal, bool deleteOnRelease, out IStream stream);
	}

	/// <summary>
	/// Access modes for opening a storage.
	/// </summary>
	[Flags]
	public enum STGM : uint
	{
		READ = 0x00000000,
		SHARE_EXCLUSIVE = 0x00000010,
		DIRECT_SWMR = 0x00400000,
	}

	/// <summary>
	/// A structured storage; it is only queried for its other interfaces.
	/// </summary>
	[ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IStorage
	{
	}

	/// <summary>
	/// The property sets of a storage. Methods are in their native order.
	/// </summary>
	[ComImport, Guid("0000013A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPropertySetStorage
	{
		[PreserveSig]
		int Create(ref Guid formatId, nint classId, uint flags, uint mode, ref IPropertyStorage propertyStorage);

		[PreserveSig]
		int Open(ref Guid formatId, uint mode, ref IPropertyStorage propertyStorage);
	}

	/// <summary>
	/// One property set. Methods are in their native order.
	/// </summary>
	[ComImport, Guid("00000138-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPropertyStorage
	{
		[PreserveSig]
		int ReadMultiple(uint count, [In] PropSpec[] specs, [Out] PropVariant[] values);
	}

	/// <summary>
	/// Clipboard data held in a property: its size, its format and a pointer to the bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CLIPDATA
	{
		public uint cbSize;
		public int ulClipFmt;
		public nint pClipData;
	}
}
