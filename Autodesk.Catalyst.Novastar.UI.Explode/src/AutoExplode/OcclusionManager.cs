/*
 * Measures how much other visible parts block a target part's bounding box along an exploding
 * direction, and which of them actually touch it. Both boxes are projected onto an orthonormal
 * frame (d, u, v) built from the direction. A part counts only if its box reaches further along d
 * than the target's box. Its score is the overlap of the two boxes in u times the overlap in v,
 * divided by the target's u-v area, capped at 1. Results go into caller-owned collections, so
 * repeated calls with several directions add to and overwrite the same entries.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.ObjectTypes;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    /// <summary>
    /// Finds what stands in the way of a part moving out along a direction. Looking back along the
    /// direction, each shown part whose bounds reach further out than the part's covers the share
    /// of the part's outline that their outlines overlap; a part it touches is in the way whatever
    /// it covers.
    /// </summary>
    public class OcclusionManager
    {
        private const double Tolerance = 1e-6;

        private Application mApplication;
        /// <summary>
        /// Incremented on every call, including calls that return early.
        /// </summary>
        private int mOcclusionIDMAPNum;

        public OcclusionManager(Application application)
        {
            mApplication = application;
        }

        /// <summary>
        /// How many views along a direction have been analysed.
        /// </summary>
        public int OcclusionIDMAPNum
        {
            get { return mOcclusionIDMAPNum; }
        }

        public void AnalyzeOcclusion(AutoExplodeItem targetItem, Vector3d direction, Dictionary<TreeNode, double> overallOcclusions, Set<TreeNode> priorityOcclusions)
        {
            mOcclusionIDMAPNum++;
            ModelDocument document = mApplication.ActiveDocument as ModelDocument;
            // A zero direction has no normal, so the frame cannot be built.
            if (document == null || document.ActiveModelSheet == null || direction.isZeroLength())
            {
                return;
            }

            Vector3d d = direction.normal();
            Vector3d u = d.perpVector().normal();
            // u is perpendicular to d and v is perpendicular to both, so the u and v intervals
            // describe the outline seen when looking along d.
            Vector3d v = d.crossProduct(u).normal();
            Bounds3D target = targetItem.PathToWorldBoundingStructure;
            Interval targetD = target.GetInterval(d);
            Interval targetU = target.GetInterval(u);
            Interval targetV = target.GetInterval(v);
            // The area is held at Tolerance or more, so a target that is flat across u or v does
            // not divide by zero.
            double targetArea = Math.Max(Tolerance, (targetU.upper - targetU.lower) * (targetV.upper - targetV.lower));

            foreach (TreeNode node in PartNodes(document.ActiveModelSheet.Scene.TreeNode))
            {
                PathedObject path = ExplodeUtility.CreatePathedObjectFromNode(node);
                ComponentInstance instance = path.Object as ComponentInstance;
                if (instance == null || instance == targetItem.ComponentInstance
                    || !(bool)instance.GetTraitValue(ComponentInstanceTraitName.Visibility, path))
                {
                    continue;
                }

                Bounds3D bounds = new Bounds3D(path, Bounds3DType.ObjectPathToWorldBoundingBox);
                Interval boundsD = bounds.GetInterval(d);
                // Parts whose box ends no further along d than the target's, within tolerance,
                // cannot be in the way of the move.
                if (boundsD.upper <= targetD.upper + Tolerance)
                {
                    continue;
                }
                double overlapU = Overlap(targetU, bounds.GetInterval(u));
                double overlapV = Overlap(targetV, bounds.GetInterval(v));
                // Overlap is negative when the intervals are disjoint, so this step also drops
                // parts beside the target's outline.
                if (overlapU <= Tolerance || overlapV <= Tolerance)
                {
                    continue;
                }

                // For example, with target u [0,2] and v [0,2] (area 4) and a part with u [1,5]
                // and v [-1,1], the overlaps are 1 and 1, so the score is 0.25. The indexer
                // overwrites any earlier score for the node.
                overallOcclusions[node] = Math.Min(1.0, overlapU * overlapV / targetArea);
                // The d ranges meet and the boxes are not disjoint, so the part touches the target
                // and is in the way regardless of the score.
                if (Overlap(targetD, boundsD) >= 0.0 && !target.isDisjoint(bounds))
                {
                    priorityOcclusions.Add(node);
                }
            }
        }

        /// <summary>
        /// The nodes of the resolved scene that draw parts.
        /// </summary>
        private static IEnumerable<TreeNode> PartNodes(TreeNode node)
        {
            // A part node is returned without visiting its children, so each part appears once;
            // other nodes are searched only when they are groups.
            ComponentInstance instance = node.GraphNode.UserData as ComponentInstance;
            if (instance != null && instance.Child != null && instance.Child.Type == ComponentDefinitions.Part)
            {
                yield return node;
                yield break;
            }
            TreeGroup group = node as TreeGroup;
            if (group != null)
            {
                foreach (TreeNode child in group)
                {
                    foreach (TreeNode part in PartNodes(child))
                    {
                        yield return part;
                    }
                }
            }
        }

        private static double Overlap(Interval a, Interval b)
        {
            // Positive for the shared length, zero when the intervals touch, and negative for the
            // gap between disjoint intervals.
            return Math.Min(a.upper, b.upper) - Math.Max(a.lower, b.lower);
        }
    }
}
