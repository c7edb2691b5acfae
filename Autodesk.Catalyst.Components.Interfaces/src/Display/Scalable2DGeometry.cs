using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Enumeration that tells the visitor what happened as a 
    /// result of visiting an endpoint.
    /// </summary>
    public enum AcceptanceResult : byte
    {
        /// <summary>
        /// Values start at 1, so zero is not a valid result.
        /// </summary>
        Accepted = 0x01,
        Ignored = 0x02,
        /// <summary>
        /// Simplify asks the caller to supply simpler geometry, such as segments through
        /// AcceptSegment, rather than accepting or ignoring the whole mesh.
        /// </summary>
        Simplify = 0x03
    }

    /// <summary>
    /// Interface for a target object that can accept simplified 2D geometry.
    /// </summary>
    public interface IScalable2DTarget
    {
        /// <summary>
        /// Accepts a ILineMesh object
        /// </summary>
        /// <param name="mesh">The mesh to accept</param>
        /// <returns>Shows whether the mesh matched the criteria for this acceptor.</returns>
        AcceptanceResult Accept(ILineMesh mesh);

        /// <summary>
        /// Accepts a ITriangleMesh object
        /// </summary>
        /// <param name="mesh">The mesh to accept</param>
        /// <returns>Shows whether the mesh matched the criteria for this acceptor.</returns>
        AcceptanceResult Accept(ITriangleMesh mesh);

        /// <summary>
        /// Accepts a mesh transformation for translation scale and rotate-type transforms.
        /// </summary>
        /// <param name="transform">The transformation to accept</param>
        /// <returns>Shows whether the mesh matched the criteria for this acceptor.</returns>
        AcceptanceResult Accept(Matrix3d transform);

        /// <summary>
        /// Accepts a segment of the ILineMesh or ITriangleMesh
        /// </summary>
        /// <param name="start">The segment start.</param>
        /// <param name="end">The segment end.</param>
        /// <returns>Shows whether the mesh matched the criteria for this acceptor.</returns>
        /// <remarks>Submesh areas are defined by a matrix transformation and then
        /// by one or several vertex sets for a ILineMesh or a ITriangleMesh</remarks>
        AcceptanceResult AcceptSegment(Point3d start, Point3d end);
    }
}
