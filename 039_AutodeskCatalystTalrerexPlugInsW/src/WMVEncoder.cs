using System;
using System.Text;
using Autodesk.Catalyst.Components.Video.Objects;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WMV.Encoder
{
    public unsafe class WMVEncoder : Autodesk.Catalyst.Components.Video.Objects.Encoder, IDisposable
    {
        private WMVFile* mWMVFile;
        private WMVConfig* mWMVConfig;

        public WMVEncoder()
            :base()
        {
            // Both native pointers start null, meaning no video file or settings are held yet.
            mWMVFile = null;
            mWMVConfig = null;
        }

        private void aws()
        {

        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool h)
        {
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            // Called after Dispose(true) so the runtime skips finalizing an object that is already
            // disposed.
            GC.SuppressFinalize(this);
        }
    }
}
