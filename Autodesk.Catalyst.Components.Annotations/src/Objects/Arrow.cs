/*
 * Arrow is the shared base of the arrow annotations. It keeps the arrow's size, placement and look
 * as nine traits, turns trait changes into graphics updates and transform notifications, and saves
 * and loads itself. The style constructor seeds the traits from the ArrowStyle and falls back to
 * fixed defaults, while the copy constructor takes another arrow's active values. Derived classes
 * own the outline in mShape and rebuild it through CreateShape and OnBoundingBoxChanged, which
 * OnTraitChanged calls once a shape exists.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using static Autodesk.Catalyst.Components.Annotations.Traits.ArrowTraits;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The base of the linear and circular arrows: an arrow outline of a given size, placed in the
    /// model by a transform, and drawn with the look of the arrow style. Each kind builds its own
    /// shape from its traits.
    /// </summary>
    public abstract class Arrow : Annotation, IActionOwner, IDisplayNode, IStyleOwner
    {
        #region Fields

        /// <summary>
        /// Set by derived classes or by Load; while it is null, OnTraitChanged skips all graphics
        /// updates.
        /// </summary>
        protected Shape mShape;
        /// <summary>
        /// Per-arrow events object, created in every constructor, so the ArrowEvents property is
        /// never null.
        /// </summary>
        private ArrowEvents mArrowEvents;
        private ArrowBoundingBoxTrait mBoundingBoxTrait;
        private ArrowTransformTrait mTransformTrait;
        private ArrowFillColorTrait mFillColorTrait;
        private ArrowLineColorTrait mLineColorTrait;
        private ArrowLineWeightTrait mLineWeightTrait;
        private ArrowNoBorderTrait mNoBorderTrait;
        private ArrowAlwaysOnTopTrait mAlwaysOnTopTrait;
        private ArrowDoubleHeadedTrait mDoubleHeadedTrait;
        private HaloGapTrait mHaloGapTrait;

        #endregion

        #region Constructors

        protected Arrow(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Only the events object is made here; the traits and the shape stay null until Load
            // fills them.
            mArrowEvents = new ArrowEvents(Application);
        }

        /// <summary>
        /// A new arrow of the definition, of the given size, placed by the transform, with the look
        /// of the arrow style.
        /// </summary>
        protected Arrow(ComponentDefinition componentDefinition, Matrix3d transform, SizeF boundingBox)
            : base(componentDefinition)
        {
            mArrowEvents = new ArrowEvents(Application);
            // A missing style handle, or a style that is not an ArrowStyle, falls back to the
            // defaults below: white fill, black outline, weight 1, halo gap 2 and all flags false.
            ArrowStyle style = StyleHandle == null ? null : StyleHandle.Style as ArrowStyle;
            bool hasStyle = style != null;
            mBoundingBoxTrait = new ArrowBoundingBoxTrait(this, boundingBox);
            mTransformTrait = new ArrowTransformTrait(this, transform);
            mFillColorTrait = new ArrowFillColorTrait(this, hasStyle ? style.FillColor : Color.White);
            mLineColorTrait = new ArrowLineColorTrait(this, hasStyle ? style.OutlineColor : Color.Black);
            mLineWeightTrait = new ArrowLineWeightTrait(this, hasStyle ? style.LineWeight : 1.0f);
            mNoBorderTrait = new ArrowNoBorderTrait(this, hasStyle && style.NoBorder);
            mAlwaysOnTopTrait = new ArrowAlwaysOnTopTrait(this, hasStyle && style.OnTop);
            mDoubleHeadedTrait = new ArrowDoubleHeadedTrait(this, hasStyle && style.DoubleHeaded);
            mHaloGapTrait = new HaloGapTrait(this, hasStyle ? style.HaloGap : 2.0f);
        }

        /// <summary>
        /// A copy of another arrow, for copy and paste; a transient copy is not stored.
        /// </summary>
        protected Arrow(Arrow arrow, bool isTransient)
            : base(arrow, isTransient)
        {
            // Events are not copied; the copy gets its own empty events object, so listeners on
            // the source arrow do not hear about the copy.
            mArrowEvents = new ArrowEvents(Application);
            // Each trait starts from the source's active value; mShape is not set here.
            mBoundingBoxTrait = new ArrowBoundingBoxTrait(this, arrow.BoundingBox);
            mTransformTrait = new ArrowTransformTrait(this, arrow.Transform);
            mFillColorTrait = new ArrowFillColorTrait(this, arrow.FillColor);
            mLineColorTrait = new ArrowLineColorTrait(this, arrow.LineColor);
            mLineWeightTrait = new ArrowLineWeightTrait(this, arrow.LineWeight);
            mNoBorderTrait = new ArrowNoBorderTrait(this, arrow.NoBorder);
            mAlwaysOnTopTrait = new ArrowAlwaysOnTopTrait(this, arrow.AlwaysOnTop);
            mDoubleHeadedTrait = new ArrowDoubleHeadedTrait(this, arrow.DoubleHeaded);
            mHaloGapTrait = new HaloGapTrait(this, arrow.HaloGap);
        }

        #endregion

        #region Properties

        public Shape Shape
        {
            get { return mShape; }
        }

        public ArrowEvents ArrowEvents
        {
            get { return mArrowEvents; }
        }

        /// <summary>
        /// The size of the arrow in its own plane; a negative width flips it.
        /// </summary>
        public SizeF BoundingBox
        {
            get { return mBoundingBoxTrait.ActiveValue; }
            // Assigning an equal size is skipped, so it raises no trait change and no outline
            // rebuild.
            set { if (mBoundingBoxTrait.ActiveValue != value) mBoundingBoxTrait.ActiveValue = value; }
        }

        /// <summary>
        /// Places the arrow's plane in the model.
        /// </summary>
        public Matrix3d Transform
        {
            get { return mTransformTrait.ActiveValue; }
            // Unlike the other setters, this one assigns even an unchanged value.
            set { mTransformTrait.ActiveValue = value; }
        }

        /// <summary>
        /// The origin of the arrow's plane.
        /// </summary>
        public Point3d Position
        {
            get { return Transform.getTranslation(); }
            // The setter reads, changes and writes back the whole transform, so rotation and scale
            // are kept and only the translation changes. Setting it raises a single transform
            // trait change.
            set
            {
                Matrix3d transform = Transform;
                transform.setTranslation(value);
                Transform = transform;
            }
        }

        public Color FillColor
        {
            get { return mFillColorTrait.ActiveValue; }
            set { if (mFillColorTrait.ActiveValue != value) mFillColorTrait.ActiveValue = value; }
        }

        public Color LineColor
        {
            get { return mLineColorTrait.ActiveValue; }
            set { if (mLineColorTrait.ActiveValue != value) mLineColorTrait.ActiveValue = value; }
        }

        public float LineWeight
        {
            get { return mLineWeightTrait.ActiveValue; }
            set { if (mLineWeightTrait.ActiveValue != value) mLineWeightTrait.ActiveValue = value; }
        }

        public bool NoBorder
        {
            get { return mNoBorderTrait.ActiveValue; }
            set { if (mNoBorderTrait.ActiveValue != value) mNoBorderTrait.ActiveValue = value; }
        }

        public bool AlwaysOnTop
        {
            get { return mAlwaysOnTopTrait.ActiveValue; }
            set { if (mAlwaysOnTopTrait.ActiveValue != value) mAlwaysOnTopTrait.ActiveValue = value; }
        }

        public bool DoubleHeaded
        {
            get { return mDoubleHeadedTrait.ActiveValue; }
            set { if (mDoubleHeadedTrait.ActiveValue != value) mDoubleHeadedTrait.ActiveValue = value; }
        }

        public float HaloGap
        {
            get { return mHaloGapTrait.ActiveValue; }
            set { if (mHaloGapTrait.ActiveValue != value) mHaloGapTrait.ActiveValue = value; }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // All arrow kinds share one graphics factory instance.
            get { return ArrowGraphicsFactory.Instance; }
        }

        #endregion

        #region Shape

        /// <summary>
        /// Builds the outline of the arrow from its traits.
        /// </summary>
        protected abstract Shape CreateShape();

        /// <summary>
        /// Rebuilds the outline after the size changed.
        /// </summary>
        public abstract void OnBoundingBoxChanged();

        /// <summary>
        /// Mirrors the arrow in its own plane.
        /// </summary>
        public abstract void Flip();

        #endregion

        #region Traits

        public override TraitDictionary Traits
        {
            get
            {
                // Arrow traits are added to the base dictionary unless a trait of the same type is
                // already there. Null traits are skipped, as on an arrow made by the context
                // constructor before Load.
                TraitDictionary traits = base.Traits;
                foreach (ITrait trait in new ITrait[] { mBoundingBoxTrait, mTransformTrait, mFillColorTrait, mLineColorTrait,
                    mLineWeightTrait, mNoBorderTrait, mAlwaysOnTopTrait, mDoubleHeadedTrait, mHaloGapTrait })
                {
                    if (trait != null && !traits.Contains(trait.Type))
                        traits.Add(trait);
                }
                return traits;
            }
        }

        /// <summary>
        /// Rebuilds the outline when the size or the heads change, moves the graphics with the
        /// transform, and repaints for the look.
        /// </summary>
        public override void OnTraitChanged(TraitChangedContext context)
        {
            // The base handles the change first; the graphics work below runs only after the new
            // value is in place and once a shape exists.
            base.OnTraitChanged(context);
            if (context.Timing != ValueChangedTiming.After || mShape == null)
                return;

            ITraitType type = context.Trait.Type;
            // Colour, line weight, border and halo gap changes fall through with this Style flag;
            // any trait not listed below returns without an update.
            UpdateFlags flags = UpdateFlags.Style;
            if (type == mBoundingBoxTrait.Type || type == mDoubleHeadedTrait.Type)
            {
                // The outline is rebuilt before UpdateGraphics so the redraw uses the new
                // vertices; a change to double-headedness rebuilds it just as a size change does.
                OnBoundingBoxChanged();
                flags = UpdateFlags.Vertices;
            }
            else if (type == mTransformTrait.Type)
            {
                flags = UpdateFlags.Transform;
                // Listeners hear about the move before the graphics update runs.
                mArrowEvents.FireTransformUpdated(new ArrowEventContext(Application, this));
            }
            else if (type == mAlwaysOnTopTrait.Type)
            {
                // AlwaysOnTop maps to a Visual update rather than a Style one.
                flags = UpdateFlags.Visual;
            }
            else if (type != mFillColorTrait.Type && type != mLineColorTrait.Type && type != mLineWeightTrait.Type
                && type != mNoBorderTrait.Type && type != mHaloGapTrait.Type)
            {
                return;
            }
            UpdateGraphics(flags);
        }

        #endregion

        #region IActionOwner

        string IActionOwner.DisplayName
        {
            get { return DisplayName; }
        }

        Bitmap IActionOwner.DisplayImage
        {
            // Every arrow shows the same plug-in icon in action lists.
            get { return PlugIn.Statics.IconArrow; }
        }

        #endregion

        #region Storage

        protected override void _StorageStateChangedToDeleted()
        {
            // The shape follows the arrow into the deleted state before the base runs; when the
            // arrow is restored, the order is reversed.
            mShape._StorageChangeState(StorageObjectStates.Deleted);
            base._StorageStateChangedToDeleted();
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            mShape._StorageChangeState(StorageObjectStates.None);
        }

        public override void Save(IStorageContext context)
        {
            // Base annotation data is written inside an "Annotation" base scope, which Load opens
            // and closes in the same way before reading the arrow's own entries.
            context.CurrentStream.PushBase("Annotation");
            base.Save(context);
            context.CurrentStream.PopBase();
            // The shape and the traits are stored under fixed keys that Load reads back, so
            // renaming a key breaks loading of saved data.
            context.CurrentStream.SaveStorageObject("Shape", mShape);
            context.CurrentStream.SaveTrait("BoundingBox", mBoundingBoxTrait);
            context.CurrentStream.SaveTrait("Transform", mTransformTrait);
            context.CurrentStream.SaveTrait("FillColor", mFillColorTrait);
            context.CurrentStream.SaveTrait("LineColor", mLineColorTrait);
            context.CurrentStream.SaveTrait("LineWeight", mLineWeightTrait);
            context.CurrentStream.SaveTrait("NoBorder", mNoBorderTrait);
            context.CurrentStream.SaveTrait("AlwaysOnTop", mAlwaysOnTopTrait);
            context.CurrentStream.SaveTrait("DoubleHeaded", mDoubleHeadedTrait);
            context.CurrentStream.SaveTrait("HaloGap", mHaloGapTrait);
        }

        public override void Load(IStorageContext context)
        {
            // Mirrors Save: the base is read inside the same "Annotation" scope before the arrow's
            // own entries.
            context.CurrentStream.PushBase("Annotation");
            base.Load(context);
            context.CurrentStream.PopBase();
            // Load assigns the shape and trait fields straight from the stream, replacing anything
            // a constructor created.
            context.CurrentStream.LoadStorageObject("Shape", out mShape);
            context.CurrentStream.LoadTrait("BoundingBox", out mBoundingBoxTrait);
            context.CurrentStream.LoadTrait("Transform", out mTransformTrait);
            context.CurrentStream.LoadTrait("FillColor", out mFillColorTrait);
            context.CurrentStream.LoadTrait("LineColor", out mLineColorTrait);
            context.CurrentStream.LoadTrait("LineWeight", out mLineWeightTrait);
            context.CurrentStream.LoadTrait("NoBorder", out mNoBorderTrait);
            context.CurrentStream.LoadTrait("AlwaysOnTop", out mAlwaysOnTopTrait);
            context.CurrentStream.LoadTrait("DoubleHeaded", out mDoubleHeadedTrait);
            context.CurrentStream.LoadTrait("HaloGap", out mHaloGapTrait);
        }

        #endregion
    }
}
