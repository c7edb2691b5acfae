using System;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
	/// <summary>
	/// A node of the renderer's scene graph, as a graphics factory builds it for a display node.
	/// </summary>
	public interface INode
	{
	}

	/// <summary>
	/// A 2D image drawn over the scene.
	/// </summary>
	public interface ISprite
	{
	}

	/// <summary>
	/// A renderer of a window, as IRendererFactory creates it.
	/// </summary>
	public interface IRenderer
	{
	}

	/// <summary>
	/// Data the renderer keeps for a display object between frames.
	/// </summary>
	public interface IRenderCache
	{
	}

	public interface IRenderCacheForVertexBuffer : IRenderCache, IDisposable
	{
	}

	public interface IRenderCacheForIndexBuffer : IRenderCache, IDisposable
	{
	}

	public interface IRenderCacheForTexture : IRenderCache, IDisposable
	{
	}

	public interface IRenderCacheForGeometryDef : IRenderCache, IDisposable
	{
	}
}
