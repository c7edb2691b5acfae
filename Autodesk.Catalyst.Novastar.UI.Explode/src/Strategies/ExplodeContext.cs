/*
 * Holds the shared state of an explode drag: the component instances being exploded, the explode
 * direction and type, and a start, last and current point. Setting SelectedObjects narrows a
 * selection to component instances and, when its first target changes, recenters the points on
 * that target and recomputes the direction. Each CurrentPosition set keeps the previous value, so
 * VectorOffset gives the movement since the last set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Strategies
{
    class ExplodeContext
    {
        public ExplodeType ExplodeType
        {
            get
            {
                return mExplodeType;
            }
            set
            {
                mExplodeType = value;
            }
        }
        public Point3d StartPosition
        {
            get
            {
                return mStartPosition;
            }
            set
            {
                // Resets start, current and last together, so VectorOffset reads zero until
                // CurrentPosition is set again.
                UpdatePositions(value);
            }
        }
        public Vector3d Direction
        {
            get
            {
                return mDirection;
            }
            set
            {
                mDirection = value;
            }
        }
        public Point3d CurrentPosition
        {
            get
            {
                return mCurrentPosition;
            }
            set
            {
                // E.g. current (0,0,0), then set (1,0,0), then (3,0,0): VectorOffset is (2,0,0),
                // the last step only, not the total since the start.
                mLastPosition = mCurrentPosition; 
                mCurrentPosition = value;
            }
        }
        public Vector3d VectorOffset
        {
            get
            {
                return mCurrentPosition - mLastPosition;
            }
        }
        public SelectionSet SelectedObjects
        {
            set
            {
                PathedObject old = null;
                // The previous first target is kept to tell whether the selection really changed.
                if (mTargetObjects.Count > 0)
                {
                    old = mTargetObjects.First();
                }
                mTargetObjects.Clear();
                Set<PathedObject> selectedPathedObject = PositionUtility.GetShallowestObjects(value);
                foreach (PathedObject po in selectedPathedObject)
                {
                    // Only ComponentInstance objects among the shallowest selected objects become
                    // targets.
                    if (po.Object is ComponentInstance)
                    {
                        mTargetObjects.Add(po);
                    }
                }
                // Invalidate runs only when a target remains and the first target is not the old
                // one. An empty result clears the list but leaves the points and direction as they
                // were.
                if (mTargetObjects.Count > 0 && old != mTargetObjects.First())
                {
                    Invalidate(true);
                }
            }
        }
        public List<PathedObject> TargetObjects
        {
            get
            {
                return mTargetObjects;
            }
        }
        private void UpdatePositions(Point3d newPosition)
        {
            mStartPosition = newPosition;           
            mCurrentPosition = newPosition;
            mLastPosition = newPosition;            
        }
        public void Invalidate(bool invalidateDirection)
        {
            // With no targets nothing changes. Both the center and, if asked for, the direction
            // come from the first target only.
            if (TargetObjects.Count > 0)
            {
                UpdatePositions(PositionUtility.GetBoundsCenter(TargetObjects.First()).Value);
                if (invalidateDirection)
                {
                    mDirection = ExplodeUtility.GetDirection(TargetObjects.First());
                }
            }
        }
        private List<PathedObject> mTargetObjects = new List<PathedObject>();

        private Point3d mStartPosition;
        private Point3d mLastPosition;
        private Point3d mCurrentPosition;
        private Vector3d mDirection = Vector3d.kZeroVec;
        private ExplodeType mExplodeType = ExplodeType.PullDefault;
    }
}
