using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.ObjectTypes;
using Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;

namespace Autodesk.Catalyst.Novastar.UI.Explode
{
    /// <summary>
    /// Helpers of the explode strategies: paths and transforms of the exploded parts, their axes
    /// of revolution and the distance a part moves to clear another.
    /// </summary>
    internal static class ExplodeUtility
    {
        /// <summary>
        /// Shows or hides the occurrence of the instance at the path.
        /// </summary>
        public static void SetVisibleForInstance(PathedObject pathedObject, bool visible)
        {
            ComponentInstance instance = pathedObject.Object as ComponentInstance;
            if (instance != null)
            {
                instance.SetTraitValue(ComponentInstanceTraitName.Visibility, pathedObject, visible);
            }
        }

        /// <summary>
        /// The model path of a node of the resolved scene: the component definitions, instance
        /// collections and instances the node and the nodes above it draw, from the top one down.
        /// </summary>
        public static PathedObject CreatePathedObjectFromNode(TreeNode treeNode)
        {
            List<object> objects = new List<object>();
            for (TreeNode node = treeNode; node != null; node = node.Parent)
            {
                object data = node.GraphNode.UserData;
                if (data is ComponentDefinition || data is ComponentInstance || data is ComponentInstances)
                {
                    objects.Insert(0, data);
                }
            }
            PathedObject pathedObject = new PathedObject();
            foreach (object data in objects)
            {
                pathedObject.Push(data);
            }
            return pathedObject;
        }

        public static Matrix3d GetTransformObjectToWord(PathedObject pathedObject)
        {
            return PathedObjectUtility.CalculateTransformFromObjectToWorld(pathedObject);
        }

        /// <summary>
        /// How far the moving bounds go along the direction to leave the fixed bounds behind: none
        /// when they pass beside it, and at most the given limit.
        /// </summary>
        public static double ComputeMoveDistance(Bounds3D fixedBounds, Bounds3D movingBounds, Vector3d direction, double limit)
        {
            if (fixedBounds.isDisjointInDirection(direction, movingBounds))
            {
                return 0.0;
            }
            double distance = fixedBounds.GetInterval(direction).upper - movingBounds.GetInterval(direction).lower;
            return Math.Max(0.0, Math.Min(distance, limit));
        }

        /// <summary>
        /// The axes of revolution of a part: the circular edges of its bodies, gathered by the
        /// line through their centres.
        /// </summary>
        public static List<Axis> GetAxesFromPart(PathedObject pathedObject)
        {
            List<Axis> axes = new List<Axis>();
            ComponentInstance instance = pathedObject.Object as ComponentInstance;
            if (instance == null || instance.Child == null || instance.Child.Bodies == null)
            {
                return axes;
            }
            foreach (Body body in instance.Child.Bodies)
            {
                foreach (Line line in body.LineAndEdgeEnumerator)
                {
                    CircArc3d arc = line.Curve as CircArc3d;
                    if (arc == null || axes.Exists(axis => axis.ProcessCircArc(arc)))
                    {
                        continue;
                    }
                    Axis newAxis = new Axis(pathedObject, arc.center, arc.normal);
                    newAxis.ProcessCircArc(arc);
                    axes.Add(newAxis);
                }
            }
            return axes;
        }

        /// <summary>
        /// The direction a part is pulled in first: along its axis of revolution, else out of the
        /// centre of its parent's bounds through its own centre, else up.
        /// </summary>
        public static Vector3d GetDirection(PathedObject pathedObject)
        {
            List<Axis> axes = GetAxesFromPart(pathedObject);
            if (axes.Count > 0)
            {
                return axes[0].WorldNormal;
            }
            PathedObject parent = new PathedObject(pathedObject);
            parent.Pop();
            if (parent.PopToLast(typeof(ComponentInstance), true))
            {
                Vector3d outward = new Bounds3D(pathedObject, Bounds3DType.ObjectPathToWorldBoundingBox).Center
                    - new Bounds3D(parent, Bounds3DType.ObjectPathToWorldBoundingBox).Center;
                if (!outward.isZeroLength())
                {
                    return outward.normal();
                }
            }
            return Vector3d.kAxisZ;
        }
    }
}
