using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Interface for a TriangleMesh
    /// </summary>
    public interface ITriangleMesh : IBaseMesh
    {
        /// <summary>
        /// Gets the type of triangle defined by this mesh.
        /// </summary>
        TriangleFormat Format { get;}

        /// <summary>
		/// Gets whether or not the mesh should render back facing triangles.
        /// </summary>
        bool TwoSided { get;}

		/// <summary>
		/// Gets whether or not the mesh should use the negative winding order to determine front facing.
		/// </summary>
        bool FlipWinding { get;}
    }
}
