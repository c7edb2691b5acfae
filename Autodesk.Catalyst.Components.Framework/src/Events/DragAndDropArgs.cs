using System;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// What is dragged over or dropped on the application: the data, the effects the source
    /// allows and the effect chosen, and a preview image of the data.
    /// </summary>
    public abstract class DragAndDropArgs
    {
        private object mContext;
        private Bitmap mPreview;

        protected DragAndDropArgs(object context)
        {
            mContext = context;
        }

        /// <summary>
        /// Where the drag happens (the control or window).
        /// </summary>
        public object Context
        {
            get { return mContext; }
        }

        public abstract DragDropEffects AllowedEffects { get; }

        public abstract DragDropEffects Effects { get; set; }

        public abstract DataObject DataObject { get; }

        /// <summary>
        /// The image shown under the cursor while dragging, set by a listener.
        /// </summary>
        public Bitmap Preview
        {
            get { return mPreview; }
            set { mPreview = value; }
        }
    }

    /// <summary>
    /// A drag started by the application itself, with a COM data object.
    /// </summary>
    public class NativeDragAndDropArgs : DragAndDropArgs
    {
        private DataObject mDataObject;
        private DragDropEffects mEffects = DragDropEffects.Copy;

        public NativeDragAndDropArgs(object context, IDataObject nativeDataObject)
            : base(context)
        {
            mDataObject = DataObject.GetDataObject(nativeDataObject);
        }

        public override DragDropEffects AllowedEffects
        {
            get { return DragDropEffects.Copy | DragDropEffects.Move; }
        }

        public override DragDropEffects Effects
        {
            get { return mEffects; }
            set { mEffects = value; }
        }

        public override DataObject DataObject
        {
            get { return mDataObject; }
        }
    }

    /// <summary>
    /// The data of a drag as a COM data object (what the shell's drag helpers take), over a
    /// Windows Forms data object.
    /// </summary>
    public class DataObject : IDataObject
    {
        private System.Windows.Forms.DataObject mInner;

        public DataObject(System.Windows.Forms.DataObject inner)
        {
            mInner = inner;
        }

        /// <summary>
        /// The data object of data dragged: the data itself when it is one, else a new one
        /// holding it.
        /// </summary>
        public static DataObject GetDataObject(object data)
        {
            DataObject dataObject = data as DataObject;
            if (dataObject != null)
            {
                return dataObject;
            }
            System.Windows.Forms.DataObject formsDataObject = data as System.Windows.Forms.DataObject;
            if (formsDataObject == null)
            {
                formsDataObject = data == null ? new System.Windows.Forms.DataObject() : new System.Windows.Forms.DataObject(data);
            }
            return new DataObject(formsDataObject);
        }

        public IDataObject NativeDataObject
        {
            get { return mInner; }
        }

        public void SetData(object data)
        {
            mInner.SetData(data);
        }

        public object GetData(Type format)
        {
            return mInner.GetData(format);
        }

        #region IDataObject

        void IDataObject.GetData(ref FORMATETC format, out STGMEDIUM medium)
        {
            ((IDataObject)mInner).GetData(ref format, out medium);
        }

        void IDataObject.GetDataHere(ref FORMATETC format, ref STGMEDIUM medium)
        {
            ((IDataObject)mInner).GetDataHere(ref format, ref medium);
        }

        int IDataObject.QueryGetData(ref FORMATETC format)
        {
            return ((IDataObject)mInner).QueryGetData(ref format);
        }

        int IDataObject.GetCanonicalFormatEtc(ref FORMATETC formatIn, out FORMATETC formatOut)
        {
            return ((IDataObject)mInner).GetCanonicalFormatEtc(ref formatIn, out formatOut);
        }

        void IDataObject.SetData(ref FORMATETC formatIn, ref STGMEDIUM medium, bool release)
        {
            ((IDataObject)mInner).SetData(ref formatIn, ref medium, release);
        }

        IEnumFORMATETC IDataObject.EnumFormatEtc(DATADIR direction)
        {
            return ((IDataObject)mInner).EnumFormatEtc(direction);
        }

        int IDataObject.DAdvise(ref FORMATETC pFormatetc, ADVF advf, IAdviseSink adviseSink, out int connection)
        {
            return ((IDataObject)mInner).DAdvise(ref pFormatetc, advf, adviseSink, out connection);
        }

        void IDataObject.DUnadvise(int connection)
        {
            ((IDataObject)mInner).DUnadvise(connection);
        }

        int IDataObject.EnumDAdvise(out IEnumSTATDATA enumAdvise)
        {
            return ((IDataObject)mInner).EnumDAdvise(out enumAdvise);
        }

        #endregion
    }

    /// <summary>
    /// A data object over a Windows Forms data object made by the application.
    /// </summary>
    public class FormsDataObject : DataObject
    {
        public FormsDataObject(System.Windows.Forms.DataObject inner)
            : base(inner)
        {
        }
    }
}
