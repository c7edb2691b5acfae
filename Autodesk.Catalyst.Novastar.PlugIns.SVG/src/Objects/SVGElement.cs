/*
 * Turns 2D geometry entities into SVG element objects and writes them out as XML. SVGElement is
 * the base class. Save opens a tag named by Identifier, lets the subclass add its attributes
 * through SaveAttributes, then closes the tag. SaveStyleInformation builds one style attribute,
 * and when a Container is set it holds only the values that differ from that container's. SVGImage
 * and SVGCircle are concrete elements; the image writes its bitmap to a file beside the SVG file
 * and links it by name. Entity2d2SVGElement maps single entities to elements, groups fitting lists
 * into a polyline or a ring-shaped closed path, and chains touching entities into one path by
 * repeatedly looking up the next entity that meets the current end point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using System.Drawing;
using System.IO;
using System.Xml;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Profiles;
using System.Globalization;
namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    /// <summary>
    /// Base of the SVG element model. Subclasses supply the tag name through the constructor and
    /// write their own attributes in SaveAttributes. The style fields here are shared by every
    /// element and are turned into a single style attribute by SaveStyleInformation.
    /// </summary>
    public abstract class SVGElement
    {
        #region Constructor
        /// <summary>
        /// Tag name written by Save and SaveElementStart, such as "image" or "circle" in the
        /// subclasses below; it is fixed at construction.
        /// </summary>
        protected readonly string Identifier;         // Identifier of SVG element.
        /// <summary>
        /// SVGImage reads mFile.FileName from this to place its bitmap next to the SVG file.
        /// </summary>
        protected SVGFile mFile;                // The file which contains current SVG element.
        /// <summary>
        /// Parent used for style inheritance. When it is set, SaveStyleInformation writes only the
        /// properties that differ from the parent's; when it is null, the full style is written. It
        /// stays null until Container is assigned.
        /// </summary>
        protected SVGElement mContainer;        // The SVG element which contains current element
        /// <summary>
        /// Called while the start tag is still open, so implementations may only write attributes
        /// here; they may call SaveStyleInformation to add the style attribute.
        /// </summary>
        protected abstract void SaveAttributes(XmlWriter writer);
        /// <summary>
        /// Color.Empty has alpha 0, so by default the fill is written with fill-opacity 0, which
        /// means no visible fill.
        /// </summary>
        private Color mFillColor = Color.Empty;
        private double mStrokeWidth = 1.0;
        /// <summary>
        /// Appended directly after the number in stroke-width; an empty unit gives a unitless width
        /// such as "1".
        /// </summary>
        private string mStrokeWidthUnit = string.Empty;
        private Color mStrokeColor = Color.Black;
        private Capping mStrokeLinecap = Capping.round;
        private Capping mStrokeLinejoin = Capping.round;
        /// <summary>
        /// When false, SaveStyleInformation writes nothing, so the element takes its style from its
        /// parents or from SVG defaults.
        /// </summary>
        private bool mSavingStyleInformation = true;
        private bool mbVisible = true;
        /// <summary>
        /// mContainer is left null here; assign Container afterwards when the element sits inside a
        /// group whose style it should inherit.
        /// </summary>
        protected SVGElement(string identifier, SVGFile file)
        {
            Identifier = identifier;
            mFile = file;
        }
        #endregion

        #region Save
        /// <summary>
        /// Save SVG data.
        /// It will save the node and all childnodes.
        /// </summary>
        /// <param name="writer"></param>
        public virtual void Save(XmlWriter writer)
        {
            // Writes the whole element in one call. An element with children must instead use
            // SaveElementStart, write the children, then SaveElementEnd, so its attributes land on
            // the open tag before any child content.
            writer.WriteStartElement(Identifier);
            SaveAttributes(writer);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Save the element only, don't consider child nodes.
        /// </summary>
        /// <param name="writer">Data</param>
        public void SaveElementStart(XmlWriter writer)
        {
            // Leaves the element open. Each call must be matched by SaveElementEnd on the same
            // writer, or the XML nesting is left unbalanced.
            writer.WriteStartElement(Identifier);
            SaveAttributes(writer);
        }
        /// <summary>
        /// Save the end element.
        /// </summary>
        /// <param name="writer">Data</param>
        public void SaveElementEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }
        /// <summary>
        /// Save style information.
        /// </summary>
        /// <param name="writer">Data</param>
        public virtual void SaveStyleInformation(XmlWriter writer)
        {
            // en-US fixes the decimal separator to a period, so a width of 0.5 is written as "0.5"
            // even where the machine's culture uses a comma.
            CultureInfo culture = new CultureInfo("en-US");
            if (!mSavingStyleInformation)
            {
                return;
            }
            string style = string.Empty;
            // With no container every property is written. With the default field values the
            // result is
            // "fill:rgb(0,0,0);fill-opacity:0;stroke-width:1;stroke:rgb(0,0,0);stroke-opacity:1;stroke-linecap:round;stroke-linejoin:round;visibility:visible".
            if (mContainer == null)
            {
                // mFillColor.A / 255 is integer division, so fill-opacity is 1 only when alpha is
                // 255 and 0 for any lower alpha. stroke-opacity likewise becomes 1 for any
                // non-zero alpha. The cap and join are written as round whatever the Capping
                // fields hold.
                style = string.Format("fill:rgb({0},{1},{2});fill-opacity:{3};" + "stroke-width:{4};stroke:rgb({5},{6},{7});stroke-opacity:{8};" + "stroke-linecap:{9};stroke-linejoin:{10};visibility:{11}",
                    mFillColor.R, mFillColor.G, mFillColor.B, mFillColor.A / 255, 
                    mStrokeWidth.ToString(culture) + mStrokeWidthUnit, 
                    mStrokeColor.R, mStrokeColor.G, mStrokeColor.B,(mStrokeColor.A == 0)?0:1,
                    "round","round",Visible ? "visible" : "hidden");
            }
            else
            {
                // Each property is compared with the container's and added only when it differs,
                // with a semicolon before every part except the first. Color's != also compares
                // whether a colour is a named one, so a named colour and an equal ARGB value count
                // as different and are written again.
                if (mContainer.FillColor != FillColor)
                {
                    if (!string.IsNullOrEmpty(style))
                    {
                        style += ";";
                    }
                    style += string.Format("fill:rgb({0},{1},{2});fill-opacity:{3}",
                    mFillColor.R, mFillColor.G, mFillColor.B, mFillColor.A / 255);
                }

                // Only the number is compared, so a change of StrokeWidthUnits alone does not add
                // stroke-width.
                if (mContainer.StrokeWidth != StrokeWidth)
                {
                    if (!string.IsNullOrEmpty(style))
                    {
                        style += ";";
                    }
                    style += string.Format("stroke-width:{0}{1}", mStrokeWidth.ToString(culture), mStrokeWidthUnit);
                }
                if (mContainer.StrokeColor != StrokeColor)
                {
                    if (!string.IsNullOrEmpty(style))
                    {
                        style += ";";
                    }
                    style += string.Format("stroke:rgb({0},{1},{2});stroke-opacity:{3}",
                   mStrokeColor.R, mStrokeColor.G, mStrokeColor.B, (mStrokeColor.A == 0) ? 0 : 1);
                }
                // Cap and join values are compared, but the value written is always round.
                if (mContainer.StrokeLineCap != StrokeLineCap)
                {
                    if (!string.IsNullOrEmpty(style))
                    {
                        style += ";";
                    }
                    style += "stroke-linecap:round";
                }
                if (mContainer.StrokeLineJoin != StrokeLineJoin)
                {
                    if (!string.IsNullOrEmpty(style))
                    {
                        style += ";";
                    }
                    style += "stroke-linejoin:round";
                }
                // Only hiding is written: a visible element in a hidden container stays hidden in
                // place and shows only where an SVGUse draws it (detail view geometry).
                if (mContainer.Visible && !Visible)
                {
                    if (!string.IsNullOrEmpty(style))
                    {
                        style += ";";
                    }
                    style += "visibility:hidden";
                }
            }
            // When nothing differs from the container, no style attribute is emitted and the
            // element inherits the container's whole style.
            if (!string.IsNullOrEmpty(style))
            {
                writer.WriteAttributeString("style", style);
            }
        }
        #endregion

        #region Public methods
        public Color FillColor
        {
            get
            {
                return mFillColor;
            }
            set
            {
                mFillColor = value;
            }
        }
        public double StrokeWidth
        {
            get
            {
                return mStrokeWidth;
            }
            set
            {
                mStrokeWidth = value;
            }
        }
        public string StrokeWidthUnits
        {
            get
            {
                return mStrokeWidthUnit;
            }
            set
            {
                mStrokeWidthUnit = value;
            }
        }
        public Color StrokeColor
        {
            get
            {
                return mStrokeColor;
            }
            set
            {
                mStrokeColor = value;
            }
        }
        public Capping StrokeLineCap
        {
            get
            {
                return mStrokeLinecap;
            }
            set
            {
                mStrokeLinecap = value;
            }
        }
        public Capping StrokeLineJoin
        {
            get
            {
                return mStrokeLinejoin;
            }
            set
            {
                mStrokeLinejoin = value;
            }
        }
        /// <summary>
        /// The setter only stores the reference; it changes what SaveStyleInformation writes but
        /// does not register this element with the container.
        /// </summary>
        public SVGElement Container
        {
            get
            {
                return mContainer;
            }
            set
            {
                mContainer = value;
            }
        }
        public bool SavingStyleInformation
        {
            get
            {
                return mSavingStyleInformation;
            }
            set
            {
                mSavingStyleInformation = value;
            }
        }
        /// <summary>
        /// Read by SaveStyleInformation; with a container, only a change from visible to hidden is
        /// written.
        /// </summary>
        public bool Visible
        {
            get
            {
                return mbVisible;
            }
            set
            {
                mbVisible = value;
            }
        }
        #endregion
    }


    #region SVGImage
    /// <summary>
    /// Raster image element. Its SaveAttributes writes the position, the size, a link to a saved
    /// bitmap and an optional clip-path reference. It never calls SaveStyleInformation, so images
    /// carry no style attribute.
    /// </summary>
    internal class SVGImage : SVGElement
    {
        #region Constructor

        /// <summary>
        /// Tag name is "image". Positon, Size and Image must be set before saving, because
        /// SaveAttributes reads all three.
        /// </summary>
        public SVGImage(SVGFile file)
            : base("image", file)
        {
        }
        #endregion

        #region Save
        /// <summary>
        /// Save SVG data.
        /// </summary>
        /// <param name="writer"></param>
        public override void Save(XmlWriter writer)
        {
            // If it has clip path, Save clip path
            if (ClipPath != null)
            {
                // The clip path is written as its own element just before the image, so the id
                // that the image's clip-path attribute refers to appears in the output next to it.
                ClipPath.Save(writer);
            }
            // Save the image
            base.Save(writer);
        }
        #endregion

        #region Public methods
        public Point2d Positon
        {
            get
            {
                return mPosition;
            }
            set
            {
                mPosition = value;
            }
        }
        public System.Drawing.Size Size
        {
            get
            {
                return mSize;
            }
            set
            {
                mSize = value;
            }
        }
        public System.Drawing.Bitmap Image
        {
            get
            {
                return mImage;
            }
            set
            {
                mImage = value;
            }
        }
        public SVGClipPath ClipPath
        {
            get
            {
                return mClipPath;
            }
            set
            {
                mClipPath = value;
            }
        }
        #endregion
        #region implement
        protected override void SaveAttributes(XmlWriter writer)
        {
            CultureInfo culture = new CultureInfo("en-US");
            // Coordinates use en-US formatting. Size holds integers, so width and height are
            // written as whole numbers.
            writer.WriteAttributeString("x", mPosition.x.ToString(culture));
            writer.WriteAttributeString("y", mPosition.y.ToString(culture));
            writer.WriteAttributeString("width", mSize.Width.ToString(culture));
            writer.WriteAttributeString("height", mSize.Height.ToString(culture));
            // Each save writes the bitmap to a new file next to the SVG file, so saving twice
            // leaves two image files. Only the bare file name goes into the link, so the SVG looks
            // for the image relative to its own folder.
            string fileName = GetTempPathFileName(mFile.FileName);
            mImage.Save(fileName);
            writer.WriteAttributeString("xlink:href", Path.GetFileName(fileName));
            if (mClipPath != null)
            {
                // This id has to match the one the clip path writes for itself in its own Save.
                // evenodd sets how inside and outside are decided for self-overlapping clip
                // outlines.
                writer.WriteAttributeString("clip-path", "url(#" + mClipPath.Id + ")");
                writer.WriteAttributeString("clip-rule", "evenodd");
            }
        }

        /// <summary>
        /// Get a file path which isn't exist in the current dircetory, used for storing temporary image.
        /// </summary>
        /// <param name="fileName">The base file path</param>
        /// <returns>The new non-exist file path</returns>
        public static string GetTempPathFileName(string fileName)
        {
            // Builds a candidate name from the SVG file's folder and name with a .bmp extension,
            // then counts up until no file of that name exists. For drawing.svg it tries
            // drawing.bmp, then drawing1.bmp, drawing2.bmp and so on. The name is only known to be
            // free at the moment of the existence check.
            FileInfo svgFile = new FileInfo(fileName);
            // A backslash is appended as the separator, so the result is a Windows-style path.
            string svgFilePath = svgFile.DirectoryName + "\\";
            string svgFileNameNoExt = Path.GetFileNameWithoutExtension(fileName);
            fileName = svgFilePath + svgFileNameNoExt + ".bmp";
            string fileNameNoExt = Path.GetFileNameWithoutExtension(fileName);
            string suffix = Path.GetExtension(fileName);
            int temp = 0;
            while (File.Exists(fileName))
            {
                fileName = svgFilePath + fileNameNoExt + string.Format("{0}", ++temp) + suffix;
            }
            return fileName;
        }

        #endregion

        Point2d mPosition;
        System.Drawing.Size mSize;
        System.Drawing.Bitmap mImage;
        SVGClipPath mClipPath;
    }
    #endregion

    #region SVGCircle
    /// <summary>
    /// Full circle element; CircArc2d2SVGCircleArc creates one only for closed arcs.
    /// </summary>
    internal class SVGCircle : SVGElement
    {
        #region ConstructorDestoryor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="center">Center of circle</param>
        /// <param name="radius">Radius of circle</param>
        /// <param name="file"></param>
        public SVGCircle(Point2d center, float radius, SVGFile file)
            : base("circle", file)
        {
            // Centre and radius are stored as given, so any transform must already be applied by
            // the caller.
            mCenter = center;
            mRadius = radius;
        }
        #endregion

        #region implement
        protected override void SaveAttributes(System.Xml.XmlWriter writer)
        {
            CultureInfo culture = new CultureInfo("en-US");
            writer.WriteAttributeString("cx", mCenter.x.ToString(culture));
            writer.WriteAttributeString("cy", mCenter.y.ToString(culture));
            writer.WriteAttributeString("r", mRadius.ToString(culture));
            // The style attribute is written on the same tag, after the geometry attributes.
            base.SaveStyleInformation(writer);
        }
        #endregion

        #region Private members
        Point2d mCenter;
        float mRadius;
        #endregion
    }

    #endregion

    /// <summary>
    /// Interface to get SVG element from Catalyst entity.
    /// </summary>
    public class Entity2d2SVGElement
    {
        #region Public static methods
        /// <summary>
        /// Convert Catalyst entity to SVG element with a specific transform.
        /// </summary>
        /// <param name="entity">The Catalyst entity will be converted to SVG element.</param>
        /// <param name="transform">The transform will used to converter entity.</param>
        /// <param name="file">The SVG file which contain the element.</param>
        /// <returns>SVG element</returns>
        public static SVGElement ConvertEntity2d2SVGElement(Entity2d entity, Matrix2d transform, SVGFile file)
        {
            // The type test uses the original entity, and the transformed copy is cast to that
            // same type. Any entity that is not a line, a circular arc or an elliptical arc gives
            // null, which the list overload drops.
            Entity2d transformedEntity = entity.transformBy(transform);
            if (entity is LineSeg2d)
            {
                return Line2d2SVGLine(transformedEntity as LineSeg2d, file);
            }
            if (entity is CircArc2d)
            {
                return CircArc2d2SVGCircleArc(transformedEntity as CircArc2d, file);
            }
            if (entity is EllipArc2d)
            {
                return EllipArc2d2SVGEllipArc(transformedEntity as EllipArc2d, file);
            }

            return null;
        }


        /// <summary>
        /// Convert Catalyst entity list to SVG element with a specific transform.
        /// If those entities can compose a path then return the path, else no path.
        /// </summary>
        /// <param name="entities">The Catalyst entities will be converted to SVG element.</param>
        /// <param name="transform">The transform will used to converter entity.</param>
        /// <param name="file">The SVG file which contain the elements.</param>
        /// <returns>SVG elements</returns>
        public static IList<SVGElement> ConvertEntity2d2SVGElement(IList<Entity2d> entities, Matrix2d transform, SVGFile file)
        {
            // Chooses between three outputs. A closed ring-shaped path is built when there are at
            // least two circular arcs and one of them is open. A single polyline is built when
            // every entity is a line and each touches the one before it. Otherwise one element is
            // made per entity.
            List<SVGElement> svgElementList = new List<SVGElement>();
            // Stays true only if every entity is a LineSeg2d; it is the precondition for the
            // polyline test below.
            bool isPolyLine = true;
            // Determin whether these entities can compose a poly line
            bool isPolyLineComposition = false;
            // Determin whether these entities can compose a isolation path contain a enclosure
            bool isArcEnclosureWithLineIsolationPath = false;
            foreach (Entity2d entity in entities)
            {
                if (!(entity is LineSeg2d))
                {
                    isPolyLine = false;
                }
                // An open circular arc anywhere in the list sends the whole list to the enclosure
                // branch when the list holds at least two arcs. That branch expects an outer arc, an inner arc and optionally
                // two connecting lines.
                if (entity is CircArc2d)
                {
                    CircArc2d tempCircle = entity as CircArc2d;
                    if (!tempCircle.isClosed())
                    {
                        isArcEnclosureWithLineIsolationPath = true;
                    }
                }
            }
            // Example: an outer and an inner open arc joined by two radial lines form a ring
            // sector and take this branch. The path is added to the list before it is filled, so
            // the returned list holds exactly this one path.
            if (isArcEnclosureWithLineIsolationPath && entities.Count(e => e is CircArc2d) > 1)
            {
                SVGPath svgPath = new SVGPath(file);
                svgElementList.Add(svgPath);
                CircArc2d outSide = null;
                CircArc2d inSide = null;
                LineSeg2d fromSide = null;
                LineSeg2d toSide = null;
                // The first circular arc becomes the outer side, and the last arc after it becomes
                // the inner side. In the same way, the first and last lines become the two
                // connecting sides. Any extra arcs or lines in between are overwritten, and other
                // entity types are ignored.
                foreach (Entity2d entity in entities)
                {
                    Entity2d tempEntity = entity.transformBy(transform);
                    if (tempEntity is CircArc2d && outSide == null)
                    {
                        outSide = tempEntity as CircArc2d;
                    }
                    else if (tempEntity is CircArc2d && outSide != null)
                    {
                        inSide = tempEntity as CircArc2d;
                    }
                    else if (tempEntity is LineSeg2d && fromSide == null)
                    {
                        fromSide = tempEntity as LineSeg2d;
                    }
                    else if (tempEntity is LineSeg2d && fromSide != null)
                    {
                        toSide = tempEntity as LineSeg2d;
                    }
                }

                // The path starts at the outer arc's start point and follows that arc in its own
                // direction to its end.
                SVGPathStart svgPathStart = new SVGPathStart();
                svgPathStart.Point = outSide.startPoint;
                svgPath.AddPathElement(svgPathStart);

                SVGPathArc svgArc = new SVGPathArc();
                svgArc.LongRadius = (float)outSide.radius;
                svgArc.ShortRadius = (float)outSide.radius;
                svgArc.Start2End = outSide.endPoint - outSide.startPoint;
                svgArc.Clockwise = outSide.clockWise;
                svgPath.AddPathElement(svgArc);
                Point2d? lastPoint = null;
                // With two lines present, the line touching the outer arc's end is drawn from that
                // end to its far point. lastPoint keeps that far point so the inner arc can be
                // oriented. With fewer than two lines, no line is drawn and lastPoint stays null.
                if (fromSide != null && toSide != null)
                {
                    LineSeg2d tempFromSide = null;
                    if (fromSide.start.isEqualTo(outSide.endPoint) || fromSide.end.isEqualTo(outSide.endPoint))
                    {
                        tempFromSide = fromSide;
                    }
                    else
                    {
                        tempFromSide = toSide;
                    }
                    bool needRevert = false;
                    SVGPathLine svgLine = new SVGPathLine();
                    // If the line starts at the outer arc's end, it is followed forwards;
                    // otherwise it is taken to end there and is followed backwards to its start.
                    if (tempFromSide.start.isEqualTo(outSide.endPoint))
                    {
                        svgLine.TargetPoint = tempFromSide.end;
                        needRevert = false;
                    }
                    else
                    {
                        svgLine.TargetPoint = tempFromSide.start;
                        needRevert = true;
                    }
                    svgPath.AddPathElement(svgLine);
                    lastPoint = tempFromSide.end;
                    if (needRevert)
                    {
                        lastPoint = tempFromSide.start;
                    }
                }
                SVGPathArc svgArc1 = new SVGPathArc();
                svgArc1.ShortRadius = (float)inSide.radius;
                svgArc1.LongRadius = (float)inSide.radius;
                // The inner arc is drawn forwards when it starts at the point reached. Otherwise
                // it is reversed: the relative vector is negated and the sweep direction flipped,
                // so the same curve is traced from its end to its start. Without connecting lines,
                // lastPoint is null and the arc is always reversed.
                if (lastPoint != null && inSide.startPoint.isEqualTo(lastPoint.Value))
                {
                    svgArc1.Start2End = inSide.endPoint - inSide.startPoint;
                    svgArc1.Clockwise = inSide.clockWise;
                    lastPoint = inSide.endPoint;
                }
                else
                {
                    svgArc1.Start2End = inSide.startPoint - inSide.endPoint;
                    svgArc1.Clockwise = !inSide.clockWise;
                    lastPoint = inSide.startPoint;
                }
                svgPath.AddPathElement(svgArc1);
                // Marks the path as closed; the segment from the inner arc's last point back to
                // the outer arc's start is not added as an element here.
                svgPath.IsClosed = true;
                return svgElementList;
            }
            // Each line must share at least one endpoint, in any orientation, with the line before
            // it; the first mismatch stops the check.
            if (isPolyLine)
            {
                LineSeg2d prevLine = null;
                // Determin whether these entities can compose a poly line
                isPolyLineComposition = true;
                foreach (Entity2d entity in entities)
                {
                    LineSeg2d line = entity as LineSeg2d;
                    if (prevLine != null && !prevLine.end.isEqualTo(line.start) && !prevLine.end.isEqualTo(line.end) && !prevLine.start.isEqualTo(line.start) && !prevLine.start.isEqualTo(line.end))
                    {
                        isPolyLineComposition = false;
                        break;
                    }
                    prevLine = line;
                }
                // A single line or an empty list is never treated as a polyline. It falls through
                // to per-entity conversion, which returns an empty list for an empty input.
                if (entities.Count < 2)
                {
                    isPolyLineComposition = false;
                }
            }
            if (!isPolyLineComposition)
            {
                // Converts each entity on its own. Unsupported types come back null and are
                // dropped, so the result can be shorter than the input.
                foreach (Entity2d entity in entities)
                {
                    SVGElement element = ConvertEntity2d2SVGElement(entity, transform, file);
                    if (element != null)
                    {
                        svgElementList.Add(element);
                    }
                }
            }
            else
            {
                // Builds the point list from the transformed lines. prevLine is kept oriented so
                // that its end is the current tip of the polyline, and each new line adds its
                // endpoint away from that tip. The first line's two points are emitted only once
                // the second line shows which end joins, so the first segment is written in the
                // right direction.
                LineSeg2d prevLine = null;
                SVGPolyline svgPolyLine = new SVGPolyline(file);
                bool isStart = false;
                foreach (Entity2d entity in entities)
                {
                    LineSeg2d line = entity as LineSeg2d;
                    LineSeg2d transformedLine = line.transformBy(transform) as LineSeg2d;
                    if (prevLine == null)
                    {
                        prevLine = transformedLine;
                        isStart = true;
                        continue;
                    }
                    // The new line ends at the tip, so it is followed backwards. Example: first
                    // (0,0)-(1,0), then (2,0)-(1,0) gives the points (0,0), (1,0), (2,0), and
                    // prevLine becomes (1,0)-(2,0).
                    if (prevLine.end.isEqualTo(transformedLine.end))
                    {
                        if (isStart)
                        {
                            svgPolyLine.AddPoint(prevLine.start);
                            svgPolyLine.AddPoint(prevLine.end);
                            isStart = false;
                        }
                        svgPolyLine.AddPoint(transformedLine.start);
                        prevLine = new LineSeg2d(transformedLine.end, transformedLine.start);
                        continue;
                    }
                    // The two lines share their start points. At the start, this means the first
                    // line is written reversed, end then start, before the new line's end is
                    // added.
                    if (prevLine.start.isEqualTo(transformedLine.start))
                    {
                        if (isStart)
                        {
                            svgPolyLine.AddPoint(prevLine.end);
                            svgPolyLine.AddPoint(prevLine.start);
                            isStart = false;
                        }
                        svgPolyLine.AddPoint(transformedLine.end);
                        prevLine = new LineSeg2d(transformedLine.start, transformedLine.end);
                        continue;
                    }
                    // The first line's start meets the new line's end, so both are reversed and
                    // the points run: first end, first start, new start.
                    if (isStart && prevLine.start.isEqualTo(transformedLine.end))
                    {
                        svgPolyLine.AddPoint(prevLine.end);
                        svgPolyLine.AddPoint(prevLine.start);
                        isStart = false;
                        svgPolyLine.AddPoint(transformedLine.start);
                        prevLine = new LineSeg2d(transformedLine.end, transformedLine.start);
                        continue;
                    }
                    // Default case: the new line is taken to start at the tip, and its end is
                    // added.
                    if (isStart)
                    {
                        svgPolyLine.AddPoint(prevLine.start);
                        svgPolyLine.AddPoint(prevLine.end);
                        isStart = false;
                    }
                    svgPolyLine.AddPoint(transformedLine.end);
                    prevLine = new LineSeg2d(transformedLine.start, transformedLine.end);

                }
                // The single polyline holds the whole chain and is the only element returned in
                // this case.
                svgElementList.Add(svgPolyLine);
            }
            return svgElementList;
        }
        /// <summary>
        /// Convert a Catalyst LineSeg2d to SVGLine.
        /// </summary>
        /// <param name="line">LineSeg2d to convert.</param>
        /// <param name="file">SVG file which contains the svg element.</param>
        /// <returns>SVGLine</returns>
        public static SVGLine Line2d2SVGLine(LineSeg2d line, SVGFile file)
        {
            // Coordinates are narrowed from double to float for SVGLine.
            Point2d start = line.start;
            Point2d end = line.end;
            return new SVGLine((float)start.x, (float)start.y, (float)end.x, (float)end.y, file);
        }
        /// <summary>
        /// Convert a Catalyst CircArc2d to SVGElement. It can be a SVG circle or SVG circle arc.
        /// </summary>
        /// <param name="circArc2d">CircArc2d to convert.</param>
        /// <param name="file">SVG file which contains the svg element.</param>
        /// <returns>SVGElement</returns>
        public static SVGElement CircArc2d2SVGCircleArc(CircArc2d circArc2d, SVGFile file)
        {
            Point2d center = circArc2d.center;
            float radius = (float)circArc2d.radius;
            // A closed arc becomes a circle element. An open arc keeps its start point, end point
            // and direction in an arc element.
            if (circArc2d.isClosed())
            {
                return new SVGCircle(center, radius, file);
            }
            return new SVGCircleArc(center, radius, circArc2d.startPoint, circArc2d.endPoint, circArc2d.clockWise, file);
        }
        /// <summary>
        /// Convert a Catalyst EllipArc2d to SVGElement. IT can be a SVG ellipse or SVG ellipseArc.
        /// </summary>
        /// <param name="ellipArc2d">EllipArc2d to convert。</param>
        /// <param name="file">SVG file which contains the svg element.</param>
        /// <returns>SVGElement</returns>
        public static SVGElement EllipArc2d2SVGEllipArc(EllipArc2d ellipArc2d, SVGFile file)
        {
            // The result is always an ellipse built from the centre and the two axis lengths. No
            // axis direction or start and end angles are passed, so an open elliptical arc is
            // written as a whole ellipse.
            Point2d center = ellipArc2d.center;
            float longRadius = (float)ellipArc2d.majorAxisLen;
            float shortRadius = (float)ellipArc2d.minorAxisLen;
            return new SVGEllipse(center, longRadius, shortRadius, file);
        }
        /// <summary>
        /// Chains touching entities into one path. Starting from the first entity, it adds a line
        /// or arc segment, moves lastPoint to the far end, and asks GetNextPathEntity for any
        /// unused entity touching that point, wherever it sits in the list. The walk stops when
        /// nothing touches, at an unsupported type or an open elliptical arc, or after a closed
        /// circle or ellipse found as the first entity. Entities that are never reached are left
        /// out of the path.
        /// </summary>
        public static SVGPath Entities2SVGPath(IList<Entity2d> entities, Matrix2d transform, SVGFile file)
        {
            SVGPath path = new SVGPath(file);
            if (entities.Count == 0)
            {
                return path;
            }
            bool isStart = true;
            // A working copy, so consumed entities can be removed without changing the caller's
            // list. Remove matches the original references that GetNextPathEntity returns.
            List<Entity2d> tempEntities = new List<Entity2d>();
            tempEntities.AddRange(entities);
            Entity2d currentEntity = tempEntities[0];
            // Set to the first entity's start before it is first read, because isStart is true on
            // the first pass.
            Point2d lastPoint = new Point2d();
            while (currentEntity != null)
            {
                tempEntities.Remove(currentEntity);
                Entity2d transformedEntity = currentEntity.transformBy(transform);
                if (transformedEntity is LineSeg2d)
                {
                    if (isStart)
                    {
                        SVGPathStart pathPoint = new SVGPathStart();
                        pathPoint.Point = (transformedEntity as LineSeg2d).start;
                        path.AddPathElement(pathPoint);
                        lastPoint = (transformedEntity as LineSeg2d).start;
                        isStart = false;
                    }
                    SVGPathLine svgLine = new SVGPathLine();
                    // A line whose end touches the current point is traversed backwards, so its
                    // start becomes the target.
                    if ((transformedEntity as LineSeg2d).end.isEqualTo(lastPoint))
                    {
                        svgLine.TargetPoint = (transformedEntity as LineSeg2d).start;
                        lastPoint = (transformedEntity as LineSeg2d).start;
                    }
                    else
                    {
                        svgLine.TargetPoint = (transformedEntity as LineSeg2d).end;
                        lastPoint = (transformedEntity as LineSeg2d).end;
                    }
                    path.AddPathElement(svgLine);
                    currentEntity = GetNextPathEntity(tempEntities, lastPoint, transform);
                    continue;
                }
                if (transformedEntity is CircArc2d)
                {
                    if (isStart)
                    {
                        // A closed circle cannot be a single SVG arc, because an arc whose end
                        // equals its start draws nothing, so it is split into two half arcs.
                        // secondHalf = 2 × (centre − start) points to the opposite side. With
                        // centre (0,0) and start (1,0) it is (−2,0): the first arc goes to (−1,0)
                        // and the second comes back by (2,0). The path ends there.
                        if ((transformedEntity as CircArc2d).isClosed())
                        {
                            SVGPathStart pathPoint = new SVGPathStart();
                            pathPoint.Point = (transformedEntity as CircArc2d).startPoint;
                            path.AddPathElement(pathPoint);
                            SVGPathArc svgArc1 = new SVGPathArc();
                            svgArc1.LongRadius = (float)(transformedEntity as CircArc2d).radius;
                            svgArc1.ShortRadius = (float)(transformedEntity as CircArc2d).radius;
                            Vector2d secondHalf = (transformedEntity as CircArc2d).center - (transformedEntity as CircArc2d).startPoint;
                            secondHalf *= 2;
                            svgArc1.Clockwise = (transformedEntity as CircArc2d).clockWise;
                            svgArc1.Start2End = secondHalf;
                            path.AddPathElement(svgArc1);
                            SVGPathArc svgArc2 = new SVGPathArc();
                            svgArc2.LongRadius = (float)(transformedEntity as CircArc2d).radius;
                            svgArc2.ShortRadius = (float)(transformedEntity as CircArc2d).radius;
                            svgArc2.Clockwise = (transformedEntity as CircArc2d).clockWise;
                            svgArc2.Start2End = -secondHalf;
                            path.AddPathElement(svgArc2);
                            break;
                        }
                        SVGPathStart pathPoint2 = new SVGPathStart();
                        pathPoint2.Point = (transformedEntity as CircArc2d).startPoint;
                        path.AddPathElement(pathPoint2);
                        lastPoint = (transformedEntity as CircArc2d).startPoint;
                        isStart = false;
                    }
                    SVGPathArc arc = new SVGPathArc();
                    arc.LongRadius = (float)(transformedEntity as CircArc2d).radius;
                    arc.ShortRadius = (float)(transformedEntity as CircArc2d).radius;
                    // Reversed arc: the relative vector is start minus end and the direction is
                    // flipped, so the same curve is drawn from its end back to its start.
                    if ((transformedEntity as CircArc2d).endPoint.isEqualTo(lastPoint))
                    {
                        arc.Clockwise = !(transformedEntity as CircArc2d).clockWise;
                        arc.Start2End = (transformedEntity as CircArc2d).startPoint - (transformedEntity as CircArc2d).endPoint;
                        lastPoint = (transformedEntity as CircArc2d).startPoint;
                    }
                    else
                    {
                        arc.Clockwise = (transformedEntity as CircArc2d).clockWise;
                        arc.Start2End = (transformedEntity as CircArc2d).endPoint - (transformedEntity as CircArc2d).startPoint;
                        lastPoint = (transformedEntity as CircArc2d).endPoint;
                    }
                    path.AddPathElement(arc);
                    currentEntity = GetNextPathEntity(tempEntities, lastPoint, transform);
                    continue;
                }
                if (transformedEntity is EllipArc2d)
                {
                    // Only a closed ellipse met as the first entity is handled, split into two
                    // halves like the circle; Clockwise is not set on these arcs. Any other
                    // elliptical arc reaches the break below and ends the path.
                    if (isStart && (transformedEntity as EllipArc2d).isClosed())
                    {
                        SVGPathStart pathPoint = new SVGPathStart();
                        pathPoint.Point = (transformedEntity as EllipArc2d).evalPoint((transformedEntity as EllipArc2d).startAngParam);
                        path.AddPathElement(pathPoint);
                        SVGPathArc svgArc1 = new SVGPathArc();
                        svgArc1.LongRadius = (float)(transformedEntity as EllipArc2d).majorAxisLen;
                        svgArc1.ShortRadius = (float)(transformedEntity as EllipArc2d).minorAxisLen;
                        Vector2d secondHalf = (transformedEntity as EllipArc2d).center - (transformedEntity as EllipArc2d).evalPoint((transformedEntity as EllipArc2d).startAngParam);
                        secondHalf *= 2;
                        svgArc1.Start2End = secondHalf;
                        path.AddPathElement(svgArc1);
                        SVGPathArc svgArc2 = new SVGPathArc();
                        svgArc2.LongRadius = (float)(transformedEntity as EllipArc2d).majorAxisLen;
                        svgArc2.ShortRadius = (float)(transformedEntity as EllipArc2d).minorAxisLen;
                        svgArc2.Start2End = -secondHalf;
                        path.AddPathElement(svgArc2);
                        break;
                    }
                }
                // An unsupported type ends the walk without adding anything.
                break;
            }

            return path;
        }
        /// <summary>
        /// Returns the first remaining entity, in list order, whose transformed start or end equals
        /// lastPoint, or null when none does. Each candidate is transformed again on every call.
        /// The untransformed entity is returned so the caller can remove it from its list. Closed
        /// circles and ellipses are skipped, because they have no free end to join.
        /// </summary>
        private static Entity2d GetNextPathEntity(IList<Entity2d> entities, Point2d lastPoint, Matrix2d transform)
        {
            foreach (Entity2d entity in entities)
            {
                Entity2d transformedEntity = entity.transformBy(transform);
                if (transformedEntity is LineSeg2d)
                {
                    if (!(transformedEntity as LineSeg2d).start.isEqualTo(lastPoint) && !(transformedEntity as LineSeg2d).end.isEqualTo(lastPoint))
                    {
                        continue;
                    }
                    return entity;
                }
                else if (transformedEntity is CircArc2d)
                {
                    if ((transformedEntity as CircArc2d).isClosed())
                    {
                        continue;
                    }
                    if (!(transformedEntity as CircArc2d).startPoint.isEqualTo(lastPoint) && !(transformedEntity as CircArc2d).endPoint.isEqualTo(lastPoint))
                    {
                        continue;
                    }
                    return entity;
                }
                else if (transformedEntity is EllipArc2d)
                {
                    if ((transformedEntity as EllipArc2d).isClosed())
                    {
                        continue;
                    }
                    if (!(transformedEntity as EllipArc2d).evalPoint((transformedEntity as EllipArc2d).startAngParam).isEqualTo(lastPoint)&&
                        !(transformedEntity as EllipArc2d).evalPoint((transformedEntity as EllipArc2d).endAngParam).isEqualTo(lastPoint))
                    {
                        continue;
                    }
                    return entity;
                }
            }
            return null;
        }
        #endregion
    }
}
