/*
 * Tests a binary writer and reader that can push a byte-transforming codec over part of a stream,
 * along with byte-order reads, pattern search and a file stream that holds writes in memory. Each
 * codec test writes through the codec, rewinds the same MemoryStream, and reads it back through a
 * new codec with the same key, so the XOR applied on write is undone on read. Every push is paired
 * with a pop on both sides, and the reader's push is given the exact count of encoded bytes to
 * consume.
 */
using System;
using System.IO;
using System.Text;
using Autodesk.Catalyst.Components.Interfaces.Codecs;
using Autodesk.Catalyst.Components.IO;
using Xunit;

namespace Tests.IO
{
    public class IOTests
    {
        /// <summary>
        /// The codec a caller hands to PushCodec: each byte XORed with a key, in both directions.
        /// </summary>
        private class XorCodec : ICodec, ICodecEncoder, ICodecDecoder
        {
            private readonly byte mKey;
            public XorCodec(byte key) { mKey = key; }
            public ICodecDecoder Decoder { get { return this; } }
            public ICodecEncoder Encoder { get { return this; } }
            public void EncoderInitialize() { }
            public CodecContext EncoderBegin() { return new CodecContext(); }
            public void Encode(CodecContext context) { Transform(context); }
            public void EncoderFinish(CodecContext context) { }
            public void EncoderDeinitialize() { }
            public void DecoderInitialize() { }
            public CodecContext DecoderBegin() { return new CodecContext(); }
            public void Decode(CodecContext context) { Transform(context); }
            public void DecoderFinish(CodecContext context) { }
            public void DecoderDeinitialize() { }

            /// <summary>
            /// Reads up to SourceBytes from Source, XORs each byte read, writes them to Target and
            /// stores the count actually read in SourceBytes. With key 0x5A, 0x41 becomes 0x1B, and
            /// a second XOR gives 0x41 back, so one method serves both directions.
            /// </summary>
            private void Transform(CodecContext context)
            {
                byte[] buffer = new byte[context.SourceBytes];
                int n = context.Source.Read(buffer, 0, buffer.Length);
                for (int i = 0; i < n; i++)
                {
                    buffer[i] ^= mKey;
                }
                context.Target.Write(buffer, 0, n);
                // Storing n rather than the requested size records how many bytes this pass
                // handled when Read returns fewer than asked.
                context.SourceBytes = n;
            }
        }

        [Fact]
        public void CodecLayerWritesEncodedAndReadsBackWithBigEndianAndFind()
        {
            MemoryStream stream = new MemoryStream();
            Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream);
            writer.Write(0x01020304);
            writer.PushCodec(new XorCodec(0x5A));
            writer.Write("hidden");
            writer.Write(42);
            // While the codec is pushed, no encoded bytes reach the stream. Only the four plain
            // bytes of 0x01020304 are there until PopCodec.
            Assert.Equal(4, stream.Length);
            writer.PopCodec();
            writer.Write(new byte[] { 0xCA, 0xFE });
            writer.Flush();

            byte[] bytes = stream.ToArray();
            // The total is four plain bytes, eleven encoded bytes for "hidden" and the int 42, and
            // the two-byte marker. The string must not appear as plain ASCII.
            Assert.Equal(4 + 11 + 2, bytes.Length);
            Assert.DoesNotContain("hidden", Encoding.ASCII.GetString(bytes));

            stream.Position = 0;
            Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
            // The writer stored the int low byte first, so reading those bytes big-endian yields
            // 0x04030201.
            Assert.Equal(0x04030201, reader.ReadInt32(ByteOrder.BigEndian));
            // Eleven is the size of the encoded block written above, so the reader decodes exactly
            // those bytes.
            reader.PushCodec(new XorCodec(0x5A), 11);
            Assert.Equal("hidden", reader.ReadString());
            Assert.Equal(42, reader.ReadInt32());
            reader.PopCodec();

            // The marker starts after 4 + 11 bytes, at offset 15, and a successful Find leaves the
            // stream positioned on it.
            long marker = reader.Find(new byte[] { 0xCA, 0xFE }, Direction.Forward);
            Assert.Equal(15, marker);
            Assert.Equal(15, stream.Position);
            // A pattern absent from the stream returns -1.
            Assert.Equal(-1, reader.Find(new byte[] { 0xFE, 0xCA }, Direction.Forward));
            reader.Skip(2);
            // After stepping past the marker, a backward search still reports the marker's start
            // at 15.
            Assert.Equal(15, reader.Find(new byte[] { 0xCA, 0xFE }, Direction.Backward));
            Assert.Equal((ushort)0x0102, new Autodesk.Catalyst.Components.IO.BinaryReader(new MemoryStream(new byte[] { 1, 2 })).ReadUInt16(ByteOrder.BigEndian));
        }

        [Fact]
        public void ACodecLayerKeepsAReservedGapAndTheTextEncodingOfItsWriterAndReader()
        {
            MemoryStream stream = new MemoryStream();
            Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream, Encoding.Unicode);
            writer.PushCodec(new XorCodec(0x5A));
            // Four bytes are reserved for a count that is known only after the text.
            writer.Skip(4);
            // With Encoding.Unicode each of the five characters takes two bytes, giving the
            // one-byte prefix and ten text bytes that the length assertion counts.
            writer.Write("Größe");
            // Position 0 is the start of the reserved gap, and the write fills the gap in place,
            // so the stream stays at 15 bytes instead of growing to 19.
            writer.Position = 0;
            writer.Write(1);
            writer.PopCodec();
            writer.Flush();
            Assert.Equal(4 + 1 + 10, stream.Length);

            stream.Position = 0;
            // The reader must use the same Encoding.Unicode as the writer to turn the ten text
            // bytes back into "Größe".
            Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream, Encoding.Unicode);
            reader.PushCodec(new XorCodec(0x5A), 15);
            Assert.Equal(1, reader.ReadInt32());
            Assert.Equal("Größe", reader.ReadString());
            reader.PopCodec();
        }

        [Fact]
        public void MemoryFileStreamKeepsWritesInMemoryUntilSaved()
        {
            // A new GUID in the name keeps separate runs from sharing a file, and the finally
            // block deletes it even if an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "mfs-" + Guid.NewGuid().ToString("N") + ".bin");
            try
            {
                using (MemoryFileStream stream = new MemoryFileStream(file, FileMode.Create, FileAccess.ReadWrite))
                {
                    Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream);
                    for (int i = 0; i < 1000; i++)
                    {
                        writer.Write(i);
                    }
                    writer.Flush();
                    Assert.Equal(4000, stream.Position);
                    // 1000 ints at four bytes each put the position at 4000 while the file on disk
                    // is still empty.
                    Assert.Equal(0, new FileInfo(file).Length);

                    // Only this call writes the cached bytes to disk, which the 4000-byte length
                    // after disposal confirms.
                    stream.SaveCacheToDisk();
                }
                Assert.Equal(4000, new FileInfo(file).Length);

                using (MemoryFileStream stream = new MemoryFileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
                    // Each offset is the index times four, so 3996 holds 999, 8 holds 2 and 3992
                    // holds 998. Reading them out of order checks seeking both backward and
                    // forward.
                    stream.Position = 3996;
                    Assert.Equal(999, reader.ReadInt32());
                    stream.Position = 8;
                    Assert.Equal(2, reader.ReadInt32());
                    stream.Position = 3992;
                    Assert.Equal(998, reader.ReadInt32());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
