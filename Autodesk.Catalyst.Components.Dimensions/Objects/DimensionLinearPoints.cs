/*
 * A linear dimension between two fixed 3D points of a component definition, which measures their
 * distance and places itself at their midpoint, plus a selection filter that accepts only
 * dimensions.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Dimensions.Objects
{
    /// <summary>
    /// The distance between two points of a component definition, shown as a dimension.
    /// </summary>
    public class DimensionLinearPoints : Dimension
    {
        private Point3d mStartPoint;
        private Point3d mEndPoint;

        public DimensionLinearPoints(ComponentDefinition componentDefinition, Point3d startPoint, Point3d endPoint)
            : base(componentDefinition)
        {
            // The points are set once and have no setters, so moving a point needs a new
            // dimension.
            mStartPoint = startPoint;
            mEndPoint = endPoint;
        }

        public Point3d StartPoint
        {
            get { return mStartPoint; }
        }

        public Point3d EndPoint
        {
            get { return mEndPoint; }
        }

        /// <summary>
        /// The middle of the two points.
        /// </summary>
        public override Point3d ScreenPositioningPoint
        {
            // Start plus half the difference: start (0,0,0) and end (4,2,0) give (2,1,0).
            get { return mStartPoint + (mEndPoint - mStartPoint) / 2.0; }
        }

        public override double Value
        {
            // Never negative, and 0 when the points coincide; (0,0,0) to (3,4,0) gives 5.
            get { return mStartPoint.distanceTo(mEndPoint); }
        }
    }

    /// <summary>
    /// Picks the dimensions of a component definition.
    /// </summary>
    public class DimensionSelectionMode : FilterSelectionMode
    {
        public override bool IsAllowed(object pathEntry)
        {
            // Any subclass of Dimension passes, not only DimensionLinearPoints.
            return pathEntry is Dimension;
        }

        public override bool IsPathedObjectAllowed(PathedObject pathedObject)
        {
            return IsAllowed(pathedObject.Object);
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            // The context filter is ignored, and a new list is built on each call.
            return new List<Type>() { typeof(Dimension) };
        }
    }
}
