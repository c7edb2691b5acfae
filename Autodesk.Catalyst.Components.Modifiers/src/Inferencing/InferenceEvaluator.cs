using System;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Inferencing
{
    /// <summary>
    /// What a dragged point is held to.
    /// </summary>
    [Flags]
    public enum InferenceType
    {
        None = 0,

        /// <summary>
        /// The point stays on the constrained world ray's line.
        /// </summary>
        Axis = 1,

        /// <summary>
        /// The point stays on the constrained world plane.
        /// </summary>
        Plane = 2
    }

    /// <summary>
    /// Works out where a dragged point goes from the pick ray under the mouse: on the constrained
    /// line or plane while those inferences are active, or else on the plane through the snapping
    /// reference that faces the ray.
    /// </summary>
    public class InferenceEvaluator
    {
        public InferenceType ActiveInferenceTypes { get; set; }

        public bool SnappingEnabled { get; set; }

        /// <summary>
        /// The point the drag started from.
        /// </summary>
        public Point3d SnappingReference { get; set; }

        public Ray3d ConstrainedWorldRay { get; set; }

        public Plane ConstrainedWorldPlane { get; set; }

        /// <summary>
        /// Whether an inferencing pass (a drag) is running.
        /// </summary>
        public bool IsInferencing { get; private set; }

        public void Reset()
        {
            ActiveInferenceTypes = InferenceType.None;
            SnappingEnabled = false;
            SnappingReference = Point3d.kOrigin;
            ConstrainedWorldRay = null;
            ConstrainedWorldPlane = null;
        }

        public void Begin()
        {
            IsInferencing = true;
        }

        public void End()
        {
            IsInferencing = false;
        }

        /// <summary>
        /// The point for the pick ray; null when the ray misses (runs parallel to) the constraint.
        /// </summary>
        public Point3d? Evaluate(Ray3d pickRay)
        {
            if ((ActiveInferenceTypes & InferenceType.Axis) != 0 && ConstrainedWorldRay != null)
            {
                Point3d onAxis = Point3d.kOrigin;
                Point3d onPick = Point3d.kOrigin;
                if (ConstrainedWorldRay.intersectWithClosest(pickRay, ref onAxis, ref onPick))
                {
                    return onAxis;
                }
                return null;
            }
            Plane plane = ConstrainedWorldPlane;
            if ((ActiveInferenceTypes & InferenceType.Plane) == 0 || plane == null)
            {
                plane = new Plane(SnappingReference, pickRay.direction);
            }
            Point3d onPlane = Point3d.kOrigin;
            if (pickRay.intersectWith(plane, ref onPlane, Tol.defaultTol))
            {
                return onPlane;
            }
            return null;
        }
    }
}
