using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Interface to a data interface for the members of a vertex buffer.
    /// </summary>
    public interface IVertexBufferData
    {
        /// <summary>
        /// Gets a value indicating whether this vertex buffer data has positions.
        /// </summary>
        /// <value><c>true</c> if this instance has positions; otherwise, <c>false</c>.</value>
        bool HasPositions { get; }

        /// <summary>
        /// Number of vertex positions
        /// </summary>
        int PositionCount { get; }

        /// <summary>
        /// Gets a value indicating whether this vertex buffer data has colors.
        /// </summary>
        /// <value><c>true</c> if this instance has colors; otherwise, <c>false</c>.</value>
        bool HasColors { get; }

        /// <summary>
        /// Gets a value indicating whether this vertex buffer data has normals.
        /// </summary>
        /// <value><c>true</c> if this instance has normals; otherwise, <c>false</c>.</value>
        bool HasNormals { get; }

        /// <summary>
        /// Gets a value indicating whether this vertex buffer data has texture coordinates.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has texture coordinates; otherwise, <c>false</c>.
        /// </value>
        bool HasTextureCoordinates { get; }


        /// <summary>
        /// Gets the vertex at the index for the position data, colors, normals, and texture coordinates.
        /// </summary>
        /// <param name="src">The zero-based index into the source vertex positions and associated data.</param>
        /// <param name="dst">The zero-based index into the destination vertex positions and associated data.</param>
        /// <param name="len">The length of the vertex data we wish to fill in.</param>
        /// <param name="arrPositions">The position data output.</param>
        /// <param name="arrColors">The color output.</param>
        /// <param name="arrNormals">The normal output.</param>
        /// <param name="arrTexCoords">The texCoord output.</param>
        void GetVertex(int src, int dst, int len, float[] arrPositions, Color[] arrColors,
            float[] arrNormals, float[] arrTexCoords);

        /// <summary>
        /// Copies from another vertex buffer data object.
        /// </summary>
        /// <param name="other">The other.</param>
        void CopyFrom(IVertexBufferData other);

        /// <summary>
        /// Determines whether this instance is for the target key.  If not it computes a new
        /// vertexBufferData instance and uses that in the future.
        /// </summary>
        /// <param name="targetKey">The target key.</param>
        /// <returns>
        /// 	<c>true</c> if this instance is for the target key; otherwise, <c>false</c>.
        /// </returns>
        bool IsFor(object targetKey);

        /// <summary>
        /// Maps the vertex buffer.
        /// </summary>
        void MapVertexBuffer();

        /// <summary>
        /// Unmaps the vertex buffer.
        /// </summary>
        void UnMapVertexBuffer();
    }
}
