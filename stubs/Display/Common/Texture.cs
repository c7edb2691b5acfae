// Stand-in for the renderer: an image used as a texture. It keeps the bitmap (given, or read from a
// file) and its mapping; it holds no device caches, so its cache slots stay empty.

using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public class Texture : StorageObject, ITexture, IRenderCacheContainer
    {
        private Bitmap mBitmap;
        private Matrix3d mTextureMatrix = Matrix3d.Identity;
        private TextureAddress mTextureAddress = TextureAddress.Wrap;

        public Texture(IStorageProvider provider, Image image)
            : base(provider)
        {
            mBitmap = image as Bitmap ?? (image == null ? null : new Bitmap(image));
        }

        /// <summary>
        /// Reads the image from the file; a file that cannot be read leaves the texture without one.
        /// </summary>
        public Texture(IStorageProvider provider, string fileName)
            : base(provider)
        {
            try
            {
                mBitmap = new Bitmap(fileName);
            }
            catch (System.Exception)
            {
                mBitmap = null;
            }
        }

        public Texture(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.SaveBitmap("Bitmap", mBitmap);
            stream.SaveMatrix3d("TextureMatrix", mTextureMatrix);
            stream.SaveInt32("TextureAddress", (int)mTextureAddress);
            stream.SaveBoolean("Decal", Decal);
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            int address;
            bool decal;
            stream.LoadBitmap("Bitmap", out mBitmap);
            stream.LoadMatrix3d("TextureMatrix", out mTextureMatrix);
            stream.LoadInt32("TextureAddress", out address);
            stream.LoadBoolean("Decal", out decal);
            mTextureAddress = (TextureAddress)address;
            Decal = decal;
        }

        public Bitmap Bitmap
        {
            get { return mBitmap; }
        }

        public Matrix3d TextureMatrix
        {
            get { return mTextureMatrix; }
            set { mTextureMatrix = value; }
        }

        public TextureAddress TextureAddress
        {
            get { return mTextureAddress; }
            set { mTextureAddress = value; }
        }

        public bool Decal { get; set; }

        /// <summary>
        /// True when the bitmap has an alpha channel.
        /// </summary>
        public bool HasTransparency
        {
            get { return mBitmap != null && Image.IsAlphaPixelFormat(mBitmap.PixelFormat); }
        }

        #region IRenderCacheContainer

        public event RenderCacheDirtyEventHandler OnCacheDirty;

        public RenderCacheContainerCapabilities CacheCapabilities
        {
            get { return RenderCacheContainerCapabilities.TextureCache; }
        }

        public IRenderCacheContainer GetCacheContainer(RenderCacheContainerCapabilities cacheCapabilities)
        {
            return (cacheCapabilities & CacheCapabilities) != 0 ? this : null;
        }

        public IRenderCacheForVertexBuffer GetFrontVertexBufferCache() { return null; }

        public void SetFrontVertexBufferCache(IRenderCacheForVertexBuffer cache) { }

        public IRenderCacheForIndexBuffer GetIndexBufferCache() { return null; }

        public void SetIndexBufferCache(IRenderCacheForIndexBuffer cache) { }

        public IRenderCacheForVertexBuffer GetDecalVertexBufferCache(int index) { return null; }

        public void AddDecalVertexBufferCache(IRenderCacheForVertexBuffer cache) { }

        public IRenderCacheForTexture GetTextureCache() { return null; }

        public void SetTextureCache(IRenderCacheForTexture cache) { }

        public IRenderCacheForProtein GetProteinCache() { return null; }

        public void SetProteinCache(IRenderCacheForProtein cache) { }

        public IRenderCacheForGeometryDef GetGeometryCache() { return null; }

        public void SetGeometryCache(IRenderCacheForGeometryDef cache) { }

        /// <summary>
        /// Tells the listeners that the texture changed.
        /// </summary>
        public void InvalidateCache()
        {
            if (OnCacheDirty != null)
            {
                OnCacheDirty(this, RenderCacheDirtyFlags.TextureCacheDirty);
            }
        }

        #endregion
    }
}
