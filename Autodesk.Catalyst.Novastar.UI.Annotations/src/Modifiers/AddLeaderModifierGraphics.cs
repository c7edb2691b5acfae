/*
 * Builds the geometry for the add-leader handle once per instance: a plus sign made of two line
 * segments centred on the origin, kept in a list that callers read through GeometryList.
 */
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    class AddLeaderModifierGraphics
    {
        public static readonly Size PLUSSIZE = new Size(10, 10);                  // the size of the plus modifier

        private List<Geometry> mGeometryList;

        public AddLeaderModifierGraphics(IStorageProvider storageProvider)
        {
            mGeometryList = new List<Geometry>();

            // create the plus
            Point2d p1 = new Point2d(-PLUSSIZE.Width / 2, 0);
            Point2d p2 = new Point2d(0, -PLUSSIZE.Height / 2);
            Point2d p3 = new Point2d(+PLUSSIZE.Width / 2, 0);
            Point2d p4 = new Point2d(0, +PLUSSIZE.Height / 2);
            // With PLUSSIZE at 10 by 10 the integer halves are 5, giving endpoints (-5,0), (0,-5),
            // (5,0) and (0,5), flattened as x, y, z triples with z set to 0; an odd size loses a
            // unit to integer division, so 9 gives ±4.
            float[] positions = new float[]
			{
				(float)p1.x, (float)p1.y, 0.0f,
				(float)p2.x, (float)p2.y, 0.0f,
				(float)p3.x, (float)p3.y, 0.0f,
				(float)p4.x, (float)p4.y, 0.0f
			};
            // In LINES format the indices pair up, so 0-2 is the horizontal bar and 1-3 the
            // vertical bar, which matches PrimitiveCount 2.
            int[] indices = new int[] { 0, 2, 1, 3 };
            Lines plus = new Lines(storageProvider, LineFormat.LINES);
            plus.Positions = positions;
            plus.Indices = indices;
            plus.PrimitiveCount = 2;
            mGeometryList.Add(plus);
        }

        /// <summary>
        /// Returns the internal list itself, so any change a caller makes alters this object's
        /// geometry.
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
