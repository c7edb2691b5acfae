/*
 * SVG polyline element that collects points in the order they are added and writes them as one
 * points attribute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Drawing.Drawing2D;

using Autodesk.Catalyst.Components.Core.Math;


namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    class SVGPolyline : SVGElement
    {
        List<Point2d> mPolyline = new List<Point2d>();

        public SVGPolyline(SVGFile file)
            : base("polyline", file)
        {
        }

        public void AddPoint(Point2d p)
        {
            mPolyline.Add(p);
        }

        protected override void SaveAttributes(XmlWriter writer)
        {
            // With fewer than two points, neither the points nor the style is written, leaving a
            // bare element.
            if (mPolyline.Count < 2)
                return;

            string points = string.Empty;
            foreach (Point2d p in mPolyline)
            {
                // Points encoding is dependent on the system's locale
                // Force it en-US regardless
                CultureInfo ci = new CultureInfo("en-US");
                // Each pair becomes "x, y " with a trailing space, in en-US so the decimal mark is
                // a dot; points (1.5, 2) and (3, 4) give "1.5, 2 3, 4 ".
                String str = String.Format("{0}, {1} ", p.x.ToString(ci), p.y.ToString(ci));
                points += str;
            }

            writer.WriteAttributeString("points", points);
            SaveStyleInformation(writer);
        }

    }    
}
