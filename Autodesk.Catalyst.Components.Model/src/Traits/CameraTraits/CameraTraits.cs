/*
 * Defines the camera's traits as pairs. Each trait type is kept as one shared static instance and
 * names the trait by an identifier string and a display name. Each trait holds a single value for
 * an owner: the target and position points, the up vector, the width and height, the near and far
 * values, and the projection. Every trait's Type returns its type's shared instance, so all traits
 * of one kind report the same type object. Each trait's newInstance builds a fresh trait of the
 * same class with the same owner and value.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// The constructor is internal, so outside this assembly the shared Instance is the only
    /// TargetTraitType.
    /// </summary>
    public class TargetTraitType : Point3dTraitType
    {
        internal TargetTraitType() : base("Components-Model-Camera-Target", "Target")
        {
        }

        /// <summary>
        /// Created once when the class is first used; every TargetTrait returns it from Type.
        /// </summary>
        public static TargetTraitType Instance = new TargetTraitType();
    }

    /// <summary>
    /// Holds one Point3d for its owner and is typed by TargetTraitType.
    /// </summary>
    public class TargetTrait : Trait<Point3d>
    {
        // Used by storage service.
        public TargetTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        public TargetTrait(ITraitOwner owner, Point3d value) : base(owner, value)
        {
        }

        /// <summary>
        /// Builds a new trait of the same class from this trait's owner and value; each trait class
        /// below does the same for its own kind.
        /// </summary>
        protected override Trait<Point3d> newInstance()
        {
            return new TargetTrait(Owner, Value);
        }

        /// <summary>
        /// Returns the shared type, so every target trait reports the very same type object.
        /// </summary>
        public override ITraitType Type => TargetTraitType.Instance;
    }

    public class PositionTraitType : Point3dTraitType
    {
        internal PositionTraitType() : base("Components-Model-Camera-Position", "Position")
        {
        }

        public static PositionTraitType Instance = new PositionTraitType();
    }

    public class PositionTrait : Trait<Point3d>
    {
        // Used by storage service.
        public PositionTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        public PositionTrait(ITraitOwner owner, Point3d value) : base(owner, value)
        {
        }

        protected override Trait<Point3d> newInstance()
        {
            return new PositionTrait(Owner, Value);
        }

        public override ITraitType Type => PositionTraitType.Instance;
    }

    /// <summary>
    /// The up value is a vector, so its type builds on Vector3dTraitType instead of the point type
    /// used for target and position.
    /// </summary>
    public class UpTraitType : Vector3dTraitType
    {
        internal UpTraitType() : base("Components-Model-Camera-Up", "Up")
        {
        }

        public static UpTraitType Instance = new UpTraitType();
    }

    public class UpTrait : Trait<Vector3d>
    {
        // Used by storage service.
        public UpTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        public UpTrait(ITraitOwner owner, Vector3d value) : base(owner, value)
        {
        }

        protected override Trait<Vector3d> newInstance()
        {
            return new UpTrait(Owner, Value);
        }

        public override ITraitType Type => UpTraitType.Instance;
    }

    /// <summary>
    /// Width and height each hold a double, and their types build on DoubleTraitType.
    /// </summary>
    public class WidthTraitType : DoubleTraitType
    {
        internal WidthTraitType() : base("Components-Model-Camera-Width", "Width")
        {
        }

        public static WidthTraitType Instance = new WidthTraitType();
    }

    public class WidthTrait : Trait<double>
    {
        // Used by storage service.
        public WidthTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        public WidthTrait(ITraitOwner owner, double value) : base(owner, value)
        {
        }

        protected override Trait<double> newInstance()
        {
            return new WidthTrait(Owner, Value);
        }

        public override ITraitType Type => WidthTraitType.Instance;
    }

    public class HeightTraitType : DoubleTraitType
    {
        internal HeightTraitType() : base("Components-Model-Camera-Height", "Height")
        {
        }

        public static HeightTraitType Instance = new HeightTraitType();
    }

    public class HeightTrait : Trait<double>
    {
        // Used by storage service.
        public HeightTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        public HeightTrait(ITraitOwner owner, double value) : base(owner, value)
        {
        }

        protected override Trait<double> newInstance()
        {
            return new HeightTrait(Owner, Value);
        }

        public override ITraitType Type => HeightTraitType.Instance;
    }

    /// <summary>
    /// The near, far and projection types derive straight from TraitType instead of from a
    /// value-specific trait type.
    /// </summary>
    public class NearTraitType : TraitType
    {
        internal NearTraitType() : base("Components-Model-Camera-Near", "Near")
        {
        }

        public static NearTraitType Instance = new NearTraitType();
    }

    /// <summary>
    /// Holds one double for its owner, as WidthTrait does, but is typed by NearTraitType.
    /// </summary>
    public class NearTrait : Trait<double>
    {
        // Used by storage service.
        public NearTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        public NearTrait(ITraitOwner owner, double value) : base(owner, value)
        {
        }

        protected override Trait<double> newInstance()
        {
            return new NearTrait(Owner, Value);
        }

        public override ITraitType Type => NearTraitType.Instance;
    }

    public class FarTraitType : TraitType
    {
        internal FarTraitType() : base("Components-Model-Camera-Far", "Far")
        {
        }

        public static FarTraitType Instance = new FarTraitType();
    }

    public class FarTrait : Trait<double>
    {
        // Used by storage service.
        public FarTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        public FarTrait(ITraitOwner owner, double value) : base(owner, value)
        {
        }

        protected override Trait<double> newInstance()
        {
            return new FarTrait(Owner, Value);
        }

        /// <summary>
        /// Returning FarTraitType's shared instance is what sets a far trait apart from a near one,
        /// since both hold a double.
        /// </summary>
        public override ITraitType Type => FarTraitType.Instance;
    }

    public class ProjectionTraitType : TraitType
    {
        internal ProjectionTraitType() : base("Components-Model-Camera-Projection", "Projection")
        {
        }

        public static ProjectionTraitType Instance = new ProjectionTraitType();
    }

    /// <summary>
    /// Holds a CameraProjection value for its owner; newInstance passes that value to the new
    /// trait.
    /// </summary>
    public class ProjectionTrait : Trait<CameraProjection>
    {
        // Used by storage service.
        public ProjectionTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        public ProjectionTrait(ITraitOwner owner, CameraProjection value) : base(owner, value)
        {
        }

        protected override Trait<CameraProjection> newInstance()
        {
            return new ProjectionTrait(Owner, Value);
        }

        public override ITraitType Type => ProjectionTraitType.Instance;
    }
}
