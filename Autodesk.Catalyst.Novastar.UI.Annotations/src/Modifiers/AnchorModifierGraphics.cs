/*
 * Builds the anchor handle's geometry once per instance: a square line outline and a filled plane
 * over the same four corners, both centred on the origin and exposed through GeometryList.
 */
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    class AnchorModifierGraphics
    {
        public static readonly Size ANCHORSIZE = new Size(8, 8);            // the size of the anchor modifier plane in screen pixels

        private List<Geometry> mGeometryList;

        public AnchorModifierGraphics(IStorageProvider storageProvider)
        {
            mGeometryList = new List<Geometry>();

            // create the outline
            Point3d p0 = new Point3d(-ANCHORSIZE.Width / 2, -ANCHORSIZE.Height / 2, 0);
            Point3d p1 = new Point3d(-ANCHORSIZE.Width / 2, +ANCHORSIZE.Height / 2, 0);
            Point3d p2 = new Point3d(+ANCHORSIZE.Width / 2, +ANCHORSIZE.Height / 2, 0);
            Point3d p3 = new Point3d(+ANCHORSIZE.Width / 2, -ANCHORSIZE.Height / 2, 0);
            // ANCHORSIZE of 8 by 8 halves to 4, so the corners run (-4,-4), (-4,4), (4,4), (4,-4)
            // in that order, and each z is written as 0.0f directly.
            float[] positions = new float[]
			{
				(float)p0.x, (float)p0.y, 0.0f,
				(float)p1.x, (float)p1.y, 0.0f,
				(float)p2.x, (float)p2.y, 0.0f,
				(float)p3.x, (float)p3.y, 0.0f
			};
            // The strip walks the corners in order and its index list ends back on corner 0.
            int[] indices = new int[] { 0, 1, 2, 3, 0 };
            Lines outline = new Lines(storageProvider, LineFormat.LINE_STRIP);
            outline.Positions = positions;
            outline.Indices = indices;
            outline.PrimitiveCount = 3;
            mGeometryList.Add(outline);

            // create the anchor plane
            Triangles anchorPlane = Geometry.CreatePlane(storageProvider, p0, p1, p2, p3);
            // The plane is built by Geometry.CreatePlane from the same p0 to p3 as the outline and
            // is marked two-sided.
            anchorPlane.TwoSided = true;
            mGeometryList.Add(anchorPlane);
        }

        /// <summary>
        /// Returns the internal list itself, so caller changes affect this instance; the outline
        /// sits at index 0 and the plane at index 1.
        /// </summary>
        public List<Geometry> GeometryList
        {
            get
            {
                return this.mGeometryList;
            }
        }

    }

}
