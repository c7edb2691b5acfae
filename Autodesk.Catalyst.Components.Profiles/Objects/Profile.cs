using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Profiles.Objects
{
    /// <summary>
    /// The flat outline of a shape, centred on the origin: its closed paths, the box it fills
    /// (circumscribed), the box left inside it for text or an image (inscribed), and how it is
    /// filled. The display turns it into border lines and fill triangles through GetDiscretization.
    /// </summary>
    public class Profile : StorageObject
    {
        private const int LINE = 0;
        private const int ARC = 1;

        /// <summary>
        /// Segments a full turn of an arc is split into when no other count is asked for.
        /// </summary>
        private const int DEFAULT_ARC_SEGMENTS = 64;

        private List<Path> mPaths = new List<Path>();
        private Size mCircumscribedBoundingBox;
        private Size mInscribedBoundingBox;
        private bool mKeepRatio;
        private FilledStyle mFilledStyle = FilledStyle.Solid;

        public Profile(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Profile(IStorageProvider provider)
            : base(provider)
        {
        }

        public List<Path> Paths
        {
            get { return mPaths; }
        }

        public Size CircumscribedBoundingBox
        {
            get { return mCircumscribedBoundingBox; }
            set { mCircumscribedBoundingBox = value; }
        }

        public Size InscribedBoundingBox
        {
            get { return mInscribedBoundingBox; }
            set { mInscribedBoundingBox = value; }
        }

        /// <summary>
        /// True when the shape must keep its width to height ratio when resized (a circle).
        /// </summary>
        public bool KeepRatio
        {
            get { return mKeepRatio; }
            set { mKeepRatio = value; }
        }

        public FilledStyle FilledStyle
        {
            get { return mFilledStyle; }
            set { mFilledStyle = value; }
        }

        /// <summary>
        /// Splits the paths into points. Each border is the point indices of one path in order,
        /// closed by repeating its first index; triangles holds three indices a triangle covering
        /// the inside of every path. Arcs are split into arcSegments pieces a full turn (0 takes the
        /// default). A profile without paths gives null borders and triangles.
        /// </summary>
        public void GetDiscretization(out List<Point2d> vertices, out List<List<int>> borders, out List<int> triangles, int arcSegments)
        {
            vertices = new List<Point2d>();
            borders = null;
            triangles = null;
            if (mPaths.Count == 0)
            {
                return;
            }

            int segments = arcSegments > 0 ? arcSegments : DEFAULT_ARC_SEGMENTS;
            borders = new List<List<int>>();
            triangles = new List<int>();
            foreach (Path path in mPaths)
            {
                List<int> border = new List<int>();
                foreach (Entity2d entity in path.Entities)
                {
                    foreach (Point2d point in Split(entity, segments))
                    {
                        // A point equal to the one before it (an entity of no length) is kept once.
                        if (border.Count == 0 || !vertices[border[border.Count - 1]].isEqualTo(point))
                        {
                            border.Add(vertices.Count);
                            vertices.Add(point);
                        }
                    }
                }
                if (border.Count > 1 && vertices[border[0]].isEqualTo(vertices[border[border.Count - 1]]))
                {
                    border.RemoveAt(border.Count - 1);
                }
                if (border.Count == 0)
                {
                    continue;
                }
                Triangulate(vertices, border, triangles);
                border.Add(border[0]);
                borders.Add(border);
            }
        }

        /// <summary>
        /// The points of an entity from its start up to, not including, its end.
        /// </summary>
        private static IEnumerable<Point2d> Split(Entity2d entity, int segments)
        {
            LineSeg2d line = entity as LineSeg2d;
            if (line != null)
            {
                yield return line.start;
                yield break;
            }
            EllipArc2d arc = entity as EllipArc2d;
            if (arc != null)
            {
                double sweep = arc.endAngParam - arc.startAngParam;
                int count = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / (2 * Math.PI) * segments));
                for (int i = 0; i < count; i++)
                {
                    yield return arc.evalPoint(arc.startAngParam + sweep * i / count);
                }
            }
        }

        /// <summary>
        /// Ear clipping of one simple polygon: a corner whose triangle turns the polygon's way and
        /// holds no other corner is cut off, until three corners are left.
        /// </summary>
        private static void Triangulate(List<Point2d> vertices, List<int> polygon, List<int> triangles)
        {
            List<int> left = new List<int>(polygon);
            double area = 0;
            for (int i = 0; i < left.Count; i++)
            {
                area += Cross(vertices[left[i]], vertices[left[(i + 1) % left.Count]]);
            }
            double turn = area < 0 ? -1 : 1;

            while (left.Count > 3)
            {
                bool clipped = false;
                for (int i = 0; i < left.Count && !clipped; i++)
                {
                    int a = left[(i + left.Count - 1) % left.Count], b = left[i], c = left[(i + 1) % left.Count];
                    if (turn * Turn(vertices[a], vertices[b], vertices[c]) <= 0)
                    {
                        continue;
                    }
                    bool empty = true;
                    foreach (int p in left)
                    {
                        if (p != a && p != b && p != c && Inside(vertices[p], vertices[a], vertices[b], vertices[c], turn))
                        {
                            empty = false;
                            break;
                        }
                    }
                    if (empty)
                    {
                        triangles.AddRange(new[] { a, b, c });
                        left.RemoveAt(i);
                        clipped = true;
                    }
                }
                if (!clipped)
                {
                    // Only a polygon that crosses itself has no ear: the rest is fanned out.
                    for (int i = 1; i < left.Count - 1; i++)
                    {
                        triangles.AddRange(new[] { left[0], left[i], left[i + 1] });
                    }
                    return;
                }
            }
            if (left.Count == 3)
            {
                triangles.AddRange(left);
            }
        }

        private static double Cross(Point2d p, Point2d q)
        {
            return p.x * q.y - p.y * q.x;
        }

        private static double Turn(Point2d a, Point2d b, Point2d c)
        {
            return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
        }

        private static bool Inside(Point2d p, Point2d a, Point2d b, Point2d c, double turn)
        {
            return turn * Turn(a, b, p) >= 0 && turn * Turn(b, c, p) >= 0 && turn * Turn(c, a, p) >= 0;
        }

        #region Storage

        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.SaveSize("CircumscribedBoundingBox", mCircumscribedBoundingBox);
            stream.SaveSize("InscribedBoundingBox", mInscribedBoundingBox);
            stream.SaveBoolean("KeepRatio", mKeepRatio);
            stream.SaveInt32("FilledStyle", (int)mFilledStyle);
            stream.SaveInt32("PathCount", mPaths.Count);
            for (int i = 0; i < mPaths.Count; i++)
            {
                List<Entity2d> entities = mPaths[i].Entities;
                stream.SaveInt32("Path" + i, entities.Count);
                for (int j = 0; j < entities.Count; j++)
                {
                    string name = "Path" + i + "Entity" + j;
                    EllipArc2d arc = entities[j] as EllipArc2d;
                    if (arc != null)
                    {
                        // An arc is kept as its centre, the ends of its two axes and its angles.
                        stream.SaveInt32(name, ARC);
                        stream.SavePoint2d(name + "Center", arc.center);
                        stream.SavePoint2d(name + "Major", arc.evalPoint(0));
                        stream.SavePoint2d(name + "Minor", arc.evalPoint(Math.PI / 2));
                        stream.SaveDouble(name + "Start", arc.startAngParam);
                        stream.SaveDouble(name + "End", arc.endAngParam);
                    }
                    else
                    {
                        LineSeg2d line = (LineSeg2d)entities[j];
                        stream.SaveInt32(name, LINE);
                        stream.SavePoint2d(name + "Start", line.start);
                        stream.SavePoint2d(name + "End", line.end);
                    }
                }
            }
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            int filledStyle, pathCount;
            stream.LoadSize("CircumscribedBoundingBox", out mCircumscribedBoundingBox);
            stream.LoadSize("InscribedBoundingBox", out mInscribedBoundingBox);
            stream.LoadBoolean("KeepRatio", out mKeepRatio);
            stream.LoadInt32("FilledStyle", out filledStyle);
            mFilledStyle = (FilledStyle)filledStyle;
            stream.LoadInt32("PathCount", out pathCount);
            mPaths = new List<Path>();
            for (int i = 0; i < pathCount; i++)
            {
                Path path = new Path();
                int count;
                stream.LoadInt32("Path" + i, out count);
                for (int j = 0; j < count; j++)
                {
                    string name = "Path" + i + "Entity" + j;
                    int kind;
                    Point2d start, end;
                    stream.LoadInt32(name, out kind);
                    if (kind == ARC)
                    {
                        Point2d center, major, minor;
                        double startAngle, endAngle;
                        stream.LoadPoint2d(name + "Center", out center);
                        stream.LoadPoint2d(name + "Major", out major);
                        stream.LoadPoint2d(name + "Minor", out minor);
                        stream.LoadDouble(name + "Start", out startAngle);
                        stream.LoadDouble(name + "End", out endAngle);
                        path.Entities.Add(new EllipArc2d(center, major - center, minor - center,
                            (major - center).length(), (minor - center).length(), startAngle, endAngle));
                    }
                    else
                    {
                        stream.LoadPoint2d(name + "Start", out start);
                        stream.LoadPoint2d(name + "End", out end);
                        path.Entities.Add(new LineSeg2d(start, end));
                    }
                }
                mPaths.Add(path);
            }
        }

        #endregion
    }
}
