/*
 * Computes a one-step explode for a single part. Among the six local axis directions of the first
 * item, mapped to world space, it picks the one with the least summed occlusion by other component
 * instances, then sets how far the item must move along it. A context exists only when the first
 * given object is a component instance whose child is a part definition; otherwise Build returns
 * an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using Autodesk.Catalyst.Novastar.Components.Documents.ObjectTypes;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    using Components = Autodesk.Catalyst.Components;

    public class ExplodeOneStrategy : VisibilityBasedStrategy
    {
        /// <summary>
        /// Only pathedObjects[0] is inspected to decide whether a context is built.
        /// </summary>
        public ExplodeOneStrategy(IList<PathedObject> pathedObjects, Application application)
        {
            ComponentInstance ciTemp = pathedObjects[0].Object as ComponentInstance;
            if (ciTemp != null && ciTemp.Child.Type == Components.Interfaces.Names.ComponentDefinitions.Part)
            {
                this.mAutoExplodeContext = new AutoExplodeContext(pathedObjects);
            }

            this.OcclusionManager = new OcclusionManager(application);
        }

        /// <summary>
        /// Reports only the starting progress value 0; no further progress calls follow.
        /// </summary>
        internal override IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> Build(ReportProgressCallback callback)
        {
            if (this.mAutoExplodeContext == null || this.mAutoExplodeContext.AutoExplodeItems.Count == 0)
            {
                return new List<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>>();
            }

            // report any ways for pour the animation
            callback(0);

            IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> disassemblySequence = new List<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>>();

            AutoExplodeItem currentItem = this.mAutoExplodeContext.AutoExplodeItems.Values.First();
            Vector3d movingOutDirection = Vector3d.kZeroVec;

            List<Vector3d> cachedDirection = new List<Vector3d>();
            cachedDirection.Add(currentItem.TransformFromObjectToWorld * new Vector3d(1, 0, 0));
            cachedDirection.Add(currentItem.TransformFromObjectToWorld * new Vector3d(-1, 0, 0));
            cachedDirection.Add(currentItem.TransformFromObjectToWorld * new Vector3d(0, 1, 0));
            cachedDirection.Add(currentItem.TransformFromObjectToWorld * new Vector3d(0, -1, 0));
            cachedDirection.Add(currentItem.TransformFromObjectToWorld * new Vector3d(0, 0, 1));
            cachedDirection.Add(currentItem.TransformFromObjectToWorld * new Vector3d(0, 0, -1));
            // Directions are tried in the order +X, -X, +Y, -Y, +Z, -Z, and only a strictly
            // smaller total replaces the best, so on a tie the earlier direction wins. Starting at
            // 2.0 lets the first direction with a smaller total be taken.
            double minOcclude = 2.0;
            IList<PathedObject> overallOcclusions = null;
            for (int i = 0; i < cachedDirection.Count; ++i)
            {
                Dictionary<TreeNode, double> workingOcclusions = new Dictionary<TreeNode, double>();
                Set<TreeNode> workingPriorities = new Set<TreeNode>();
                    
                this.OcclusionManager.AnalyzeOcclusion(currentItem, cachedDirection[i], workingOcclusions, workingPriorities);
                double totalPortion = 0;
                IList<PathedObject> pathedObjects = new List<PathedObject>();

                foreach (KeyValuePair<TreeNode, double> pair in workingOcclusions)
                {
                    TreeNode node = pair.Key;
                    PathedObject pathedObject = ExplodeUtility.CreatePathedObjectFromNode(node);
                    pathedObject.PopToLast(typeof(ComponentInstance), true);

                    ComponentInstance ci = pathedObject.Object as ComponentInstance;
                    // Nodes that resolve to no component instance, or to the item's own instance,
                    // add nothing to the total.
                    if (ci == null || currentItem.ComponentInstance == ci)
                    {
                        continue;
                    }

                    totalPortion += pair.Value;
                    pathedObjects.Add(pathedObject);
                }

                if (totalPortion < minOcclude)
                {
                    minOcclude = totalPortion;
                    overallOcclusions = pathedObjects;
                    movingOutDirection = cachedDirection[i];
                }
            }

            // The item stores the chosen direction, the same one the sequence step below
            // carries.
            currentItem.MovingOutDirection = movingOutDirection;

            // The move distance is the largest clearance needed past any occluder found along the
            // chosen direction, computed with twice the item's world bounding radius as the last
            // argument. It is never less than the item's own extent along that direction:
            // clearances of 3 and 4 with an extent of 5 give 5.
            double minDistance = 0;
            foreach (PathedObject pathed in overallOcclusions)
            {
                Bounds3D bounds = new Bounds3D(pathed, Bounds3DType.Both);
                Bounds3D worldBounds = currentItem.PathToWorldBoundingStructure;
                double distance = ExplodeUtility.ComputeMoveDistance(bounds, worldBounds, 
                    movingOutDirection, worldBounds.Radius * 2);

                if (distance > minDistance)
                {
                    minDistance = distance;
                }
            }

            minDistance = Math.Max(minDistance, currentItem.PathToWorldBoundingStructure.GetInterval(movingOutDirection).length);
            currentItem.MovingOutDistance = minDistance;

            IList<AutoExplodeItem> v = new List<AutoExplodeItem>();
            v.Add(currentItem);
            disassemblySequence.Add(new KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>(movingOutDirection, v));

            return disassemblySequence;
        }

        private AutoExplodeContext mAutoExplodeContext;
    }
}
