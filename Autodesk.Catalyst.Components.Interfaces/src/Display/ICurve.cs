using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Interface for a curve.
    /// </summary>
    public interface ICurve
    {
        /// <summary>
        /// Gets the curve geometry.
        /// </summary>
        Curve3d CurveGeometry { get; }
    }
}
