// Stand-in for the DWF Toolkit's model scene: the 3D graphics of a section (in the real toolkit a W3D
// stream written through HOOPS). It keeps a tree of named segments, each with a transform, a colour,
// shells (points and triangles) and polylines, and writes and reads it as XML text of its own.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace DWFToolkit
{
    public class DWFShell
    {
        public DWFShell(float[] points, int[] triangles)
        {
            Points = points;
            Triangles = triangles;
        }

        /// <summary>x, y, z of each point in turn.</summary>
        public float[] Points { get; private set; }
        /// <summary>Three point indices a triangle.</summary>
        public int[] Triangles { get; private set; }
    }

    public class DWFSegment
    {
        private readonly List<DWFSegment> mSegments = new List<DWFSegment>();
        private readonly List<DWFShell> mShells = new List<DWFShell>();
        private readonly List<float[]> mPolylines = new List<float[]>();

        public DWFSegment(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        /// <summary>The 16 values of the segment's matrix, row by row; null for none.</summary>
        public double[] Transform { get; set; }
        public Color? Color { get; set; }
        public Color? LineColor { get; set; }
        public IList<DWFSegment> Segments { get { return mSegments; } }
        public IList<DWFShell> Shells { get { return mShells; } }
        public IList<float[]> Polylines { get { return mPolylines; } }

        public DWFSegment OpenSegment(string name)
        {
            DWFSegment segment = new DWFSegment(name);
            mSegments.Add(segment);
            return segment;
        }

        public void InsertShell(float[] points, int[] triangles)
        {
            mShells.Add(new DWFShell(points, triangles));
        }

        public void InsertPolyline(float[] points)
        {
            mPolylines.Add(points);
        }

        internal XElement ToXml()
        {
            XElement element = new XElement("Segment", new XAttribute("name", Name ?? ""));
            if (Transform != null)
                element.Add(new XAttribute("transform", Join(Transform)));
            if (Color.HasValue)
                element.Add(new XAttribute("color", Color.Value.ToArgb()));
            if (LineColor.HasValue)
                element.Add(new XAttribute("lineColor", LineColor.Value.ToArgb()));
            foreach (DWFShell shell in mShells)
                element.Add(new XElement("Shell", new XElement("Points", Join(shell.Points)), new XElement("Triangles", Join(shell.Triangles))));
            foreach (float[] polyline in mPolylines)
                element.Add(new XElement("Polyline", Join(polyline)));
            foreach (DWFSegment segment in mSegments)
                element.Add(segment.ToXml());
            return element;
        }

        internal static DWFSegment FromXml(XElement element)
        {
            DWFSegment segment = new DWFSegment((string)element.Attribute("name"));
            string transform = (string)element.Attribute("transform");
            if (transform != null)
                segment.Transform = Split(transform, double.Parse);
            if (element.Attribute("color") != null)
                segment.Color = System.Drawing.Color.FromArgb((int)element.Attribute("color"));
            if (element.Attribute("lineColor") != null)
                segment.LineColor = System.Drawing.Color.FromArgb((int)element.Attribute("lineColor"));
            foreach (XElement shell in element.Elements("Shell"))
                segment.InsertShell(Split((string)shell.Element("Points"), float.Parse), Split((string)shell.Element("Triangles"), int.Parse));
            foreach (XElement polyline in element.Elements("Polyline"))
                segment.InsertPolyline(Split(polyline.Value, float.Parse));
            foreach (XElement child in element.Elements("Segment"))
                segment.mSegments.Add(FromXml(child));
            return segment;
        }

        private static string Join<T>(IEnumerable<T> values) where T : IFormattable
        {
            return string.Join(" ", values.Select(value => value.ToString(typeof(T) == typeof(int) ? null : "R", CultureInfo.InvariantCulture)));
        }

        private static T[] Split<T>(string text, Func<string, IFormatProvider, T> parse)
        {
            return (text ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(value => parse(value, CultureInfo.InvariantCulture)).ToArray();
        }
    }

    public class DWFModelScene
    {
        public DWFModelScene()
        {
            Root = new DWFSegment("");
        }

        public DWFSegment Root { get; private set; }

        public string Serialize()
        {
            return Root.ToXml().ToString(SaveOptions.DisableFormatting);
        }

        public static DWFModelScene Parse(string text)
        {
            DWFModelScene scene = new DWFModelScene();
            scene.Root = DWFSegment.FromXml(XElement.Parse(text));
            return scene;
        }
    }
}
