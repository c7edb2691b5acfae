using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Stand-in for the shell's drag image helper (a Windows COM object that draws the image of
    /// the dragged data under the cursor), which cannot be made here: it draws no drag image.
    /// </summary>
    public class DragDropHelper : IDragSourceHelper, IDropTargetHelper
    {
        void IDragSourceHelper.InitializeFromBitmap(ref ShDragImage dragImage, IDataObject dataObject) { }

        void IDragSourceHelper.InitializeFromWindow(IntPtr hwnd, ref Win32Point pt, IDataObject dataObject) { }

        void IDropTargetHelper.DragEnter(IntPtr hwndTarget, IDataObject dataObject, ref Win32Point pt, int effect) { }

        void IDropTargetHelper.DragLeave() { }

        void IDropTargetHelper.DragOver(ref Win32Point pt, int effect) { }

        void IDropTargetHelper.Drop(IDataObject dataObject, ref Win32Point pt, int effect) { }

        void IDropTargetHelper.Show(bool show) { }
    }

    [ComVisible(true), ComImport, Guid("DE5BF786-477A-11D2-839D-00C04FD918D0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDragSourceHelper
    {
        void InitializeFromBitmap([In, MarshalAs(UnmanagedType.Struct)] ref ShDragImage dragImage, [In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject);

        void InitializeFromWindow([In] IntPtr hwnd, [In] ref Win32Point pt, [In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject);
    }

    [ComVisible(true), ComImport, Guid("4657278B-411B-11D2-839A-00C04FD918D0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDropTargetHelper
    {
        void DragEnter([In] IntPtr hwndTarget, [In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject, [In] ref Win32Point pt, [In] int effect);

        void DragLeave();

        void DragOver([In] ref Win32Point pt, [In] int effect);

        void Drop([In, MarshalAs(UnmanagedType.Interface)] IDataObject dataObject, [In] ref Win32Point pt, [In] int effect);

        void Show([In] bool show);
    }

    /// <summary>
    /// A data object for drags the application starts: any format can be put on it.
    /// </summary>
    public class DragDropDataObject : System.Windows.Forms.DataObject
    {
    }
}
