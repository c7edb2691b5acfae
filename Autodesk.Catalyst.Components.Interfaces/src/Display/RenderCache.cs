using System;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
	/// Render cache container capabilities.
    /// </summary>
    [Flags]
    public enum RenderCacheContainerCapabilities : byte
    {
		/// <summary>
		/// None
		/// </summary>
        None = 0x00,
		/// <summary>
		/// Cache vertex buffers into a core specific type.
		/// </summary>
        FrontVertexBufferCache = 0x01,
		/// <summary>
		/// Cache back vertex buffers into a core specific type.  These
		/// vertex buffers should map 1 to 1 with the associated decal textures.
		/// </summary>
		/// <remarks>
		/// In OpenGL the vertex buffers (also known as vertex buffer objects or VBO's) are the same
		/// type as the index buffers.  This should likely be a parameter to whatever API asks
		/// for the index buffer.
		/// The indexes stored in an index buffer are references to vertex buffer information.
		/// In OpenGL a decal texture can contain transparency and thus
		/// a specific vertex buffer (or set of vertex buffers) is needed to avoid Z buffer
		/// fighting issues (also known as chatter).
		/// </remarks>
        BackVertexBufferCache = 0x02,
		/// <summary>
		/// Cache indexs into the vertex buffers of a core specific type.
		/// </summary>
        IndexBufferCache = 0x04,
		/// <summary>
		/// Cache a texture as a core specific type.
		/// </summary>
        TextureCache = 0x08,
        /// <summary>
        /// Cache a Protein representation.
        /// </summary>
        ProteinCache = 0x10,
        /// <summary>
		/// All
        /// </summary>
        All = 0xFF
    }

    /// <summary>
    /// Handles notification that a render cache is dirty.
    /// </summary>
    public delegate void RenderCacheDirtyEventHandler(object sender, RenderCacheDirtyFlags dirtyFlags);

	/// <summary>
	/// A container that knows how to cache graphical information for faster display.
	/// </summary>
	/// <example>
	/// In this example we will discuss the OpenGL caching methology.
	/// A container may cache a texture, vertex buffers, and a index buffer.
	/// A Mesh will declare at most one texture.  Any single vertex in the Mesh may
	/// contain a color.
	/// In OpenGL the vertex buffers are the same type as the index buffers.  This means
	/// that these 'types' can be passed into the same API and as long as a texture is
	/// bound to the context then we are ready to draw.
	/// </example>
    public interface IRenderCacheContainer
	{
		/// <summary>
		/// Gets the cache capabilities.
		/// </summary>
		/// <value>The cache capabilities.</value>
        RenderCacheContainerCapabilities CacheCapabilities { get;}

		/// <summary>
		/// Gets the cache container.
		/// </summary>
		/// <param name="cacheCapabilities">The cache capabilities.</param>
		/// <returns>A cache container that has the cachecapabilities given.  This could
		/// return a completely different RenderCacheContainer, it could augment the existing
		/// container, or it could return a reference to this container.  Bottom line, use
		/// the results of this call and not the object the method is called on.</returns>
        IRenderCacheContainer GetCacheContainer(RenderCacheContainerCapabilities cacheCapabilities);

		/// <summary>
		/// Gets a vertex buffer cache for the front faces (winding order as specified in
		/// <see cref="ITriangleMesh.FlipWinding"/>.
		/// </summary>
		/// <returns>The render cache vertex buffer for the front faces or null if one
		/// is not cached.</returns>
        IRenderCacheForVertexBuffer GetFrontVertexBufferCache();

		/// <summary>
		/// Sets the front face vertex buffer cache.
		/// </summary>
		/// <param name="cache">The cache.</param>
        void SetFrontVertexBufferCache(IRenderCacheForVertexBuffer cache);

		/// <summary>
		/// Gets the index buffer cache.
		/// </summary>
		/// <returns>The cached index buffer or null</returns>
        IRenderCacheForIndexBuffer GetIndexBufferCache();

		/// <summary>
		/// Sets the index buffer cache.
		/// </summary>
		/// <param name="cache">The cache.</param>
        void SetIndexBufferCache(IRenderCacheForIndexBuffer cache);

		/// <summary>
		/// Gets the decal vertex buffer cache.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>null if the cached decal vertex buffer cache does not exist.</returns>
        IRenderCacheForVertexBuffer GetDecalVertexBufferCache(int index);

		/// <summary>
		/// Adds the decal vertex buffer cache.
		/// </summary>
		/// <param name="cache">The cache.</param>
        void AddDecalVertexBufferCache(IRenderCacheForVertexBuffer cache);

		/// <summary>
		/// Gets the texture cache.
		/// </summary>
		/// <returns></returns>
        IRenderCacheForTexture GetTextureCache();

		/// <summary>
		/// Sets the texture cache.
		/// </summary>
		/// <param name="cache">The cache.</param>
        void SetTextureCache(IRenderCacheForTexture cache);

        /// <summary>
        /// Gets the Protein Representation cache.
        /// </summary>
        /// <returns></returns>
        IRenderCacheForProtein GetProteinCache();

        /// <summary>
        /// Sets the Protein Representation cache.
        /// </summary>
        /// <param name="cache">The cache.</param>
        void SetProteinCache(IRenderCacheForProtein cache);
        
		/// <summary>
		/// Gets the geometry cache.
		/// </summary>
		/// <returns></returns>
        IRenderCacheForGeometryDef GetGeometryCache();

		/// <summary>
		/// Sets the geometry cache.
		/// </summary>
		/// <param name="cache">The cache.</param>
        void SetGeometryCache(IRenderCacheForGeometryDef cache);

		/// <summary>
		/// Invalidates the cache.
		/// </summary>
		void InvalidateCache();

		/// <summary>
		/// Occurs when cache is dirty, typically clients will either listen to this event forward
		/// the request to the next cache container eventually causing redraws to occur.
		/// </summary>
        /// <remarks>
        /// Caches can be dirty from cold start (empty) or a cache(s) may "know" about changes to a mesh.
        /// This event allows the mesh to "know" about what caches know about the mesh.
        /// Since a vertex buffer may contain the positions for the vertices, the texture cache
        /// may remain valid.  Therefore we leave open which caches are dirty.  However unless all
        /// caches are dirty the mesh is still in an unknown state.
        /// </remarks>
        event RenderCacheDirtyEventHandler OnCacheDirty;
	}

	/// <summary>
	/// Represents the cached protein representation in a renderer.
	/// </summary>
	public interface IRenderCacheForProtein : IRenderCache, IDisposable
	{
		/// <summary>
		/// Gets the asset instance.
		/// </summary>
		/// <value>The asset instance.</value>
		IntPtr AssetInstance { get; }
	}
}
