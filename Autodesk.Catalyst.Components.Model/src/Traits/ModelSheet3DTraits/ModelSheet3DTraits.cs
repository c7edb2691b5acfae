/*
 * Defines the traits stored on a 3D model sheet: a set of isolated objects given as PathedObjects,
 * a background, a display mode, a lighting mode, and two boolean switches for ground shadow and
 * floor reflection. Every trait class pairs with a trait type whose static Instance it returns
 * from Type, and each newInstance override builds a new trait of its own class with the same owner
 * and value. The background, display mode and lighting mode types set Styleable in their
 * constructors; the isolated-objects and boolean types leave that setting to their base classes.
 */
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;


namespace Autodesk.Catalyst.Components.Model.Traits.ModelSheet3DTraits
{
    /// <summary>
    /// IsolatedObjects trait type.
    /// </summary>
    public class IsolatedObjectsTraitType : PathedObjectSetTraitType
    {
        internal IsolatedObjectsTraitType() : base("Components-Model-ModelSheet3D-IsolatedObjects",
                                                   "IsolatedObjects")
        {
        }

        /// <summary>
        /// Internal singleton; every IsolatedObjectsTrait reports this one object from Type.
        /// </summary>
        internal static IsolatedObjectsTraitType Instance = new IsolatedObjectsTraitType();
    }

    /// <summary>
    /// IsolatedObjects trait.
    /// </summary>
    public class IsolatedObjectsTrait : PathedObjectSetTrait
    {
        // Used by storage service.
        public IsolatedObjectsTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        // Used by derived action functions.
        public IsolatedObjectsTrait(ITraitOwner owner, Set<PathedObject> value) : base(owner, value)
        {
        }

        /// <summary>
        /// Hands the current set to the new trait's constructor; this method itself builds no new
        /// set.
        /// </summary>
        protected override Trait<Set<PathedObject>> newInstance()
        {
            return new IsolatedObjectsTrait(Owner, Value);
        }

        /// <inheritdoc cref="ITrait.Type"/>
        public override ITraitType Type => IsolatedObjectsTraitType.Instance;
    }

    /// <summary>
    /// Background trait type.
    /// </summary>
    public class BackgroundTraitType : TraitType
    {
        internal BackgroundTraitType() :
            base("Components-Model-ModelSheet3D-Background", "Background")
        {
            // Set in the constructor, so the flag already holds when Instance is created.
            Styleable = true;
        }

        /// <summary>
        /// Public, unlike the isolated-objects and boolean Instance fields, so code outside this
        /// assembly can reach the background type directly.
        /// </summary>
        public static BackgroundTraitType Instance = new BackgroundTraitType();
    }

    /// <summary>
    /// Background trait.
    /// </summary>
    public class BackgroundTrait : Trait<IBackground>
    {
        // Used by storage service.
        public BackgroundTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        // Used by derived action functions.
        public BackgroundTrait(ITraitOwner owner, IBackground value) : base(owner, value)
        {
        }

        /// <summary>
        /// Passes the same IBackground object to the new BackgroundTrait's constructor, keeping the
        /// owner and the concrete class.
        /// </summary>
        protected override Trait<IBackground> newInstance()
        {
            return new BackgroundTrait(Owner, Value);
        }

        /// <inheritdoc cref="ITrait.Type"/>
        public override ITraitType Type => BackgroundTraitType.Instance;
    }

    /// <summary>
    /// DisplayMode trait type.
    /// </summary>
    public class DisplayModeTraitType : TraitType
    {
        internal DisplayModeTraitType() : base("Components-Model-ModelSheet3D-DisplayMode", "DisplayMode")
        {
            // Same Styleable setup as the background type.
            Styleable = true;
        }

        /// <summary>
        /// Public singleton returned by every DisplayModeTrait's Type property.
        /// </summary>
        public static DisplayModeTraitType Instance = new DisplayModeTraitType();
    }

    /// <summary>
    /// DisplayMode trait.
    /// </summary>
    public class DisplayModeTrait : Trait<DisplayMode>
    {
        // Used by storage service.
        public DisplayModeTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        // Used by derived action functions.
        public DisplayModeTrait(ITraitOwner owner, DisplayMode value) : base(owner, value)
        {
        }

        protected override Trait<DisplayMode> newInstance()
        {
            // The DisplayMode value and owner carry over to a new DisplayModeTrait.
            return new DisplayModeTrait(Owner, Value);
        }

        /// <inheritdoc cref="ITrait.Type"/>
        public override ITraitType Type => DisplayModeTraitType.Instance;
    }

    /// <summary>
    /// LightingMode trait type.
    /// </summary>
    public class LightingModeTraitType : TraitType
    {
        internal LightingModeTraitType() : base("Components-Model-ModelSheet3D-LightingMode", "LightingMode")
        {
            // Same Styleable setup as the background and display mode types.
            Styleable = true;
        }

        /// <summary>
        /// Public singleton returned by every LightingModeTrait's Type property.
        /// </summary>
        public static LightingModeTraitType Instance = new LightingModeTraitType();
    }

    /// <summary>
    /// LightingMode trait.
    /// </summary>
    public class LightingModeTrait : Trait<LightingMode>
    {
        // Used by storage service.
        public LightingModeTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        // Used by derived action functions.
        public LightingModeTrait(ITraitOwner owner, LightingMode value) : base(owner, value)
        {
        }

        protected override Trait<LightingMode> newInstance()
        {
            // The LightingMode value and owner carry over to a new LightingModeTrait.
            return new LightingModeTrait(Owner, Value);
        }

        /// <inheritdoc cref="ITrait.Type"/>
        public override ITraitType Type => LightingModeTraitType.Instance;
    }

    /// <summary>
    ///    GroundShadow traitType
    /// </summary>
    public class GroundShadowTraitType : BoolTraitType
    {
        /// <summary>
        /// Unlike the three types above, this one does not set Styleable; the strings passed to the
        /// base use ShowGroundShadow rather than the class name.
        /// </summary>
        internal GroundShadowTraitType() : base("Components-Model-ModelSheet3D-ShowGroundShadow",
                                                "ShowGroundShadow")
        {
        }

        /// <summary>
        /// Internal singleton returned by every GroundShadowTrait's Type property.
        /// </summary>
        internal static GroundShadowTraitType Instance = new GroundShadowTraitType();
    }

    /// <summary>
    ///    GroundShadow trait
    /// </summary>
    public class GroundShadowTrait : BoolTrait
    {
        // Used by storage service
        public GroundShadowTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        // used by derived action functions
        public GroundShadowTrait(ITraitOwner owner, bool value) : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            // Copies the flag and owner into a new GroundShadowTrait so the copy still reports
            // GroundShadowTraitType.
            return new GroundShadowTrait(Owner, Value);
        }

        /// <inheritdoc cref="ITrait.Type"/>
        public override ITraitType Type => GroundShadowTraitType.Instance;
    }

    /// <summary>
    ///    FloorReflection traitType
    /// </summary>
    public class FloorReflectionTraitType : BoolTraitType
    {
        /// <summary>
        /// Built the same way as the ground shadow type, with ShowFloorReflection in its strings
        /// and no Styleable setting.
        /// </summary>
        internal FloorReflectionTraitType() : base("Components-Model-ModelSheet3D-ShowFloorReflection",
                                                   "ShowFloorReflection")
        {
        }

        /// <summary>
        /// Internal singleton returned by every FloorReflectionTrait's Type property.
        /// </summary>
        internal static FloorReflectionTraitType Instance = new FloorReflectionTraitType();
    }

    /// <summary>
    ///    FloorReflection trait
    /// </summary>
    public class FloorReflectionTrait : BoolTrait
    {
        // Used by storage service
        public FloorReflectionTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        // used by derived action functions
        public FloorReflectionTrait(ITraitOwner owner, bool value) : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            // Copies the flag and owner into a new FloorReflectionTrait so the copy still reports
            // FloorReflectionTraitType.
            return new FloorReflectionTrait(Owner, Value);
        }

        /// <inheritdoc cref="ITrait.Type"/>
        public override ITraitType Type => FloorReflectionTraitType.Instance;
    }
}
