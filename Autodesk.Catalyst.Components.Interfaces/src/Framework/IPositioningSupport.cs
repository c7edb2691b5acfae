using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Support for positioning an object.
    /// </summary>
    public interface IPositioningSupport
    {
        /// <summary>
        /// Moves the object to the destination.
        /// </summary>
        void MoveTo(Matrix3d destination);

        /// <summary>
        /// The default reference.
        /// </summary>
        Matrix3d DefaultReference
        {
            // Read-only base frame; the settable delta is applied on top of it.
            get;
        }

        /// <summary>
        /// The delta applied to the default reference.
        /// </summary>
        Matrix3d DefaultReferenceDelta
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the object is being positioned.
        /// </summary>
        bool IsPositioning
        {
            get;
            // Flag that a positioning interaction is in progress.
            set;
        }

        /// <summary>
        /// Gets the triad reorient transform for the path.
        /// </summary>
        Matrix3d? GetTriadReorientTransform(PathedObject pathedObj);

        /// <summary>
        /// Sets the triad reorient transform for the path.
        /// </summary>
        void SetTriadReorientTransform(PathedObject pathedObj, Matrix3d? transform);
    }
}
