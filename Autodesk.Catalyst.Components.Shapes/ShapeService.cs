using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrowheads;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrows;
using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
using Circle = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.Circle;
using CircularArrow = Autodesk.Catalyst.Components.Shapes.Objects.Arrows.CircularArrow;
using LinearArrow = Autodesk.Catalyst.Components.Shapes.Objects.Arrows.LinearArrow;

namespace Autodesk.Catalyst.Components.Shapes
{
    /// <summary>
    /// The shapes of callouts, labels, detail views, arrowheads and arrows, found by their
    /// identifiers, and the profiles they make. The Shapes plug-in registers it; callers look it up
    /// in the service manager by gShapeServiceType.
    /// </summary>
    public class ShapeService : Service
    {
        public static readonly Guid gShapeServiceType = new Guid("{4D7A1E3B-C95F-4B28-8E06-A2F3D9C1B574}");

        private static readonly Guid gUniqueIdentifier = new Guid("{E1B6C8D2-3A7F-4E95-B04C-7D2A5F9E6C13}");

        private readonly List<Shape> mShapes = new List<Shape>
        {
            new NoneShape(), new Objects.BaseShapes.Rectangle(), new Circle(), new Objects.BaseShapes.Ellipse(),
            new Hexagon(), new Rhombus(), new Slot(),
            new FilledArrow(), new SmallDot(), new MediumDot(), new LargeDot(), new Objects.Arrowheads.Circle(), new Origin(),
            new BlankDatumFortyFive(), new FilledDatumFortyFive(), new BlankDatumSixty(), new FilledDatumSixty(),
            new ObliqueOne(), new ObliqueTwo(),
            new LinearArrow(), new DoubleHeadedLinearArrow(), new CircularArrow(), new DoubleHeadedCircularArrow()
        };

        public override Guid UniqueIdentifier
        {
            get { return gUniqueIdentifier; }
        }

        public override Guid ServiceType
        {
            get { return gShapeServiceType; }
        }

        /// <summary>
        /// Every shape, the outlines first, then the arrowheads and the arrows.
        /// </summary>
        public List<Shape> Shapes
        {
            get { return mShapes; }
        }

        /// <summary>
        /// The profile of the shape of that identifier (no outline for one not known). With
        /// circumscribed, size is the box the shape fills and otherSize the box left inside it;
        /// otherwise size is the box to hold inside and otherSize the box the shape fills.
        /// </summary>
        public Profile CreateShape(Size size, out Size otherSize, Guid shapeGuid, bool circumscribed, IStorageProvider provider)
        {
            Shape shape = mShapes.Find(s => s.UniqueIdentifier == shapeGuid) ?? mShapes[0];
            return shape.CreateProfile(size, out otherSize, circumscribed, provider);
        }

        /// <summary>
        /// The profile of a linear arrow (LinearArrow or DoubleHeadedLinearArrow).
        /// </summary>
        public Profile CreateShape(ShapeInfo shapeInfo, Guid shapeGuid, IStorageProvider provider)
        {
            return ((LinearArrow)mShapes.Find(s => s.UniqueIdentifier == shapeGuid)).CreateProfile(shapeInfo, provider);
        }

        /// <summary>
        /// The profile of a circular arrow (CircularArrow or DoubleHeadedCircularArrow).
        /// </summary>
        public Profile CreateShape(CircularArrowInfo shapeInfo, Guid shapeGuid, IStorageProvider provider)
        {
            return ((CircularArrow)mShapes.Find(s => s.UniqueIdentifier == shapeGuid)).CreateProfile(shapeInfo, provider);
        }
    }
}
