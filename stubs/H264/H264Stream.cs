// Stand-in for the H.264 encoder library that the F4V encoder writes through. No H.264 codec is
// served here, so the frames are stored as they come (32 bpp, top row first) after a small header:
// "H264", width, height, frames per second, profile and pass. The file is no playable F4V.
using System;
using System.IO;

namespace H264
{
    public class H264Stream
    {
        private BinaryWriter mWriter;
        private int mFrameSize;

        /// <summary>
        /// Opens the file; null when it can't be created.
        /// </summary>
        public static H264Stream Create(string fileName, int width, int height, float framesPerSecond, int profile, int pass)
        {
            try
            {
                H264Stream stream = new H264Stream();
                stream.mWriter = new BinaryWriter(File.Create(fileName));
                stream.mFrameSize = width * height * 4;
                stream.mWriter.Write(new char[] { 'H', '2', '6', '4' });
                stream.mWriter.Write(width);
                stream.mWriter.Write(height);
                stream.mWriter.Write(framesPerSecond);
                stream.mWriter.Write(profile);
                stream.mWriter.Write(pass);
                return stream;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool WriteFrame(byte[] pixels)
        {
            if (pixels.Length != mFrameSize)
                return false;

            mWriter.Write(pixels);
            return true;
        }

        public void Close()
        {
            mWriter.Close();
        }
    }
}
