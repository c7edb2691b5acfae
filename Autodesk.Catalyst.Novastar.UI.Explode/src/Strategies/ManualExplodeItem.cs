/*
 * Moves one pathed component instance by an explode offset scaled by its own Param, and can
 * restore the world transform recorded when the item was created. Param is set directly or derived
 * by UpdateParam, which projects a base point chosen by GetBasePoint onto a line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Strategies
{
    class ManualExplodeItem
    {
        private double mParam;
        private PathedObject mPathedObject;
        private Matrix3d mOriginalTransform;
        private Point3d mBasePoint;

        public ManualExplodeItem(PathedObject po, double p)
        {
            mPathedObject = po;
            mParam = p;
            ComponentInstance component = po.Object as ComponentInstance;
            // Captured once here; ResetTransform writes it back, undoing every Explode since
            // construction.
            mOriginalTransform = (Matrix3d)component.GetTraitValue(ComponentInstance.WorldTransformTrait, mPathedObject);
            mBasePoint = GetBasePoint(po);
        }

        public double Param
        {
            get
            {
                return mParam;
            }
            set
            {
                mParam = value;
            }
        }
        public void Explode(Vector3d vecOffset)
        {
            ComponentInstance component = mPathedObject.Object as ComponentInstance;
            Matrix3d world = PositionUtility.GetParentToWorld(mPathedObject);
            Matrix3d worldInverse = world;
            worldInverse.invert();
            Matrix3d mtxRelative = Matrix3d.Identity;
            // Translation is offset times Param: offset (10,0,0) with Param 0.5 moves (5,0,0), and
            // Param 0 leaves the part in place.
            mtxRelative.setTranslation(vecOffset * mParam);
            Matrix3d componentTransform = (Matrix3d)component.GetTraitValue(ComponentInstance.WorldTransformTrait, mPathedObject);
            // The translation is wrapped by the inverse parent-to-world transform and that
            // transform, then applied to the current transform, so successive calls add up rather
            // than replace each other.
            Matrix3d componentWorld = worldInverse * mtxRelative * world * componentTransform;

            component.SetTraitValue(ComponentInstance.WorldTransformTrait, mPathedObject, componentWorld);
        }
        public void UpdateParam(Line3d line)
        {
            // Param becomes the line's parameter at the base point, i.e. the point's position
            // along the line.
            mParam = line.paramOf(mBasePoint, Tol.defaultTol);
        }
        public void ResetTransform()
        {
            ComponentInstance component = mPathedObject.Object as ComponentInstance;
            component.SetTraitValue(ComponentInstance.WorldTransformTrait, mPathedObject, mOriginalTransform);
        }
        private Point3d GetBasePoint(PathedObject pathedObject)
        {
            List<Axis> axes = ExplodeUtility.GetAxesFromPart(pathedObject);
            // No axes gives the bounds center, one axis gives its key point. With several, the
            // loop keeps the axis with the largest max arc radius, but returns the bounds center
            // as soon as an axis's normal is not nearly parallel to the currently kept one
            // (absolute dot product below 0.99).
            if (axes.Count == 0)
            {
                return PositionUtility.GetBoundsCenter(pathedObject).Value;
            }
            if (axes.Count == 1)
            {
                return axes.First().GetKeyPoint3d();
            }
            Axis ax = axes.First();
            foreach (Axis a in axes)
            {
                if (Math.Abs(ax.Normal.dotProduct(a.Normal)) < 0.99)
                {
                    return PositionUtility.GetBoundsCenter(pathedObject).Value;
                }
                if (ax.MaxCircArc3d.radius < a.MaxCircArc3d.radius)
                {
                    ax = a;
                }
            }
            return ax.GetKeyPoint3d();
        }
    }
}
