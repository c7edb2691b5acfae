/*
 * Writes a sequence of bitmaps to an AVI file through the static VFWWrapper. Start reads the
 * AVIEncoderHeader, then opens the file, creates a stream, attaches a compressor and sets the
 * frame format, releasing what it has made if a step fails. Encode then scales, flips and writes
 * each frame with a rising index. Finish releases the stream, compressor and file and ends the AVI
 * library session. The wrapper calls carry no handle, so the open file and streams live in the one
 * wrapper object that every encoder shares.
 */
using Autodesk.Catalyst.Components.Video.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.AVI.Objects;
using System.Text;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.PlugIns.AVI.Encoder
{
    public class AVIEncoder : Autodesk.Catalyst.Components.Video.Objects.Encoder
    {
        /// <summary>
        /// Init returns at once after its first call, so later encoders reuse the same wrapper
        /// object.
        /// </summary>
        public AVIEncoder()
        {
            VFWWrapper.Init();
        }

        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value; }
        }

        public override bool Start(EncoderHeader header)
        {
            // Any header that is not an AVIEncoderHeader, including null, fails Start before
            // anything is opened.
            if (header as AVIEncoderHeader == null)
                return false;

            mFPS = (uint)((header as AVIEncoderHeader).FramesPerSecond);
            mFileName = (header as AVIEncoderHeader).Filename;
            mSize = (header as AVIEncoderHeader).Size;
            mFrameCount = 0;

            VFWWrapper.AVIFileInit();

            if (!VFWWrapper.AVIFileCreate(mFileName))
                return false;

            if (!VFWWrapper.AVIFileCreateStream((uint)((header as AVIEncoderHeader).FramesPerSecond), (uint)mSize.Width, (uint)mSize.Height))
            {
                VFWWrapper.AVIFileRelease();
                return false;
            }

            // Compressor settings are copied straight from the header; CompressorQuality defaults
            // to 7500 and the other settings to 0 unless they are set.
            if (!VFWWrapper.AVIMakeCompressedStream((header as AVIEncoderHeader).CompressorType, (header as AVIEncoderHeader).CompressorHandler,
                (header as AVIEncoderHeader).CompressorKeyFrameRate, (header as AVIEncoderHeader).CompressorQuality, 
                (header as AVIEncoderHeader).CompressorDataRate))
            {
                // Each failure path releases, in reverse order of creation, only the objects made
                // by the earlier steps.
                VFWWrapper.AVIStreamRelease();
                VFWWrapper.AVIFileRelease();
                return false;

            }

            if (!VFWWrapper.AVIStreamSetFormat((uint)(mSize.Width), (uint)(mSize.Height)))
            {
                VFWWrapper.AVIStreamRelease();
                VFWWrapper.AVICompressedStreamRelease();
                VFWWrapper.AVIFileRelease();
                return false;
            }
            return true;
        }

        public override bool Encode(EncoderFrame frame)
        {
            // Scales the incoming frame to the size given in Start, so every written frame matches
            // the format set there.
            Bitmap bmp = new Bitmap(frame.Bitmap, mSize);

            // Flip the image
            bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

            // The frame index is taken before the increment, so indices run 0, 1, 2 across calls
            // and restart at 0 for each file begun in Start.
            if (!VFWWrapper.AVIStreamWrite((uint)(mFrameCount++), bmp))
            {
                VFWWrapper.AVIStreamRelease();
                VFWWrapper.AVIFileRelease();
                return false;
            }

            bmp.Dispose();

            return true;
        }

        public override bool Finish(EncoderFooter footer)
        {
            // Releases in the reverse order of creation in Start, then closes the library session
            // opened by AVIFileInit; Finish returns true whatever the release calls report.
            VFWWrapper.AVIStreamRelease();
            VFWWrapper.AVICompressedStreamRelease();
            VFWWrapper.AVIFileRelease();
            VFWWrapper.AVIFileExit();
            return true;
        }

        private string mFileName;
        private Size mSize;
        private uint mFPS;
        private int mFrameCount;
    }

    public class AVIEncoderHeader : EncoderHeader
    {
        public AVIEncoderHeader()
        { }

        #region Properties

        public uint CompressorType
        {
            get { return mCompressorType; }
            set { mCompressorType = value; }
        }

        public uint CompressorHandler
        {
            get { return mCompressorHandler; }
            set { mCompressorHandler = value; }
        }

        public uint CompressorKeyFrameRate
        {
            get { return mCompressorKeyFrameRate; }
            set { mCompressorKeyFrameRate = value; }
        }

        public uint CompressorQuality
        {
            get { return mCompressorQuality; }
            set { mCompressorQuality = value; }
        }

        public uint CompressorDataRate
        {
            get { return mCompressorDataRate; }
            set { mCompressorDataRate = value; }
        }

        #endregion

        #region Fields

        private uint mCompressorType;
        private uint mCompressorHandler;
        private uint mCompressorKeyFrameRate;
        private uint mCompressorDataRate;
        private uint mCompressorQuality = 7500;

        #endregion
    }

    public class AVIEncoderFrame : EncoderFrame
    { }

    public class AVIEncoderFooter : EncoderFooter
    { }
}
