/*
 * Holds the renderer's caches for one stored object: one slot per cache kind plus an ordered list
 * of decal vertex buffer caches. A setter stores a cache only when its capability bit is set in
 * mCapabilities, which the constructor seeds and GetCacheContainer can only widen. InvalidateCache
 * disposes everything held, empties every slot and then raises OnCacheDirty with
 * RenderCacheDirtyFlags.All.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
	/// <summary>
	/// A storage object that keeps the renderer's caches for it. Only the caches of its
	/// capabilities are kept; InvalidateCache drops them all and tells the listeners.
	/// </summary>
	public abstract class RenderCacheContainer : StorageObject, IRenderCacheContainer
	{
		private RenderCacheContainerCapabilities mCapabilities;
		private IRenderCacheForVertexBuffer mFrontVertexBufferCache;
		private IRenderCacheForIndexBuffer mIndexBufferCache;
		/// <summary>
		/// Decal caches keep the order they were added in; the index given to
		/// GetDecalVertexBufferCache is a position in this list, and InvalidateCache is the only
		/// thing that shrinks it.
		/// </summary>
		private List<IRenderCacheForVertexBuffer> mDecalVertexBufferCaches = new List<IRenderCacheForVertexBuffer>();
		private IRenderCacheForTexture mTextureCache;
		private IRenderCacheForProtein mProteinCache;
		private IRenderCacheForGeometryDef mGeometryCache;

		protected RenderCacheContainer(IRegisteredTypeActivationContext context, RenderCacheContainerCapabilities capabilities)
			: base(context)
		{
			mCapabilities = capabilities;
		}

		protected RenderCacheContainer(IStorageProvider provider, RenderCacheContainerCapabilities capabilities)
			: base(provider)
		{
			mCapabilities = capabilities;
		}

		public event RenderCacheDirtyEventHandler OnCacheDirty;

		public RenderCacheContainerCapabilities CacheCapabilities
		{
			get { return mCapabilities; }
		}

		/// <summary>
		/// This container, which now also keeps the asked caches.
		/// </summary>
		public IRenderCacheContainer GetCacheContainer(RenderCacheContainerCapabilities cacheCapabilities)
		{
			// OR only adds bits, so a capability once granted is never removed; a container made
			// with FrontVertexBufferCache and then asked for TextureCache accepts both kinds
			// afterwards.
			mCapabilities |= cacheCapabilities;
			return this;
		}

		private bool Can(RenderCacheContainerCapabilities capability)
		{
			// True when any bit of the argument is set; with a single flag that means the flag was
			// granted.
			return (mCapabilities & capability) != 0;
		}

		public IRenderCacheForVertexBuffer GetFrontVertexBufferCache()
		{
			return mFrontVertexBufferCache;
		}

		public void SetFrontVertexBufferCache(IRenderCacheForVertexBuffer cache)
		{
			// Without the capability the cache is not stored and the caller keeps it; a cache
			// replaced here is not disposed, since only InvalidateCache disposes.
			if (Can(RenderCacheContainerCapabilities.FrontVertexBufferCache))
			{
				mFrontVertexBufferCache = cache;
			}
		}

		public IRenderCacheForIndexBuffer GetIndexBufferCache()
		{
			return mIndexBufferCache;
		}

		public void SetIndexBufferCache(IRenderCacheForIndexBuffer cache)
		{
			if (Can(RenderCacheContainerCapabilities.IndexBufferCache))
			{
				mIndexBufferCache = cache;
			}
		}

		public IRenderCacheForVertexBuffer GetDecalVertexBufferCache(int index)
		{
			// An out-of-range index returns null instead of throwing; with two decal caches, index
			// 2 and index -1 both give null.
			return (index >= 0 && index < mDecalVertexBufferCaches.Count) ? mDecalVertexBufferCaches[index] : null;
		}

		public void AddDecalVertexBufferCache(IRenderCacheForVertexBuffer cache)
		{
			// Decal caches are gated by the BackVertexBufferCache bit, not by a flag of their own.
			if (Can(RenderCacheContainerCapabilities.BackVertexBufferCache))
			{
				mDecalVertexBufferCaches.Add(cache);
			}
		}

		public IRenderCacheForTexture GetTextureCache()
		{
			return mTextureCache;
		}

		public void SetTextureCache(IRenderCacheForTexture cache)
		{
			if (Can(RenderCacheContainerCapabilities.TextureCache))
			{
				mTextureCache = cache;
			}
		}

		public IRenderCacheForProtein GetProteinCache()
		{
			return mProteinCache;
		}

		public void SetProteinCache(IRenderCacheForProtein cache)
		{
			if (Can(RenderCacheContainerCapabilities.ProteinCache))
			{
				mProteinCache = cache;
			}
		}

		public IRenderCacheForGeometryDef GetGeometryCache()
		{
			return mGeometryCache;
		}

		public void SetGeometryCache(IRenderCacheForGeometryDef cache)
		{
			// Unlike the other setters, this one stores the cache whatever the capabilities are.
			mGeometryCache = cache;
		}

		/// <summary>
		/// Drops every cache, disposing each, then tells the listeners that all are dirty.
		/// </summary>
		public void InvalidateCache()
		{
			// Disposal comes before the slots are cleared, because afterwards the references would
			// be gone; the helper skips empty slots, so a second call disposes nothing.
			Dispose(mFrontVertexBufferCache);
			Dispose(mIndexBufferCache);
			Dispose(mTextureCache);
			Dispose(mProteinCache);
			Dispose(mGeometryCache);
			foreach (IRenderCacheForVertexBuffer cache in mDecalVertexBufferCaches)
			{
				Dispose(cache);
			}

			mFrontVertexBufferCache = null;
			mIndexBufferCache = null;
			mTextureCache = null;
			mProteinCache = null;
			mGeometryCache = null;
			mDecalVertexBufferCaches.Clear();

			// Raised last, after every slot and the decal list are empty, so a listener that reads
			// the container finds every getter returning null.
			if (OnCacheDirty != null)
			{
				OnCacheDirty(this, RenderCacheDirtyFlags.All);
			}
		}

		private static void Dispose(System.IDisposable cache)
		{
			if (cache != null)
			{
				cache.Dispose();
			}
		}
	}
}
