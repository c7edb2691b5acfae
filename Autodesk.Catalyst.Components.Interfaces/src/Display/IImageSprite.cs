using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Interface for a sprite drawn from an image.
    /// </summary>
    public interface IImageSprite : ISprite
    {
        /// <summary>
        /// Gets or sets the extents of the sprite.
        /// </summary>
        Rectangle Extents { get; set; }

        /// <summary>
        /// Gets the texture of the sprite.
        /// </summary>
        ITexture Texture { get; }
    }
}
