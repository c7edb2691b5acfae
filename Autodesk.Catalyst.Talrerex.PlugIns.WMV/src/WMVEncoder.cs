/*
 * Wraps an unmanaged WMV writer behind the video Encoder contract. Start allocates a native
 * WMVConfig with frame size and rate and opens the output file, Encode turns each bitmap into raw
 * 32 bpp bytes for WMVFile.WriteFrame, and Finish releases both native objects. Encode needs Start
 * to have set the two pointers, and Start calls Finish first, so calling it again releases any
 * earlier file and config.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk.Catalyst.Components.Video.Objects;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WMV.Encoder
{
    public unsafe class WMVEncoder : Autodesk.Catalyst.Components.Video.Objects.Encoder, IDisposable
    {
        /// <summary>
        /// Native handle from WMVFile.Open; null means no file is open, which Encode and Finish
        /// test.
        /// </summary>
        private WMVFile* mWMVFile;
        /// <summary>
        /// Unmanaged block this object owns from Start until Finish frees it; Encode reads its size
        /// for every frame.
        /// </summary>
        private WMVConfig* mWMVConfig;

        public WMVEncoder()
            :base()
        {
            mWMVFile = null;
            mWMVConfig = null;
        }

        private void aws()
        {

        }

        /// <summary>
        /// Opens the header's file for frames of its size and rate.
        /// </summary>
        public override bool Start(EncoderHeader header)
        {
            Finish(null);
            mWMVConfig = (WMVConfig*)Marshal.AllocHGlobal(sizeof(WMVConfig));
            mWMVConfig->Width = header.Size.Width;
            mWMVConfig->Height = header.Size.Height;
            mWMVConfig->FramesPerSecond = header.FramesPerSecond;
            mWMVFile = WMVFile.Open(header.Filename, mWMVConfig);
            return mWMVFile != null;
        }

        /// <summary>
        /// Writes the frame scaled to the file's size, 32 bpp, top row first.
        /// </summary>
        public override bool Encode(EncoderFrame frame)
        {
            if (mWMVFile == null || frame.Bitmap == null)
                return false;

            // Frames of any source size are resized to the size given at Start.
            Size size = new Size(mWMVConfig->Width, mWMVConfig->Height);
            using (Bitmap bmp = new Bitmap(frame.Bitmap, size))
            {
                BitmapData data = bmp.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // Copies whole rows including any stride padding: a 640-pixel row at 4 bytes per
                // pixel has a stride of 2560, so 480 rows give 1,228,800 bytes.
                byte[] pixels = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                bmp.UnlockBits(data);
                return WMVFile.WriteFrame(mWMVFile, pixels);
            }
        }

        public override bool Finish(EncoderFooter footer)
        {
            // The config is freed even when no file opened, so a failed Start still releases it.
            if (mWMVConfig != null)
            {
                Marshal.FreeHGlobal((IntPtr)mWMVConfig);
                mWMVConfig = null;
            }
            if (mWMVFile == null)
                return false;
            WMVFile.Close(mWMVFile);
            mWMVFile = null;
            return true;
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // A second call finds both pointers null and only returns false.
            Finish(null);
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
