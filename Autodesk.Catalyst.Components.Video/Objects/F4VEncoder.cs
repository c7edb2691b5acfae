/*
 * Start takes the F4V-specific header, keeps its frame size and opens an H264Stream on its file.
 * Encode then scales each bitmap to that size, copies its pixels out as 32 bpp ARGB bytes and
 * writes them as one frame. Finish closes the stream and clears it. Calls must run Start, then
 * Encode as often as needed, then Finish, and every call returns false while no stream is open.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Video.Objects;
using H264;

namespace Autodesk.Catalyst.Novastar.PlugIns.F4V.Encoder
{
    public enum VideoCompatibility
    {
        Flash
    }

    public enum H264Profile
    {
        VeryFast,
        Medium,
        VerySlow
    }

    public enum Pass
    {
        First,
        Two
    }

    public class F4VEncoderHeader : EncoderHeader
    {
        public VideoCompatibility Compatibility { get; set; }

        public H264Profile VideoQuality { get; set; }

        public Pass NPass { get; set; }
    }

    /// <summary>
    /// Writes an F4V video through the H.264 encoder library, one 32 bpp frame of the header's
    /// size per Encode.
    /// </summary>
    public class F4VEncoder : Autodesk.Catalyst.Components.Video.Objects.Encoder
    {
        private H264Stream mStream;
        private Size mSize;

        public override bool Start(EncoderHeader header)
        {
            // A header of any other type gives null here, so Start returns false without opening a
            // stream.
            F4VEncoderHeader f4vHeader = header as F4VEncoderHeader;
            if (f4vHeader == null)
                return false;

            mSize = f4vHeader.Size;
            // The enums pass as their ordinals: VeryFast 0, Medium 1, VerySlow 2, and First 0, Two
            // 1.
            mStream = H264Stream.Create(f4vHeader.Filename, mSize.Width, mSize.Height, f4vHeader.FramesPerSecond,
                (int)f4vHeader.VideoQuality, (int)f4vHeader.NPass);
            return mStream != null;
        }

        public override bool Encode(EncoderFrame frame)
        {
            if (mStream == null || frame.Bitmap == null)
                return false;

            // Scaling to mSize makes the lock rectangle always fit the bitmap, whatever the source
            // size.
            using (Bitmap bmp = new Bitmap(frame.Bitmap, mSize))
            {
                BitmapData data = bmp.LockBits(new Rectangle(Point.Empty, mSize), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // Stride times Height spans every row: a 640 by 480 frame has stride 2560 and
                // copies 1,228,800 bytes.
                byte[] pixels = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                bmp.UnlockBits(data);
                return mStream.WriteFrame(pixels);
            }
        }

        public override bool Finish(EncoderFooter footer)
        {
            // Finish without a started file, as after an interrupted publish, has nothing to close.
            if (mStream == null)
                return false;

            mStream.Close();
            mStream = null;
            return true;
        }

        public override void Dispose()
        {
            Finish(null);
        }
    }
}
