/*
 * Defines the traits that style an elbow trail: a float weight, a color, an integer dash count and
 * a float halo gap. Each trait class is paired with a type class, and the trait's Type property
 * reports that type class's static Instance. Each trait overrides newInstance to build a copy that
 * carries the same owner and value. Every trait has two constructors: one for activation through a
 * registered type context and one for direct creation from an owner and a value.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    public class TrailElbowTraits
    {
        public class WeightTraitType : FloatTraitType
        {
            internal static WeightTraitType Instance = new WeightTraitType();

            public WeightTraitType() : base("Components-Annotations-ElbowTrailTraits-Weight", "WeightTrait")
            {
            }
        }

        public class WeightTrait : FloatTrait
        {
            /// <summary>
            /// Used when the trait is created through the registered type activation context rather
            /// than from an owner and a value.
            /// </summary>
            public WeightTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            public WeightTrait(ITraitOwner owner, float value) : base(owner, value)
            {
            }

            protected override Trait<float> newInstance()
            {
                // Builds a WeightTrait rather than a plain float trait, so the copy keeps
                // reporting the weight type.
                return new WeightTrait(this.Owner, this.Value);
            }

            public override ITraitType Type
            {
                get
                {
                    // All weight traits report this one shared type object.
                    return WeightTraitType.Instance;
                }
            }
        }

        public class TrailColorTraitType : ColorTraitType
        {
            internal static TrailColorTraitType Instance = new TrailColorTraitType();

            internal TrailColorTraitType() : base("Components-Annotations-ElbowTrailTraits-ColorTrait", "ColorTrait")
            {
            }
        }

        /// <summary>
        /// Inherits from LineColorTrait but overrides Type, so it reports the trail color type
        /// rather than whatever type the base class reports.
        /// </summary>
        public class ColorTrait : LineColorTrait
        {
            public ColorTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            public ColorTrait(ITraitOwner owner, Color value) : base(owner, value)
            {
            }

            protected override Trait<Color> newInstance()
            {
                // Built as ColorTrait rather than as the base class, so the copy keeps reporting
                // the trail color type.
                return new ColorTrait(this.Owner, this.Value);
            }

            public override ITraitType Type
            {
                get
                {
                    return TrailColorTraitType.Instance;
                }
            }
        }

        /// <summary>
        /// Dashes are held as an integer, unlike the other trail traits, which hold float or Color
        /// values.
        /// </summary>
        public class DashesTraitType : IntTraitType
        {
            internal static DashesTraitType Instance = new DashesTraitType();

            public DashesTraitType() : base("Components-Annotations-ElbowTrailTraits-DashesTrait", "DashesTrait")
            {
            }
        }

        public class DashesTrait : IntTrait
        {
            public DashesTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            public DashesTrait(ITraitOwner owner, int value) : base(owner, value)
            {
            }

            protected override Trait<int> newInstance()
            {
                // The copy shares the owner and takes the same integer value.
                return new DashesTrait(this.Owner, this.Value);
            }

            public override ITraitType Type
            {
                get
                {
                    return DashesTraitType.Instance;
                }
            }
        }

        public class HaloGapTraitType : FloatTraitType
        {
            internal static HaloGapTraitType Instance = new HaloGapTraitType();

            /// <summary>
            /// Passes this trait's own two strings to the float type base, so it stays distinct
            /// from the weight type.
            /// </summary>
            public HaloGapTraitType() : base("Components-Annotations-ElbowTrailTraits-HaloGapTrait", "HaloGapTrait")
            {
            }
        }

        public class HaloGapTrait : FloatTrait
        {
            public HaloGapTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            public HaloGapTrait(ITraitOwner owner, float value) : base(owner, value)
            {
            }

            protected override Trait<float> newInstance()
            {
                // As with the other trail traits, the copy keeps the owner and the gap value.
                return new HaloGapTrait(this.Owner, this.Value);
            }

            public override ITraitType Type
            {
                get
                {
                    return HaloGapTraitType.Instance;
                }
            }
        }
    }
}
