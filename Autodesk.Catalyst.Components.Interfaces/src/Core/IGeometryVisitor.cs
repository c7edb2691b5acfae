using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{

    /// <summary>
    /// Simpler visitor
    /// </summary>
    public interface IGeometryVisitor
    {
        /// <summary>
        /// Visits a TriangleMesh, used to implement the visitor pattern
        /// </summary>
        /// <param name="triMesh">The TriangleMesh to visit</param>
        /// <remarks>This method visits a TriangleMesh that does not have any textures.
        /// An Endpoint should implement this method as well as the other geometry visitor methods.</remarks>
        void Visit(ITriangleMesh triMesh);

        /// <summary>
        /// Visits a LineMesh, used to implement the visitor pattern
        /// </summary>
        /// <param name="lineMesh">The LineMesh to visit</param>
        /// <remarks>This method visits the LineMesh object
        /// An Endpoint should implement this method as well as the other geometry visitor methods.</remarks>
        void Visit(ILineMesh lineMesh);

        /// <summary>
        /// Visits a TextMesh, used to implement the visitor pattern
        /// </summary>
        /// <param name="textmesh">The TextMesh to visit</param>
        /// <remarks>This method visits the TextMesh object
        /// An Endpoint should implement this method as well as the other geometry visitor methods.</remarks>
        void Visit(ITextMesh textmesh);

        /// <summary>
        /// Visits a Sprite, used to implement the visitor pattern
        /// </summary>
        /// <param name="sprite">The Sprite object to visit</param>
        /// <remarks>This method visits the Sprite object
        /// An Endpoint should implement this method as well as the other geometry visitor methods.</remarks>
        void Visit(IImageSprite sprite);

        /// <summary>
        /// Visits a Point, used to implement the visitor pattern
        /// </summary>
        /// <param name="baseMesh">The Point object to visit</param>
        /// <remarks>This method visits the received sets of Points
        /// An Endpoint should implement this method as well as the other geometry visitor methods.</remarks>
        void VisitPoint(IBaseMesh baseMesh);

        /// <summary>
        /// Visits a Curve, used to implement the visitor pattern
        /// </summary>
        /// <param name="curve">The Curve object to visit</param>
        /// <remarks>This method visits the received sets of Curves
        /// An Endpoint should implement this method as well as the other geometry visitor methods.</remarks>
        void VisitCurve(ICurve curve);
    }
}
