/*
 * Turns line meshes from a 2D generator into SVG line, polyline and polygon elements and writes
 * each one straight into an open XML stream. It also defines the small SVG element model that does
 * the writing. The scene callbacks must run in order: BeforeCompile, then BeginConsumption to open
 * an outer styled group and an inner unstyled geometry group, then Consume for each display list,
 * then EndConsumption to close both groups in reverse. Consume records the view and passes the
 * list to the generator, which was given this object as its target in BeginFrame. Each line mesh
 * that reaches Accept is converted from normalized device coordinates to window pixels and saved
 * at once, so it lands inside the open groups. SVGFile owns the writer: its constructor writes the
 * prologue and the root svg tag, and Close writes any queued elements and ends the document.
 */
using System;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Novastar.PlugIns.SVG.Utility;
using System.Linq;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    /// <summary>
    /// Exporter which writes the flat image geometry directly to the SVG file,
    /// wrapped in a styled group and a geometry group.
    /// </summary>
    public class FlatImageExport : IScalable2DTarget, ISceneConsumer
    {
        /// <summary>
        /// Shared generator; BeginCompile, BeginFrame, Generate and EndFrame are called on it from
        /// the scene callbacks in that order.
        /// </summary>
        private Scalable2DGenerator _generator;
        private SVGFile mSVGFile;
        private TranslatorExportOptions _options;
        /// <summary>
        /// Set in Consume and read by NormalizedDeviceToWindow, so Accept needs Consume to have run
        /// first.
        /// </summary>
        private IView _view;
        /// <summary>
        /// Inner group that every element written by Accept names as its Container; it is written
        /// without style information and with a fixed id.
        /// </summary>
        private SVGGroup mSVGGeometryGroup;
        /// <summary>
        /// Outer group, left with its default random GUID id and default style setting, that wraps
        /// the geometry group.
        /// </summary>
        private SVGGroup mSVGGeometryGroupWithStyle;

        public FlatImageExport(Scalable2DGenerator gen, TranslatorExportOptions options, SVGFile svgFile)
        {
            this._generator = gen;
            this._options = options;
            this.mSVGFile = svgFile;
            this.mSVGGeometryGroupWithStyle = new SVGGroup(svgFile);
            this.mSVGGeometryGroup = new SVGGroup(mSVGFile);
            this.mSVGGeometryGroup.SavingStyleInformation = false;
            // Replaces the random GUID id that every SVGGroup starts with.
            this.mSVGGeometryGroup.Id = GeometryExporter.GetSVGGroupIDForGeometry();
        }

        #region ISceneConsumer Members
        void ISceneConsumer.BeforeCompile(Scene scene)
        {
            this._generator.BeginCompile(scene);
        }

        void ISceneConsumer.BeginConsumption()
        {
            // Opens outer then inner, and EndConsumption closes inner then outer, so the tags nest
            // correctly and every element saved in between sits inside the geometry group.
            mSVGFile.SaveElementStart(mSVGGeometryGroupWithStyle);
            mSVGFile.SaveElementStart(mSVGGeometryGroup);

            this._generator.BeginFrame(this);
        }

        void ISceneConsumer.EndConsumption()
        {
            // The frame ends before the group tags close, which mirrors BeginConsumption in
            // reverse.
            this._generator.EndFrame();

            mSVGFile.SaveElementEnd(mSVGGeometryGroup);
            mSVGFile.SaveElementEnd(mSVGGeometryGroupWithStyle);
        }

        /// <summary>
        /// Consume function, occurs in traverse the scene list.
        /// </summary>
        public void Consume(DisplayList list)
        {
            // Taken from each list's scene, so the pixel conversion uses that view's current
            // dimensions.
            this._view = list.Scene.View;
            // The same fixed layer value is set again before every list is generated.
            this._generator.DepthLayer = 128;
            this._generator.Generate(list);
        }
        #endregion

        #region IScalable2DTarget Members

        /// <summary>
        /// Accept a line mesh, convert to SVG Element and write it to the file.
        /// </summary>
        public AcceptanceResult Accept(ILineMesh mesh)
        {
            // Segments format: the indices come in pairs and each pair is its own line; with 5
            // indices, 5 / 2 = 2 lines and the last index is unused.
            if (mesh.Format == LineFormat.Segments)
            {
                int v_segmentCount = mesh.Indices.Count() / 2;

                for (int i = 0; i < v_segmentCount; ++i)
                {
                    Point2d v_start = VertexToWindow(mesh, mesh.Indices[2 * i]);
                    Point2d v_end = VertexToWindow(mesh, mesh.Indices[2 * i + 1]);

                    SVGLine v_line = new SVGLine((float)v_start.x, (float)v_start.y,
                        (float)v_end.x, (float)v_end.y, mSVGFile);
                    // The line carries no style attributes of its own.
                    v_line.SavingStyleInformation = false;
                    v_line.Container = mSVGGeometryGroup;
                    // Written at once, not queued, so it lands at the current writer position
                    // inside the open groups.
                    mSVGFile.SaveElement(v_line);
                }
            }
            else if (mesh.Format == LineFormat.Strip)
            {
                SVGElement v_element = null;
                // Strip format: consecutive indices form one connected chain.
                int v_indexCount = mesh.Indices.Count();
                // With 0 or 1 index nothing is written and Ignored is returned; exactly 2 indices
                // give a single line.
                if (v_indexCount < 3)
                {
                    if (v_indexCount < 2)
                    {
                        return AcceptanceResult.Ignored;
                    }

                    Point2d v_start = VertexToWindow(mesh, mesh.Indices[0]);
                    Point2d v_end = VertexToWindow(mesh, mesh.Indices[1]);

                    v_element = new SVGLine((float)v_start.x, (float)v_start.y,
                        (float)v_end.x, (float)v_end.y, mSVGFile);
                    v_element.SavingStyleInformation = false;
                }
                else
                {
                    // The chain is closed when the first and last index are equal: indices 4,7,9,4
                    // give a polygon through 4,7,9, and 4,7,9 give a polyline.
                    bool v_isClosed = mesh.Indices[0] == mesh.Indices[v_indexCount - 1];
                    if (v_isClosed)
                    {
                        v_element = new SVGPolygon(mSVGFile);
                    }
                    else
                    {
                        v_element = new SVGPolyline(mSVGFile);
                    }
                    v_element.SavingStyleInformation = false;
                    // Only polygons and polylines get a black stroke; the two-index line does not.
                    v_element.StrokeColor = System.Drawing.Color.Black;

                    // Counts the vertices handled so far; in a closed chain the loop stops at the
                    // last index so the repeated first vertex is not added twice.
                    int v_position = 0;
                    foreach (int v_index in mesh.Indices)
                    {
                        Point2d v_vertex = VertexToWindow(mesh, v_index);
                        if (v_isClosed)
                        {
                            // The closing vertex repeats the first one.
                            if (v_position == v_indexCount - 1)
                            {
                                break;
                            }
                            ((SVGPolygon)v_element).AddPoint(v_vertex);
                        }
                        else
                        {
                            ((SVGPolyline)v_element).AddPoint(v_vertex);
                        }
                        v_position++;
                    }
                }

                // Shared ending for the strip cases: the single element is written inside the
                // geometry group.
                v_element.Container = mSVGGeometryGroup;
                mSVGFile.SaveElement(v_element);
            }
            else
            {
                // Any other line format writes nothing.
                return AcceptanceResult.Ignored;
            }

            return AcceptanceResult.Accepted;
        }

        /// <summary>
        /// Triangle meshes, transforms and single segments are all ignored, and nothing is written
        /// for them.
        /// </summary>
        public AcceptanceResult Accept(ITriangleMesh mesh)
        {
            return AcceptanceResult.Ignored;
        }

        public AcceptanceResult Accept(Matrix3d transform)
        {
            return AcceptanceResult.Ignored;
        }

        public AcceptanceResult AcceptSegment(Point3d begin, Point3d end)
        {
            return AcceptanceResult.Ignored;
        }
        #endregion

        /// <summary>
        /// Returns the window position of the mesh vertex with the given index.
        /// </summary>
        private Point2d VertexToWindow(ILineMesh mesh, int index)
        {
            // Positions are flat x,y,z triples, so vertex i is at 3i and 3i+1 and z is dropped;
            // for index 2 that is Positions[6] and Positions[7].
            return NormalizedDeviceToWindow(new Point2d(mesh.Positions[3 * index], mesh.Positions[3 * index + 1]));
        }

        /// <summary>
        /// Converts a point from normalized device space to Window device space.
        /// </summary>
        private Point2d NormalizedDeviceToWindow(Point2d point)
        {
            Point2d result = Point2d.kOrigin;
            // Maps NDC -1..1 onto 0..width and flips y so that +1 is row 0; with width 800, x =
            // -1, 0, 1 gives 0, 400, 800, and with height 600, y = 1 gives 0 and y = -1 gives 600.
            result.x = 0.5 * (1.0 + point.x) * _view.Dimensions.Width;
            result.y = 0.5 * (1.0 - point.y) * _view.Dimensions.Height;
            return result;
        }
    }

    /// <summary>
    /// Ellipse element: lRadius is written as rx and sRadius as ry.
    /// </summary>
    internal class SVGEllipse : SVGElement
    {
        private Point2d mCenter;
        private float mlRadius;
        private float msRadius;

        public SVGEllipse(Point2d center, float lRadius, float sRadius, SVGFile file)
            : base("ellipse", file)
        {
            mCenter = center;
            mlRadius = lRadius;
            msRadius = sRadius;
        }

        protected override void SaveAttributes(System.Xml.XmlWriter writer)
        {
            // The en-US culture makes decimals use a period whatever the machine locale is, as SVG
            // number syntax requires.
            System.Globalization.CultureInfo v_en_us = new System.Globalization.CultureInfo("en-US");

            writer.WriteAttributeString("cx", mCenter.x.ToString(v_en_us));
            writer.WriteAttributeString("cy", mCenter.y.ToString(v_en_us));
            writer.WriteAttributeString("rx", mlRadius.ToString(v_en_us));
            writer.WriteAttributeString("ry", msRadius.ToString(v_en_us));

            base.SaveStyleInformation(writer);
        }
    }

    internal class SVGPolygon : SVGElement
    {
        /// <summary>
        /// Vertices in the order they were added, later written as the points list.
        /// </summary>
        private System.Collections.Generic.List<Point2d> mPolygon = new System.Collections.Generic.List<Point2d>();

        public SVGPolygon(SVGFile file)
            : base("polygon", file)
        {
        }

        public void AddPoint(Point2d p)
        {
            mPolygon.Add(p);
        }

        protected override void SaveAttributes(System.Xml.XmlWriter writer)
        {
            // Fewer than 3 points write neither points nor style attributes.
            if (mPolygon.Count < 3)
            {
                return;
            }

            string v_points = "";
            foreach (Point2d p in mPolygon)
            {
                System.Globalization.CultureInfo v_en_us = new System.Globalization.CultureInfo("en-US");
                // Each point becomes "x, y " with a trailing space, so (1.5, 2) adds "1.5, 2 ".
                string v_point_string = string.Format("{0}, {1} ", p.x.ToString(v_en_us), p.y.ToString(v_en_us));

                v_points += v_point_string;
            }

            writer.WriteAttributeString("points", v_points);

            base.SaveStyleInformation(writer);
        }
    }

    /// <summary>
    /// Path made of a move to startPoint followed by one arc with equal radii, so the arc is
    /// circular.
    /// </summary>
    internal class SVGCircleArc : SVGPath
    {
        public SVGCircleArc(Point2d center, float radius, Point2d startPoint, Point2d endPoint, bool clockwise, SVGFile file)
            : base(file)
        {
            SVGPathStart v_start = new SVGPathStart();
            v_start.Point = startPoint;
            AddPathElement(v_start);

            // Circle arc
            SVGPathArc v_arc = new SVGPathArc();
            v_arc.LongRadius = radius;
            v_arc.ShortRadius = radius;
            v_arc.Clockwise = clockwise;
            // The arc stores the end as an offset from the start point, not as an absolute point.
            v_arc.Start2End = endPoint - startPoint;
            AddPathElement(v_arc);
        }
    }

    /// <summary>
    /// Clip path element: Path must be set before saving, because its Save is called with the same
    /// writer right after the id attribute.
    /// </summary>
    internal class SVGClipPath : SVGElement
    {
        private string mId;
        public string Id
        {
            get { return mId; }
            set { mId = value; }
        }

        private SVGPath mPath;
        public SVGPath Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        public SVGClipPath(SVGFile file)
            : base("clipPath", file)
        {
        }

        protected override void SaveAttributes(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("id", mId);
            mPath.Save(writer);
        }
    }

    /// <summary>
    /// Owns the XML writer for one output file. Elements are either written at once with
    /// SaveElement and the SaveElementStart/End pair, or queued with AddElement and written during
    /// Close.
    /// </summary>
    public class SVGFile
    {
        /// <summary>
        /// Default SVG namespace, written as the root's xmlns attribute.
        /// </summary>
        private const string xmlns = "http://www.w3.org/2000/svg";
        private System.Xml.XmlTextWriter mWriter;
        private System.Collections.Generic.List<SVGElement> mElementList = new System.Collections.Generic.List<SVGElement>();

        // Root <svg> tag parameters
        private string mWidth = "100%";
        private string mHeight = "100%";
        private string mVersion = "1.1";
        /// <summary>
        /// Left out of the root when empty (all zeros); a rectangle 0,0,800,600 gives viewBox "0 0
        /// 800 600".
        /// </summary>
        private System.Drawing.Rectangle mViewBox = System.Drawing.Rectangle.Empty;
        private string mFileName = System.String.Empty;

        public SVGFile(string fileName, System.Drawing.Rectangle viewBox)
        {
            mFileName = fileName;
            mViewBox = viewBox;
            // A null encoding makes XmlTextWriter write UTF-8.
            mWriter = new System.Xml.XmlTextWriter(mFileName, null);
            mWriter.Formatting = System.Xml.Formatting.Indented;
            // Passing false writes standalone="no" in the XML declaration.
            mWriter.WriteStartDocument(false);

            // DOCTYPE element
            mWriter.WriteDocType("svg", "-//W3C//DTD SVG 1.1//EN", "http://www.w3.org/Graphics/SVG/1.1/DTD/svg11.dtd", null);

            // Root <svg>
            mWriter.WriteStartElement("svg");
            mWriter.WriteAttributeString("width", mWidth);
            mWriter.WriteAttributeString("height", mHeight);
            mWriter.WriteAttributeString("version", mVersion);

            if (!mViewBox.IsEmpty)
            {
                mWriter.WriteAttributeString("viewBox", string.Format("{0} {1} {2} {3}", mViewBox.X, mViewBox.Y, mViewBox.Width, mViewBox.Height));
            }

            mWriter.WriteAttributeString("xmlns", xmlns);
            mWriter.WriteAttributeString("xmlns:xlink", "http://www.w3.org/1999/xlink");
            mWriter.WriteAttributeString("xmlns:ev", "http://www.w3.org/2001/xml-events");
        }

        /// <summary>
        /// Queued elements are written after everything already saved directly, still inside the
        /// root svg.
        /// </summary>
        public void Close()
        {
            foreach (SVGElement element in mElementList)
            {

                element.Save(mWriter);

            }

            // Closes the root svg and releases the file, so nothing can be written after Close.
            mWriter.WriteEndElement();
            mWriter.Close();
        }

        /// <summary>
        /// Writes the whole element at the writer's current position, which places it inside any
        /// group opened with SaveElementStart.
        /// </summary>
        public void SaveElement(SVGElement element)
        {
            element.Save(mWriter);
        }

        /// <summary>
        /// Each start must be matched by SaveElementEnd on the same element, in nested order.
        /// </summary>
        public void SaveElementStart(SVGElement element)
        {
            element.SaveElementStart(mWriter);
        }

        public void SaveElementEnd(SVGElement element)
        {
            element.SaveElementEnd(mWriter);
        }

        /// <summary>
        /// Deferred until Close.
        /// </summary>
        public void AddElement(SVGElement element)
        {
            mElementList.Add(element);
        }


        public string FileName
        {
            get { return mFileName; }
        }
    }

    /// <summary>
    /// Group element whose AddElement children are written inside it, after its own attributes,
    /// when the group is saved.
    /// </summary>
    public class SVGGroup : SVGElement
    {
        /// <summary>
        /// A new GUID for each instance, so groups have distinct ids unless one is assigned.
        /// </summary>
        private string mId = System.Guid.NewGuid().ToString();
        public string Id
        {
            get { return mId; }
            set { mId = value; }
        }

        private string mTransform;
        public string Transform
        {
            get { return mTransform; }
            set { mTransform = value; }
        }

        private string mClipPath;
        public string ClipPath
        {
            get { return mClipPath; }
            set { mClipPath = value; }
        }

        private System.Collections.Generic.List<SVGElement> mElementList = new System.Collections.Generic.List<SVGElement>();

        public SVGGroup(SVGFile file)
            : base("g", file)
        {
        }

        public SVGGroup(SVGFile file, string id, bool savingStyleInfo)
            : base("g", file)
        {
            // A null or empty id keeps the generated GUID.
            if (!string.IsNullOrEmpty(id))
            {
                this.Id = id;
            }
            this.SavingStyleInformation = savingStyleInfo;

        }

        /// <summary>
        /// The id is always written, while transform and clip-path are written only when non-null;
        /// style and then children follow.
        /// </summary>
        protected override void SaveAttributes(System.Xml.XmlWriter writer)
        {
            // Id attribute
            writer.WriteAttributeString("id", mId);

            // Transform attribute
            if (mTransform != null)
            {
                writer.WriteAttributeString("transform", mTransform);
            }

            // Clip-path attribute
            if (mClipPath != null)
            {
                writer.WriteAttributeString("clip-path", mClipPath);
            }

            base.SaveStyleInformation(writer);

            // Children are written in the order they were added.
            foreach (SVGElement element in mElementList)
            {
                element.Save(writer);
            }
        }

        public void AddElement(SVGElement element)
        {
            // Sets the child's Container to this group; adding the same element twice writes it
            // twice.
            element.Container = this;
            mElementList.Add(element);
        }
    }

    /// <summary>
    /// Path element whose commands are joined into the d attribute.
    /// </summary>
    public class SVGPath : SVGElement
    {
        private System.Collections.Generic.List<SVGPathElement> mElements = new System.Collections.Generic.List<SVGPathElement>();
        protected bool mClosed;

        public SVGPath(SVGFile file)
            : base("path", file)
        {
        }

        public void AddPathElement(SVGPathElement element)
        {
            mElements.Add(element);
        }

        public bool IsClosed
        {
            get { return mClosed; }
            set { mClosed = value; }
        }

        protected override void SaveAttributes(System.Xml.XmlWriter writer)
        {
            // With no commands, neither d nor style is written.
            if (mElements.Count == 0)
            {
                return;
            }

            // Combine all path elements into one path string
            string v_pathString = "";
            foreach (SVGPathElement element in mElements)
            {
                // Every command is followed by a space, and "z" ends a closed path: a single start
                // at (1,2) with IsClosed gives "M1,2 z".
                v_pathString += element.ExportString;
                v_pathString += " ";
            }

            // Closed
            if (mClosed)
            {
                v_pathString += "z";
            }

            // Write the combined path string
            writer.WriteAttributeString("d", v_pathString);

            // Style
            base.SaveStyleInformation(writer);
        }
    }

    /// <summary>
    /// One path command, which supplies its own text for the d attribute.
    /// </summary>
    public abstract class SVGPathElement
    {
        public abstract string ExportString
        {
            get;
        }
    }

    internal class SVGPathStart : SVGPathElement
    {
        private const string mIdentify = "M";

        private Point2d mPoint;
        public Point2d Point
        {
            get { return mPoint; }
            set { mPoint = value; }
        }

        public override string ExportString
        {
            get
            {
                System.Globalization.CultureInfo v_en_us = new System.Globalization.CultureInfo("en-US");
                // Absolute move command: (3.5, 4) gives "M3.5,4".
                return mIdentify + mPoint.x.ToString(v_en_us) + "," + mPoint.y.ToString(v_en_us);
            }
        }

    }
}
