using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Strategies
{
    /// <summary>
    /// Represents a explode assist axis.
    /// </summary>
    internal class Axis
    {
        /// <summary>
        /// Initializes an instance of Axis.
        /// </summary>
        /// <param name="owner">owner</param>
        /// <param name="origin">origin</param>
        /// <param name="normal">normal</param>
        public Axis(PathedObject owner, Point3d origin, Vector3d normal)
        {
            mOwner = owner;
            mOrigin = origin;
            // Normalized so the dot-product checks in ProcessCircArc compare cosines and the line
            // parameter u is a distance along the axis.
            mNormal = normal.normal();

            mMtx = ExplodeUtility.GetTransformObjectToWord(mOwner);

            mLine = new Line3d(mOrigin, mNormal);
            
            mParams = new Dictionary<CircArc3d, double>();
        }

        /// <summary>
        /// Gets the owner of this axis.
        /// </summary>
        public PathedObject Owner
        {
            get { return mOwner; }
        }

        /// <summary>
        /// Gets the normal of axis.
        /// </summary>
        public Vector3d Normal
        {
            get { return mNormal; }
        }
        
        /// <summary>
        /// Gets the normal of axis in world.
        /// </summary>
        public Vector3d WorldNormal
        {
            // Renormalized because the object-to-world transform may scale.
            get { return (mMtx * mNormal).normal(); }
        }

        /// <summary>
        /// Gets the origin of axis.
        /// </summary>
        public Point3d WorldOrigin
        {
            get
            {
                Point3d wp = mMtx * mOrigin;
                Line3d line = new Line3d(wp, WorldNormal);

                // the origin of axis may be not on the path to component when situated in component definition
                // so get the closet point to path
                return line.closestPointTo(Point3d.kOrigin);
            }
        }

        /// <summary>
        /// Gets the maximum circle arc.
        /// </summary>
        public CircArc3d MaxCircArc3d
        {
            get { return mMaxCircArc; }
        }

        /// <summary>
        /// Determines whether processes the specified circle arc.
        /// </summary>
        /// <param name="cirArc">circle arc</param>
        /// <returns> true if process this circle arc. otherwise, false if discard this circle</returns>
        public bool ProcessCircArc(CircArc3d cirArc)
        {
            // Abs accepts arcs facing either way along the axis, within about 8 degrees.
            if (Math.Abs(cirArc.normal.dotProduct(mNormal)) < 0.99)
            {
                return false;
            }
            double u = 0;
            // The center must lie on the axis within 1e-3. u is its parameter along the axis, and
            // a repeated arc overwrites its earlier value.
            if (mLine.isOn(cirArc.center, ref u, new Tol(1e-3, 1e-3)))
            {
                // if current circle arc has the maximum radius, set it to this axis.
                if (mMaxCircArc == null || mMaxCircArc.radius < cirArc.radius)
                    mMaxCircArc = cirArc;

                // record circle arc with parameter value
                mParams[cirArc] = u;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets key 3d point of this axis.
        /// </summary>
        /// <returns>3d point</returns>
        public Point3d GetKeyPoint3d()
        {
            // Needs at least one processed arc, since mMaxCircArc and count are used directly.
            int count = 0;
            double sum = 0;
            double minParam = Double.MaxValue, maxParam = Double.MinValue;

            foreach (var item in mParams)
            {
                // Arcs within 0.1% of the largest radius are averaged, while min and max cover all
                // arcs.
                if (Math.Abs(item.Key.radius - mMaxCircArc.radius) < mMaxCircArc.radius * 1e-3)
                {
                    ++count;
                    sum += item.Value;
                }

                if (item.Value < minParam)
                    minParam = item.Value;
                if (item.Value > maxParam)
                    maxParam = item.Value;

            }
            
            sum /= count;
            double sumDiffMin = sum - minParam;
            double maxDiffSum = maxParam - sum;
            
            // If the mean lies near the middle of the span, within 20% of its length, the mean is
            // used; otherwise the end nearer the mean. With params 0, 2, 10 and the largest radius
            // only at 10, the mean is 10, giving maxParam 10. With the largest radius at 4 and 6
            // on span 0..10, the result is the mean 5.
            if (Math.Abs(maxDiffSum - sumDiffMin) < (maxParam - minParam) * 0.2)
            {
                return mMtx * (mOrigin + mNormal * sum);
            } 
            else if (sumDiffMin > maxDiffSum)
            {
                return mMtx * (mOrigin + mNormal * maxParam);
            }
            else
            {
                return mMtx * (mOrigin + mNormal * minParam);
            }
        }

        public override string ToString()
        {
            return mNormal.ToString();
        }

        #region Attributes
        private PathedObject mOwner;
        private Vector3d mNormal;
        private Point3d mOrigin;
        private Line3d mLine;
        private Dictionary<CircArc3d, double> mParams;
        private CircArc3d mMaxCircArc;
        private Matrix3d mMtx = Matrix3d.Identity;
        #endregion
    }
}
