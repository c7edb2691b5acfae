/*
 * Encodes two solid-colour frames into a temporary file in the order Start, Encode for each frame,
 * Finish. It then checks the raw bytes against the RIFF AVI layout.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Catalyst.Novastar.PlugIns.AVI.Encoder;
using Xunit;

namespace Tests.Native
{
    public class AVIEncoderTests
    {
        [Fact]
        public void FramesAreEncodedOneByOneAndReadBackFromTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".avi");
            AVIEncoder encoder = new AVIEncoder();

            // The header asks for 8 x 6 frames while the bitmaps are 16 x 12, so each frame is
            // scaled down when encoded.
            Assert.True(encoder.Start(new AVIEncoderHeader { Filename = file, FramesPerSecond = 10, Size = new Size(8, 6) }));
            foreach (Color color in new[] { Color.Red, Color.Blue })
            {
                using (Bitmap bitmap = new Bitmap(16, 12))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                        graphics.Clear(color);
                    Assert.True(encoder.Encode(new AVIEncoderFrame { Bitmap = bitmap }));
                }
            }
            Assert.True(encoder.Finish(new AVIEncoderFooter()));

            byte[] avi = File.ReadAllBytes(file);
            File.Delete(file);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(avi, 0, 4));
            Assert.Equal("AVI ", Encoding.ASCII.GetString(avi, 8, 4));
            // The hdrl list opens right after the 12-byte RIFF header, so the main header's data
            // starts at 32. Offset 48 is its total frame count (2) and offset 64 its width (8).
            Assert.Equal(2, BitConverter.ToInt32(avi, 48));
            Assert.Equal(8, BitConverter.ToInt32(avi, 64));
            // The frames follow the movi list: 8 x 6 pixels scaled from the bitmaps, blue, green, red, alpha.
            Assert.Equal("00db", Encoding.ASCII.GetString(avi, 224, 4));
            Assert.Equal(8 * 6 * 4, BitConverter.ToInt32(avi, 228));
            // The red first frame's first pixel is at 232, just past its 8-byte chunk header. The
            // second frame's first pixel is 192 pixel bytes plus another 8-byte header further on,
            // and it is blue.
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, avi.Skip(232).Take(4));
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, avi.Skip(232 + 8 + 8 * 6 * 4).Take(4));
        }
    }
}
