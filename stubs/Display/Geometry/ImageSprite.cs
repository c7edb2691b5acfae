// Stand-in for the renderer: an image drawn over the scene in window pixels. It keeps the texture
// and the rectangle it is given; nothing is drawn.

using System.Drawing;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Geometry
{
    public class ImageSprite : Geometry, IImageSprite
    {
        private readonly Texture mTexture;
        private Rectangle mExtents;

        /// <summary>
        /// A sprite of the image, at the window origin and the image's size.
        /// </summary>
        public ImageSprite(IStorageProvider provider, Image image)
            : base(provider)
        {
            mTexture = new Texture(provider, image);
            mExtents = image == null ? Rectangle.Empty : new Rectangle(Point.Empty, image.Size);
        }

        public Rectangle Extents
        {
            get { return mExtents; }
            set { mExtents = value; }
        }

        public Texture Texture
        {
            get { return mTexture; }
        }

        ITexture IImageSprite.Texture
        {
            get { return mTexture; }
        }

        /// <summary>
        /// A sprite lies in the window, not in the scene, so it adds nothing to scene bounds.
        /// </summary>
        public override Bounds Bounds
        {
            get { return new Bounds(_StorageProvider); }
        }
    }
}
