using System;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Flags specifing specific properties of the resulting image. 
    /// </summary>
    [Flags]
    public enum DrawImageFlags : byte
    {
        // Common flags
        None = 0x00,                        // No flags specified

        // Image flags
        TransparentBackground = 0x01,       // For images with a transparent background                                                                            
        HighQualityThumbnail = 0x02,        // For images with a transparent background -- Deprecated after 2010
        TightFit = 0x04,                    // Render to an image that has the exact contents of the user interface element rendered to it pixel for pixel.
        HighQuality = 0x08,                 // For images that should be produced using the highest quality settings available.
        Thumbnail = 0x10,                   // For images that will be used as thumbnails, custom render properties are ignored. Environment is rendered. 
        AntiAlias = 0x20,                   // The image will be rendered using anti-aliasing
        AllowRealistic = 0x40,              // Allow realistic mode when calling into RedDotRT render

        /// <summary>
        /// All sets every bit of the byte, including 0x80, which has no named flag.
        /// </summary>
        DRAWIMAGE_CAMERACAPTURE = TightFit, // The camera's view exactly as the window shows it.
        Transparent = TransparentBackground,    // The names other callers use for the flags above.
        dispRealisticImage = AllowRealistic,
        Shaded = None,                      // The window's own look (shaded, with edges, its background),
        Edges = None,                       // which is what an image shows without other flags.
        ApplyBackground = None,
        NoVectorOutput = None,              // Images are always raster images.
        DisableProgressCallback = None,     // Images are drawn at once, without progress reports.
        RubberBandDisplayList = None,       // The display lists a window draws are always included.
        UseMattes = 0x80,                   // Draw the mattes (the masks around detail views) into the image.
        All = 0xFF,                         // Shortcut to indicate all of the above flags are to be used. Cannot be used for ThumbnailAsync.
    }
}
