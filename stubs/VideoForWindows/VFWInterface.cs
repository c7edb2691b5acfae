// Stand-in for Video for Windows, reached through the COM server (CLSID below) that the AVI
// plug-in's VFWWrapper calls by name. It really writes the frames it is given, as a plain AVI
// (RIFF) file with one uncompressed 32 bpp video stream and an index; the compressor settings are
// taken but no codec is applied.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace VideoForWindows
{
    [ComVisible(true), Guid("D8051BBA-08F4-483A-A4A0-7AFCA4E8E3DC")]
    public class VFWInterface
    {
        // RIFF and hdrl headers, then the LIST movi header: the frames start at this offset.
        private const int HeaderSize = 224;

        private FileStream mFile;
        private uint mRate, mWidth, mHeight;
        private readonly List<int> mFrameSizes = new List<int>();

        /// <summary>
        /// Video for Windows requires AVIFileInit before any other AVIFile call. This stub does
        /// nothing here, and the methods below work whether or not it was called.
        /// </summary>
        public void VFW_AVIFileInit()
        {
        }

        public void VFW_AVIFileCreate(string fileName)
        {
            mFile = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            mFile.Write(new byte[HeaderSize], 0, HeaderSize);
            mFrameSizes.Clear();
        }

        public void VFW_AVIFileCreateStream(uint rate, uint frameWidth, uint frameHeight)
        {
            mRate = rate;
            mWidth = frameWidth;
            mHeight = frameHeight;
        }

        public void VFW_AVIMakeCompressedStream(uint fccType, uint fccHandler, uint keyFrameEvery, uint compressQuality, uint compressDataRate)
        {
        }

        public void VFW_AVIStreamSetFormat(uint width, uint height)
        {
            mWidth = width;
            mHeight = height;
        }

        public IStream VFW_CreateMemoryBuffer(int size)
        {
            return new MemoryBuffer(size);
        }

        /// <summary>
        /// frameIndex is ignored. AVIStreamWrite writes at the sample position it is given, but
        /// this stub always appends the frame after the frames already written.
        /// </summary>
        public void VFW_AVIStreamWrite2(uint frameIndex, IStream buffer)
        {
            MemoryBuffer frame = (MemoryBuffer)buffer;
            BinaryWriter writer = new BinaryWriter(mFile);
            writer.Write(Encoding.ASCII.GetBytes("00db"));
            writer.Write(frame.Length);
            writer.Write(frame.Data, 0, frame.Length);
            if (frame.Length % 2 != 0)
                writer.Write((byte)0);
            writer.Flush();
            mFrameSizes.Add(frame.Length);
        }

        /// <summary>
        /// AVIStreamRelease lowers the stream's reference count and closes the stream when the
        /// count reaches zero. Here nothing happens, and the file is finished only in
        /// VFW_AVIFileRelease.
        /// </summary>
        public void VFW_AVIStreamRelease()
        {
        }

        public void VFW_AVICompressedStreamRelease()
        {
        }

        /// <summary>
        /// Closes the file: the index goes after the frames, then the headers get the final counts.
        /// </summary>
        public void VFW_AVIFileRelease()
        {
            if (mFile == null)
                return;

            BinaryWriter w = new BinaryWriter(mFile, Encoding.ASCII);
            long moviEnd = mFile.Position;
            w.Write("idx1".ToCharArray());
            w.Write(mFrameSizes.Count * 16);
            int offset = 4;
            int maxFrame = 0;
            foreach (int size in mFrameSizes)
            {
                w.Write("00db".ToCharArray());
                w.Write(0x10);          // key frame
                w.Write(offset);        // from the 'movi' tag
                w.Write(size);
                offset += 8 + size + size % 2;
                maxFrame = Math.Max(maxFrame, size);
            }
            long fileEnd = mFile.Position;

            mFile.Position = 0;
            w.Write("RIFF".ToCharArray()); w.Write((int)(fileEnd - 8)); w.Write("AVI ".ToCharArray());
            w.Write("LIST".ToCharArray()); w.Write(192); w.Write("hdrl".ToCharArray());
            w.Write("avih".ToCharArray()); w.Write(56);
            w.Write(mRate == 0 ? 0 : (int)(1000000 / mRate)); w.Write((int)(maxFrame * mRate)); w.Write(0);
            w.Write(0x10);              // has an index
            w.Write(mFrameSizes.Count); w.Write(0); w.Write(1); w.Write(maxFrame);
            w.Write(mWidth); w.Write(mHeight); w.Write(new byte[16]);
            w.Write("LIST".ToCharArray()); w.Write(116); w.Write("strl".ToCharArray());
            w.Write("strh".ToCharArray()); w.Write(56);
            w.Write("vids".ToCharArray()); w.Write("DIB ".ToCharArray()); w.Write(0); w.Write(0); w.Write(0);
            w.Write(1); w.Write(mRate); w.Write(0); w.Write(mFrameSizes.Count); w.Write(maxFrame); w.Write(-1); w.Write(0);
            w.Write((short)0); w.Write((short)0); w.Write((short)mWidth); w.Write((short)mHeight);
            w.Write("strf".ToCharArray()); w.Write(40);
            w.Write(40); w.Write((int)mWidth); w.Write((int)mHeight); w.Write((short)1); w.Write((short)32);
            w.Write(0); w.Write((int)(mWidth * mHeight * 4)); w.Write(new byte[16]);
            w.Write("LIST".ToCharArray()); w.Write((int)(moviEnd - (HeaderSize - 4))); w.Write("movi".ToCharArray());
            w.Flush();
            mFile.Close();
            mFile = null;
        }

        public void VFW_AVIFileExit()
        {
        }
    }

    /// <summary>
    /// The buffer a frame's pixels are written into before the stream write takes them.
    /// </summary>
    internal class MemoryBuffer : IStream
    {
        public readonly byte[] Data;
        public int Length;

        public MemoryBuffer(int size)
        {
            Data = new byte[size];
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            int count = Math.Min(cb, Data.Length - Length);
            Array.Copy(pv, 0, Data, Length, count);
            Length += count;
            if (pcbWritten != IntPtr.Zero)
                Marshal.WriteInt32(pcbWritten, count);
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead) { throw new NotSupportedException(); }
        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new NotSupportedException(); }
        public void SetSize(long libNewSize) { throw new NotSupportedException(); }
        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
        public void Commit(int grfCommitFlags) { }
        public void Revert() { throw new NotSupportedException(); }
        public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag) { throw new NotSupportedException(); }
        public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
    }
}
