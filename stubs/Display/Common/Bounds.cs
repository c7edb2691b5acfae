// Stand-in for the renderer: a bounding box, oriented by three directions (the world axes unless set),
// grown from points and other bounds.

using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.BoundingGeometry;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public class Bounds : StorageObject, IBGBoundBox
    {
        private Vector3d[] mDirections = { Vector3d.kAxisX, Vector3d.kAxisY, Vector3d.kAxisZ };
        private readonly double[] mMin = new double[3];
        private readonly double[] mMax = new double[3];
        private bool mEmpty = true;

        public Bounds(IStorageProvider provider)
            : base(provider)
        {
        }

        public Bounds(Bounds other)
            : base(other == null ? null : other._StorageProvider)
        {
            if (other != null)
            {
                mDirections = (Vector3d[])other.mDirections.Clone();
                Array.Copy(other.mMin, mMin, 3);
                Array.Copy(other.mMax, mMax, 3);
                mEmpty = other.mEmpty;
            }
        }

        public bool IsEmpty
        {
            get { return mEmpty; }
        }

        public Point3d Center
        {
            get
            {
                double[] mid = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    mid[i] = mEmpty ? 0.0 : (mMin[i] + mMax[i]) / 2.0;
                }
                return FromFrame(mid);
            }
        }

        /// <summary>
        /// Half the diagonal of the box.
        /// </summary>
        public double Radius
        {
            get
            {
                if (mEmpty)
                {
                    return 0.0;
                }
                double sum = 0.0;
                for (int i = 0; i < 3; i++)
                {
                    double d = mMax[i] - mMin[i];
                    sum += d * d;
                }
                return Math.Sqrt(sum) / 2.0;
            }
        }

        private Point3d FromFrame(double[] c)
        {
            Vector3d v = mDirections[0] * c[0] + mDirections[1] * c[1] + mDirections[2] * c[2];
            return Point3d.kOrigin + v;
        }

        public void Add(Point3d point)
        {
            Vector3d v = point - Point3d.kOrigin;
            for (int i = 0; i < 3; i++)
            {
                double c = v.dotProduct(mDirections[i]);
                if (mEmpty || c < mMin[i]) mMin[i] = c;
                if (mEmpty || c > mMax[i]) mMax[i] = c;
            }
            // All three coordinates are set before the box counts as filled.
            mEmpty = false;
        }

        public void Add(Bounds other)
        {
            if (other == null || other.mEmpty)
            {
                return;
            }
            foreach (Point3d corner in other.GetCorners())
            {
                Add(corner);
            }
        }

        /// <summary>
        /// The eight corners, in world space.
        /// </summary>
        public List<Point3d> GetCorners()
        {
            List<Point3d> corners = new List<Point3d>();
            if (mEmpty)
            {
                return corners;
            }
            for (int i = 0; i < 8; i++)
            {
                double[] c = { (i & 1) == 0 ? mMin[0] : mMax[0], (i & 2) == 0 ? mMin[1] : mMax[1], (i & 4) == 0 ? mMin[2] : mMax[2] };
                corners.Add(FromFrame(c));
            }
            return corners;
        }

        public HashSet<Point3d> GetUniqueBoundCorners()
        {
            return new HashSet<Point3d>(GetCorners());
        }

        /// <summary>
        /// Moves the box by the matrix; the box stays aligned with its directions.
        /// </summary>
        public void Transform(Matrix3d matrix)
        {
            List<Point3d> corners = GetCorners();
            mEmpty = true;
            foreach (Point3d corner in corners)
            {
                Add(matrix.transform(corner));
            }
        }

        /// <summary>
        /// Re-aligns the box with three new directions, keeping what it holds.
        /// </summary>
        public void SetDirections(Vector3d x, Vector3d y, Vector3d z)
        {
            List<Point3d> corners = GetCorners();
            mDirections = new Vector3d[] { x, y, z };
            mEmpty = true;
            foreach (Point3d corner in corners)
            {
                Add(corner);
            }
        }

        /// <summary>
        /// The lowest and highest corner along the box's directions, in world space.
        /// </summary>
        public void GetAxisAlignedBounds(out Point3d cornerMin, out Point3d cornerMax)
        {
            cornerMin = FromFrame(mMin);
            cornerMax = FromFrame(mMax);
        }

        void IBGBoundBox.getBoundBox(out Point3d center, out Vector3d direction1, out Vector3d direction2, out Vector3d direction3, out double[] lengths)
        {
            center = Center;
            direction1 = mDirections[0];
            direction2 = mDirections[1];
            direction3 = mDirections[2];
            lengths = new double[3];
            for (int i = 0; i < 3; i++)
            {
                lengths[i] = mEmpty ? 0.0 : mMax[i] - mMin[i];
            }
        }
    }
}
