using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    /// <summary>
    /// Spaces the steps of an explosion: going back from the last step, which stays in place, each
    /// item moves along its step's direction far enough to clear the items of the later steps where
    /// they end up, and at least its own length, with a gap of a tenth of that length.
    /// </summary>
    internal class DistanceCalculator
    {
        private const double GapFactor = 0.1;

        private readonly IList<AutoExplodeItem> mItems;

        public DistanceCalculator(IList<AutoExplodeItem> items)
        {
            mItems = items;
        }

        public IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> ArrangeDistanceGap(IList<KeyValuePair<Vector3d, ICollection<AutoExplodeItem>>> sequence)
        {
            List<Bounds3D> placed = new List<Bounds3D>();
            for (int step = sequence.Count - 1; step >= 0; step--)
            {
                Vector3d direction = sequence[step].Key;
                List<Bounds3D> placedInStep = new List<Bounds3D>();
                foreach (AutoExplodeItem item in sequence[step].Value)
                {
                    Bounds3D bounds = new Bounds3D(item.PathToWorldBoundingStructure);
                    double distance = 0.0;
                    if (!direction.isZeroLength())
                    {
                        Vector3d unit = direction.normal();
                        double length = bounds.GetInterval(unit).length;
                        foreach (Bounds3D other in placed)
                        {
                            distance = Math.Max(distance, ExplodeUtility.ComputeMoveDistance(other, bounds, unit, Double.MaxValue));
                        }
                        distance = Math.Max(distance, length) + GapFactor * length;
                        bounds.Transform(new Matrix3d(unit * distance));
                    }
                    item.MovingOutDistance = distance;
                    placedInStep.Add(bounds);
                }
                placed.AddRange(placedInStep);
            }
            return sequence;
        }
    }
}
