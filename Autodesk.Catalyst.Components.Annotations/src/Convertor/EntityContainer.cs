using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    /// <summary>
    /// A group of 2D entities in window coordinates, placed by a matrix and drawn with one line and
    /// fill; it carries the text or the image that the annotation shows, if any.
    /// </summary>
    public class EntityContainer
    {
        private readonly List<Entity2d> mEntities;

        public EntityContainer(IEnumerable<Entity2d> entities)
        {
            mEntities = new List<Entity2d>(entities);
            Matrix = Matrix2d.Identity;
        }

        public List<Entity2d> Entities
        {
            get { return mEntities; }
        }

        public Matrix2d Matrix { get; set; }

        public Color LineColor { get; set; }

        public Color FillColor { get; set; }

        public int LineWidth { get; set; }

        public TextInfomation TextInformation { get; set; }

        public ImageInformation ImageInformation { get; set; }
    }

    /// <summary>
    /// The lines of a text, their font and where the first line starts in the window.
    /// </summary>
    public class TextInfomation
    {
        private readonly List<TextFrame> mTextFrames = new List<TextFrame>();

        public Point2d Position { get; set; }

        public int LineHeight { get; set; }

        public string Font { get; set; }

        public float FontSize { get; set; }

        public Color TextColor { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        public IEnumerable<TextFrame> TextFrames
        {
            get { return mTextFrames; }
        }

        public void AddText(TextFrame textFrame)
        {
            mTextFrames.Add(textFrame);
        }
    }

    /// <summary>
    /// One line of a text.
    /// </summary>
    public class TextFrame
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// An image, its size and place in the window, and the outline that clips it.
    /// </summary>
    public class ImageInformation
    {
        private readonly List<Entity2d> mClipPath = new List<Entity2d>();

        public Bitmap Image { get; set; }

        public Size Size { get; set; }

        public Point2d Position { get; set; }

        public List<Entity2d> ClipPath
        {
            get { return mClipPath; }
        }

        public void AddPathGeometry(Entity2d entity)
        {
            mClipPath.Add(entity);
        }
    }
}
