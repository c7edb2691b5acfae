using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Interface for all functionality related to Texture instances.
    /// </summary>
	/// <remarks>
	/// The host is free to choose how to implement the methods as long
	/// as when the host calls one of the set methods the host gets the
	/// same values when making that same method call to read the values back
	/// </remarks>
    public interface ITexture
    {
		/// <summary>
		/// Gets the bitmap drawing.
		/// </summary>
		/// <value>The bitmap.</value>
        Bitmap Bitmap { get; }
        
		/// <summary>
		/// Gets or sets the texture matrix.
		/// </summary>
		/// <value>The texture matrix.</value>
		Matrix3d TextureMatrix { get;set;}

		/// <summary>
		/// Gets a value indicating whether this instance has transparency.
		/// </summary>
		/// <value><c>true</c> if this instance has transparency; otherwise, <c>false</c>.</value>
        bool HasTransparency { get;}

		/// <summary>
		/// Gets or sets the texture address.
		/// </summary>
		/// <value>The texture address.</value>
        TextureAddress TextureAddress { get;set;}
        
        /// <summary>
        /// Gets a value indicating whether this instance is a decal.
        /// </summary>
        /// <value><c>true</c> if this instance is a decal; otherwise, <c>false</c>.</value>
        bool Decal { get;}
	}
}
