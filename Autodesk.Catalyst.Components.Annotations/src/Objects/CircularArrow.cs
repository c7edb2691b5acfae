/*
 * Models an annotation arrow drawn as an elliptical band with a head, whose geometry is kept in
 * six traits: major width, start angle, end angle, head extent, head height and major radius. A
 * CircularArrowInfo object is cached and refreshed from those traits, and that info is handed to a
 * Shape, whose identifier depends on DoubleHeaded, to redraw the arrow. Trait edits, bounding-box
 * changes and control-point drags through UpdateData all end in new trait values and a shape
 * update. Save and Load store the traits under fixed keys. Version 0 data lacks the radius, so it
 * is rebuilt from the box and migration is requested.
 */
using static Autodesk.Catalyst.Components.Annotations.Traits.ArrowTraits;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrows;
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The minor radius is never stored; it is derived from the major radius and the bounding box
    /// aspect ratio. A negative major radius and box width mark a flipped arrow.
    /// </summary>
    public class CircularArrow : Arrow
    {       
        /// <summary>
        /// Smallest gap or size that drag edits clamp to, so widths, extents and radius offsets
        /// never reach zero or change sign.
        /// </summary>
        private const float MIN_DISTANCE = 0.02f;

        /// <summary>
        /// max angle.
        /// </summary>
        public const double MaxAngle = 315.0 / 180 * System.Math.PI;

        /// <summary>
        /// arrow's width.
        /// </summary>
        public const double FACTOR_WIDTH = 0.3d;

        /// <summary>
        /// the width of circular arrow.
        /// </summary>
        private ArrowMajorWidthTrait mMajorWidth;

        /// <summary>
        /// the end angle of circular arrow.
        /// </summary>
        private ArrowEndAngleTrait mEndAngle;

        /// <summary>
        /// the start angle of circular arrow.
        /// </summary>
        private ArrowStartAngleTrait mStartAngle;

        /// <summary>
        /// the extending of head.
        /// </summary>
        private ArrowHeadExtentTrait mHeadExtent;

        /// <summary>
        /// the height of head.
        /// </summary>
        private ArrowHeadHeightTrait mHeadHeight;

        /// <summary>
        /// the major radius of circular arrow.
        /// </summary>
        private ArrowMajorRadiusTrait mMajorRadius;  

        /// <summary>
        /// info circular arrow shape
        /// </summary>
        private CircularArrowInfo mInfoCache;

        /// <summary>
        /// The base size is the outer ellipse grown by the head extent on each side. For example,
        /// an outer major radius of 10 and a head extent of 2 give a width of 24.
        /// </summary>
        public CircularArrow(
            ComponentDefinition componentDefinition,
            Matrix3d transform,
            CircularArrowInfo sInfo)
            : base(
                componentDefinition,
                transform,
                new SizeF(
                    (float)((sInfo.OuterMajorRadius + sInfo.HeadExtent) * 2),
                    (float)((sInfo.OuterMinorRadius + sInfo.HeadExtent) * 2)))
        {

            // Traits are created before the info is cached and the shape is built, because
            // CreateShape reads the angles and radii through these traits.
            mEndAngle = new ArrowEndAngleTrait(this, (float)sInfo.EndAngle);
            // The width is stored as the outer minus inner major radius, so an outer radius of 10
            // and an inner one of 7 store 3.
            mMajorWidth = new ArrowMajorWidthTrait(this, (float)(sInfo.OuterMajorRadius - sInfo.InnerMajorRadius));
            mStartAngle = new ArrowStartAngleTrait(this, (float)sInfo.StartAngle);
            mHeadExtent = new ArrowHeadExtentTrait(this, (float)sInfo.HeadExtent);
            mHeadHeight = new ArrowHeadHeightTrait(this, (float)sInfo.HeadHeight);
            mMajorRadius = new ArrowMajorRadiusTrait(this, (float)(sInfo.OuterMajorRadius));

            // The caller's info object is kept by reference, so later refreshes write trait values
            // back into that same object.
            mInfoCache = sInfo;
            // CreateShape calls GetShapeInfomation; because the cache is now set, this refreshes
            // the info from the traits just created.
            mShape = CreateShape();

            // The display name comes from a generator given the owner's annotation collection and
            // the localized default name.
            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, Autodesk.Catalyst.Components.Annotations.Properties.Resources.CircularArrowDefaultName);
        }

        /// <summary>
        /// Initializes a new instance of the CircularArrow class.
        /// </summary>
        /// <param name="context">Type Activation Context.</param>
        public CircularArrow(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CircularArrow class.
        /// </summary>
        /// <param name="circularArrow">circular arrow need be deep-copyed.</param>
        /// <param name="isTransient">a flag.</param>
        protected CircularArrow(CircularArrow circularArrow, bool isTransient)
            : base(circularArrow, isTransient)
        {
              
            // Each trait is rebuilt with this instance as owner and the source's current value, so
            // the copy does not share trait objects with the source.
            mEndAngle = new ArrowEndAngleTrait(this, circularArrow.EndAngle);
            mMajorWidth = new ArrowMajorWidthTrait(this, circularArrow.MajorWidth);
            mStartAngle = new ArrowStartAngleTrait(this, circularArrow.StartAngle);
            mHeadExtent = new ArrowHeadExtentTrait(this, circularArrow.HeadExtent);
            mHeadHeight = new ArrowHeadHeightTrait(this, circularArrow.HeadHeight);
            mMajorRadius = new ArrowMajorRadiusTrait(this, circularArrow.mMajorRadius);

            // This instance's cache is built from the copied traits before CreateShape runs.
            RefreshShapeInformation();
            
            mShape = CreateShape();
        }

        /// <summary>
        /// Gets or sets major width.
        /// </summary>
        public float MajorWidth
        {
            get
            {
               // Returns the trait's active value. The sign follows the flip state because Flip
               // negates this width.
               return mMajorWidth.ActiveValue;
            }

            set
            {
               // Assignment is skipped for an unchanged value, so a no-op set writes nothing to
               // the trait. The same pattern is used by every setter below.
               if (mMajorWidth.ActiveValue != value)
               {
                  mMajorWidth.ActiveValue = value;
               }             
            }
        }

        /// <summary>
        /// Gets or sets major radius.
        /// </summary>
        public float MajorRadius
        {
            get
            {
                return mMajorRadius;
            }

            set
            {
                if (mMajorRadius.ActiveValue != value)
                {
                    mMajorRadius.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets minor radius.
        /// </summary>
        public float MinorRadius
        {
            get
            {
                // Scales the major radius by the box's height-to-width ratio. For example, a
                // radius of 10 in a 24 by 12 box gives 5. After Flip, both the radius and the
                // width are negative, so the result keeps its sign. A zero box width yields a
                // non-finite float, not an exception.
                return (MajorRadius * BoundingBox.Height / BoundingBox.Width);
            }
        }
        
        /// <summary>
        /// Gets minor width.
        /// </summary>
        public float MinorWidth
        {
            get
            {
                // Keeps the band's thickness in proportion on the minor axis. For example, a width
                // of 3 with radii 10 and 5 gives 1.5.
                return (MajorWidth * MinorRadius / MajorRadius);
            }
        }

        /// <summary>
        /// Gets or sets end angle.
        /// </summary>
        public float EndAngle
        {
            get
            {
               // Angles are in radians, matching MaxAngle and the 2π wrapping in UpdateTail and
               // UpdateHead.
               return mEndAngle.ActiveValue;
            }

            set
            {
                if (mEndAngle.ActiveValue != value)
                {
                  mEndAngle.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets start angle.
        /// </summary>
        public float StartAngle
        {
            get
            {
                return mStartAngle.ActiveValue;
            }

            set
            {
                if (mStartAngle.ActiveValue != value)
                {
                    mStartAngle.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets height of head.
        /// </summary>
        public float HeadHeight
        {
            get
            {
                return mHeadHeight;
            }

            set
            {
                if (mHeadHeight.ActiveValue != value)
                {
                    mHeadHeight.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets head's extent.
        /// </summary>
        public float HeadExtent
        {
            get
            {
                return mHeadExtent;
            }

            set
            {
                if (mHeadExtent.ActiveValue != value)
                {
                    mHeadExtent.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// create a deep-copy of circular arrow.
        /// </summary>
        /// <param name="isTransient">a flag.</param>
        /// <returns>a new circular arrow.</returns>
        public override Annotation CloneForCopy(bool isTransient)
        {
            // The copy gets a name derived from the owner's annotation collection and this arrow's
            // current name.
            return new CircularArrow(this, isTransient)
            {
              DisplayName = DefaultNameGenerator.GetCopyDefaultName(Owner.Annotations, DisplayName)
            };
        }

        /// <summary>
        /// Save the object.
        /// </summary>
        /// <param name="context">A storage context to read from or write to.</param>
        public override void Save(IStorageContext context)
        {
            // The base data is written inside an "Annotation" base scope. Load pushes the same
            // scope name, so both names must stay in step.
            context.CurrentStream.PushBase("Annotation");
            base.Save(context);
            context.CurrentStream.PopBase();
            // These six keys must match the ones Load reads. Version 0 data has no major radius
            // entry.
            context.CurrentStream.SaveTrait<ArrowMajorWidthTrait>("CircularArrowMajorWidth", mMajorWidth);
            context.CurrentStream.SaveTrait<ArrowEndAngleTrait>("CircularArrowEndAngle", mEndAngle);
            context.CurrentStream.SaveTrait<ArrowStartAngleTrait>("CircularArrowStartAngle", mStartAngle);
            context.CurrentStream.SaveTrait<ArrowHeadExtentTrait>("CircularArrowHeadExtent", mHeadExtent);
            context.CurrentStream.SaveTrait<ArrowHeadHeightTrait>("CircularArrowHeadHeight", mHeadHeight);
            context.CurrentStream.SaveTrait<ArrowMajorRadiusTrait>("CircularArrowMajorRadius", mMajorRadius);
        }

        /// <summary>
        /// Load the object.
        /// </summary>
        /// <param name="context">A storage context to read from or write to.</param>
        public override void Load(IStorageContext context)
        {
            // The stored object version selects which set of keys exists in the stream.
            ulong version = context.CurrentObject.StorageObjectVersion;
            switch (version)
            {
                case 0:
                    {// Version when we put the version number. We are setting it to zero because we have used version zero for this class even though we did not actually save it out before.
                        // Version 0 reads the same base scope and the first five traits as version
                        // 1.
                        context.CurrentStream.PushBase("Annotation");
                        base.Load(context);
                        context.CurrentStream.PopBase();
                        context.CurrentStream.LoadTrait<ArrowMajorWidthTrait>("CircularArrowMajorWidth", out mMajorWidth);
                        context.CurrentStream.LoadTrait<ArrowEndAngleTrait>("CircularArrowEndAngle", out mEndAngle);
                        context.CurrentStream.LoadTrait<ArrowStartAngleTrait>("CircularArrowStartAngle", out mStartAngle);
                        context.CurrentStream.LoadTrait<ArrowHeadExtentTrait>("CircularArrowHeadExtent", out mHeadExtent);
                        context.CurrentStream.LoadTrait<ArrowHeadHeightTrait>("CircularArrowHeadHeight", out mHeadHeight);
                        // No radius was saved in this version, so it is taken as half the loaded
                        // box width. A box 24 wide gives 12. The migrator registered next is then
                        // asked to handle the object.
                        mMajorRadius = new ArrowMajorRadiusTrait(this, (BoundingBox.Width / 2));
                    
                        // ON LOAD you always have to indicate you want migration do not do it in the base load
                        context.RequiresMigration(Autodesk.Catalyst.Components.Annotations.Migrators.CircularArrowMigrator.Instance);
                    }
                    break;
                case 1:
                    {   
                        context.CurrentStream.PushBase("Annotation");
                        base.Load(context);
                        context.CurrentStream.PopBase();
                        // Version 1 reads all six traits, including the major radius written by
                        // Save.
                        context.CurrentStream.LoadTrait<ArrowMajorWidthTrait>("CircularArrowMajorWidth", out mMajorWidth);
                        context.CurrentStream.LoadTrait<ArrowEndAngleTrait>("CircularArrowEndAngle", out mEndAngle);
                        context.CurrentStream.LoadTrait<ArrowStartAngleTrait>("CircularArrowStartAngle", out mStartAngle);
                        context.CurrentStream.LoadTrait<ArrowHeadExtentTrait>("CircularArrowHeadExtent", out mHeadExtent);
                        context.CurrentStream.LoadTrait<ArrowHeadHeightTrait>("CircularArrowHeadHeight", out mHeadHeight);
                        context.CurrentStream.LoadTrait<ArrowMajorRadiusTrait>("CircularArrowMajorRadius", out mMajorRadius);
                    }
                    break;
                // Any other version reads nothing, so every trait field keeps whatever value it
                // already had.
                default:
                    {
                        // ON LOAD you will never get here if you do migrate it is really just a place holder.
                    }
                    break;
            }
        }

        /// <summary>
        /// override function.
        /// </summary>
        /// <param name="context">Changed context.</param>
        public override void OnTraitChanged(TraitChangedContext context)
        {
            // The base handler runs first, for every trait, before the check for this arrow's own
            // traits.
            base.OnTraitChanged(context);
            ITraitType type = context.Trait.Type;           
            // Only pending-value notifications are handled, and only when the owner has a trait
            // system with an active layer. Other timings leave the shape unchanged.
            if (context.Timing == ValueChangedTiming.PendingValue
                && context.Trait.Owner.TraitSystem != null
                && context.Trait.Owner.TraitSystem.ActiveTraitLayer != null)
            {
                // Each field is checked for null because the activation constructor leaves all six
                // unset until Load assigns them.
                if ((mMajorWidth != null && type == mMajorWidth.Type) ||
                    (mStartAngle != null && type == mStartAngle.Type) ||
                    (mEndAngle != null && type == mEndAngle.Type) ||
                    (mHeadExtent != null && type == mHeadExtent.Type) ||
                    (mHeadHeight != null && type == mHeadHeight.Type) ||
                    (mMajorRadius != null && type == mMajorRadius.Type))
                {
                    // The cached info is refreshed from the current trait values and then pushed
                    // to the shape and display.
                    CircularArrowInfo sInfo = this.GetShapeInfomation();
                    UpdateShape(sInfo);
                }
            }
        }

        #region TraitOwner Interface Members

        /// <summary>
        /// Gets TraitSystem object.
        /// </summary>
        public override TraitSystem TraitSystem
        {
            get
            {
                return base.TraitSystem;               
            }
        }

        /// <summary>
        /// Get the traits.
        /// </summary>
        public override TraitDictionary Traits
        {
            get
            {
                // Each trait is added to the base dictionary once, keyed by its type. Traits that
                // are still null are skipped and get added on a later access after they have been
                // assigned.
                if (mMajorWidth != null
                    && !base.Traits.Contains(mMajorWidth.Type))
                {
                    base.Traits.Add(mMajorWidth);
                }

                if (mStartAngle != null
                    && !base.Traits.Contains(mStartAngle.Type))
                {
                    base.Traits.Add(mStartAngle);
                }

                if (mEndAngle != null
                   && !base.Traits.Contains(mEndAngle.Type))
                {
                    base.Traits.Add(mEndAngle);
                }

                if (mHeadExtent != null
                    && !base.Traits.Contains(mHeadExtent.Type))
                {
                    base.Traits.Add(mHeadExtent);
                }

                if (mHeadHeight != null
                    && !base.Traits.Contains(mHeadHeight.Type))
                {
                    base.Traits.Add(mHeadHeight);
                }

                if (mMajorRadius != null
                   && !base.Traits.Contains(mMajorRadius.Type))
                {
                    base.Traits.Add(mMajorRadius);
                }

                // The base dictionary is returned, so callers see base traits plus the arrow's own
                // traits.
                return base.Traits;
            }
        }
        #endregion

        #region NodePathedObject Interface Members
        /// <summary>
        /// create default shape for arrow object.
        /// </summary>
        /// <returns>a shape object.</returns>
        protected override Shape CreateShape()
        {
            // The shape is placed at the origin. All arrow points from CircularArrowInfo are
            // therefore relative to the arrow's own centre.
            Shape shape = new Shape(this, Point3d.kOrigin, ShapeType.BodyBased);
            CircularArrowInfo sInfo = this.GetShapeInfomation();
            // The double-headed identifier is chosen when DoubleHeaded is set. UpdateShape makes
            // the same choice, so both paths draw the same kind of arrow.
            if (this.DoubleHeaded)
            {
                shape.UpdateShape(sInfo, false, DoubleHeadedCircularArrow.gUniqueIdentifier);
            }
            else
            {
                shape.UpdateShape(sInfo, false, Autodesk.Catalyst.Components.Shapes.Objects.Arrows.CircularArrow.gUniqueIdentifier);     
            }
            return shape;
        }

        #endregion

        /// <summary>
        /// reset circular arrow's radius.
        /// </summary>
        public override void OnBoundingBoxChanged()
        {
            // A box change alters MinorRadius and MinorWidth, which are derived from the box. The
            // refresh therefore recomputes the inner and outer minor radii before redrawing.
            CircularArrowInfo sInfo = this.GetShapeInfomation();
            UpdateShape(sInfo);
        }
      
        /// <summary>
        /// Flip the circular arrow.
        /// </summary>
        public override void Flip()
        {
            // Mirrors the arrow by negating the box width, radius and width. Afterwards,
            // MinorRadius times MajorRadius is negative, which is the test UpdateTail and
            // UpdateHead use to reverse their angle measurement.
            SizeF boundingBox = this.BoundingBox;
            this.BoundingBox = new SizeF(-boundingBox.Width, boundingBox.Height);
            // Each assignment goes through a trait setter, so each one can trigger its own shape
            // update via OnTraitChanged.
            MajorRadius = -MajorRadius;

            MajorWidth = -MajorWidth;
        }

		/// <summary>
        /// What to do when we become deleted.
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            // Deletion handling is delegated to the base class without extra steps.
            base._StorageStateChangedToDeleted();
        }

        /// <summary>
        /// What to do when we become reused.
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            // Reuse handling is likewise delegated to the base class.
            base._StorageStateChangedFromDeleted();
        }

        /// <summary>
        /// get shape' infomation.
        /// </summary>
        /// <returns>shape's infomation.</returns>
        private CircularArrowInfo GetShapeInfomation()
        {
            // On first use, the info is built from the current radii and angles. Its fifth
            // argument is 0.3 times the major radius, so a radius of 10 passes 3. That first call
            // returns the info without the refresh step.
            if (mInfoCache == null)
            {
                mInfoCache = new CircularArrowInfo(
                    MajorRadius,
                    MinorRadius,
                    StartAngle,
                    EndAngle,
                    MajorRadius * FACTOR_WIDTH);
            }
            else
            {
                // Later calls write the trait values into the existing object, so every holder of
                // the cache sees the update.
                RefreshShapeInformation();
            }

            return mInfoCache;
        }

        /// <summary>
        /// update infomation while data updated.
        /// </summary>
        private void RefreshShapeInformation()
        {
            // The same lazy creation as GetShapeInfomation, so this method can run first, as in
            // the copy constructor and ResetBoundingBox.
            if (mInfoCache == null)
            {
                mInfoCache = new CircularArrowInfo(
                    MajorRadius,
                    MinorRadius,
                    StartAngle,
                    EndAngle,
                    MajorRadius * FACTOR_WIDTH);
            }
            
            // outer
            mInfoCache.OuterMajorRadius = MajorRadius;
            // The outer edge uses the full radii. For example, major 10 and minor 5.
            mInfoCache.OuterMinorRadius = MinorRadius; 
            
            // inner
            mInfoCache.InnerMajorRadius = MajorRadius - MajorWidth;
            // The inner edge is the outer edge minus the band width on each axis. With width 3 and
            // minor width 1.5, this gives inner radii of 7 and 3.5.
            mInfoCache.InnerMinorRadius = MinorRadius - MinorWidth;            
            
            // angle
            mInfoCache.EndAngle = EndAngle;
            mInfoCache.StartAngle = StartAngle;
            
            mInfoCache.HeadExtent = HeadExtent;
            // Head values are copied as is, so the cache mirrors all six traits after this call.
            mInfoCache.HeadHeight = HeadHeight;
        }

        /// <summary>
        /// update display graphics.
        /// </summary>
        /// <param name="sInfo">circular arrow' infomation.</param>
        public void UpdateShape(CircularArrowInfo sInfo)
        {
            // A missing shape is built first, so this method also works when it is called before a
            // shape exists.
            if (mShape == null)
            {
                mShape = CreateShape();           
            }

            if (mShape != null)
            {
                if (this.DoubleHeaded)
                {
                    mShape.UpdateShape(sInfo, false, DoubleHeadedCircularArrow.gUniqueIdentifier);
                }
                else
                {
                    mShape.UpdateShape(sInfo, false, Autodesk.Catalyst.Components.Shapes.Objects.Arrows.CircularArrow.gUniqueIdentifier);
                }
            }
            
            // After the geometry changes, a ShapeChanged update request for this object is sent to
            // its graphics factory so the display rebuilds it.
            TypedPathedObject<IDisplayNode, IDisplayNode> typedPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryUpdateRequest urgn = new DisplayNodeGraphicsFactoryUpdateRequest(typedPath, UpdateFlags.ShapeChanged);
            typedPath.Object.GraphicsFactory.Update(urgn);
        }

        /// <summary>
        /// update head.
        /// </summary>
        /// <param name="scaleX">width scale.</param>
        /// <param name="scaleY">height scale.</param> 
        public void UpdateHeadInfo(double scaleX, double scaleY)
        {
            // Each key point is scaled per axis by scaleX and scaleY before distances are
            // measured. A non-uniform resize thus gives new head sizes that match the stretched
            // head.
            CircularArrowInfo sInfo = GetShapeInfomation();
            Point2d ptIn = sInfo.GetHeadInnerPoint();
            double inX = ptIn.x * scaleX;
            double inY = ptIn.y * scaleY;
            Point2d ptInScaled = new Point2d(inX, inY);
            Point2d ptOut;
            Point2d ptTip;
            // The second point from GetHeadExtentPoints pairs with the scaled inner head point to
            // measure the new extent.
            sInfo.GetHeadExtentPoints(out ptOut, out ptTip);
            double outX = ptTip.x * scaleX;
            double outY = ptTip.y * scaleY;
            Point2d ptOutScaled = new Point2d(outX, outY);
            // sInfo is the cache object itself. If this assignment leads to a refresh, the tip and
            // mid points below are read from the updated info.
            HeadExtent = (float)ptOutScaled.distanceTo(ptInScaled);
            Point2d ptTipn = sInfo.GetTipPoint();
            
            double tpx = ptTipn.x * scaleX;
            double tpy = ptTipn.y * scaleY;
            Point2d ptTipnScaled = new Point2d(tpx, tpy);
            
            Point2d ptHeadMid = sInfo.GetHeadMidPoint();
            double hpx = ptHeadMid.x * scaleX;
            double hpy = ptHeadMid.y * scaleY;
            Point2d ptHeadMidScaled = new Point2d(hpx, hpy);
            // The new head height is the scaled distance from the head's mid point to the tip.
            HeadHeight = (float)(ptHeadMidScaled.distanceTo(ptTipnScaled));
        }
        
        /// <summary>
        /// update tail point.
        /// </summary>
        /// <param name="ctrlPoint">the data that needs to be update.</param>
        private void UpdateTail(Point2d ctrlPoint)
        {
            // The reference axis points along negative x for a positive radius. It flips with the
            // radius sign, so angles stay measured from the same side of the arrow.
            Vector2d o = new Vector2d(-this.MajorRadius, 0);
            Vector2d spt = new Vector2d(ctrlPoint.x, ctrlPoint.y);
            Point2d headptInner = mInfoCache.GetHeadInnerPoint();
            Vector2d innerPt = new Vector2d(headptInner.x, headptInner.y);
            // The sweep is measured from the head's inner point to the dragged point. It is used
            // to check whether moving the tail would make the arc too long.
            double Vheadx = innerPt.angle(spt);
            // On a flipped arrow, the operand order is reversed so the angle is measured in the
            // mirrored sense.
            if (MinorRadius * MajorRadius < 0)
            {
                Vheadx = spt.angle(innerPt);
            }
          
            double v = spt.angle(o);
            if (MinorRadius * MajorRadius < 0)
            {
                v = o.angle(spt);
            }
           
            // When the sweep exceeds 315 degrees, the start is clamped to EndAngle minus MaxAngle
            // and wrapped into range. For example, an end angle of 1.0 gives 1.0 − 5.498 + 6.283 =
            // 1.785.
            if (Vheadx > MaxAngle)
            {
                v = EndAngle - MaxAngle;
                if (v < 0)
                {
                    v += Math.PI * 2;
                }
            }

            // Setting the trait triggers OnTraitChanged, which redraws the arrow.
            this.StartAngle = (float)v;
        }

        /// <summary>
        /// update head point.
        /// </summary>
        /// <param name="ctrlPoint">the data that needs to be update.</param>
        private void UpdateHead(Point2d ctrlPoint)
        {            
            Vector2d pt = new Vector2d(ctrlPoint.x, ctrlPoint.y);
            Vector2d o = new Vector2d(-this.MajorRadius, 0);
            // The new end angle is the dragged point's angle from the reference axis, reversed on
            // a flipped arrow as in UpdateTail.
            double v = pt.angle(o);
            if (MinorRadius * MajorRadius < 0)
            {
                v = o.angle(pt);
            }

            Point2d outerpt = mInfoCache.GetTailOuterPoint();
            Vector2d outerPt = new Vector2d(outerpt.x, outerpt.y);
            // The sweep is measured from the dragged point to the tail's outer point for the same
            // 315 degree limit.
            double Vheadx = pt.angle(outerPt);
            if (MinorRadius * MajorRadius < 0)
            {
                Vheadx = outerPt.angle(pt);
            }
            
            if (Vheadx > MaxAngle)
            {
                // The end is clamped to StartAngle plus MaxAngle and wrapped. For example, a start
                // of 2.0 gives 2.0 + 5.498 − 6.283 = 1.215.
                v = StartAngle + MaxAngle;
                if (v > Math.PI * 2)
                {
                    v -= Math.PI * 2;
                }
            }

            // The tip and head-extent points are read before EndAngle changes, so they describe
            // the head at its old position.
            Point2d tpt = mInfoCache.GetTipPoint();
            Point2d ptOut;
            Point2d ptTip;
            mInfoCache.GetHeadExtentPoints(out ptOut, out ptTip);
            this.EndAngle = (float)v;
            // The head extent and height are refitted by carrying the old head points onto
            // ellipses of the current proportions and measuring them against the head at its new
            // angle.
            UpdateHeadExtent(ptOut);
            Point2d ptPro;
            UpdateHeadHeight(tpt, out ptPro);
        }

        /// <summary>
        /// update mid point.
        /// </summary>
        /// <param name="ctrlPoint">the data that needs to be update.</param>
        private void UpdateMid(Point2d ctrlPoint)
        {
            // This is the radius of the band's centre line. For example, a radius of 10 and a
            // width of 3 give 8.5.
            double dRadiusWidth = this.MajorRadius - this.MajorWidth / 2;
            SizeF sizt = GetBoundingBoxOfEllipse(ctrlPoint);
            double dRadiusBoxWidth = sizt.Width / 2;
            // The drag point is measured on an ellipse of the arrow's proportions. A half width of
            // 7.5 gives dx = 1, so the radius becomes 9.5 and the width 2. The inner edge then
            // sits at the dragged 7.5 while the centre line stays at 8.5.
            double dx = dRadiusWidth - dRadiusBoxWidth;
            // A point dragged past the centre line flips dx's sign. The band then collapses to
            // MIN_DISTANCE on the side of the radius sign instead of inverting.
            if (dx * dRadiusWidth < 0)
            {
                dx = MIN_DISTANCE * this.MajorRadius / Math.Abs(MajorRadius);
            }

            this.MajorRadius = (float)(dRadiusWidth + dx);
            double dLeft = BoundingBox.Width / 2 - MajorRadius;
            // If the new radius passes the box edge, it is pulled back to MIN_DISTANCE inside.
            // Example with a box 24 wide and a centre line of 8.5: a radius of 12.5 becomes 11.98,
            // and dx becomes 3.48.
            if (dLeft * MajorRadius < 0)
            {
                dLeft = MIN_DISTANCE;
                this.MajorRadius = (float)(BoundingBox.Width / 2 - dLeft * MajorRadius / Math.Abs(MajorRadius));

                // ensure the head points to the right direction.
                dx = this.MajorRadius - dRadiusWidth;
            }

            // The head extent fills the gap between the radius and the box edge, so radius plus
            // extent equals half the box width.
            this.HeadExtent = (float)Math.Abs(dLeft);
            // dx is half the band, so the width is twice it, centred on the unchanged centre line.
            this.MajorWidth = (float)dx * 2;
            
        }

        /// <summary>
        /// update tip point.
        /// </summary>
        /// <param name="ctrlPoint">the data that needs to be update.</param>
        private void UpdateTip(Point2d ctrlPoint)
        {
            // The tangent line at the head's mid point is the axis along which the head height is
            // measured.
            Point2d pntMid = mInfoCache.GetHeadMidPoint();
            Point2d tanPoint = mInfoCache.GetHeadMidTangentPoint();
            Vector2d dir = tanPoint - pntMid;
            Line2d tan = new Line2d(pntMid, dir);
            // Only the drag's component along that tangent counts. The height is the distance from
            // the mid point to the projection and is never negative.
            Point2d proPnt = tan.closestPointTo(ctrlPoint);
                      
            this.HeadHeight = (float)pntMid.distanceTo(proPnt);
        }

        /// <summary>
        /// update head's extent.
        /// </summary>
        /// <param name="ctrlPoint">the data that needs to be update.</param>
        private void UpdateHeadExtentInner(Point2d ctrlPoint)
        {
            Point2d pntInner;
            Point2d pntOuter;
            // The drag is projected onto the line through the two head-extent points, starting at
            // the first point.
            mInfoCache.GetHeadExtentPoints(out pntInner, out pntOuter);            
            Vector2d dir = pntOuter - pntInner;
            Line2d tan = new Line2d(pntInner, dir);
            Point2d proPnt = tan.closestPointTo(ctrlPoint);
            // The band width is taken off the projected distance, and the rest is split over both
            // sides. For example, a distance of 7 with width 3 gives an extent of 2.
            double currentExtent = (pntInner.distanceTo(proPnt) - Math.Abs(MajorWidth)) / 2;
            if (currentExtent < 0)
            {
                // A drag inside the band gives a negative value, which is raised to MIN_DISTANCE.
                currentExtent = MIN_DISTANCE;
            }

            // The upper bound is half the space between the box edge and the band width. In a box
            // 24 wide with width 3, this is 4.5, and larger values are set to 4.48.
            double maxExtent = Math.Abs(BoundingBox.Width / 2 - MajorWidth) / 2;
            if (currentExtent > maxExtent)
            {
                currentExtent = maxExtent - MIN_DISTANCE;
            }

            // The radius is placed so that radius plus extent equals half the box width, keeping
            // the head inside the unchanged box. With the numbers above, the radius becomes 10.
            this.MajorRadius = (float)(BoundingBox.Width / 2 - currentExtent * MajorRadius / Math.Abs(MajorRadius));
            this.HeadExtent = (float)currentExtent;
        }

        /// <summary>
        /// update circular arrow.
        /// </summary>
        /// <param name="ctrlPoint">the changed point.</param>
        /// <param name="type">control point enum.</param>
        public void UpdateData(Point2d ctrlPoint, ControlPoints.ControlPointType type)
        {
            ControlPoints.ControlPointType ctrlType = type;           
            // Null, All and any other value fall to the default and change nothing. The k-prefixed
            // aliases share values with the named points, so they hit the same cases.
            switch (ctrlType)
            {
                case ControlPoints.ControlPointType.Tail:
                    UpdateTail(ctrlPoint);
                    break;
                case ControlPoints.ControlPointType.Head:
                    UpdateHead(ctrlPoint);
                    break;
                case ControlPoints.ControlPointType.Mid:
                    UpdateMid(ctrlPoint);
                    break;
                case ControlPoints.ControlPointType.Tip:
                    UpdateTip(ctrlPoint);
                    break;
                case ControlPoints.ControlPointType.HeadExtent:
                    UpdateHeadExtentInner(ctrlPoint);
                    break;
                default:
                    break;
            }


        }

        /// <summary>
        /// get the control point list.
        /// </summary>
        /// <returns>a control point list.</returns>
        public ControlPoints GetControlPoints()
        {
            // The points come from freshly refreshed info, so they match the current trait values
            // at the time of the call.
            return new ControlPoints(GetShapeInfomation());
        }

        /// <summary>
        /// update new head extend via new point.
        /// </summary>
        /// <param name="originHeadExtentOuter">source head extent point.</param>
        private void UpdateHeadExtent(Point2d originHeadExtentOuter)
        {
            // Builds an ellipse of the arrow's current proportions through the old head-extent
            // point.
            SizeF sizt = GetBoundingBoxOfEllipse(originHeadExtentOuter);

            Vector2d axisX = new Vector2d(-sizt.Width / 2, 0);
            Vector2d axisY = new Vector2d(0, +sizt.Height / 2);
            double dEndAngle = this.EndAngle;
            // Finds the point on that ellipse at the new end angle, using the same negative-x axis
            // convention as the angle drags.
            Point2d ptEnd = Autodesk.Catalyst.Components.Core.Math.Point2d.kOrigin + Math.Cos(dEndAngle) * axisX + Math.Sin(dEndAngle) * axisY;

            Point2d currentHeadExtentOuter = mInfoCache.GetHeadOuterPoint();
            // The new extent is the distance from the cached head outer point to that point.
            this.HeadExtent = (float)currentHeadExtentOuter.distanceTo(ptEnd);
            
        }

        /// <summary>
        /// update new head height via new point.
        /// </summary>
        /// <param name="pntTip">source tip point.</param>
        /// <param name="pntHeadExtentOuter">source head extent outer point.</param>
        private void UpdateHeadHeight(Point2d pntTip, Point2d pntHeadExtentOuter)
        {
            Point2d pntMid = mInfoCache.GetHeadMidPoint();
            Point2d tanPoint = mInfoCache.GetHeadMidTangentPoint();
            
            double a = 0;
            double b = 0;
            double a1 = 0;
            double b1 = 0;
            double a2 = 0;
            double b2 = 0;
            // Intersects the line through the tip and outer point with the tangent line at the
            // head mid point, using slope and intercept. A vertical first line fixes the
            // x-coordinate of the crossing to the tip's x.
            if (Math.Abs(pntTip.x - pntHeadExtentOuter.x) < Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalRoot)
            {
                // If both lines are vertical they cannot meet, so HeadHeight is left unchanged.
                if (Math.Abs(tanPoint.x - pntMid.x) < Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalRoot)
                {
                    return;
                }

                a = pntTip.x;
                a2 = (tanPoint.y - pntMid.y) / (tanPoint.x - pntMid.x);
                b2 = pntMid.y - a2 * pntMid.x;
                b = a2 * a + b2;
            }
            else
            {
                a1 = (pntTip.y - pntHeadExtentOuter.y) / (pntTip.x - pntHeadExtentOuter.x);
                b1 = pntHeadExtentOuter.y - a1 * pntHeadExtentOuter.x;
                // A vertical tangent fixes x at the mid point, and y is read from the first line.
                if (Math.Abs(tanPoint.x - pntMid.x) < Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalRoot)
                {
                    a = pntMid.x;
                    b = a1 * a + b1;
                }
                else
                {
                    a2 = (tanPoint.y - pntMid.y) / (tanPoint.x - pntMid.x);
                    b2 = pntMid.y - a2 * pntMid.x;
                    // Slopes equal within tolerance mean parallel lines with no single crossing,
                    // so nothing changes.
                    if (Math.Abs(a2 - a1) < Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalRoot)
                    {
                        return;
                    }

                    a = (b1 - b2) / (a2 - a1);
                    b = a1 * a + b1;
                }
            }

            Point2d pro = new Point2d(a, b);
            // The head height becomes the distance from the crossing to the head mid point.
            HeadHeight = (float)pro.distanceTo(pntMid);
        }

        private void UpdateHeadHeight(Point2d sourseArrowTip, out Point2d targetArrowTip)
        {
            Point2d pntMid = mInfoCache.GetHeadMidPoint();
            Point2d tanPoint = mInfoCache.GetHeadMidTangentPoint();
            // Scales an ellipse of the arrow's proportions to pass through the old tip.
            SizeF sf = GetBoundingBoxOfEllipse(sourseArrowTip);
            // The new tip is where the tangent ray from the head mid point meets that ellipse.
            // That puts the tip at the same relative distance from the centre as before.
            targetArrowTip = IntercectPointEllipseLine(sf.Width / 2, sf.Height / 2, pntMid, tanPoint);
            HeadHeight = (float)targetArrowTip.distanceTo(pntMid);
        }

        /// <summary>
        /// cal major width via ctrlpoint.
        /// </summary>
        /// <param name="ctrlPnt">changed point.</param>
        /// <returns>new major width.</returns>
        private double CalculateMajorWidth(
            Point2d ctrlPnt)
        {
            SizeF sizt = GetBoundingBoxOfEllipse(ctrlPnt);
            // The width is the radius minus the half width of the ellipse through the point. For
            // example, a radius of 10 and a half width of 7 give 3.
            double dx = MajorRadius - sizt.Width / 2;
            // The result is kept at least MIN_DISTANCE in the radius's own sign. With a radius of
            // 10 and a half width of 10.5, −0.5 becomes 0.02. A flipped radius of −10 and a half
            // width of −7 give −3.
            if (MajorRadius > 0)
            {
                if (dx < MIN_DISTANCE)
                {
                    dx = MIN_DISTANCE;
                }
            }
            else
            {
                if (dx > -MIN_DISTANCE)
                {
                    dx = -MIN_DISTANCE;
                }
            }

            return dx;
        }

        /// <summary>
        /// get ellipse'size via point.
        /// </summary>
        /// <param name="point">point.</param>
        /// <returns>ellipse'size.</returns>
        private SizeF GetBoundingBoxOfEllipse(
            Point2d point)
        {
            // Finds the origin-centred ellipse with the arrow's axis ratio that passes through the
            // point. For that ellipse, x²/A² + y²/B² = 1 with A = dx/|minor| and B = dx/|major|.
            double dx = Math.Sqrt(point.x * point.x * MinorRadius * MinorRadius + point.y * point.y * MajorRadius * MajorRadius);
            float sizeHeight = (float)(dx / Math.Abs(MajorRadius));
            if (MinorRadius < 0)
            {
                sizeHeight = -sizeHeight;
            }

            // Example with radii 10 and 5 and the point (8, 0): dx is 40, so the half width is 8
            // and the half height is 4.
            float radiousWidth = (float)(dx / Math.Abs(MinorRadius));
            if (MajorRadius < 0)
            {
                radiousWidth = -radiousWidth;
            }
            
            // Signs follow the radii, so a flipped arrow gives a negative width, just as its
            // bounding box has. The full size is returned, not the half axes.
            return new SizeF(radiousWidth * 2, sizeHeight * 2);
        }

        /// <summary>
        /// intercept the cross point of ellipse and line.
        /// </summary>
        /// <param name="majorRadius">ellipse major radius.</param>
        /// <param name="minorRadius">ellipse minor radius.</param>
        /// <param name="startPnt">line's start point.</param>
        /// <param name="endPnt">line's end point.</param>
        /// <returns>cross point closes to end point.</returns>
        private Point2d IntercectPointEllipseLine(double majorRadius, double minorRadius, Point2d startPnt, Point2d endPnt)
        {
            // The crossing is only computed when the start point lies strictly inside the ellipse.
            // Otherwise the origin is returned.
            double dPntNum = startPnt.x * startPnt.x / (majorRadius * majorRadius) + startPnt.y * startPnt.y / (minorRadius * minorRadius);
            if (dPntNum < 1)
            {
                double x1 = 0;
                double y1 = 0;
                double x2 = 0;
                double y2 = 0;
                double x, y;
                // For a vertical line, x is fixed, and the two crossings are
                // ±(minor/major)·√(major² − x²).
                if (Math.Abs(startPnt.x - endPnt.x) < Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalRoot)
                {
                    x = startPnt.x;
                    y2 = minorRadius / majorRadius * Math.Sqrt(majorRadius * majorRadius - x * x);
                    y1 = -y2;
                    x2 = x1 = x;
                }
                else
                {
                    // Putting y = kx + b into the ellipse equation gives a quadratic in x. Because
                    // the start lies inside, the two roots are real and lie on opposite sides of
                    // it.
                    double k = (endPnt.y - startPnt.y) / (endPnt.x - startPnt.x);
                    double b = startPnt.y - k * startPnt.x;
                    double a1 = minorRadius * minorRadius + majorRadius * majorRadius * k * k;
                    double b1 = 2 * k * b * majorRadius * majorRadius;
                    double c1 = majorRadius * majorRadius * (b * b - minorRadius * minorRadius);
                    double s1 = Math.Sqrt(b1 * b1 - 4 * a1 * c1);
                    x1 = -(b1 + s1) / (2 * a1);
                    y1 = k * x1 + b;
                    x2 = -(b1 - s1) / (2 * a1);
                    y2 = k * x2 + b;
                }

                Point2d pnt1 = new Point2d(x1, y1);
                Point2d pnt2 = new Point2d(x2, y2);

                // get the cross point
                Vector2d dir1 = endPnt - startPnt;
                Vector2d dir2 = pnt1 - startPnt;
                Vector2d dir3 = pnt2 - startPnt;
                // The crossing that lies in the start-to-end direction is returned. If neither
                // passes the codirection test, execution falls through to the origin.
                if (dir1.isCodirectionalTo(dir2, Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol))
                {
                    return pnt1;
                }
                else if (dir1.isCodirectionalTo(dir3, Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol))
                {
                    return pnt2;
                }               
            }

            return new Point2d(0, 0);
        }

        /// <summary>
        /// Refreshes the cache first so the head-extent point reflects the current traits. The box
        /// then becomes the ellipse of current proportions through the first point from
        /// GetHeadExtentPoints.
        /// </summary>
        public void ResetBoundingBox()
        {
            RefreshShapeInformation();
            Point2d ctrlPoint, p;
            mInfoCache.GetHeadExtentPoints(out ctrlPoint, out p);
            this.BoundingBox = GetBoundingBoxOfEllipse(ctrlPoint);
        }

        /// <summary>
        /// data structual.
        /// </summary>
        public struct ControlPoints
        {
            /// <summary>
            /// tail point of circular arrow.
            /// </summary>
            private Point2d mTail;

            /// <summary>
            /// head point of circular arrow.
            /// </summary>
            private Point2d mHead;

            /// <summary>
            /// middle point of circular arrow.
            /// </summary>
            private Point2d mMid;

            /// <summary>
            /// tip point of circular arrow.
            /// </summary>
            private Point2d mTip;

            /// <summary>
            /// head extent server point of circular arrow.
            /// </summary>
            private Point2d mHeadExtent;

            /// <summary>
            /// Initializes a new instance of the ControlPoints struct.
            /// </summary>
            /// <param name="arrowInfo">circular arrow's information.</param>
            public ControlPoints(CircularArrowInfo arrowInfo)
            {
                // All five points are copied when the struct is built. Later edits to the arrow do
                // not move them, so GetControlPoints must be called again.
                mTail = arrowInfo.GetTailInnerPoint();
                mHead = arrowInfo.GetHeadInnerPoint();
                mMid = arrowInfo.GetInnerArcMidPoint();
                mTip = arrowInfo.GetTipPoint();
                mHeadExtent = arrowInfo.GetHeadExtentInnerPoint();
            }

            /// <summary>
            /// Gets a point.
            /// </summary>
            public Point2d Tail
            {
                get
                {
                    return mTail;
                }
            }

            /// <summary>
            /// Gets a point.
            /// </summary>
            public Point2d Head
            {
                get
                {
                    return mHead;
                }
            }

            /// <summary>
            /// Gets a point.
            /// </summary>
            public Point2d Mid
            {
                get
                {
                    return mMid;
                }
            }

            /// <summary>
            /// Gets a point.
            /// </summary>
            public Point2d Tip
            {
                get
                {
                    return mTip;
                }
            }

            /// <summary>
            /// Gets a point.
            /// </summary>
            public Point2d HeadExtent
            {
                get
                {
                    return mHeadExtent;
                }
            }           

            /// <summary>
            /// enum type of control point.
            /// </summary>
            public enum ControlPointType
            {
                /// <summary>
                /// Null is fixed at 0, so Tail through All take the values 1 through 6.
                /// </summary>
                Null = 0,

                /// <summary>
                /// tail point.
                /// </summary>
                Tail,

                /// <summary>
                /// head point.
                /// </summary>
                Head,

                /// <summary>
                /// middle point.
                /// </summary>
                Mid,
              
                /// <summary>
                /// tip point.
                /// </summary>
                Tip,

                /// <summary>
                /// server head extent point.
                /// </summary>
                HeadExtent,

                /// <summary>
                /// all point.
                /// </summary>
                All,

                /// <summary>
                /// These k-prefixed members are aliases with the same values as the named points,
                /// so a switch on either form matches the same case.
                /// </summary>
                kTail = Tail,
                kHead = Head,
                kMid = Mid,
                kTip = Tip,
                kHeadExtent = HeadExtent
            }
           
        }
    }
}
