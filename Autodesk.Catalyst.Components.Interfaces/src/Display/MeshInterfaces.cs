using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using System;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Defines format of vertex buffers.
    /// </summary>
    public enum LineFormat
    {
        /// <summary>
        /// Format to use for LineList.
        /// </summary>
        List,
        /// <summary>
        /// Format to use for LineStrip.
        /// </summary>
        Strip,
        /// <summary>
        /// Format to use for NONE.
        /// </summary>
        None,

        Fat,

        Format64BitIndices,

        kXY,

        format2D = kXY,

        Segments = List,

        Lines = List,

        LINES = List,

        Strips = Strip,

        LINE_STRIP = Strip
    }

    /// <summary>
    /// Interface for classes containing mesh/position information
    /// </summary>
    /// <remarks>
    /// This interface provides the basics for mesh information.  This includes
    /// an array of vertex positions, normals etc.
    /// </remarks>
    public interface IBaseMesh
    {
        /// <summary>
        /// Gets whether the positions array contains valid values
        /// </summary>
        bool HasPositions { get; }

        /// <summary>
        /// Gets the number of vertex positions
        /// </summary>
        int PositionCount { get; }

        /// <summary>
        /// Gets an array of floating point values.
        /// Each individual vertex position needs three floats.
        /// </summary>
        /// <remarks>
        /// This method returns the array of vertex positions.
        /// This should always contain some values.
        /// </remarks>
        /// <value>The array of floats containing the positions</value>
        float[] Positions { get; }

        /// <summary>
        /// Gets whether the colors array contains valid values
        /// </summary>
        bool HasColors { get; }

        /// <summary>
        /// Gets an array of Color values
        /// Each individual vertex on a mesh has a Color
        /// </summary>
        /// <remarks>
        /// This array of Colors corresponds to the vertex positions.
        /// This method should always contain some values.
        /// </remarks>
        /// <value>The array of Colors</value>
        Color[] Colors { get; }

        /// <summary>
        /// Gets whether the normals array contains valid values
        /// </summary>
        bool HasNormals { get; }

        /// <summary>
        /// Gets an array of floating point values
        /// Each individual vertex position needs three floats
        /// </summary>
        /// <remarks>
        /// This array corresponds to the vertex positions
        /// </remarks>
        /// <value>The array of floats containing the normals</value>
        float[] Normals { get; }

        /// <summary>
        /// Gets whether the texture coordinates array contains valid values
        /// </summary>
        bool HasTextureCoordinates { get; }

        /// <summary>
        /// Gets an array of texture coordinates for the vertices on a mesh
        /// Each individual vertex position needs two floats
        /// First float is the u value, second float is the v value
        /// </summary>
        /// <remarks>
        /// This array corresponds to the vertex positions
        /// </remarks>
        /// <value>The array of floats containing the texture coordinates</value>
        float[] TextureCoordinates { get; }

        /// <summary>
        /// Gets whether the indices array contains valid values
        /// </summary>
        bool HasIndices { get; }

        /// <summary>
        /// Gets the array of int indices corresponds to vertex positions.
        /// </summary>
        /// <remarks>
        /// This method may return null if no indices are set.
        /// Multiple indices can reference the same vertex.
        /// </remarks>
        /// <value>The array of ints containing the indices</value>
        int[] Indices { get; }

        /// <summary>
        /// Gets the number of primitives (triangles for TriangleMesh or lines
		/// for LineMesh).
        /// </summary>
        /// <value>Gets the number of primitives.</value>
        int PrimitiveCount { get; }

        /// <summary>
		/// Gets a single vertex and fills arguments in with positions, normals, colors,
		/// and texture coordinates.
        /// </summary>
        /// <param name="src">Identifies the index of the vertex positions and normals arrays.</param>
        /// <param name="dst">Identifier in the arrays here which vertex position and normal go.</param>
        /// <param name="arrPositions">Array of floats for position information</param>
        /// <param name="arrColors">Array of values for the colors</param>
        /// <param name="arrNormals">Array of floats for normal information</param>
        /// <param name="arrTexCoords">Array of floats for texture coordinates</param>
        void GetVertex(int src, int dst, float[] arrPositions, Color[] arrColors,
            float[] arrNormals, float[] arrTexCoords);

        /// <summary>
        /// Gets the vertex.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The vertex at the specified index</returns>
        Point3f GetVertex(int index);

        /// <summary>
        /// Gets the vertex normal.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The normal of the vertex</returns>
        Vector3f GetVertexNormal(int index);

        /// <summary>
		/// Gets whether this Mesh has transparent color entries for its vertices.
        /// </summary>
        bool IsTransparent { get; }

        /// <summary>
        /// The number of texture coordinate sets attached to this Mesh.
        /// </summary>
        int DecalTextureCoordinatesSetCount { get; }

        /// <summary>
		/// Gets the decal at the specified index (zero being the first decal).
        /// </summary>
        /// <param name="index">The index of the decal being requested (zero is the first decal).</param>
        /// <returns></returns>
        float[] GetDecalTextureCoordinateByIndex(int index);

        /// <summary>
        /// Retrieves the vertex-buffer-data object associated with the specific key.
        /// </summary>
        /// <param name="targetKey">The target key - this key has a specific meaning for each mesh type.</param>
        /// <returns>a reference to the vertex buffer data or null if the key does not match the mesh type</returns>
        IVertexBufferData VertexBufferFor(Object targetKey);

        /// <summary>
        /// Maps the vertex buffer.
        /// </summary>
        void MapVertexBuffer();

        /// <summary>
        /// Unmaps the vertex buffer.
        /// </summary>
        void UnMapVertexBuffer();
    }

	/// <summary>
	/// Interface for the description of a TextMesh, which is the geometry that
	/// represents textual information.
	/// </summary>
	public interface ITextMesh
	{
		/// <summary>
		/// Gets or sets the position of the text.
		/// </summary>
		/// <value>The position.</value>
		Point3d Position { get; set; }

		/// <summary>
		/// Gets or sets the typeface (ie: Arial) of the text.
		/// </summary>
		/// <value>The typeface.</value>
		string Typeface { get; set; }

		/// <summary>
		/// Gets or sets the size of the font to use when rendering the text.
		/// </summary>
		/// <value>Size of the font.</value>
		int FontSize { get; set; }

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The message.</value>
		string Message { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ITextMesh"/> is bold.
		/// </summary>
		/// <value><c>true</c> if bold; otherwise, <c>false</c>.</value>
		bool Bold { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ITextMesh"/> is italic.
		/// </summary>
		/// <value><c>true</c> if italic; otherwise, <c>false</c>.</value>
		bool Italic { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ITextMesh"/> is overline.
		/// </summary>
		/// <value><c>true</c> if overline; otherwise, <c>false</c>.</value>
		bool Overline { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ITextMesh"/> is underline.
		/// </summary>
		/// <value><c>true</c> if underline; otherwise, <c>false</c>.</value>
		bool Underline { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ITextMesh"/> is strikethrough.
		/// </summary>
		/// <value><c>true</c> if strikethrough; otherwise, <c>false</c>.</value>
		bool Strikethrough { get; set; }

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>The color.</value>
		Color Color { get; set; }

		/// <summary>
		/// Gets or sets the alignment.
		/// </summary>
		/// <value>The alignment.</value>
		TextAlignment Alignment { get; set; }

		/// <summary>
		/// Gets or sets the vertical alignment.
		/// </summary>
		/// <value>The vertical alignment.</value>
		TextVerticalAlignment VerticalAlignment { get; set; }

		/// <summary>
		/// Gets or sets the text content alignment.
		/// </summary>
		/// <value>The text content alignment.</value>
		TextAlignment TextContentAlignment { get; set; }

		/// <summary>
		/// Gets or sets the text content vertical alignment.
		/// </summary>
		/// <value>The text content vertical alignment.</value>
		TextVerticalAlignment TextContentVerticalAlignment { get; set; }

		/// <summary>
		/// Gets or sets the format.
		/// </summary>
		/// <value>The format.</value>
		TextFormat Format { get; set; }

		/// <summary>
		/// Gets or sets the envelope.  This is the maximum area the text can use.
		/// </summary>
		/// <value>The envelope.</value>
		Size Envelope { get; set; }

		/// <summary>
		/// Gets or sets the height of the text.
		/// </summary>
		/// <value>The height of the text.</value>
		float TextHeight { get; set; }

		/// <summary>
		/// Gets or sets the size unit.
		/// </summary>
		/// <value>The size unit.</value>
		SizeUnitEnum SizeUnit { get; set; }
	}
}
