using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Supports the IDropSourceHelper interface that is used with OLE Drag-and- Drop operations to manage drag feedback bitmaps.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Win32Point
    {
        /// <summary>
        /// Sequential layout maps x then y onto the native point the shell drag helper reads.
        /// </summary>
        public Int32 x;
        public Int32 y;
    }

    /// <summary>
    /// Supports the IDropSourceHelper interface that is used with OLE Drag-and- Drop operations to manage drag feedback bitmaps.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Win32Size
    {
        public Int32 cx;
        public Int32 cy;
    }

    /// <summary>
    /// Supports the IDropSourceHelper interface that is used with OLE Drag-and- Drop operations to manage drag feedback bitmaps.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ShDragImage
    {
        /// <summary>
        /// Field order must stay size, offset, bitmap handle, color key to match the native drag
        /// image structure.
        /// </summary>
        public Win32Size sizeDragImage;
        public Win32Point ptOffset;
        public IntPtr hbmpDragImage;
        public Int32 crColorKey;
    }

    // Interface used by the drag image helper to figure out what the source cursor is doing.
    // This is the same GUID as IDropSource (strangely enough).

    /// <summary>
    /// Specifies an OLE drop source.
    /// </summary>
    [ComVisible(true), ComImport,
    Guid("00000121-0000-0000-C000-000000000046"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDropTheSource
    {
        /// <summary>
        /// PreserveSig returns the raw result code as UInt32 instead of turning failures into
        /// exceptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        UInt32 QueryContinueDrag([MarshalAs(UnmanagedType.Bool)] bool fEscapePressed, UInt32 grfKeyState);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        UInt32 GiveFeedback(UInt32 dwEffect);
    }
}
