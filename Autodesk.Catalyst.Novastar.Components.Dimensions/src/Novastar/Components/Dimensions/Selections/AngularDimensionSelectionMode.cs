/*
 * Filters picks for an angular dimension so that only straight line segments are accepted, in two
 * stages chosen through the Status setter. Each candidate segment is first transformed into world
 * space. In the FirstAnchor stage it is stored as the first line and accepted. In the SecondAnchor
 * stage it is accepted only if it is not parallel to that first line and the two lines meet.
 * Setting Status to FirstAnchor clears both stored lines, so a new pick sequence starts by setting
 * it.
 */
namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Selections
{
    #region Using Directives
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Selections;
    using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
    #endregion

    public class AngularDimensionSelectionMode : FilterSelectionMode
    {
        public static AngularDimensionSelectionMode Instance = new AngularDimensionSelectionMode();

        private AngularDimensionSelectionStatus mStatus;

        private LineSeg3d mFirstLine;
        private LineSeg3d mSecondLine;

        public AngularDimensionSelectionMode()
            : base()
        { }

        /// <summary>
        /// Maps both endpoints from the picked object's path coordinates into world coordinates, so
        /// segments picked under different paths can be compared directly.
        /// </summary>
        private LineSeg3d CreateLine(LineSeg3d lineSeg, PathedObject po)
        {
            Matrix3d poacsTw = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(po);
            Point3d pntStart = poacsTw * lineSeg.start;
            Point3d pntEnd = poacsTw * lineSeg.end;
            return new LineSeg3d(pntStart, pntEnd);
        }

        public override bool IsPathedObjectAllowed(PathedObject pathedObject)
        {
            var typedPathedObject = (TypedPathedObject<object, object>)pathedObject;
            var line = typedPathedObject.Object as Line;
            if (line == null)
            {
                return false;
            }
            var lineSeg = line.Curve as LineSeg3d;
            if (lineSeg == null)
            {
                return false;
            }

            LineSeg3d lineSeg2 = CreateLine(lineSeg, pathedObject);

            // Filtering has a side effect here: each segment tested in this stage overwrites
            // mFirstLine, so the stored first line is the last one accepted.
            if (mStatus == AngularDimensionSelectionStatus.FirstAnchor)
            {
                mFirstLine = lineSeg2;
                return true;
            }
            else if (mFirstLine != null && mStatus == AngularDimensionSelectionStatus.SecondAnchor)
            {
                // The candidate is extended to an unbounded Line3d for the parallel and
                // intersection tests against the stored first segment.
                Line3d line3d = new Line3d(lineSeg2.start, lineSeg2.end);

                // Parallel lines form no angle, so they are rejected before the intersection test
                // is attempted.
                if (mFirstLine.isParallelTo(line3d, Tol.defaultTol))
                {
                    return false;
                }

                Point3d intersectPoint = Point3d.kOrigin;
                // Only whether the lines meet within Tol.defaultTol decides acceptance; on success
                // the candidate is kept as the second line.
                if (line3d.intersectWith(mFirstLine, ref intersectPoint, Tol.defaultTol))
                {
                    mSecondLine = lineSeg2;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Reached for any other status, or for SecondAnchor when no first line has been
                // stored yet.
                return false;
            }
        }

        /// <summary>
        /// Write-only; switching to FirstAnchor discards both stored lines, while switching to
        /// SecondAnchor keeps the first line for comparison.
        /// </summary>
        public AngularDimensionSelectionStatus Status
        {
            set
            {
                this.mStatus = value;
                if (mStatus == AngularDimensionSelectionStatus.FirstAnchor)
                {
                    mFirstLine = mSecondLine = null;
                }
            }
        }
    }
}
