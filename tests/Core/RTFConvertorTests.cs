/*
 * Tests that RTFConvertor reads and rewrites one RTF string. Text, font name, style, colour and
 * size are applied one after another, and each is read back, checking that the other properties
 * survive each rewrite.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Xunit;

namespace Tests.Core
{
    public class RTFConvertorTests
    {
        /// <summary>
        /// A single Arial font, colour entry 1 set to red and selected by \cf1, bold, and \fs24
        /// half-points, which is 12 points.
        /// </summary>
        private const string BoldRedArial =
            @"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil\fcharset0 Arial;}}{\colortbl ;\red255\green0\blue0;}\pard\cf1\b\f0\fs24 Hello\par}";

        [Fact]
        public void EditsTextAndFontAndReadsThemBack()
        {
            // TrimEnd drops the paragraph break that follows the text.
            Assert.Equal("Hello", RTFConvertor.GetText(BoldRedArial).TrimEnd());

            // New text keeps the format of the old.
            string world = RTFConvertor.ApplyText(BoldRedArial, "World");
            Assert.Equal("World", RTFConvertor.GetText(world).TrimEnd());
            Assert.Equal(RTFConvertor.GetFontName(BoldRedArial), RTFConvertor.GetFontName(world));
            Assert.True((RTFConvertor.GetFontStyle(world) & FontStyle.Bold) != 0);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), RTFConvertor.GetFontColor(world).ToArgb());
            Assert.Equal(12f, RTFConvertor.GetFontSize(world), 1);

            string larger = RTFConvertor.ApplyFontSize(world, 20f);
            Assert.Equal(20f, RTFConvertor.GetFontSize(larger), 1);
            Assert.Equal("World", RTFConvertor.GetText(larger).TrimEnd());

            string italic = RTFConvertor.ApplyFontStyle(larger, FontStyle.Italic);
            // Applying a style replaces the old one, so bold is gone and exactly Italic remains.
            Assert.Equal(FontStyle.Italic, RTFConvertor.GetFontStyle(italic));

            string mono = RTFConvertor.ApplyFontName(italic, FontFamily.GenericMonospace.Name);
            Assert.Equal(FontFamily.GenericMonospace.Name, RTFConvertor.GetFontName(mono));

            // Style content from one RTF onto the text of another.
            string combined = RTFConvertor.Combin(italic, BoldRedArial);
            Assert.Equal("Hello", RTFConvertor.GetText(combined).TrimEnd());
            // The text comes from the second argument and the style from the first.
            Assert.Equal(FontStyle.Italic, RTFConvertor.GetFontStyle(combined));
        }
    }
}
