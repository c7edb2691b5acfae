/*
 * Builds the display nodes of dimensions. A dimension factory makes one Group per dimension and
 * caches it on the dimension. It puts the dimension's style on the group, attaches the nodes of
 * the dimension's parts and adds its text. Each part factory makes a group of line strips through
 * the part's curves, and the dimension line's factory also attaches its arrowheads. Both kinds
 * refill their cached group in place on update. The arrowhead factory works out an arrowhead's
 * points from its dimension line before the base factory runs.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using ArrowHeadFactoryBase = Autodesk.Catalyst.Components.Annotations.Graphics.BaseArrowHeadGraphicsFactory;
using ModelGraphicsFactory = Autodesk.Catalyst.Components.Model.Graphics.BaseGraphicsFactory;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics
{
    /// <summary>
    /// Makes the node of a dimension: a group in the dimension's style that holds the nodes of
    /// its parts and its text. Any change but of visibility or appearance makes them again.
    /// </summary>
    public abstract class AnnotativeDimensionGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// Subclasses name the display nodes of the dimension's parts. Null entries are allowed;
        /// Build skips them.
        /// </summary>
        protected abstract IEnumerable<IDisplayNode> Parts(AnnotativeDimension dimension);

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            AnnotativeDimension dimension = request.DisplayNode.Object as AnnotativeDimension;
            if (dimension == null)
                return;
            // The group is created in the dimension's storage provider, tagged with the dimension
            // as user data and stored as its GraphicsCache, which OnUpdate looks up later.
            Group topNode = new Group(dimension._StorageProvider);
            topNode.UserData = dimension;
            request.Result = topNode;
            dimension.GraphicsCache = topNode;
            Build(dimension, topNode);
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            // The flags are compared for equality, so only a pure visibility change or a pure
            // appearance change goes to the base. Visibility combined with Appearance, or any
            // other flag, rebuilds the group.
            if (request.Flags == UpdateFlags.Visibility || request.Flags == UpdateFlags.Appearance)
            {
                base.OnUpdate(request);
                return;
            }
            AnnotativeDimension dimension = request.DisplayNode.Object as AnnotativeDimension;
            Group topNode = dimension != null ? dimension.GraphicsCache as Group : null;
            if (topNode == null)
                return;
            // The group is emptied and refilled rather than replaced, so the group that OnCreate
            // returned is kept and only its children change.
            topNode.ClearNodes();
            // The style is set anew below (its disabled attribute, which another does not
            // replace, taken off first); what others put on the node, as an adorner does, stays.
            topNode.Attributes.Remove(Autodesk.Catalyst.Components.Display.Attributes.Attribute.AttributeTypes.Disabled);
            Build(dimension, topNode);
        }

        private void Build(AnnotativeDimension dimension, Group topNode)
        {
            // The style goes on before the children are attached, and the text comes last, from
            // what RTFConvertor.GetText returns for the dimension's TextRTFString.
            TransferStyle(dimension, topNode);
            foreach (IDisplayNode part in Parts(dimension).Where(part => part != null))
            {
                // Each part factory stores its group in the part's GraphicsCache when it creates
                // one. Clearing the link first means the group from the previous build is no
                // longer reached through the part.
                part.GraphicsCache = null;
                AttachChild(topNode, part);
            }
            TransferText(dimension, topNode, RTFConvertor.GetText(dimension.DimensionProperties.TextRTFString));
        }
    }

    public class LinearDimensionGraphicsFactory : AnnotativeDimensionGraphicsFactory
    {
        public static readonly LinearDimensionGraphicsFactory Instance = new LinearDimensionGraphicsFactory();

        protected override IEnumerable<IDisplayNode> Parts(AnnotativeDimension dimension)
        {
            LinearDimension linear = (LinearDimension)dimension;
            // The witness lines come first and the dimension line last, so the dimension line's
            // node is attached after theirs.
            return linear.WitnessLines.Cast<IDisplayNode>().Concat(new IDisplayNode[] { linear.DimensionLine });
        }
    }

    public class AngularDimensionGraphicsFactory : AnnotativeDimensionGraphicsFactory
    {
        public static readonly AngularDimensionGraphicsFactory Instance = new AngularDimensionGraphicsFactory();

        protected override IEnumerable<IDisplayNode> Parts(AnnotativeDimension dimension)
        {
            AngularDimension angular = (AngularDimension)dimension;
            return angular.WitnessLines.Cast<IDisplayNode>().Concat(new IDisplayNode[] { angular.DimensionLine });
        }
    }

    public class RadiusDimensionGraphicsFactory : AnnotativeDimensionGraphicsFactory
    {
        public static readonly RadiusDimensionGraphicsFactory Instance = new RadiusDimensionGraphicsFactory();

        protected override IEnumerable<IDisplayNode> Parts(AnnotativeDimension dimension)
        {
            RadiusDimension radius = (RadiusDimension)dimension;
            // The witness line is passed only when it exists and has a curve; otherwise the entry
            // is null and Build drops it.
            return new IDisplayNode[] { radius.DimensionLine, radius.WitnessLine != null && radius.WitnessLine.Curve != null ? radius.WitnessLine : null };
        }
    }

    /// <summary>
    /// The base of the factories of the parts of a dimension: a group holding polylines through
    /// the part's curves, made again on each update.
    /// </summary>
    public abstract class DimensionPartGraphicsFactory : ModelGraphicsFactory
    {
        /// <summary>
        /// Arcs and other curves that are not segments become this many straight pieces, which is
        /// ArcSegments + 1 points.
        /// </summary>
        private const int ArcSegments = 32;

        protected abstract IEnumerable<Curve3d> Curves(IDisplayNode part);

        protected virtual void AddChildren(IDisplayNode part, Group group)
        {
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            IDisplayNode part = request.DisplayNode.Object;
            Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject storageObject = part as Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject;
            // The part must be a StorageObject because the group is made in its storage provider;
            // otherwise no result is set.
            if (storageObject == null)
                return;
            Group group = new Group(storageObject._StorageProvider);
            group.UserData = part;
            request.Result = group;
            part.GraphicsCache = group;
            Build(part, group);
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            IDisplayNode part = request.DisplayNode.Object;
            Group group = part != null ? part.GraphicsCache as Group : null;
            if (group == null)
                return;
            // Unlike the dimension factory, this one rebuilds the polylines on every update,
            // visibility and appearance included, and never calls the base.
            group.ClearNodes();
            Build(part, group);
        }

        private void Build(IDisplayNode part, Group group)
        {
            foreach (Curve3d curve in Curves(part).Where(curve => curve != null))
            {
                List<float> positions = new List<float>();
                foreach (Point3d point in Discretize(curve))
                {
                    positions.Add((float)point.x);
                    positions.Add((float)point.y);
                    positions.Add((float)point.z);
                }
                // Three floats per point give the vertex count, and a strip over n points has n -
                // 1 segments with indices 0 to n-1. For example, a segment gives 2 points and 1
                // segment, and an arc gives 33 points and 32 segments.
                int count = positions.Count / 3;
                Instance instance = new Instance(new Lines(group._StorageProvider, LineFormat.Strip, count - 1, positions.ToArray(), Enumerable.Range(0, count).ToArray()));
                instance.UserData = part;
                group.AddNode(instance);
            }
            AddChildren(part, group);
        }

        private static IEnumerable<Point3d> Discretize(Curve3d curve)
        {
            LineSeg3d segment = curve as LineSeg3d;
            if (segment != null)
                return new[] { segment.start, segment.end };
            CircArc3d arc = curve as CircArc3d;
            if (arc != null)
                return Enumerable.Range(0, ArcSegments + 1).Select(i => arc.evalPoint(arc.startAng + (arc.endAng - arc.startAng) * i / ArcSegments));
            // Other curves are sampled at the parameters i/32, from 0 to 1. The cast to double
            // keeps the division from truncating to 0 for every i below 32.
            return Enumerable.Range(0, ArcSegments + 1).Select(i => curve.evalPoint((double)i / ArcSegments));
        }
    }

    public class WitnessLineGraphicsFactory : DimensionPartGraphicsFactory
    {
        public static readonly WitnessLineGraphicsFactory Instance = new WitnessLineGraphicsFactory();

        protected override IEnumerable<Curve3d> Curves(IDisplayNode part)
        {
            WitnessLine line = part as WitnessLine;
            if (line != null)
                return new Curve3d[] { new LineSeg3d(line.StartPoint, line.EndPoint) };
            RadiusWitnessLine arc = part as RadiusWitnessLine;
            // A radius witness line gives its arc, which may be null. Any other object gives only
            // null, so nothing is drawn for it.
            return new Curve3d[] { arc != null ? arc.Curve : null };
        }
    }

    public class DimensionLineGraphicsFactory : DimensionPartGraphicsFactory
    {
        public static readonly DimensionLineGraphicsFactory Instance = new DimensionLineGraphicsFactory();

        protected override IEnumerable<Curve3d> Curves(IDisplayNode part)
        {
            DimensionLine line = (DimensionLine)part;
            // A one-curve dimension line has a null EndCurve, which Build skips.
            return new Curve3d[] { line.StartCurve, line.EndCurve };
        }

        protected override void AddChildren(IDisplayNode part, Group group)
        {
            DimensionLine line = (DimensionLine)part;
            AddArrowHead(group, line.StartLineArrowHead, line.StartCurve);
            AddArrowHead(group, line.EndLineArrowHead, line.EndCurve);
        }

        private void AddArrowHead(Group group, ArrowHead arrowHead, Curve3d curve)
        {
            // An arrowhead is attached only together with its curve. A one-curve line has no end
            // arrowhead, so only the start one is drawn.
            if (arrowHead == null || curve == null)
                return;
            // As with the dimension's parts, the old cache link is cleared before the arrowhead is
            // attached again.
            arrowHead.GraphicsCache = null;
            AttachChild(group, arrowHead);
        }
    }

    /// <summary>
    /// The node of an anchor point: a mark at its position.
    /// </summary>
    public class AnchorPointGraphicsFactory : DimensionPartGraphicsFactory
    {
        public static readonly AnchorPointGraphicsFactory Instance = new AnchorPointGraphicsFactory();

        protected override IEnumerable<Curve3d> Curves(IDisplayNode part)
        {
            Point3d position = ((AnchorPoint)part).Position;
            // A zero-length segment: both ends are the position, so the strip has two equal points
            // and one segment.
            return new Curve3d[] { new LineSeg3d(position, position) };
        }
    }

    /// <summary>
    /// Points an arrowhead of a dimension line at the start of its curve, along the curve, in
    /// the dimension's arrowhead colour.
    /// </summary>
    public class ArrowHeadGraphicsFactory : ArrowHeadFactoryBase
    {
        public static readonly ArrowHeadGraphicsFactory Instance = new ArrowHeadGraphicsFactory();

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // Place sets StartPoint, EndPoint and Color on the shared Instance before the base
            // factory runs. When Place returns false, the base is skipped.
            if (Place(request.DisplayNode.Object as ArrowHead))
                base.OnCreate(request);
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            if (Place(request.DisplayNode.Object as ArrowHead))
                base.OnUpdate(request);
        }

        private bool Place(ArrowHead arrowHead)
        {
            if (arrowHead == null || arrowHead.DimensionLine == null)
                return false;
            DimensionLine line = arrowHead.DimensionLine;
            // The end arrowhead uses the end curve; any other arrowhead, the start one included,
            // uses the start curve.
            Curve3d curve = arrowHead == line.EndLineArrowHead ? line.EndCurve : line.StartCurve;
            if (curve == null)
                return false;
            CircArc3d arc = curve as CircArc3d;
            StartPoint = curve == line.EndCurve ? line.StartPntOfEndCurve : line.StartPntOfStartCurve;
            // On an arc, the arrowhead aims at the point one tenth of the sweep from the start: an
            // arc from 0 to π/2 gives the angle π/20. Any other curve aims at its point for
            // parameter 1.0.
            EndPoint = arc != null ? arc.evalPoint(arc.startAng + (arc.endAng - arc.startAng) * 0.1) : curve.evalPoint(1.0);
            // The colour is read from the dimension's properties on every create and update, so
            // each one takes the current value.
            Color = line.Dimension.DimensionProperties.ArrowHeadColor;
            return true;
        }
    }
}
