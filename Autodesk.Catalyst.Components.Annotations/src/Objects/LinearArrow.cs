using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Events;
using static Autodesk.Catalyst.Components.Annotations.Traits.ArrowTraits;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrows;
using ArrowShapes = Autodesk.Catalyst.Components.Shapes.Objects.Arrows;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Represents a linear arrow.
    /// </summary>
    public class LinearArrow : Arrow
    {
        #region Attributes

        /// <summary>
        /// Holds the shaft-to-head point relative to the bounding box; it is null until constructed
        /// or loaded.
        /// </summary>
        private ShaftTransitionPointTrait mShaftTransitionPointTrait;
        #endregion

        // Constructors

        /// <summary>
        /// Initializes an instance of a <see cref="LinearArrow"/> class.
        /// </summary>
        /// <param name="componentDefinition">Component definition for the arrow.</param>
        /// <param name="transform">Initial transform for the newly created arrow </param>
        /// <param name="bBox">Size of the bounding box for the arrow.</param>
        /// <param name="shaftPoint">Location of the shaft transition within the bounding box</param>
        public LinearArrow(ComponentDefinition componentDefinition, Matrix3d transform, SizeF bBox, Point2d shaftPoint)
            : base(componentDefinition, transform, bBox)
        {

            // The trait must exist before CreateShape, which reads ShaftTransitionPoint.
            mShaftTransitionPointTrait = new ShaftTransitionPointTrait(this, shaftPoint);
            mShape = CreateShape();
            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, Properties.Resources.LinearArrowDefaultName);
        }

        /// <summary>
        /// Activator Constructor used by the Registered Types framework.
        /// This should only be called by the framework.
        /// </summary>
        public LinearArrow(IRegisteredTypeActivationContext context)
            : base(context)
        {

        }


        /// <summary>
        /// Copy c-tor taking an existing object.
        /// </summary>
        /// <param name="linearArrow">The <see cref="LinearArrow"/> to be copied.</param>
        /// <param name="isTransient">Whether the copy is transient or not.</param>
        protected LinearArrow(LinearArrow linearArrow, bool isTransient)
            : base(linearArrow, isTransient)
        {
            mShaftTransitionPointTrait = new ShaftTransitionPointTrait(this, linearArrow.ShaftTransitionPoint);
            mShape = CreateShape();
        }

        #region Properties

        /// <summary>
        /// Gets or Sets the position of the transition point from the shaft to the head 
        /// relative to the bounding box.
        /// </summary>
        public Point2d ShaftTransitionPoint
        {
            get { return mShaftTransitionPointTrait.ActiveValue; }
            set
            {
                // Changes within tolerance are ignored, so no event fires and no trait write
                // happens.
                if (!mShaftTransitionPointTrait.ActiveValue.isEqualTo(value, Tol.defaultTol))
                {
                    mShaftTransitionPointTrait.ActiveValue = value;
                    ArrowEvents.FirePositionUpdated(new ArrowEventContext(Application,this));
                }

            }
        }


        #endregion


        /// <summary>
        /// Copies this Annotation.
        /// </summary>
        /// <param name="isTransient">
        /// Determines whether or not the copy should be a transient object.
        /// </param>
        /// <returns>
        /// A copy of this Annotation.
        /// </returns>
        public override Annotation CloneForCopy(bool isTransient)
        {
            LinearArrow clone = new LinearArrow(this, isTransient);
            clone.DisplayName = DefaultNameGenerator.GetCopyDefaultName(Owner.Annotations, DisplayName);
            return clone;
        }

        /// <summary>
        /// Save the part state in <paramref name="context"/>
        /// </summary>
        public override void Save(IStorageContext context)
        {
            // The base state is saved under the "Annotation" scope; Load must push the same name
            // in the same order.
            context.CurrentStream.PushBase("Annotation");
            base.Save(context);
            context.CurrentStream.PopBase();
            
            context.CurrentStream.SaveTrait<ShaftTransitionPointTrait>("ArrowShaftTransitionPoint", mShaftTransitionPointTrait);
        }

        /// <summary>
        /// Load the part state in <paramref name="context"/>
        /// </summary>
        public override void Load(IStorageContext context)
        {
            switch (context.CurrentObject.StorageObjectVersion)
            {
                // Any other version loads nothing, leaving the trait null and the shape as it was
                // before.
                case 0: // Current version.
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadTrait<ShaftTransitionPointTrait>("ArrowShaftTransitionPoint",
                        out mShaftTransitionPointTrait);
                    break;

                default:
                    break;
            }
        }


        public override void OnTraitChanged(TraitChangedContext context)
        {
            base.OnTraitChanged(context);
            ITraitType traitType = context.Trait.Type;
            // Reacts only after a change, and only when a trait layer is active.
            if (
                context.Timing == ValueChangedTiming.After &&
                context.Trait.Owner.TraitSystem != null &&
                    context.Trait.Owner.TraitSystem.ActiveTraitLayer != null
                )
            {
                var updateFlags = UpdateFlags.None;

                bool updateGraphies = false;

                if (mShaftTransitionPointTrait != null && traitType == mShaftTransitionPointTrait.Type)
                {
                    updateFlags |= UpdateFlags.UpdateGraphics;

                    SizeF boundingBox = this.BoundingBox;
                    Point2d shaftTransitionPoint = this.ShaftTransitionPoint;
                    ShapeInfo shapeInfo = new ShapeInfo(boundingBox, shaftTransitionPoint);

                    if (DoubleHeaded)
                    {
                        // The shape identifier must match the arrow's head count, here and in
                        // CreateShape and OnBoundingBoxChanged.
                        mShape.UpdateShape(shapeInfo, false, ArrowShapes.DoubleHeadedLinearArrow.gUniqueIdentifier);

                    }
                    else
                    {
                        mShape.UpdateShape(shapeInfo, false, ArrowShapes.LinearArrow.gUniqueIdentifier);
                    }

                    updateGraphies = true;


                }
                if (updateGraphies)
                {
                    TypedPathedObject<IDisplayNode, IDisplayNode> pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    DisplayNodeGraphicsFactoryUpdateRequest dngfur =
                        new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, updateFlags);
                    pathedObject.Object.GraphicsFactory.Update(dngfur);

                    // Resetting this local has no effect once the method returns.
                    updateGraphies = false;
                }
            }
        }

        public override  TraitSystem TraitSystem
        {
            get
            {
                return base.TraitSystem;
            }
        }

        /// <summary>
        /// Adds the shaft trait on every read; whether repeated adds are harmless depends on
        /// TraitDictionary.Add.
        /// </summary>
        public override TraitDictionary Traits
        {
            get
            {
                if (mShaftTransitionPointTrait != null)
                {

                    base.Traits.Add(mShaftTransitionPointTrait);
                }
                return base.Traits;
            }
        }

        /// <summary>
        /// Initialize the Shape material.
        /// </summary>
        /// <returns>A Shape</returns>
        protected override Shape CreateShape()
        {
            Shape shape = new Shape(this, Point3d.kOrigin, ShapeType.ShapeTypeDynamic);

            SizeF boundingBox = this.BoundingBox;
            Point2d shaftTransitionPoint = this.ShaftTransitionPoint;
            ShapeInfo shapeInfo = new ShapeInfo(boundingBox, shaftTransitionPoint);

            if (DoubleHeaded)
            {
                shape.UpdateShape(shapeInfo, false, ArrowShapes.DoubleHeadedLinearArrow.gUniqueIdentifier);

            }
            else
            {
                shape.UpdateShape(shapeInfo, false, ArrowShapes.LinearArrow.gUniqueIdentifier);
            }

            return shape;
        }

        /// <summary>
        /// Called by the framework when the parent <see cref="Arrow"/>'s
        /// <see cref="Arrow.BoundingBox"/> has changed.
        /// </summary>
        public override void OnBoundingBoxChanged()
        {
            SizeF boundingBox = this.BoundingBox;
            Point2d shaftTransitionPoint = this.ShaftTransitionPoint;
            ShapeInfo shapeInfo = new ShapeInfo(boundingBox, shaftTransitionPoint);

            if (DoubleHeaded)
            {
                mShape.UpdateShape(shapeInfo, false, ArrowShapes.DoubleHeadedLinearArrow.gUniqueIdentifier);

            }
            else
            {
                mShape.UpdateShape(shapeInfo, false, ArrowShapes.LinearArrow.gUniqueIdentifier);
            }
        }

        /// <summary>
        /// Flip the Arrow mode.
        /// </summary>
        public override void Flip()
        {
            SizeF boundingBox = this.BoundingBox;
            // A negative width mirrors the box horizontally. The shaft point's x is negated to
            // match, so a point at (3,1) becomes (-3,1).
            BoundingBox = new SizeF(-boundingBox.Width, boundingBox.Height);

            Point2d shaftTransitionPoint = this.ShaftTransitionPoint;
            // Setting the point through the property fires a position event only if the point
            // actually changes.
            ShaftTransitionPoint = new Point2d(-shaftTransitionPoint.x, shaftTransitionPoint.y);
        }

        #region Transactions field registration

        /// <summary>
        /// Called when the storage state changes to deleted.
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
        }

        /// <summary>
        /// Called when the storage state changes from deleted.
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
        }
        #endregion
    }
}
