/*
 * Turns annotation shapes into display entity containers and fills in their text or image content
 * in window coordinates. Text placement runs through LineNumber, which lays the plain message out
 * in a hidden TextBoxEx of the block's size to learn where lines wrap. ComputeSize then measures
 * each line so the block can be centred on its window position, and images are centred the same
 * way using their bounding box. The two update methods read the active model document's view,
 * which must exist.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    internal class ShapeConvertor
    {
        /// <summary>
        /// Concatenates the entities of all profile paths, in path order, into one container; a
        /// profile with no paths gives an empty container.
        /// </summary>
        internal EntityContainer Convert(Shape shape)
        {
            var entities = new List<Entity2d>();

            foreach (var path in shape.Profile.Paths)
            {
                entities.AddRange(path.Entities);
            }

            return new EntityContainer(entities);
        }

        internal EntityContainer Convert(Profile profile)
        {
            var entities = new List<Entity2d>();

            foreach (var path in profile.Paths)
            {
                entities.AddRange(path.Entities);
            }

            return new EntityContainer(entities);
        }

        internal void UpdateTextInformation(TextBlock textBlock, EntityContainer entityContainer)
        {
            var activeView = (Framework.Objects.Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;

            var textInfo = new TextInfomation();
            entityContainer.TextInformation = textInfo;

            // Message holds RTF; these calls extract the plain text and the formatting used for
            // layout, and only the three style flags below are kept from the style.
            var message = RTFConvertor.GetText(textBlock.Text.Message);
            var fontSize = RTFConvertor.GetFontSize(textBlock.Text.Message);
            var fontName = RTFConvertor.GetFontName(textBlock.Text.Message);
            var fontColor = RTFConvertor.GetFontColor(textBlock.Text.Message);
            var fontStyle = RTFConvertor.GetFontStyle(textBlock.Text.Message);
            var bold = (fontStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold;
            var italic = (fontStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic;
            var underline = (fontStyle & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline;
           
            var pos = activeView.WorldToWindow(textBlock.Position);
            var lineSizes = (IList<int>)null;
            // lineSizes receives the character count of each wrapped line, line breaks included,
            // so they sum to the message length and can be walked with Substring.
            var lineCount = LineNumber(new Size(textBlock.Size.Width, textBlock.Size.Height),
                message, out lineSizes, fontName, fontSize, bold, italic, underline);

            int width = 0;
            int height = 0;
            int lineHeight = 0;
            int lastIndex = 0;
            // First pass measures each line to find the widest; lineHeight ends up as the height
            // of the last line measured, and with zero lines width and height stay 0.
            for (var i = 0; i < lineCount; i++)
            {
                var text = message.Substring(lastIndex, lineSizes[i]);
                // An empty char array makes TrimEnd strip trailing white space, so a line's break
                // or trailing spaces don't add to its width.
                text = text.TrimEnd(new char[]{});
                
                var size = ComputeSize(fontName, text, fontSize);
                lineHeight = size.Height;
                if (width < size.Width)
                {
                    width = size.Width;
                }
                lastIndex += lineSizes[i];
            }

            height = lineCount * lineHeight;

            // Centres the block on the converted position, then shifts y by one line height; e.g.
            // width 120, three lines of height 20 and centre (200,100) give x 140 and y 100 − 30 +
            // 20 = 90.
            pos.x -= width / 2;
            pos.y -= height / 2;

            pos.y += lineHeight;

            textInfo.Position = pos;
            textInfo.LineHeight = lineHeight;
            lastIndex = 0;

            for (var i = 0; i < lineCount; i++)
            {
                
                var text = message.Substring(lastIndex, lineSizes[i]);
                text = text.TrimEnd(new char[] { });
                var tf = new TextFrame();
                tf.Text = text;

                lastIndex += lineSizes[i];

                textInfo.AddText(tf);
            }

            textInfo.FontSize = fontSize;
            textInfo.Font = fontName;
            textInfo.TextColor = fontColor;
            textInfo.Bold = bold;
            textInfo.Italic = italic;
            textInfo.Underline = underline;
           
        }

        internal void UpdateImageInformation(ImageBlock imageBlock, EntityContainer entityContainer)
        {
            var activeView = (Framework.Objects.Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;

            var imageInfo = new ImageInformation();
            imageInfo.Image = imageBlock.Texture.Bitmap;
            var pos = activeView.WorldToWindow(imageBlock.Position);

            // The image is sized to the profile's circumscribed bounding box and moved back by
            // half that size, so the box is centred on the block's window position.
            imageInfo.Size = imageBlock.Profile.CircumscribedBoundingBox;
            imageInfo.Position = new Point2d(pos.x - imageInfo.Size.Width / 2,
                pos.y - imageInfo.Size.Height / 2);

            // Every entity of the image block's shape outline is handed to the image information
            // as path geometry.
            foreach (var path in imageBlock.Shape.Profile.Paths)
            {
                foreach (var entity in path.Entities)
                {
                    imageInfo.AddPathGeometry(entity);
                }
            }

            entityContainer.ImageInformation = imageInfo;
        }

        /// <summary>
        /// Compute size from size,font and text.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="size"></param>
        /// <param name="fontName"></param>
        /// <returns></returns>
        public System.Drawing.Size ComputeSize(string fontName, string text, float size)
        {
            // Measures with a regular font of the given name at the given size in pixels; the font
            // is disposed once the size is taken.
            using (var font = new Font(fontName, size, GraphicsUnit.Pixel))
            {
                return TextRenderer.MeasureText(text, font); 
            }
        }

        public int LineNumber(System.Drawing.Size proposedSize,
            string text, out IList<int> lineSizes, 
            string font, float fontSize,
            bool bold, bool italic, bool underline)
        {
            // The text box is never shown; giving it the block's size and the styled font lets its
            // own word wrapping decide where lines break.
            lineSizes = new List<int>();
            var textBox = new TextBoxEx();
            textBox.Size = proposedSize;
            textBox.Text = text;

            //Set font style
            var style = System.Drawing.FontStyle.Regular;
            if (bold)
            {
                style |= System.Drawing.FontStyle.Bold;
            }
            if (italic)
            {
                style |= System.Drawing.FontStyle.Italic;
            }
            if (underline)
            {
                style |= System.Drawing.FontStyle.Underline;
            }

            var textFont = new System.Drawing.Font(font, fontSize, style,GraphicsUnit.Pixel);
            textBox.Font = textFont;
            for (var i = 0; i < textBox.LineCount; i++)
            {
                // LineIndex gives the first character of the line; the distance to the next
                // line's first character gives that line's length including any line break.
                var start = textBox.LineIndex(i);
                var length = i + 1 < textBox.LineCount ? textBox.LineIndex(i + 1) - start : textBox.TextLength - start;
                lineSizes.Add(length);
            }

            var lineCount = textBox.LineCount;
            textBox.Dispose();
            textFont.Dispose();
            return lineCount;
        }

    }

    /// <summary>
    /// A borderless multiline text box that reports how its text is broken into lines, through the
    /// text box's own line methods (the edit control's messages, which they stand for on Windows,
    /// find no answer elsewhere).
    /// </summary>
    public class TextBoxEx : TextBox
    {
        public TextBoxEx()
        {
            // Multiline is needed for wrapping to happen at all, and removing the border and
            // scroll bars leaves the whole box width to the text.
            this.Multiline = true;
            this.BorderStyle = BorderStyle.None;
            ScrollBars = ScrollBars.None;
        }

        /// <summary>
        /// Gets the number of lines the text is laid out in.
        /// </summary>
        public int LineCount
        {
            get
            {
                // The handle is made first, so that the text is wrapped to the box's width.
                var handle = this.Handle;
                var count = 0;
                while (LineIndex(count) >= 0)
                {
                    count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Gets the character index of the first character of the given line.
        /// </summary>
        public int LineIndex(int Index)
        {
            return GetFirstCharIndexFromLine(Index);
        }

        /// <summary>
        /// Gets the length of the line holding the given character index, up to the next line.
        /// </summary>
        public int LineLength(int Index)
        {
            // Finds the first line that starts after Index and returns the distance to it, or to
            // the end of the text on the last line; with lines starting at 0, 6 and 12, Index 6
            // gives 12 − 6 = 6.
            var next = 0;
            while (LineIndex(next) >= 0 && LineIndex(next) <= Index)
            {
                next++;
            }
            return (LineIndex(next) < 0 ? TextLength : LineIndex(next)) - Index;
        }
    }
}
