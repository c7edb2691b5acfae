/*
 * Exercises a binary writer and reader that can wrap a span of the stream in a codec layer, and a
 * file stream that works through an in-memory cache. On the writer side a layer is pushed, written
 * into and popped, and its encoded bytes do not reach the stream before the pop. The reader must
 * be told how many encoded bytes each layer spans when it pushes it, and popping moves past
 * whatever of that span was left unread. A local XOR codec makes encoded bytes differ from plain
 * ones while keeping their count, so lengths and offsets can be worked out exactly. Each
 * file-stream test uses a fresh temp file and deletes it afterward.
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
            /// <summary>
            /// Every byte is XORed with this key, so the same instance both encodes and decodes.
            /// </summary>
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
            /// <summary>
            /// Counts DecoderFinish calls, which the nested-layer test checks after each pop.
            /// </summary>
            public int Finished;
            public void DecoderFinish(CodecContext context) { Finished++; }
            public void DecoderDeinitialize() { }

            /// <summary>
            /// Reads up to SourceBytes bytes from Source, XORs them and writes them to Target. It
            /// reports back in SourceBytes how many were actually read, which can be fewer than
            /// asked near the end of Source. The byte count never changes, so encoded and decoded
            /// lengths match.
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
                context.SourceBytes = n;
            }
        }

        [Fact]
        public void CodecLayerWritesEncodedAndReadsBackWithBigEndianAndFind()
        {
            MemoryStream stream = new MemoryStream();
            Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream);
            // Read back big-endian below this gives 0x04030201, which shows the writer's default
            // order is little-endian.
            writer.Write(0x01020304);
            writer.PushCodec(new XorCodec(0x5A));
            writer.Write("hidden");
            writer.Write(42);
            // Still only the plain int, because the layer's encoded bytes are held back until
            // PopCodec.
            Assert.Equal(4, stream.Length);
            writer.PopCodec();
            writer.Write(new byte[] { 0xCA, 0xFE });
            writer.Flush();

            byte[] bytes = stream.ToArray();
            // 4 plain bytes, then 11 encoded ones (a 1-byte length prefix, 6 characters and a
            // 4-byte int), then the 2 marker bytes.
            Assert.Equal(4 + 11 + 2, bytes.Length);
            Assert.DoesNotContain("hidden", Encoding.ASCII.GetString(bytes));

            stream.Position = 0;
            Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
            Assert.Equal(0x04030201, reader.ReadInt32(ByteOrder.BigEndian));
            // The reader is given the layer's encoded length, here 11, so it knows where the layer
            // ends.
            reader.PushCodec(new XorCodec(0x5A), 11);
            Assert.Equal("hidden", reader.ReadString());
            Assert.Equal(42, reader.ReadInt32());
            reader.PopCodec();

            // The marker sits at 4 + 11 = 15, and Find leaves the stream at the start of the match
            // rather than past it.
            long marker = reader.Find(new byte[] { 0xCA, 0xFE }, Direction.Forward);
            Assert.Equal(15, marker);
            Assert.Equal(15, stream.Position);
            // From 15 on only CA FE remains, so the reversed pattern is not found and -1 comes
            // back.
            Assert.Equal(-1, reader.Find(new byte[] { 0xFE, 0xCA }, Direction.Forward));
            // Moves past the marker to 17, the end, so the backward search below starts behind the
            // marker and finds it at 15 again.
            reader.Skip(2);
            Assert.Equal(15, reader.Find(new byte[] { 0xCA, 0xFE }, Direction.Backward));
            // A reader over the two bytes {1, 2} read big-endian gives 0x0102.
            Assert.Equal((ushort)0x0102, new Autodesk.Catalyst.Components.IO.BinaryReader(new MemoryStream(new byte[] { 1, 2 })).ReadUInt16(ByteOrder.BigEndian));
        }

        [Fact]
        public void ACodecLayerKeepsAReservedGapAndTheTextEncodingOfItsWriterAndReader()
        {
            MemoryStream stream = new MemoryStream();
            // UTF-16 text encoding, which the codec layer has to keep for its strings.
            Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream, Encoding.Unicode);
            writer.PushCodec(new XorCodec(0x5A));
            // Four bytes are reserved for a count that is known only after the text.
            writer.Skip(4);
            writer.Write("Größe");
            // Back to the reserved gap. The int written there replaces the four skipped bytes
            // rather than adding to the layer.
            writer.Position = 0;
            writer.Write(1);
            writer.PopCodec();
            writer.Flush();
            // A 4-byte count, a 1-byte length prefix and 5 UTF-16 characters of 2 bytes each. Had
            // the layer used UTF-8, ö and ß would take 2 bytes each and the text 7, giving 12.
            Assert.Equal(4 + 1 + 10, stream.Length);

            stream.Position = 0;
            Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream, Encoding.Unicode);
            // The reader uses the same encoding, and its layer of 15 bytes spans the whole stream.
            reader.PushCodec(new XorCodec(0x5A), 15);
            Assert.Equal(1, reader.ReadInt32());
            Assert.Equal("Größe", reader.ReadString());
            reader.PopCodec();
        }

        /// <summary>
        /// Builds an 11-byte XOR layer holding 7, 8 and "abc" (4 + 4 + 3 bytes). It returns a
        /// reader with that layer pushed and not yet popped, so each caller pops it.
        /// </summary>
        private static Autodesk.Catalyst.Components.IO.BinaryReader ReaderOfACodecLayer()
        {
            MemoryStream stream = new MemoryStream();
            Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream);
            writer.PushCodec(new XorCodec(0x5A));
            writer.Write(7);
            writer.Write(8);
            writer.Write(new char[] { 'a', 'b', 'c' });
            writer.PopCodec();
            writer.Flush();

            stream.Position = 0;
            Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
            reader.PushCodec(new XorCodec(0x5A), 11);
            return reader;
        }

        [Fact]
        public void ACodecLayerSkipsAheadOfTheDecodedData()
        {
            Autodesk.Catalyst.Components.IO.BinaryReader reader = ReaderOfACodecLayer();
            // Skips the decoded 7 inside the layer, so the next read yields 8.
            reader.Skip(4);
            Assert.Equal(8, reader.ReadInt32());
            reader.PopCodec();
        }

        [Fact]
        public void ACodecLayerReadsCharactersIntoAnArray()
        {
            Autodesk.Catalyst.Components.IO.BinaryReader reader = ReaderOfACodecLayer();
            Assert.Equal(7, reader.ReadInt32());
            Assert.Equal(8, reader.ReadInt32());
            char[] chars = new char[3];
            // Read returns the number of characters it placed, all 3 here.
            Assert.Equal(3, reader.Read(chars, 0, 3));
            Assert.Equal("abc", new string(chars));
            reader.PopCodec();
        }

        [Fact]
        public void ACodecLayerReadsMultiByteCharactersAtTheEndOfADecodedSlice()
        {
            MemoryStream stream = new MemoryStream();
            Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream);
            writer.PushCodec(new XorCodec(0x5A));
            // With UTF-8's 3 bytes per character, the first pair occupies bytes 8187 to 8192 and
            // the second pair bytes 16379 to 16384. The last character of each pair therefore
            // straddles the 8192nd or the 16384th byte.
            writer.Write(new byte[8187]);
            writer.Write("\u65E5\u672C".ToCharArray());
            writer.Write(new byte[8186]);
            writer.Write("\u65E5\u672C".ToCharArray());
            writer.PopCodec();
            writer.Flush();

            stream.Position = 0;
            Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
            // The layer covers the whole stream, so its length comes straight from the stream.
            reader.PushCodec(new XorCodec(0x5A), (int)stream.Length);
            reader.Skip(8187);
            // The first pair goes through ReadChars and the second through Read, so both character
            // paths meet a character split across the boundary.
            Assert.Equal("\u65E5\u672C", new string(reader.ReadChars(2)));
            reader.Skip(8186);
            char[] chars = new char[2];
            Assert.Equal(2, reader.Read(chars, 0, 2));
            Assert.Equal("\u65E5\u672C", new string(chars));
            reader.PopCodec();
        }

        [Fact]
        public void ACodecLayerReadsAStringPastItsFirstDecodedSlice()
        {
            MemoryStream stream = new MemoryStream();
            Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream);
            writer.PushCodec(new XorCodec(0x5A));
            // 8190 padding bytes put the length prefix at offset 8190 and the 11 characters at
            // 8191 to 8201, so the string runs past the 8192nd byte.
            writer.Write(new byte[8190]);
            writer.Write("hello world");
            writer.PopCodec();
            writer.Flush();

            stream.Position = 0;
            Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
            reader.PushCodec(new XorCodec(0x5A), (int)stream.Length);
            Assert.Equal(8190, reader.ReadBytes(8190).Length);
            Assert.Equal("hello world", reader.ReadString());
            reader.PopCodec();
        }

        [Fact]
        public void NestedCodecLayersReadBack()
        {
            MemoryStream stream = new MemoryStream();
            Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream);
            writer.PushCodec(new XorCodec(0x5A));
            writer.PushCodec(new XorCodec(0x33));
            writer.Write(7);
            writer.PopCodec();
            writer.PopCodec();
            writer.Flush();

            stream.Position = 0;
            Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
            // Both layers span 4 bytes, because XOR keeps the length of the single int.
            reader.PushCodec(new XorCodec(0x5A), 4);
            reader.PushCodec(new XorCodec(0x33), 4);
            // Reads on a task with a 10-second limit, so a read that hangs fails the test instead
            // of blocking the run.
            System.Threading.Tasks.Task<int> read = System.Threading.Tasks.Task.Run(() => reader.ReadInt32());
            Assert.True(read.Wait(10000));
            Assert.Equal(7, read.Result);
        }

        [Fact]
        public void NestedCodecLayersPoppedAfterAPartialReadLeaveTheReaderAfterThem()
        {
            MemoryStream stream = new MemoryStream();
            Autodesk.Catalyst.Components.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream);
            // A plain int before the layers and another after them check that the reader lands
            // outside the layers at both ends.
            writer.Write(1);
            writer.PushCodec(new XorCodec(0x5A));
            writer.PushCodec(new XorCodec(0x33));
            writer.Write(2);
            writer.Write(new byte[9000]);
            writer.PopCodec();
            writer.Write(3);
            writer.Write(new byte[9000]);
            writer.PopCodec();
            writer.Write(4);
            writer.Flush();

            stream.Position = 0;
            Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
            XorCodec outer = new XorCodec(0x5A);
            XorCodec inner = new XorCodec(0x33);
            Assert.Equal(1, reader.ReadInt32());
            // The outer layer spans the inner layer's 9004 bytes plus its own 4 + 9000. The inner
            // layer spans the int 2 and its 9000 padding bytes.
            reader.PushCodec(outer, 2 * 9004);
            reader.PushCodec(inner, 9004);
            Assert.Equal(2, reader.ReadInt32());
            // Only 4 of the inner layer's 9004 bytes were read. The pop has to move past the rest
            // so that the next read lands on 3, and it calls DecoderFinish once.
            reader.PopCodec();
            Assert.Equal(1, inner.Finished);
            Assert.Equal(3, reader.ReadInt32());
            // Popping the outer layer likewise skips its unread 9000 bytes, so the plain 4
            // follows.
            reader.PopCodec();
            Assert.Equal(1, outer.Finished);
            Assert.Equal(4, reader.ReadInt32());
        }

        [Fact]
        public void MemoryFileStreamReadsBackAndOverwritesWhatItWrote()
        {
            // A unique name in the temp folder keeps parallel runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), "mfs-" + Guid.NewGuid().ToString("N") + ".bin");
            try
            {
                byte[] large = new byte[5000];
                for (int i = 0; i < large.Length; i++)
                {
                    // Values run 250 down to 0 and repeat, so the first bytes differ from the 1 to
                    // 8 and 0xAA bytes written at the same offsets.
                    large[i] = (byte)(250 - i % 251);
                }
                using (MemoryFileStream stream = new MemoryFileStream(file, FileMode.Create, FileAccess.ReadWrite))
                {
                    stream.Write(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 0, 8);
                    Assert.Equal(8, stream.Length);
                    stream.Position = 0;
                    byte[] buffer = new byte[8];
                    Assert.Equal(8, stream.Read(buffer, 0, 8));
                    Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, buffer);

                    // A large write over the bytes just read, then over a small write still pending.
                    stream.Position = 0;
                    stream.Write(large, 0, large.Length);
                    stream.Position = 0;
                    Assert.Equal(8, stream.Read(buffer, 0, 8));
                    // The segment of large is compared element by element with the buffer.
                    Assert.Equal(new ArraySegment<byte>(large, 0, 8), buffer);
                    stream.Position = 0;
                    stream.Write(new byte[] { 0xAA, 0xAA, 0xAA, 0xAA }, 0, 4);
                    stream.Position = 0;
                    // Overwrites the four 0xAA bytes just written, so the saved file has to hold
                    // large and not the earlier small write.
                    stream.Write(large, 0, large.Length);
                    stream.WriteByte(0xEE);
                    // The single byte written at 5000 extends the length by one.
                    Assert.Equal(5001, stream.Length);
                    stream.Position = 5000;
                    Assert.Equal(0xEE, stream.ReadByte());
                    // The file is read back only after this save and the dispose that follows it.
                    stream.SaveCacheToDisk();
                }
                byte[] saved = File.ReadAllBytes(file);
                Assert.Equal(5001, saved.Length);
                Assert.Equal(large, new ArraySegment<byte>(saved, 0, 5000));
                Assert.Equal(0xEE, saved[5000]);
            }
            finally
            {
                // Runs even when an assertion fails, so the temp file does not linger.
                File.Delete(file);
            }
        }

        [Fact]
        public void MemoryFileStreamKeepsWritesInMemoryUntilSaved()
        {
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
                    // The writer is flushed, yet the file on disk is still empty: writes stay in
                    // memory until SaveCacheToDisk.
                    Assert.Equal(0, new FileInfo(file).Length);

                    stream.SaveCacheToDisk();
                }
                Assert.Equal(4000, new FileInfo(file).Length);

                using (MemoryFileStream stream = new MemoryFileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
                    // Each int i sits at 4 * i. Seeking on the stream itself, backward as well as
                    // forward, 3996 gives 999, 8 gives 2 and 3992 gives 998.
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

        [Fact]
        public void MemoryFileStreamReadsIntoABufferAtAnOffset()
        {
            string file = Path.Combine(Path.GetTempPath(), "mfs-" + Guid.NewGuid().ToString("N") + ".bin");
            try
            {
                byte[] data = new byte[5000];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)(i % 251);
                }
                File.WriteAllBytes(file, data);

                using (MemoryFileStream stream = new MemoryFileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    byte[] buffer = new byte[150];
                    // Fills only buffer[100] to buffer[149] with the file's first 50 bytes and
                    // leaves the first 100 at zero.
                    Assert.Equal(50, stream.Read(buffer, 100, 50));
                    Assert.Equal(new byte[100], new ArraySegment<byte>(buffer, 0, 100));
                    Assert.Equal(new ArraySegment<byte>(data, 0, 50), new ArraySegment<byte>(buffer, 100, 50));
                    // The stream advanced by the 50 bytes read, not by offset plus count, so this
                    // read gets bytes 50 to 99.
                    Assert.Equal(50, stream.Read(buffer, 0, 50));
                    Assert.Equal(new ArraySegment<byte>(data, 50, 50), new ArraySegment<byte>(buffer, 0, 50));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MemoryFileStreamReadsAFileShorterThanAChunkWithoutSuppressMode()
        {
            string file = Path.Combine(Path.GetTempPath(), "mfs-" + Guid.NewGuid().ToString("N") + ".bin");
            try
            {
                File.WriteAllBytes(file, new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 });
                using (MemoryFileStream stream = new MemoryFileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Runs with SuppressMode off. The file's 8 bytes are the little-endian ints 1
                    // and 2.
                    stream.SuppressMode = false;
                    Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
                    Assert.Equal(1, reader.ReadInt32());
                    Assert.Equal(2, reader.ReadInt32());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MemoryFileStreamEndsAtTheEndOfTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "mfs-" + Guid.NewGuid().ToString("N") + ".bin");
            try
            {
                File.WriteAllBytes(file, new byte[] { 1, 0, 0, 0, 2, 0 });
                using (MemoryFileStream stream = new MemoryFileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Autodesk.Catalyst.Components.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
                    Assert.Equal(1, reader.ReadInt32());
                    // Only 2 bytes remain, short of the 4 an int needs, so the read throws.
                    Assert.Throws<EndOfStreamException>(() => reader.ReadInt32());
                    // The stream stands at its end after the failed read.
                    Assert.Equal(-1, stream.ReadByte());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
