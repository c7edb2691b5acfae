/*
 * Implements a free-standing text annotation whose look is held in traits, one per setting. The
 * traits are filled from a label style, from built-in defaults, or from another label when it is
 * copied. A Shape object draws the text. OnTraitChanged is the one place that, after a trait
 * changes, passes the new value to the shape and asks the label graphics factory to redraw with
 * flags for that kind of change. The two bounding box traits exist only for labels that are not
 * auto fitted, or once a box is assigned. Save and Load handle the base, the shape and every trait
 * under fixed keys in the same order.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Traits.LabelTraits;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using PositionTrait = Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits.PositionTrait;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// A text in a shape that stands on its own in the view, without leaders. It takes its look
    /// from a label style; fitted, the shape grows round the text.
    /// </summary>
    public class Label : Annotation, IActionOwner, IBillboardAnnotation, IDisplayNode, IStyleOwner
    {
        #region Fields

        /// <summary>
        /// Draws the text block; it is null only between activation from storage and Load.
        /// </summary>
        private Shape mShape;
        private LabelEvents mLabelEvents;
        /// <summary>
        /// The lock state from before the last LockPosition set; null until the property is first
        /// set.
        /// </summary>
        private System.Nullable<bool> mPreviousLockPosition = null;

        private LabelFillColorTrait mFillColorTrait;
        private LabelLineColorTrait mLineColorTrait;
        private LabelLineWeightTrait mLineWeightTrait;
        private LabelShapeGuidTrait mShapeGuidTrait;
        private LabelAutoFitTrait mAutoFitTrait;
        private LabelRTFStringTrait mRTFStringTrait;
        /// <summary>
        /// Both box traits stay null for auto fitted labels made by the style constructor, and the
        /// Size properties then read Size.Empty.
        /// </summary>
        private LabelInscribedBoundingBoxTrait mInscribedBoundingBoxTrait;
        private LabelCircumscribedBoundingBoxTrait mCircumscribedBoundingBoxTrait;
        private LabelNoBorderTrait mNoBorderTrait;
        private LabelAlwaysOnTopTrait mAlwaysOnTopTrait;
        private HaloGapTrait mHaloGapTrait;
        /// <summary>
        /// Holds the world position; the window position is kept in the base Position2d.
        /// </summary>
        private PositionTrait mPositionTrait;

        #endregion

        #region Constructors

        public Label(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Activation from storage only sets up the events; the traits and shape come from
            // Load.
            mLabelEvents = new LabelEvents(Application);
        }

        /// <summary>
        /// A new label of the definition at the position, with the look of the label style.
        /// </summary>
        public Label(ComponentDefinition componentDefinition, Point3d position)
            : base(componentDefinition)
        {
            mLabelEvents = new LabelEvents(Application);
            // When the style is missing or is not a label style, InitializeTraits uses its
            // built-in defaults.
            LabelStyle style = StyleHandle == null ? null : StyleHandle.Style as LabelStyle;
            InitializeTraits(style);
            mPositionTrait = new PositionTrait(this, position);

            // The shape is made after the traits because SetText reads the RTF string, auto fit
            // and shape traits.
            mShape = new Shape(this, position, ShapeType.kUseTextBlock);
            mShape.SetText(mRTFStringTrait.ActiveValue, AutoFit, ShapeGuid);
            if (!AutoFit)
            {
                // A fixed-size label takes the style's box, or the default image label size when
                // there is no style or the style gives Size.Empty.
                Size size = style != null && style.BoundingBoxSize != Size.Empty ? style.BoundingBoxSize : ImageLabel.DEFAULTSIZE;
                mCircumscribedBoundingBoxTrait = new LabelCircumscribedBoundingBoxTrait(this, size);
                mShape.UpdateShape(size, false, ShapeGuid);
                // The inscribed box is read from the shape profile after UpdateShape has laid out
                // the outer box.
                mInscribedBoundingBoxTrait = new LabelInscribedBoundingBoxTrait(this, mShape.Profile.InscribedBoundingBox);
            }

            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, Properties.Resources.LabelDefaultName);
            // Position2d is written inside the write-to-object mode pair, and last, so the
            // override also moves the text block of the new shape.
            AnnotationUtility.PushWriteToObjectMode(Document);
            Position2d = Document.ActiveModelSheet.Scene.View.WorldToWindow(position);
            AnnotationUtility.PopWriteToObjectMode(Document);
        }

        /// <summary>
        /// A copy of another label, for copy and paste; a transient copy is not stored.
        /// </summary>
        protected Label(Label label, bool isTransient)
            : base(label, isTransient)
        {
            mLabelEvents = new LabelEvents(Application);
            mFillColorTrait = new LabelFillColorTrait(this, label.FillColor);
            mLineColorTrait = new LabelLineColorTrait(this, label.LineColor);
            mLineWeightTrait = new LabelLineWeightTrait(this, label.LineWeight);
            mShapeGuidTrait = new LabelShapeGuidTrait(this, label.ShapeGuid);
            mAutoFitTrait = new LabelAutoFitTrait(this, label.AutoFit);
            mRTFStringTrait = new LabelRTFStringTrait(this, label.RTFString);
            mNoBorderTrait = new LabelNoBorderTrait(this, label.NoBorder);
            mAlwaysOnTopTrait = new LabelAlwaysOnTopTrait(this, label.AlwaysOnTop);
            mHaloGapTrait = new HaloGapTrait(this, label.HaloGap);
            mPositionTrait = new PositionTrait(this, label.Position);
            // The box traits are copied only when the source has them, so a fitted source gives a
            // fitted copy with no box.
            if (label.mCircumscribedBoundingBoxTrait != null)
                mCircumscribedBoundingBoxTrait = new LabelCircumscribedBoundingBoxTrait(this, label.CircumscribedBoundingBox);
            if (label.mInscribedBoundingBoxTrait != null)
                mInscribedBoundingBoxTrait = new LabelInscribedBoundingBoxTrait(this, label.InscribedBoundingBox);

            mShape = new Shape(this, label.Position, label.Shape.ShapeType);
            // Only shapes with the text block flag get text; image-only shapes skip SetText.
            if ((label.Shape.ShapeType & ShapeType.kUseTextBlock) != 0)
            {
                mShape.SetText(RTFString, AutoFit, ShapeGuid);
            }
            // The outer box is applied when the label is not auto fitted, and always for shapes
            // without a text block, since no text sizes them.
            if (!AutoFit || (label.Shape.ShapeType & ShapeType.kUseTextBlock) == 0)
            {
                mShape.UpdateShape(CircumscribedBoundingBox, false, ShapeGuid);
            }

            AnnotationUtility.PushWriteToObjectMode(Document);
            Position2d = label.Position2d;
            AnnotationUtility.PopWriteToObjectMode(Document);
            // Set after the shape exists so the text block gets the same lock; this also records
            // the copy's earlier lock as PreviousLockPosition.
            LockPosition = label.LockPosition;
        }

        private void InitializeTraits(LabelStyle style)
        {
            bool hasStyle = style != null;
            // Each fallback applies only when there is no style: white fill, black outline, weight
            // 1, rectangle shape, auto fit on, the default text in the callout RTF style, no
            // border off, on top off and halo gap 2.
            mFillColorTrait = new LabelFillColorTrait(this, hasStyle ? style.FillColor : Color.White);
            mLineColorTrait = new LabelLineColorTrait(this, hasStyle ? style.OutlineColor : Color.Black);
            mLineWeightTrait = new LabelLineWeightTrait(this, hasStyle ? style.LineWeight : 1.0f);
            mShapeGuidTrait = new LabelShapeGuidTrait(this, hasStyle ? style.ShapeGuid : Shapes.Objects.BaseShapes.Rectangle.gUniqueIdentifier);
            mAutoFitTrait = new LabelAutoFitTrait(this, hasStyle ? style.AutoFit : true);
            mRTFStringTrait = new LabelRTFStringTrait(this, hasStyle ? style.RTFString :
                string.Format(Callout.RTF_DEFAULT_STYLE, Properties.Resources.DefaultText));
            mNoBorderTrait = new LabelNoBorderTrait(this, hasStyle && style.NoBorder);
            mAlwaysOnTopTrait = new LabelAlwaysOnTopTrait(this, hasStyle && style.OnTop);
            mHaloGapTrait = new HaloGapTrait(this, hasStyle ? style.HaloGap : 2.0f);
        }

        #endregion

        #region Properties

        public Shape Shape
        {
            get { return mShape; }
        }

        public LabelEvents LabelEvents
        {
            get { return mLabelEvents; }
        }

        public Point3d Position
        {
            get { return mPositionTrait.ActiveValue; }
            set
            {
                // The window position is worked out first from the active sheet's view; then the
                // shape and the trait follow, and listeners are told last.
                Position2d = Document.ActiveModelSheet.Scene.View.WorldToWindow(value);
                mShape.Position = value;
                mPositionTrait.ActiveValue = value;
                mLabelEvents.FirePositionUpdated(new LabelEventContext(Application, this));
            }
        }

        public override Point2d Position2d
        {
            get { return base.Position2d; }
            set
            {
                base.Position2d = value;
                // Before the shape is made or loaded only the base value changes; afterwards the
                // text block moves to the value the base stored.
                if (mShape != null)
                    mShape.SetTextBlockPosition(base.Position2d);
            }
        }

        public override bool LockPosition
        {
            get { return base.LockPosition; }
            set
            {
                // The old value is captured before the base changes it.
                mPreviousLockPosition = base.LockPosition;
                base.LockPosition = value;
                // Shapes without a text block keep only the label's own lock.
                if (mShape != null && mShape.TextBlock != null)
                    mShape.TextBlock.LockPosition = value;
            }
        }

        public bool? PreviousLockPosition
        {
            get { return mPreviousLockPosition; }
        }

        public Color FillColor
        {
            get { return mFillColorTrait.ActiveValue; }
            // Each of these setters writes its trait only when the value differs, so assigning the
            // same value does nothing.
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

        public Guid ShapeGuid
        {
            get { return mShapeGuidTrait.ActiveValue; }
            set { if (mShapeGuidTrait.ActiveValue != value) mShapeGuidTrait.ActiveValue = value; }
        }

        public bool AutoFit
        {
            get { return mAutoFitTrait.ActiveValue; }
            set { if (mAutoFitTrait.ActiveValue != value) mAutoFitTrait.ActiveValue = value; }
        }

        public string RTFString
        {
            get { return mRTFStringTrait.ActiveValue; }
            set { if (mRTFStringTrait.ActiveValue != value) mRTFStringTrait.ActiveValue = value; }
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

        public float HaloGap
        {
            get { return mHaloGapTrait.ActiveValue; }
            set { if (mHaloGapTrait.ActiveValue != value) mHaloGapTrait.ActiveValue = value; }
        }

        /// <summary>
        /// The box the shape fills; never smaller than the shape's least size.
        /// </summary>
        public Size CircumscribedBoundingBox
        {
            get { return mCircumscribedBoundingBoxTrait == null ? Size.Empty : mCircumscribedBoundingBoxTrait.ActiveValue; }
            set
            {
                // Clamped side by side to Shape.MINSIZE: a request narrower than the least width
                // gets that width, and the height is treated the same way.
                value = new Size(Math.Max(value.Width, Shape.MINSIZE.Width), Math.Max(value.Height, Shape.MINSIZE.Height));
                if (mCircumscribedBoundingBoxTrait == null)
                {
                    // A missing trait is created with the clamped value, and the method returns at
                    // once on this first assignment.
                    mCircumscribedBoundingBoxTrait = new LabelCircumscribedBoundingBoxTrait(this, value);
                    return;
                }
                if (mCircumscribedBoundingBoxTrait.ActiveValue != value)
                    mCircumscribedBoundingBoxTrait.ActiveValue = value;
            }
        }

        /// <summary>
        /// The box the text wraps in.
        /// </summary>
        public Size InscribedBoundingBox
        {
            get { return mInscribedBoundingBoxTrait == null ? Size.Empty : mInscribedBoundingBoxTrait.ActiveValue; }
            set
            {
                // Follows the same creation rule as the outer box, but without a clamp.
                if (mInscribedBoundingBoxTrait == null)
                {
                    mInscribedBoundingBoxTrait = new LabelInscribedBoundingBoxTrait(this, value);
                    return;
                }
                if (mInscribedBoundingBoxTrait.ActiveValue != value)
                    mInscribedBoundingBoxTrait.ActiveValue = value;
            }
        }

        public Guid OcclusionGroupID
        {
            // Always the empty Guid for labels.
            get { return Guid.Empty; }
        }

        public IBillboardSettings BillBoardSettings
        {
            get { return PlugIn.CalloutStyleSettings.Instance; }
        }

        /// <summary>
        /// Sets the stored box without telling anyone.
        /// </summary>
        protected void SetDefaultCircumscribedBoundingBox(Size size)
        {
            // The trait must already exist; when it is null this throws.
            mCircumscribedBoundingBoxTrait.Value = size;
        }

        /// <summary>
        /// Asks the graphics of the label to follow a change.
        /// </summary>
        public new void UpdateGraphics(UpdateFlags flags)
        {
            // Hides the base UpdateGraphics and sends the flags for this node alone through the
            // label graphics factory.
            var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(path, flags));
        }

        public virtual Transaction CreateTransaction()
        {
            return new TransactionForLabel(Application.TransactionManager, this);
        }

        #endregion

        #region Annotation

        public override Annotation CloneForCopy(bool isTransient)
        {
            return new Label(this, isTransient) { DisplayName = DefaultNameGenerator.GetCopyDefaultName(Owner.Annotations, DisplayName) };
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return LabelGraphicsFactory.Instance; }
        }

        public override Style GenerateFlattenedStyle()
        {
            // The flattened style is created in the document's active style asset and takes its
            // name and description from the current style; without a handle it gets the default
            // name and an empty description.
            var styleAsset = ((IStyleAssetProvider)Parent.Document).GetActiveStyleAsset();
            var style = new LabelStyle(styleAsset, StyleHandle != null ? StyleHandle.Style.DisplayName : Style.DEFAULT_DISPLAYNAME,
                StyleHandle != null ? StyleHandle.Style.Description : string.Empty);
            // InitializeStyle fills in the style's values before its description is rebuilt from
            // them.
            InitializeStyle(style);
            style.UpdateDescription();
            return style;
        }

        protected override void _StorageStateChangedToDeleted()
        {
            // The shape is marked deleted before the base, and restored after the base in the
            // opposite method, so the two change in mirror order.
            mShape._StorageChangeState(StorageObjectStates.Deleted);
            base._StorageStateChangedToDeleted();
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            mShape._StorageChangeState(StorageObjectStates.None);
        }

        #endregion

        #region Traits

        public override TraitDictionary Traits
        {
            get
            {
                // Every non-null trait is added to the base dictionary on each read; the box
                // traits are skipped while they are null.
                TraitDictionary traits = base.Traits;
                foreach (ITrait trait in new ITrait[] { mFillColorTrait, mLineColorTrait, mLineWeightTrait, mShapeGuidTrait,
                    mAutoFitTrait, mRTFStringTrait, mInscribedBoundingBoxTrait, mCircumscribedBoundingBoxTrait,
                    mNoBorderTrait, mAlwaysOnTopTrait, mHaloGapTrait, mPositionTrait })
                {
                    if (trait != null)
                        traits.Add(trait);
                }
                return traits;
            }
        }

        /// <summary>
        /// Keeps the shape and its text in step with the traits and redraws.
        /// </summary>
        public override void OnTraitChanged(TraitChangedContext context)
        {
            base.OnTraitChanged(context);
            // Acts only after the value has changed, and only once the shape exists.
            if (context.Timing != ValueChangedTiming.After || mShape == null)
                return;

            ITraitType type = context.Trait.Type;
            // A plain appearance redraw is the default for colour, border, halo and any other
            // change not handled below.
            UpdateFlags flags = UpdateFlags.StyleAppearance;
            // A change of text, fit or shape kind rebuilds the text; a fixed-size label then
            // applies its outer box again, and the vertices are redrawn.
            if (type == mRTFStringTrait.Type || type == mAutoFitTrait.Type || type == mShapeGuidTrait.Type)
            {
                mShape.SetText(RTFString, AutoFit, ShapeGuid);
                if (!AutoFit)
                    mShape.UpdateShape(CircumscribedBoundingBox, false, ShapeGuid);
                flags = UpdateFlags.Vertices;
            }
            else if (mCircumscribedBoundingBoxTrait != null && type == mCircumscribedBoundingBoxTrait.Type)
            {
                // A new outer box resizes the shape, copies the shape's new inner box into the
                // inscribed trait and fires the box event.
                mShape.UpdateSize(CircumscribedBoundingBox, true, ShapeGuid);
                InscribedBoundingBox = mShape.Profile.InscribedBoundingBox;
                mLabelEvents.FireCircumscribedBoundingBoxUpdated(new LabelEventContext(Application, this));
                flags = UpdateFlags.Vertices;
            }
            else if (type == mLineWeightTrait.Type)
            {
                flags = UpdateFlags.LineWeight;
            }
            else if (type == mAlwaysOnTopTrait.Type)
            {
                // On top is switched on or off to match the new value.
                flags = AlwaysOnTop ? UpdateFlags.OnTop : UpdateFlags.OnTopOff;
            }
            else if (type == mPositionTrait.Type)
            {
                // A position change moves the shape and keeps the default appearance flags.
                mShape.Position = Position;
            }
            // Every case, including the default, ends in a single redraw request.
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
            get { return PlugIn.Statics.IconText; }
        }

        #endregion

        #region Storage

        public override void Save(IStorageContext context)
        {
            // The base state goes under the Annotation section; the shape and traits follow under
            // keys that Load reads in the same order.
            context.CurrentStream.PushBase("Annotation");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveStorageObject("Shape", mShape);
            context.CurrentStream.SaveTrait("FillColor", mFillColorTrait);
            context.CurrentStream.SaveTrait("LineColor", mLineColorTrait);
            context.CurrentStream.SaveTrait("LineWeight", mLineWeightTrait);
            context.CurrentStream.SaveTrait("ShapeGuid", mShapeGuidTrait);
            context.CurrentStream.SaveTrait("AutoFit", mAutoFitTrait);
            context.CurrentStream.SaveTrait("RTFString", mRTFStringTrait);
            context.CurrentStream.SaveTrait("InscribedBoundingBox", mInscribedBoundingBoxTrait);
            context.CurrentStream.SaveTrait("CircumscribedBoundingBox", mCircumscribedBoundingBoxTrait);
            context.CurrentStream.SaveTrait("NoBorder", mNoBorderTrait);
            context.CurrentStream.SaveTrait("AlwaysOnTop", mAlwaysOnTopTrait);
            context.CurrentStream.SaveTrait("HaloGap", mHaloGapTrait);
            context.CurrentStream.SaveTrait("Position", mPositionTrait);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Annotation");
            base.Load(context);
            context.CurrentStream.PopBase();
            // The shape is read back before the traits, in the order Save wrote them.
            context.CurrentStream.LoadStorageObject("Shape", out mShape);
            context.CurrentStream.LoadTrait("FillColor", out mFillColorTrait);
            context.CurrentStream.LoadTrait("LineColor", out mLineColorTrait);
            context.CurrentStream.LoadTrait("LineWeight", out mLineWeightTrait);
            context.CurrentStream.LoadTrait("ShapeGuid", out mShapeGuidTrait);
            context.CurrentStream.LoadTrait("AutoFit", out mAutoFitTrait);
            context.CurrentStream.LoadTrait("RTFString", out mRTFStringTrait);
            context.CurrentStream.LoadTrait("InscribedBoundingBox", out mInscribedBoundingBoxTrait);
            context.CurrentStream.LoadTrait("CircumscribedBoundingBox", out mCircumscribedBoundingBoxTrait);
            context.CurrentStream.LoadTrait("NoBorder", out mNoBorderTrait);
            context.CurrentStream.LoadTrait("AlwaysOnTop", out mAlwaysOnTopTrait);
            context.CurrentStream.LoadTrait("HaloGap", out mHaloGapTrait);
            context.CurrentStream.LoadTrait("Position", out mPositionTrait);
        }

        #endregion
    }
}
