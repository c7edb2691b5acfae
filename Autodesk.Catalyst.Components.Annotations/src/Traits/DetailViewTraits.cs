/*
 * Declares the traits a detail view keeps (a float scale, two flags, a bitmap image and a snapshot
 * whose value is a TraitLayer), each as a pair of a trait type and a trait class. Each type is a
 * single object reached through its static Instance and built with a key string and a display
 * name. Every trait of that class reports this object as its Type. newInstance builds a new trait
 * of the same concrete class with the same owner and value, so a copy never falls back to the base
 * class. The context constructor serves registered-type activation, and the owner constructors
 * build traits in code.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits.DetailViewTraits
{
    public class DetailViewScaleTraitType : FloatTraitType
    {
        internal DetailViewScaleTraitType()
            : base("Components-Annotations-DetailView-Scale", "Scale")
        {
        }

        /// <summary>
        /// Created once when the class is first used; every DetailViewScaleTrait returns this same
        /// object from Type.
        /// </summary>
        internal static DetailViewScaleTraitType Instance = new DetailViewScaleTraitType();
    }

    public class DetailViewScaleTrait : FloatTrait
    {
        /// <summary>
        /// Leaves owner and value to the base class's activation path.
        /// </summary>
        public DetailViewScaleTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The trait of the owner without a value, to look the owner's trait up in a layer.
        /// </summary>
        public DetailViewScaleTrait(ITraitOwner owner)
            : base(owner, 0f)
        {
        }

        public DetailViewScaleTrait(ITraitOwner owner, float value)
            : base(owner, value)
        {
        }

        protected override Trait<float> newInstance()
        {
            // Passing Owner and Value keeps the copy attached to the same owner with the same
            // scale.
            return new DetailViewScaleTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return DetailViewScaleTraitType.Instance; }
        }
    }

    public class DetailViewAssociatedTraitType : BoolTraitType
    {
        internal DetailViewAssociatedTraitType()
            : base("Components-Annotations-DetailView-Associated", "Associated")
        {
        }

        /// <summary>
        /// Shared by all associated-flag traits, and distinct from the focal-lock type below
        /// although both are bool trait types.
        /// </summary>
        internal static DetailViewAssociatedTraitType Instance = new DetailViewAssociatedTraitType();
    }

    public class DetailViewAssociatedTrait : BoolTrait
    {
        public DetailViewAssociatedTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The trait of the owner without a value, to look the owner's trait up in a layer.
        /// </summary>
        public DetailViewAssociatedTrait(ITraitOwner owner)
            : base(owner, false)
        {
        }

        /// <summary>
        /// Unlike the owner-only constructor, which fixes false, this takes the flag explicitly.
        /// </summary>
        public DetailViewAssociatedTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            return new DetailViewAssociatedTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return DetailViewAssociatedTraitType.Instance; }
        }
    }

    public class DetailViewFocalLockedTraitType : BoolTraitType
    {
        internal DetailViewFocalLockedTraitType()
            : base("Components-Annotations-DetailView-FocalLocked", "FocalLocked")
        {
        }

        /// <summary>
        /// The key string is what tells this bool type apart from the associated flag.
        /// </summary>
        internal static DetailViewFocalLockedTraitType Instance = new DetailViewFocalLockedTraitType();
    }

    public class DetailViewFocalLockedTrait : BoolTrait
    {
        public DetailViewFocalLockedTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The trait of the owner without a value, to look the owner's trait up in a layer.
        /// </summary>
        public DetailViewFocalLockedTrait(ITraitOwner owner)
            : base(owner, false)
        {
        }

        public DetailViewFocalLockedTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            // Returns a DetailViewFocalLockedTrait so the copy still reports the focal-lock type.
            return new DetailViewFocalLockedTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return DetailViewFocalLockedTraitType.Instance; }
        }
    }

    /// <summary>
    /// A bitmap trait type; unlike the scale and flag traits, its trait class has no owner-only
    /// constructor.
    /// </summary>
    public class DetailViewImageTraitType : BitmapTraitType
    {
        internal DetailViewImageTraitType()
            : base("Components-Annotations-DetailView-Image", "Image")
        {
        }

        internal static DetailViewImageTraitType Instance = new DetailViewImageTraitType();
    }

    public class DetailViewImageTrait : BitmapTrait
    {
        public DetailViewImageTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Apart from the context constructor, this is the only way to build an image trait, so
        /// code always supplies a Bitmap value.
        /// </summary>
        public DetailViewImageTrait(ITraitOwner owner, Bitmap value)
            : base(owner, value)
        {
        }

        protected override Trait<Bitmap> newInstance()
        {
            // The copy is given the same Bitmap reference that the original holds.
            return new DetailViewImageTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return DetailViewImageTraitType.Instance; }
        }
    }

    /// <summary>
    /// A trait type whose values are whole TraitLayer objects rather than single values.
    /// </summary>
    public class DetailViewSnapshotTraitType : TraitLayerTraitType
    {
        internal DetailViewSnapshotTraitType()
            : base("Components-Annotations-DetailView-Snapshot", "DetailViewSnapshot")
        {
        }

        internal static DetailViewSnapshotTraitType Instance = new DetailViewSnapshotTraitType();
    }

    public class DetailViewSnapshotTrait : TraitLayerTrait
    {
        public DetailViewSnapshotTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The layer passed here becomes the trait's value as is.
        /// </summary>
        public DetailViewSnapshotTrait(ITraitOwner owner, TraitLayer value)
            : base(owner, value)
        {
        }

        protected override Trait<TraitLayer> newInstance()
        {
            // The copy refers to the same TraitLayer object.
            return new DetailViewSnapshotTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return DetailViewSnapshotTraitType.Instance; }
        }
    }
}
