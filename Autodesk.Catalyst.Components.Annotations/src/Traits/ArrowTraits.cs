using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    /// <summary>
    /// Collection of all ArrowTrait related traits
    /// </summary>
    public class ArrowTraits
    {
        /// <summary>
        /// Trait Type for ArowBoundingBox
        /// </summary>
        public class ArrowBoundingBoxTraitType : SizeFTraitType
        {
            /// <summary>
            /// The first string is the identifier that distinguishes this trait type from the
            /// others, so it must stay unique across trait types. The second string is the short
            /// name.
            /// </summary>
            internal ArrowBoundingBoxTraitType() : base("Components-Annotations-Arrow-BoundingBox", "BoundingBox") { }
            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowBoundingBoxTraitType Instance = new ArrowBoundingBoxTraitType();
        }

        /// <summary>
        /// Trait for the arrow's bounding box
        /// </summary>
        public class ArrowBoundingBoxTrait : SizeFTrait
        {

            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowBoundingBoxTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The size</param>
            public ArrowBoundingBoxTrait(ITraitOwner owner, SizeF value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<SizeF> newInstance()
            {
                // The copy takes the same Owner and Value. SizeF is a struct, so the copy holds
                // its own value.
                return new ArrowBoundingBoxTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // Every instance returns the one shared type object, so trait instances can be
                // compared by type reference.
                get { return (ArrowBoundingBoxTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait Type for the arrow's Transform
        /// </summary>
        public class ArrowTransformTraitType : Matrix3dTraitType
        {
            /// <summary>
            /// The identifier must stay unique among trait types, and "Transform" is the short
            /// name. The constructor is internal, so only this assembly can create further type
            /// objects.
            /// </summary>
            internal ArrowTransformTraitType() : base("Components-Annotations-Arrow-Transform", "Transform") { }
            /// <summary>
            /// Define the Singleton for this Trait
            /// </summary>
            internal static ArrowTransformTraitType Instance = new ArrowTransformTraitType();
        }

        /// <summary>
        /// Trait for the arrow's Transform
        /// </summary>
        public class ArrowTransformTrait : Matrix3dTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowTransformTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The transform</param>
            public ArrowTransformTrait(ITraitOwner owner, Matrix3d value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<Matrix3d> newInstance()
            {
                // The copy keeps the same Owner and the same Matrix3d value as this trait.
                return new ArrowTransformTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared singleton type, not a new object per trait.
                get { return (ArrowTransformTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait Type for Arrow FillColor
        /// </summary>
        public class ArrowFillColorTraitType : ColorTraitType
        {
            /// <summary>
            /// FillColor and LineColor both derive from ColorTraitType. Only their identifier
            /// strings tell them apart.
            /// </summary>
            internal ArrowFillColorTraitType() : base("Components-Annotations-Arrow-FillColor", "FillColor") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowFillColorTraitType Instance = new ArrowFillColorTraitType();
        }

        /// <summary>
        /// Trait for the Fill Color in arrow annotations
        /// </summary>
        public class ArrowFillColorTrait : FillColorTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowFillColorTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The color</param>
            public ArrowFillColorTrait(ITraitOwner owner, Color value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<Color> newInstance()
            {
                // Color is a struct, so the copy carries its own colour value, including alpha.
                return new ArrowFillColorTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This type must be registered with the TraitManager before instances are added to
                // an owner.
                get { return (ArrowFillColorTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait Type for ArrowLineColor
        /// </summary>
        public class ArrowLineColorTraitType : ColorTraitType
        {
            /// <summary>
            /// The identifier must differ from the FillColor identifier, because both share the
            /// ColorTraitType base.
            /// </summary>
            internal ArrowLineColorTraitType() : base("Components-Annotations-Arrow-LineColor", "LineColor") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowLineColorTraitType Instance = new ArrowLineColorTraitType();
        }

        /// <summary>
        /// Trait for the arrow's line color
        /// </summary>
        public class ArrowLineColorTrait : LineColorTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowLineColorTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The Color</param>
            public ArrowLineColorTrait(ITraitOwner owner, Color value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<Color> newInstance()
            {
                // The copy keeps the same Owner and the same Color value.
                return new ArrowLineColorTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared LineColor type singleton.
                get { return (ArrowLineColorTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait Type for ArrowLineWeight
        /// </summary>
        public class ArrowLineWeightTraitType : FloatTraitType
        {
            /// <summary>
            /// The type carries no range for the weight. Any float, including zero or a negative
            /// value, can be stored.
            /// </summary>
            internal ArrowLineWeightTraitType() : base("Components-Annotations-Arrow-LineWeight", "LineWeight") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowLineWeightTraitType Instance = new ArrowLineWeightTraitType();
        }

        /// <summary>
        /// Trait for the arrow's line weight
        /// </summary>
        public class ArrowLineWeightTrait : FloatTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowLineWeightTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The line weight</param>
            public ArrowLineWeightTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<float> newInstance()
            {
                // The float value is copied by value into the new trait.
                return new ArrowLineWeightTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared LineWeight type singleton.
                get { return (ArrowLineWeightTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait Type for ArrowLockAspect
        /// to control the aspect ratio of the Arrow Annotation
        /// </summary>
        public class ArrowLockAspectTraitType : BoolTraitType
        {
            /// <summary>
            /// This constructor is public, unlike the internal ones above, so callers can create
            /// additional type objects. Type still returns only the singleton Instance.
            /// </summary>
            public ArrowLockAspectTraitType() : base("Components-Annotations-Arrow-LockAspect", "LockAspect") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowLockAspectTraitType Instance = new ArrowLockAspectTraitType();
        }

        /// <summary>
        /// Trait for controling the aspect ratio of the arrow
        /// </summary>
        public class ArrowLockAspectTrait : BoolTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowLockAspectTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">Whether the aspect ratio is locked</param>
            public ArrowLockAspectTrait(ITraitOwner owner, bool value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<bool> newInstance()
            {
                // The bool value is copied into the new trait along with the Owner.
                return new ArrowLockAspectTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared LockAspect type singleton.
                get { return (ArrowLockAspectTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait Type for Shaft Transition Point
        /// </summary>
        public class ShaftTransitionPointTraitType : Point2dTraitType
        {
            /// <summary>
            /// The constructor is public, but Type returns only the singleton Instance.
            /// </summary>
            public ShaftTransitionPointTraitType() : base("Components-Annotations-Arrow-ShaftTransitionPoint", "ShaftTransitionPoint") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ShaftTransitionPointTraitType Instance = new ShaftTransitionPointTraitType();
        }

        /// <summary>
        /// Trait for the arrow's shaft transition point
        /// </summary>
        public class ShaftTransitionPointTrait : Point2dTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ShaftTransitionPointTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The Point2d</param>
            public ShaftTransitionPointTrait(ITraitOwner owner, Point2d value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<Point2d> newInstance()
            {
                // The copy keeps the same Owner and Point2d value.
                return new ShaftTransitionPointTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared ShaftTransitionPoint type singleton.
                get { return (ShaftTransitionPointTraitType.Instance); }
            }
        }


        /// <summary>
        /// Trait type for controlling whether there is a border
        /// </summary>
        public class ArrowNoBorderTraitType : BoolTraitType
        {
            /// <summary>
            /// The identifier and short name end in "NoBorderTrait", unlike the names above. They
            /// must be kept exactly as they are to keep this type distinct.
            /// </summary>
            public ArrowNoBorderTraitType() : base("Components-Annotations-Arrow-NoBorderTrait", "NoBorderTrait") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowNoBorderTraitType Instance = new ArrowNoBorderTraitType();
        }

        /// <summary>
        /// The trait for controlling whether there is a border
        /// </summary>
        public class ArrowNoBorderTrait : BoolTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowNoBorderTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">Whether there is a border</param>
            public ArrowNoBorderTrait(ITraitOwner owner, bool value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<bool> newInstance()
            {
                // The copy keeps the same Owner and the same bool value.
                return new ArrowNoBorderTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared NoBorder type singleton.
                get { return (ArrowNoBorderTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait type for controlling the major width
        /// </summary>
        public class ArrowMajorWidthTraitType : FloatTraitType
        {
            /// <summary>
            /// The identifier ends in "MajorWidthTrait". No range is enforced, so any float can be
            /// stored.
            /// </summary>
            public ArrowMajorWidthTraitType() : base("Components-Annotations-Arrow-MajorWidthTrait", "MajorWidthTrait") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowMajorWidthTraitType Instance = new ArrowMajorWidthTraitType();
        }

        /// <summary>
        /// The trait for controlling the major width
        /// </summary>
        public class ArrowMajorWidthTrait : FloatTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowMajorWidthTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The major width</param>
            public ArrowMajorWidthTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<float> newInstance()
            {
                // The float value is copied by value.
                return new ArrowMajorWidthTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared MajorWidth type singleton.
                get { return (ArrowMajorWidthTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait type for controlling the start angle
        /// </summary>
        public class ArrowStartAngleTraitType : FloatTraitType
        {
            /// <summary>
            /// The unit of the angle is not fixed by this type, and the value is stored as a plain
            /// float.
            /// </summary>
            public ArrowStartAngleTraitType() : base("Components-Annotations-Arrow-StartAngleTrait", "StartAngleTrait") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowStartAngleTraitType Instance = new ArrowStartAngleTraitType();
        }

        /// <summary>
        /// The trait for controlling the start angle
        /// </summary>
        public class ArrowStartAngleTrait : FloatTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowStartAngleTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The start angle</param>
            public ArrowStartAngleTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<float> newInstance()
            {
                // The copy keeps the same Owner and the same angle value.
                return new ArrowStartAngleTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared StartAngle type singleton.
                get { return (ArrowStartAngleTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait type for controlling the end angle
        /// </summary>
        public class ArrowEndAngleTraitType : FloatTraitType
        {
            /// <summary>
            /// This angle is stored separately from StartAngle, and nothing here orders the two or
            /// keeps them consistent.
            /// </summary>
            public ArrowEndAngleTraitType() : base("Components-Annotations-Arrow-EndAngleTrait", "EndAngleTrait") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowEndAngleTraitType Instance = new ArrowEndAngleTraitType();
        }

        /// <summary>
        /// The trait for controlling the end angle
        /// </summary>
        public class ArrowEndAngleTrait : FloatTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowEndAngleTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The end angle</param>
            public ArrowEndAngleTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<float> newInstance()
            {
                // The copy keeps the same Owner and the same angle value.
                return new ArrowEndAngleTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared EndAngle type singleton.
                get { return (ArrowEndAngleTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait type for controlling the head extent
        /// </summary>
        public class ArrowHeadExtentTraitType : FloatTraitType
        {
            /// <summary>
            /// The identifier must stay distinct from HeadHeight, because both are float trait
            /// types.
            /// </summary>
            public ArrowHeadExtentTraitType() : base("Components-Annotations-Arrow-HeadExtentTrait", "HeadExtentTrait") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowHeadExtentTraitType Instance = new ArrowHeadExtentTraitType();
        }

        /// <summary>
        /// The trait for controlling the head extent
        /// </summary>
        public class ArrowHeadExtentTrait : FloatTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowHeadExtentTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The head extent</param>
            public ArrowHeadExtentTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<float> newInstance()
            {
                // The float value is copied by value.
                return new ArrowHeadExtentTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared HeadExtent type singleton.
                get { return (ArrowHeadExtentTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait type for controlling the head height
        /// </summary>
        public class ArrowHeadHeightTraitType : FloatTraitType
        {
            /// <summary>
            /// The value is stored independently of HeadExtent, and no relation between the two is
            /// checked.
            /// </summary>
            public ArrowHeadHeightTraitType() : base("Components-Annotations-Arrow-HeadHeightTrait", "HeadHeightTrait") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowHeadHeightTraitType Instance = new ArrowHeadHeightTraitType();
        }

        /// <summary>
        /// The trait for controlling the head height
        /// </summary>
        public class ArrowHeadHeightTrait : FloatTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowHeadHeightTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The head height</param>
            public ArrowHeadHeightTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<float> newInstance()
            {
                // The copy keeps the same Owner and the same height value.
                return new ArrowHeadHeightTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared HeadHeight type singleton.
                get { return (ArrowHeadHeightTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait type for determining whether an arrow is always on top
        /// </summary>
        public class ArrowAlwaysOnTopTraitType : BoolTraitType
        {
            /// <summary>
            /// The identifier has no "Trait" suffix, like the LockAspect and DoubleHeaded
            /// identifiers.
            /// </summary>
            public ArrowAlwaysOnTopTraitType() : base("Components-Annotations-Arrow-AlwaysOnTop", "AlwaysOnTop") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowAlwaysOnTopTraitType Instance = new ArrowAlwaysOnTopTraitType();
        }

        /// <summary>
        /// Trait for whether an arrow is always on top
        /// </summary>
        public class ArrowAlwaysOnTopTrait : BoolTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowAlwaysOnTopTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The always on top state</param>
            public ArrowAlwaysOnTopTrait(ITraitOwner owner, bool value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<bool> newInstance()
            {
                // The bool value is copied into the new trait.
                return new ArrowAlwaysOnTopTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared AlwaysOnTop type singleton.
                get { return (ArrowAlwaysOnTopTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait type for determining whether an arrow is double headed
        /// </summary>
        public class ArrowDoubleHeadedTraitType : BoolTraitType
        {
            /// <summary>
            /// This is stored as a single bool, so a double-headed arrow is either on or off with
            /// no other states.
            /// </summary>
            public ArrowDoubleHeadedTraitType() : base("Components-Annotations-Arrow-DoubleHeaded", "DoubleHeaded") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowDoubleHeadedTraitType Instance = new ArrowDoubleHeadedTraitType();
        }

        /// <summary>
        /// Trait for whether an arrow is double headed
        /// </summary>
        public class ArrowDoubleHeadedTrait : BoolTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowDoubleHeadedTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The double headed state</param>
            public ArrowDoubleHeadedTrait(ITraitOwner owner, bool value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<bool> newInstance()
            {
                // The copy keeps the same Owner and the same bool value.
                return new ArrowDoubleHeadedTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared DoubleHeaded type singleton.
                get { return (ArrowDoubleHeadedTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait type for controlling the major radius
        /// </summary>
        public class ArrowMajorRadiusTraitType : FloatTraitType
        {
            /// <summary>
            /// The identifier must stay distinct from MajorWidth, which is also a float trait type.
            /// No range is enforced on the radius.
            /// </summary>
            public ArrowMajorRadiusTraitType() : base("Components-Annotations-Arrow-MajorRadius", "MajorRadius") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static ArrowMajorRadiusTraitType Instance = new ArrowMajorRadiusTraitType();
        }

        /// <summary>
        /// The trait for controlling the major radius
        /// </summary>
        public class ArrowMajorRadiusTrait : FloatTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public ArrowMajorRadiusTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The major radius</param>
            public ArrowMajorRadiusTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<float> newInstance()
            {
                // The float value is copied by value.
                return new ArrowMajorRadiusTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared MajorRadius type singleton.
                get { return (ArrowMajorRadiusTraitType.Instance); }
            }
        }

        /// <summary>
        /// Trait type for controlling the distance between the arc arrow head with halo and the donut annotation
        /// </summary>
        public class HaloGapTraitType : FloatTraitType
        {
            /// <summary>
            /// The identifier has no "Arrow" in its short name, but it uses the same Arrow
            /// identifier prefix as the other types.
            /// </summary>
            public HaloGapTraitType() : base("Components-Annotations-Arrow-HaloGap", "HaloGap") { }

            /// <summary>
            /// A singleton for this TraitType
            /// </summary>
            internal static HaloGapTraitType Instance = new HaloGapTraitType();
        }

        /// <summary>
        /// Trait for the distance between the arc arrow head with halo and the donut annotation
        /// </summary>
        public class HaloGapTrait : FloatTrait
        {
            /// <summary>
            /// Internal constructor, required for activation. Do not call directly
            /// </summary>
            /// <param name="context">For internal use only</param>
            public HaloGapTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Not intended for direct use: use TraitManager to add this trait to an object
            /// </summary>
            /// <param name="owner">The TraitOwner (= Annotations)</param>
            /// <param name="value">The distance</param>
            public HaloGapTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates an instance of the same type and value as this object
            /// </summary>
            /// <returns>
            /// An instance of the same type and value as this object that can be added to another ITraitOwner
            /// </returns>
            protected override Trait<float> newInstance()
            {
                // The copy keeps the same Owner and the same gap distance.
                return new HaloGapTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the type of this trait (must be registered with the TraitManager before adding instances to ITraitOwners)
            /// </summary>
            public override ITraitType Type
            {
                // This returns the shared HaloGap type singleton.
                get { return (HaloGapTraitType.Instance); }
            }
        }
    }
}
