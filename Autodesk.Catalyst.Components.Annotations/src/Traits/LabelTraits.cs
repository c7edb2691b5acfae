/*
 * Declares the traits a label keeps: fill and line colours, line weight, shape identifier,
 * auto-fit, RTF text, two bounding boxes, border and on-top flags, a halo gap, and an aspect-ratio
 * lock for image labels. Each trait is a pair of a type class and a trait class. The type class
 * holds one shared Instance built with a unique key and a display name. The trait class returns
 * that Instance from Type and copies itself through newInstance with its owner and value. The
 * context constructor serves registered-type activation, and the owner constructor builds a trait
 * with an explicit value.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits.LabelTraits
{
    /// <summary>
    /// A plain colour trait type, but its trait class below derives from FillColorTrait.
    /// </summary>
    public class LabelFillColorTraitType : ColorTraitType
    {
        internal LabelFillColorTraitType()
            : base("Components-Annotations-Label-FillColor", "FillColor")
        {
        }

        internal static LabelFillColorTraitType Instance = new LabelFillColorTraitType();
    }

    /// <summary>
    /// As a FillColorTrait, this is also seen by code that works with fill-colour traits in
    /// general, while reporting the label-specific type.
    /// </summary>
    public class LabelFillColorTrait : FillColorTrait
    {
        public LabelFillColorTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public LabelFillColorTrait(ITraitOwner owner, Color value)
            : base(owner, value)
        {
        }

        protected override Trait<Color> newInstance()
        {
            // Copies keep this concrete class, so they still report LabelFillColorTraitType rather
            // than a generic fill-colour type.
            return new LabelFillColorTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelFillColorTraitType.Instance; }
        }
    }

    public class LabelLineColorTraitType : ColorTraitType
    {
        internal LabelLineColorTraitType()
            : base("Components-Annotations-Label-LineColor", "LineColor")
        {
        }

        internal static LabelLineColorTraitType Instance = new LabelLineColorTraitType();
    }

    /// <summary>
    /// Derives from LineColorTrait, the same way the fill colour derives from FillColorTrait.
    /// </summary>
    public class LabelLineColorTrait : LineColorTrait
    {
        public LabelLineColorTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public LabelLineColorTrait(ITraitOwner owner, Color value)
            : base(owner, value)
        {
        }

        protected override Trait<Color> newInstance()
        {
            return new LabelLineColorTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelLineColorTraitType.Instance; }
        }
    }

    /// <summary>
    /// The weight is a float with no range enforced here; any value passed to the trait is stored.
    /// </summary>
    public class LabelLineWeightTraitType : FloatTraitType
    {
        internal LabelLineWeightTraitType()
            : base("Components-Annotations-Label-LineWeight", "LineWeight")
        {
        }

        internal static LabelLineWeightTraitType Instance = new LabelLineWeightTraitType();
    }

    public class LabelLineWeightTrait : FloatTrait
    {
        public LabelLineWeightTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public LabelLineWeightTrait(ITraitOwner owner, float value)
            : base(owner, value)
        {
        }

        protected override Trait<float> newInstance()
        {
            return new LabelLineWeightTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelLineWeightTraitType.Instance; }
        }
    }

    /// <summary>
    /// Stores the shape as a Guid, the same form in which the callout settings name their shape.
    /// </summary>
    public class LabelShapeGuidTraitType : GuidTraitType
    {
        internal LabelShapeGuidTraitType()
            : base("Components-Annotations-Label-ShapeGuid", "ShapeGuid")
        {
        }

        internal static LabelShapeGuidTraitType Instance = new LabelShapeGuidTraitType();
    }

    /// <summary>
    /// Only the Guid is kept; turning it into a shape happens elsewhere.
    /// </summary>
    public class LabelShapeGuidTrait : GuidTrait
    {
        public LabelShapeGuidTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public LabelShapeGuidTrait(ITraitOwner owner, Guid value)
            : base(owner, value)
        {
        }

        protected override Trait<Guid> newInstance()
        {
            return new LabelShapeGuidTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelShapeGuidTraitType.Instance; }
        }
    }

    /// <summary>
    /// A flag trait; like the other bool traits here, it has no owner-only constructor, so a value
    /// is always given.
    /// </summary>
    public class LabelAutoFitTraitType : BoolTraitType
    {
        internal LabelAutoFitTraitType()
            : base("Components-Annotations-Label-AutoFit", "AutoFit")
        {
        }

        internal static LabelAutoFitTraitType Instance = new LabelAutoFitTraitType();
    }

    public class LabelAutoFitTrait : BoolTrait
    {
        public LabelAutoFitTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public LabelAutoFitTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            return new LabelAutoFitTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelAutoFitTraitType.Instance; }
        }
    }

    /// <summary>
    /// Derives from RTFStringTraitType, not from a plain string type, so the value is handled as
    /// RTF text.
    /// </summary>
    public class LabelRTFStringTraitType : RTFStringTraitType
    {
        internal LabelRTFStringTraitType()
            : base("Components-Annotations-Label-RTFString", "RTFString")
        {
        }

        internal static LabelRTFStringTraitType Instance = new LabelRTFStringTraitType();
    }

    public class LabelRTFStringTrait : RTFStringTrait
    {
        public LabelRTFStringTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public LabelRTFStringTrait(ITraitOwner owner, string value)
            : base(owner, value)
        {
        }

        /// <summary>
        /// The copy carries the same string; strings are immutable, so sharing it cannot change the
        /// original.
        /// </summary>
        protected override Trait<string> newInstance()
        {
            return new LabelRTFStringTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelRTFStringTraitType.Instance; }
        }
    }

    /// <summary>
    /// The two bounding-box traits share BoundingBoxTraitType as their base, and only their keys
    /// keep them apart.
    /// </summary>
    public class LabelInscribedBoundingBoxTraitType : BoundingBoxTraitType
    {
        internal LabelInscribedBoundingBoxTraitType()
            : base("Components-Annotations-Label-InscribedBoundingBox", "InscribedBoundingBox")
        {
        }

        internal static LabelInscribedBoundingBoxTraitType Instance = new LabelInscribedBoundingBoxTraitType();
    }

    public class LabelInscribedBoundingBoxTrait : BoundingBoxTrait
    {
        public LabelInscribedBoundingBoxTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The value is a System.Drawing.Size, so it holds integer width and height only and
        /// records no position.
        /// </summary>
        public LabelInscribedBoundingBoxTrait(ITraitOwner owner, Size value)
            : base(owner, value)
        {
        }

        protected override Trait<Size> newInstance()
        {
            return new LabelInscribedBoundingBoxTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelInscribedBoundingBoxTraitType.Instance; }
        }
    }

    /// <summary>
    /// Same value type as the inscribed box, but a separate key, so an owner can hold both at once.
    /// </summary>
    public class LabelCircumscribedBoundingBoxTraitType : BoundingBoxTraitType
    {
        internal LabelCircumscribedBoundingBoxTraitType()
            : base("Components-Annotations-Label-CircumscribedBoundingBox", "CircumscribedBoundingBox")
        {
        }

        internal static LabelCircumscribedBoundingBoxTraitType Instance = new LabelCircumscribedBoundingBoxTraitType();
    }

    public class LabelCircumscribedBoundingBoxTrait : BoundingBoxTrait
    {
        public LabelCircumscribedBoundingBoxTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Integer Size again: fractional sizes cannot be stored in this trait.
        /// </summary>
        public LabelCircumscribedBoundingBoxTrait(ITraitOwner owner, Size value)
            : base(owner, value)
        {
        }

        protected override Trait<Size> newInstance()
        {
            return new LabelCircumscribedBoundingBoxTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelCircumscribedBoundingBoxTraitType.Instance; }
        }
    }

    /// <summary>
    /// A border flag kept as its own trait, separate from line colour and weight, which stay stored
    /// when it is set.
    /// </summary>
    public class LabelNoBorderTraitType : BoolTraitType
    {
        internal LabelNoBorderTraitType()
            : base("Components-Annotations-Label-NoBorder", "NoBorder")
        {
        }

        internal static LabelNoBorderTraitType Instance = new LabelNoBorderTraitType();
    }

    public class LabelNoBorderTrait : BoolTrait
    {
        public LabelNoBorderTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public LabelNoBorderTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            return new LabelNoBorderTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelNoBorderTraitType.Instance; }
        }
    }

    /// <summary>
    /// The key says AlwaysOnTop, while the callout settings call the same idea OnTop.
    /// </summary>
    public class LabelAlwaysOnTopTraitType : BoolTraitType
    {
        internal LabelAlwaysOnTopTraitType()
            : base("Components-Annotations-Label-AlwaysOnTop", "AlwaysOnTop")
        {
        }

        internal static LabelAlwaysOnTopTraitType Instance = new LabelAlwaysOnTopTraitType();
    }

    public class LabelAlwaysOnTopTrait : BoolTrait
    {
        public LabelAlwaysOnTopTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public LabelAlwaysOnTopTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            return new LabelAlwaysOnTopTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return LabelAlwaysOnTopTraitType.Instance; }
        }
    }

    /// <summary>
    /// The class name lacks the Label prefix, but the key places it under Label like the rest.
    /// </summary>
    public class HaloGapTraitType : FloatTraitType
    {
        internal HaloGapTraitType()
            : base("Components-Annotations-Label-HaloGap", "HaloGap")
        {
        }

        internal static HaloGapTraitType Instance = new HaloGapTraitType();
    }

    public class HaloGapTrait : FloatTrait
    {
        public HaloGapTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Takes the gap as a float with no range check; 2.0 is only the callout settings' default.
        /// </summary>
        public HaloGapTrait(ITraitOwner owner, float value)
            : base(owner, value)
        {
        }

        protected override Trait<float> newInstance()
        {
            return new HaloGapTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return HaloGapTraitType.Instance; }
        }
    }

    /// <summary>
    /// The key sits under ImageLabel rather than Label, so this trait is told apart from the label
    /// traits.
    /// </summary>
    public class ImageLabelLockAspectRatioTraitType : BoolTraitType
    {
        internal ImageLabelLockAspectRatioTraitType()
            : base("Components-Annotations-ImageLabel-LockAspectRatio", "LockAspectRatio")
        {
        }

        internal static ImageLabelLockAspectRatioTraitType Instance = new ImageLabelLockAspectRatioTraitType();
    }

    public class ImageLabelLockAspectRatioTrait : BoolTrait
    {
        public ImageLabelLockAspectRatioTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ImageLabelLockAspectRatioTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            // The copy keeps the lock flag and the owner.
            return new ImageLabelLockAspectRatioTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return ImageLabelLockAspectRatioTraitType.Instance; }
        }
    }
}
