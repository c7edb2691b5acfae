// Stand-in for the renderer: the geometry an instance draws. Meshes keep the vertex data they are
// given; the shape factories build plain meshes so that bounds and vertex counts come out right.
// Nothing is drawn.

using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Display.Geometry
{
    public abstract class Geometry : StorageObject
    {
        protected Geometry(IStorageProvider provider)
            : base(provider)
        {
        }

        protected Geometry(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The bounds of the geometry in its own space.
        /// </summary>
        public abstract Bounds Bounds { get; }

        #region Shape factories

        private static void Frame(Vector3d normal, out Vector3d u, out Vector3d v, out Vector3d w)
        {
            w = normal.normal();
            u = w.crossProduct(w.isParallelTo(Vector3d.kAxisZ) ? Vector3d.kAxisX : Vector3d.kAxisZ).normal();
            v = w.crossProduct(u).normal();
        }

        private static void AddPoint(List<float> positions, Point3d p)
        {
            positions.Add((float)p.x);
            positions.Add((float)p.y);
            positions.Add((float)p.z);
        }

        private static Triangles MakeTriangles(IStorageProvider provider, List<float> positions, List<int> indices)
        {
            Triangles triangles = new Triangles(provider, TriangleFormat.List);
            triangles.Positions = positions.ToArray();
            triangles.Indices = indices.ToArray();
            triangles.PrimitiveCount = indices.Count / 3;
            return triangles;
        }

        /// <summary>
        /// A closed polyline of the given number of segments.
        /// </summary>
        public static Lines CreateCircle(IStorageProvider provider, Point3d center, Vector3d normal, double radius, int segments)
        {
            Vector3d u, v, w;
            Frame(normal, out u, out v, out w);
            int count = Math.Max(segments, 3);
            List<float> positions = new List<float>();
            List<int> indices = new List<int>();
            for (int i = 0; i < count; i++)
            {
                double a = 2.0 * Math.PI * i / count;
                AddPoint(positions, center + u * (radius * Math.Cos(a)) + v * (radius * Math.Sin(a)));
                indices.Add(i);
                indices.Add((i + 1) % count);
            }
            return new Lines(provider, LineFormat.List, count, positions.ToArray(), indices.ToArray());
        }

        /// <summary>
        /// A flat disc facing along the direction.
        /// </summary>
        public static Triangles CreateDisc(IStorageProvider provider, Point3d center, Vector3d direction, double radius)
        {
            return CreateCylinder(provider, center, direction, radius, radius, 0.0, 32, true, false);
        }

        /// <summary>
        /// A side surface from the bottom radius at the position to the top radius a length along the
        /// direction.
        /// </summary>
        public static Triangles CreateCylinder(IStorageProvider provider, Point3d position, Vector3d direction, double radiusTop, double radiusBottom, double length)
        {
            return CreateCylinder(provider, position, direction, radiusTop, radiusBottom, length, 32, false, true);
        }

        /// <summary>
        /// A cone of the radius at the base, pointing a height along the direction.
        /// </summary>
        public static Triangles CreateCone(IStorageProvider provider, Point3d basePosition, Vector3d direction, double radius, double height, int segments, bool capped)
        {
            return CreateCylinder(provider, basePosition, direction, 0.0, radius, height, segments, capped, true);
        }

        private static Triangles CreateCylinder(IStorageProvider provider, Point3d position, Vector3d direction, double radiusTop, double radiusBottom, double length, int segments, bool capBottom, bool side)
        {
            Vector3d u, v, w;
            Frame(direction, out u, out v, out w);
            int count = Math.Max(segments, 3);
            List<float> positions = new List<float>();
            List<int> indices = new List<int>();
            Point3d top = position + w * length;
            for (int i = 0; i < count; i++)
            {
                double a = 2.0 * Math.PI * i / count;
                Vector3d radial = u * Math.Cos(a) + v * Math.Sin(a);
                AddPoint(positions, position + radial * radiusBottom);
                AddPoint(positions, top + radial * radiusTop);
            }
            int centerIndex = 2 * count;
            AddPoint(positions, position);
            for (int i = 0; i < count; i++)
            {
                int b0 = 2 * i, t0 = 2 * i + 1, b1 = 2 * ((i + 1) % count), t1 = b1 + 1;
                if (side)
                {
                    indices.AddRange(new int[] { b0, b1, t1, b0, t1, t0 });
                }
                if (capBottom)
                {
                    indices.AddRange(new int[] { centerIndex, b1, b0 });
                }
            }
            return MakeTriangles(provider, positions, indices);
        }

        /// <summary>
        /// A cube of the given edge length about the center.
        /// </summary>
        public static Triangles CreateBox(IStorageProvider provider, Point3d center, double size)
        {
            double h = size / 2.0;
            List<float> positions = new List<float>();
            for (int i = 0; i < 8; i++)
            {
                AddPoint(positions, new Point3d(center.x + ((i & 1) == 0 ? -h : h), center.y + ((i & 2) == 0 ? -h : h), center.z + ((i & 4) == 0 ? -h : h)));
            }
            List<int> indices = new List<int>(new int[] {
                0, 2, 3, 0, 3, 1,  4, 5, 7, 4, 7, 6,
                0, 1, 5, 0, 5, 4,  2, 6, 7, 2, 7, 3,
                0, 4, 6, 0, 6, 2,  1, 3, 7, 1, 7, 5 });
            return MakeTriangles(provider, positions, indices);
        }

        /// <summary>
        /// Two triangles over the four corners, in order.
        /// </summary>
        public static Triangles CreatePlane(IStorageProvider provider, Point3d p0, Point3d p1, Point3d p2, Point3d p3)
        {
            List<float> positions = new List<float>();
            AddPoint(positions, p0);
            AddPoint(positions, p1);
            AddPoint(positions, p2);
            AddPoint(positions, p3);
            return MakeTriangles(provider, positions, new List<int>(new int[] { 0, 1, 2, 0, 2, 3 }));
        }

        public static Triangles CreateSphere(IStorageProvider provider, Point3d center, double radius)
        {
            return CreateSphere(provider, center, radius, 16, 16);
        }

        public static Triangles CreateSphere(IStorageProvider provider, Point3d center, double radius, int slices, int stacks)
        {
            int ns = Math.Max(slices, 3), nt = Math.Max(stacks, 2);
            List<float> positions = new List<float>();
            List<int> indices = new List<int>();
            for (int t = 0; t <= nt; t++)
            {
                double polar = Math.PI * t / nt;
                for (int s = 0; s < ns; s++)
                {
                    double azimuth = 2.0 * Math.PI * s / ns;
                    AddPoint(positions, center + new Vector3d(Math.Sin(polar) * Math.Cos(azimuth), Math.Sin(polar) * Math.Sin(azimuth), Math.Cos(polar)) * radius);
                }
            }
            for (int t = 0; t < nt; t++)
            {
                for (int s = 0; s < ns; s++)
                {
                    int a = t * ns + s, b = t * ns + (s + 1) % ns, c = a + ns, d = b + ns;
                    indices.AddRange(new int[] { a, c, d, a, d, b });
                }
            }
            return MakeTriangles(provider, positions, indices);
        }

        #endregion
    }

    /// <summary>
    /// Vertex data shared by line and triangle meshes: positions (x, y, z per vertex), colours,
    /// normals, texture coordinates and indices.
    /// </summary>
    public abstract class BaseMesh : Geometry, IBaseMesh
    {
        private float[] mPositions;
        private Color[] mColors;
        private float[] mNormals;
        private float[] mTextureCoordinates;
        private int[] mIndices;
        private int mPrimitiveCount;
        private readonly List<float[]> mDecalTextureCoordinates = new List<float[]>();

        protected BaseMesh(IStorageProvider provider)
            : base(provider)
        {
        }

        protected BaseMesh(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public float[] Positions { get { return mPositions; } set { mPositions = value; } }

        public Color[] Colors { get { return mColors; } set { mColors = value; } }

        public float[] Normals { get { return mNormals; } set { mNormals = value; } }

        public float[] TextureCoordinates { get { return mTextureCoordinates; } set { mTextureCoordinates = value; } }

        public int[] Indices { get { return mIndices; } set { mIndices = value; } }

        public int PrimitiveCount { get { return mPrimitiveCount; } set { mPrimitiveCount = value; } }

        public bool HasPositions { get { return mPositions != null && mPositions.Length > 0; } }

        public int PositionCount { get { return mPositions == null ? 0 : mPositions.Length / 3; } }

        public bool HasColors { get { return mColors != null && mColors.Length > 0; } }

        public bool HasNormals { get { return mNormals != null && mNormals.Length > 0; } }

        public bool HasTextureCoordinates { get { return mTextureCoordinates != null && mTextureCoordinates.Length > 0; } }

        public bool HasIndices { get { return mIndices != null && mIndices.Length > 0; } }

        /// <summary>
        /// True when a vertex colour is less than opaque.
        /// </summary>
        public bool IsTransparent
        {
            get
            {
                if (mColors != null)
                {
                    foreach (Color color in mColors)
                    {
                        if (color.A < 255)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public int DecalTextureCoordinatesSetCount { get { return mDecalTextureCoordinates.Count; } }

        public float[] GetDecalTextureCoordinateByIndex(int index)
        {
            return mDecalTextureCoordinates[index];
        }

        public Point3f GetVertex(int index)
        {
            return new Point3f(mPositions[3 * index], mPositions[3 * index + 1], mPositions[3 * index + 2]);
        }

        public Vector3f GetVertexNormal(int index)
        {
            return HasNormals ? new Vector3f(mNormals[3 * index], mNormals[3 * index + 1], mNormals[3 * index + 2]) : new Vector3f(0, 0, 1);
        }

        /// <summary>
        /// Copies vertex src into slot dst of each array given.
        /// </summary>
        public void GetVertex(int src, int dst, float[] arrPositions, Color[] arrColors, float[] arrNormals, float[] arrTexCoords)
        {
            if (arrPositions != null && HasPositions) Array.Copy(mPositions, 3 * src, arrPositions, 3 * dst, 3);
            if (arrColors != null && HasColors) arrColors[dst] = mColors[src < mColors.Length ? src : 0];
            if (arrNormals != null && HasNormals) Array.Copy(mNormals, 3 * src, arrNormals, 3 * dst, 3);
            if (arrTexCoords != null && HasTextureCoordinates) Array.Copy(mTextureCoordinates, 2 * src, arrTexCoords, 2 * dst, 2);
        }

        /// <summary>
        /// No device buffers are made.
        /// </summary>
        public IVertexBufferData VertexBufferFor(object targetKey)
        {
            return null;
        }

        public void MapVertexBuffer()
        {
        }

        public void UnMapVertexBuffer()
        {
        }

        public override Bounds Bounds
        {
            get
            {
                Bounds bounds = new Bounds(_StorageProvider);
                for (int i = 0; i + 2 < (mPositions == null ? 0 : mPositions.Length); i += 3)
                {
                    bounds.Add(new Point3d(mPositions[i], mPositions[i + 1], mPositions[i + 2]));
                }
                return bounds;
            }
        }
    }

    public class Lines : BaseMesh, ILineMesh
    {
        private readonly LineFormat mFormat;

        public Lines(IStorageProvider provider, LineFormat format)
            : base(provider)
        {
            mFormat = format;
        }

        public Lines(IStorageProvider provider, LineFormat format, int primitiveCount, float[] positions, int[] indices)
            : base(provider)
        {
            mFormat = format;
            PrimitiveCount = primitiveCount;
            Positions = positions;
            Indices = indices;
        }

        public LineFormat Format
        {
            get { return mFormat; }
        }
    }

    public class Triangles : BaseMesh, ITriangleMesh
    {
        private readonly TriangleFormat mFormat;

        public Triangles(IStorageProvider provider)
            : this(provider, TriangleFormat.List)
        {
        }

        public Triangles(IStorageProvider provider, TriangleFormat format)
            : base(provider)
        {
            mFormat = format;
        }

        public TriangleFormat Format
        {
            get { return mFormat; }
        }

        public bool TwoSided { get; set; }

        public bool FlipWinding { get; set; }
    }
}
