/*
 * Keeps one Texture per Bitmap for the whole process through a single shared instance. GetTexture
 * first drops the texture of a replaced bitmap, then returns the cached texture for the new one,
 * or builds and caches it. Passing a null bitmap only drops the old texture and returns null.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Utility
{
    /// <summary>
    /// Keeps one texture for each picture that annotations show; the texture of a picture that is
    /// replaced is dropped.
    /// </summary>
    public class TextureCacheManager
    {
        public static readonly TextureCacheManager Instance = new TextureCacheManager();

        /// <summary>
        /// Keyed by the Bitmap object, so two separate bitmaps with the same pixels get separate
        /// textures.
        /// </summary>
        private readonly Dictionary<Bitmap, Texture> mTextures = new Dictionary<Bitmap, Texture>();

        public Texture GetTexture(Bitmap bitmap, Bitmap oldBitmap)
        {
            Texture oldTexture;
            // Drops the old texture only when the old bitmap differs from the new one, so passing
            // the same bitmap as both keeps its texture.
            if (oldBitmap != null && oldBitmap != bitmap && mTextures.TryGetValue(oldBitmap, out oldTexture))
            {
                // The texture's cache is invalidated before its entry is removed from the map.
                oldTexture.InvalidateCache();
                mTextures.Remove(oldBitmap);
            }
            if (bitmap == null)
                return null;
            Texture texture;
            if (!mTextures.TryGetValue(bitmap, out texture))
            {
                // New textures use the storage provider of the application's active document at
                // the moment of the call.
                texture = new Texture(Application.ApplicationInstance.ActiveDocument._StorageProvider, bitmap);
                mTextures[bitmap] = texture;
            }
            return texture;
        }
    }
}
