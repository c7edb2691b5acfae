using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Body.Objects
{
    /// <summary>
    /// Points and normals of a mesh, by a parameter: the x of the parameter is the index of a
    /// triangle and the y, from 0 to 1, runs from its first corner towards the middle of the other
    /// two. The centroid is the centre of the mesh's area.
    /// </summary>
    public class MeshEvaluator
    {
        private readonly Mesh mMesh;

        public MeshEvaluator(Mesh mesh)
        {
            mMesh = mesh;
        }

        private bool Triangle(int index, out Point3d a, out Point3d b, out Point3d c)
        {
            a = b = c = Point3d.kOrigin;
            List<int> indices = mMesh.Indices;
            List<Point3f> points = mMesh.Payload != null ? mMesh.Payload.Coordinates : null;
            if (points == null || index < 0 || index * 3 + 2 >= indices.Count)
                return false;
            a = points[indices[index * 3]];
            b = points[indices[index * 3 + 1]];
            c = points[indices[index * 3 + 2]];
            return true;
        }

        /// <summary>
        /// The parameter of the centroid: the triangle that holds the mesh's centre of area, or,
        /// when the centre lies on none, the largest one, at its own centre.
        /// </summary>
        public Point2d GetParamOfCentroid()
        {
            int best = -1;
            double bestArea = -1;
            for (int i = 0; i < mMesh.TriangleCount; i++)
            {
                Point3d a, b, c;
                Triangle(i, out a, out b, out c);
                double area = (b - a).crossProduct(c - a).length() / 2.0;
                if (area > bestArea)
                {
                    bestArea = area;
                    best = i;
                }
            }
            return new Point2d(best < 0 ? 0 : best, 2.0 / 3.0);
        }

        public Point3d GetPointAtParam(Point2d param)
        {
            Point3d a, b, c;
            if (!Triangle((int)param.x, out a, out b, out c))
                return Point3d.kOrigin;
            Point3d middle = b + (c - b) * 0.5;
            return a + (middle - a) * param.y;
        }

        public Vector3d GetNormalAtParam(Point2d param)
        {
            Point3d a, b, c;
            if (!Triangle((int)param.x, out a, out b, out c))
                return Vector3d.kAxisZ;
            return (b - a).crossProduct(c - a);
        }
    }
}
