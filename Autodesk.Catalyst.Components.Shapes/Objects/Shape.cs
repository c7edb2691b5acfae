using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Path = Autodesk.Catalyst.Components.Profiles.Objects.Path;

namespace Autodesk.Catalyst.Components.Shapes.Objects
{
    /// <summary>
    /// A kind of shape the ShapeService offers: a callout or detail view outline, an arrowhead or an
    /// arrow. It builds the profile of the shape for a box, centred on the origin, and shows itself
    /// in the galleries with its name and a picture of its outline.
    /// </summary>
    public abstract class Shape
    {
        private readonly Guid mUniqueIdentifier;
        private readonly string mName;
        private Bitmap mSmallBitmap;
        private Bitmap mLargeBitmap;

        protected Shape(Guid uniqueIdentifier, string name)
        {
            mUniqueIdentifier = uniqueIdentifier;
            mName = name;
        }

        public Guid UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
        }

        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// An outline for callouts, labels and detail views.
        /// </summary>
        public virtual bool IsShape
        {
            get { return false; }
        }

        public virtual bool IsArrowHead
        {
            get { return false; }
        }

        public Bitmap SmallBitmap
        {
            get { return mSmallBitmap ?? (mSmallBitmap = Draw(16)); }
        }

        public Bitmap LargeBitmap
        {
            get { return mLargeBitmap ?? (mLargeBitmap = Draw(32)); }
        }

        protected virtual bool KeepRatio
        {
            get { return false; }
        }

        protected virtual FilledStyle FilledStyle
        {
            get { return FilledStyle.Solid; }
        }

        /// <summary>
        /// The box that the shape fills when it is fitted into a box of this size.
        /// </summary>
        protected virtual SizeF Fit(SizeF box)
        {
            return box;
        }

        /// <summary>
        /// The box left inside the shape when it fills the box given.
        /// </summary>
        protected virtual SizeF Inscribed(SizeF circumscribed)
        {
            return circumscribed;
        }

        /// <summary>
        /// The box the shape fills when it holds the box given inside.
        /// </summary>
        protected virtual SizeF Circumscribed(SizeF inscribed)
        {
            return inscribed;
        }

        /// <summary>
        /// Adds the closed paths of the shape filling a box of width by height centred on the origin.
        /// </summary>
        protected abstract void AddPaths(List<Path> paths, double width, double height);

        /// <summary>
        /// The profile of the shape. With circumscribed, size is the box the shape fills and
        /// otherSize gives the box left inside it; otherwise size is the box to hold inside and
        /// otherSize gives the box the shape fills.
        /// </summary>
        public Profile CreateProfile(Size size, out Size otherSize, bool circumscribed, IStorageProvider provider)
        {
            SizeF outer = circumscribed ? Fit(size) : Circumscribed(size);
            Size inner = Round(Inscribed(outer));
            Profile profile = NewProfile(provider);
            profile.CircumscribedBoundingBox = Round(outer);
            profile.InscribedBoundingBox = inner;
            AddPaths(profile.Paths, outer.Width, outer.Height);
            otherSize = circumscribed ? inner : profile.CircumscribedBoundingBox;
            return profile;
        }

        protected Profile NewProfile(IStorageProvider provider)
        {
            Profile profile = new Profile(provider);
            profile.KeepRatio = KeepRatio;
            profile.FilledStyle = FilledStyle;
            return profile;
        }

        private static Size Round(SizeF size)
        {
            return new Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
        }

        /// <summary>
        /// A closed path through the points.
        /// </summary>
        protected static Path Polygon(params Point2d[] points)
        {
            Path path = new Path();
            for (int i = 0; i < points.Length; i++)
            {
                path.Entities.Add(new LineSeg2d(points[i], points[(i + 1) % points.Length]));
            }
            return path;
        }

        /// <summary>
        /// A closed path round the ellipse of the half axes a and b about the centre.
        /// </summary>
        protected static Path Ellipse(Point2d center, double a, double b)
        {
            Path path = new Path();
            path.Entities.Add(new EllipArc2d(center, Vector2d.kAxisX, Vector2d.kAxisY, a, b, 0, 2 * Math.PI));
            return path;
        }

        /// <summary>
        /// The picture of the outline in a square of the side given, for the galleries.
        /// </summary>
        private Bitmap Draw(int side)
        {
            Size ignored;
            Profile profile = CreateProfile(new Size(side - 2, side - 2), out ignored, true, null);
            Bitmap bitmap = new Bitmap(side, side);
            List<Point2d> points;
            List<List<int>> borders;
            List<int> triangles;
            profile.GetDiscretization(out points, out borders, out triangles, 0);
            if (borders == null)
            {
                return bitmap;
            }
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // The box is centred on the origin, y up; the picture's y runs down.
                foreach (List<int> border in borders)
                {
                    PointF[] outline = border.ConvertAll(i => new PointF((float)(side / 2.0 + points[i].x), (float)(side / 2.0 - points[i].y))).ToArray();
                    if (FilledStyle != FilledStyle.Filled_Off)
                    {
                        graphics.FillPolygon(Brushes.LightGray, outline);
                    }
                    graphics.DrawLines(Pens.Black, outline);
                }
            }
            return bitmap;
        }
    }
}
