/*
 * Declares six style traits an annotation entity can carry: color, line weight, opacity, line
 * scale, visibility and line type. Each kind is a pair of nested classes: a trait that holds a
 * typed value for an owner, and a trait type that identifies that kind. Every trait's Type
 * property returns the single static Instance of its type class, so all traits of one kind share
 * one type object. The outer EntityStyleTraits class holds no state and only groups the pairs.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Traits
{
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using System.Drawing;

    public class EntityStyleTraits
    {
        public EntityStyleTraits()
        {
        }

        #region Classes

        #region Style Color

        /// <summary>
        /// Derives from LineColorTrait rather than a plain color trait, so it inherits that class's
        /// behavior while reporting its own style trait type.
        /// </summary>
        public class StyleColorTrait : LineColorTrait
        {
            /// <summary>
            /// Takes an activation context and passes it straight to the base, for creating the
            /// trait through a registered type; the other constructor sets owner and value
            /// directly.
            /// </summary>
            public StyleColorTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public StyleColorTrait(ITraitOwner owner, Color value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return StyleColorTraitType.Instance;
                }
            }

            /// <summary>
            /// Builds a new StyleColorTrait with this trait's owner and current value; Color is a
            /// struct, so the new trait holds its own copy of the color.
            /// </summary>
            protected override Trait<Color> newInstance()
            {
                return new StyleColorTrait(Owner, Value);
            }
        }

        public class StyleColorTraitType : ColorTraitType
        {
            /// <summary>
            /// Internal, so only this assembly can create one; the base receives a namespaced key
            /// string and the short name StyleColor.
            /// </summary>
            internal StyleColorTraitType()
                : base("Components-Publisher-Plugins-Annotations-Style-LineColor", "StyleColor")
            {
            }

            #region Fields

            /// <summary>
            /// Created when the class is first initialized, before any trait can read it through
            /// Type.
            /// </summary>
            internal static StyleColorTraitType Instance = new StyleColorTraitType();

            #endregion Fields
        }

        #endregion Style Color

        #region Style Weight

        /// <summary>
        /// Weight is held as a double; the type it reports, StyleLineWeightTraitType, is declared
        /// further down.
        /// </summary>
        public class StyleLineWeightTrait : DoubleTrait
        {
            public StyleLineWeightTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public StyleLineWeightTrait(ITraitOwner owner, double value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return StyleLineWeightTraitType.Instance;
                }
            }

            /// <summary>
            /// Each newInstance in this file returns the same concrete class, so the new trait
            /// reports the same Type as the one it was made from.
            /// </summary>
            protected override Trait<double> newInstance()
            {
                return new StyleLineWeightTrait(Owner, Value);
            }
        }

        /// <summary>
        /// Opacity uses a float where the weight and scale traits use double, so its type derives
        /// from FloatTraitType.
        /// </summary>
        public class StyleOpacityTrait : FloatTrait
        {
            public StyleOpacityTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public StyleOpacityTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return StyleOpacityTraitType.Instance;
                }
            }

            protected override Trait<float> newInstance()
            {
                return new StyleOpacityTrait(Owner, Value);
            }
        }

        public class StyleOpacityTraitType : FloatTraitType
        {
            internal StyleOpacityTraitType()
                : base("Components-Publisher-Plugins-Annotations-Style-Opacity", "StyleOpacity")
            {
            }

           
            internal static StyleOpacityTraitType Instance = new StyleOpacityTraitType();
        }

        public class StyleLineWeightTraitType : DoubleTraitType
        {
            internal StyleLineWeightTraitType()
                : base("Components-Publisher-Plugins-Annotations-Style-LineWeight", "StyleWeight")
            {
            }

            #region Fields

            internal static StyleLineWeightTraitType Instance = new StyleLineWeightTraitType();

            #endregion Fields
        }

        /// <summary>
        /// Line scale uses the double trait base like line weight but has its own key and name, so
        /// the two values stay separate traits.
        /// </summary>
        public class StyleLineScaleTraitType : DoubleTraitType
        {
            internal StyleLineScaleTraitType()
                : base("Components-Publisher-Plugins-Annotations-Style-StyleLineScale", "StyleLineScale")
            {
            }

            #region Fields

            internal static StyleLineScaleTraitType Instance = new StyleLineScaleTraitType();

            #endregion Fields
        }

        public class StyleLineScaleTrait : DoubleTrait
        {
            public StyleLineScaleTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public StyleLineScaleTrait(ITraitOwner owner, double value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return StyleLineScaleTraitType.Instance;
                }
            }

            protected override Trait<double> newInstance()
            {
                return new StyleLineScaleTrait(Owner, Value);
            }
        }

        #endregion Style Weight

        #region Visibility

        public class StyleVisibleTrait : BoolTrait
        {
            public StyleVisibleTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public StyleVisibleTrait(ITraitOwner owner, bool value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return StyleVisibleTraitType.Instance;
                }
            }

            protected override Trait<bool> newInstance()
            {
                return new StyleVisibleTrait(Owner, Value);
            }
        }

        public class StyleVisibleTraitType : BoolTraitType
        {
            internal StyleVisibleTraitType()
                : base("Components-Publisher-Plugins-Annotations-Style-Visible", "StyleVisible")
            {
            }

            #region Fields

            internal static StyleVisibleTraitType Instance = new StyleVisibleTraitType();

            #endregion Fields
        }

        #endregion Visibility

        #region Style Line Type

        /// <summary>
        /// Line type is stored as a string, so the trait made by newInstance shares the same
        /// immutable string value.
        /// </summary>
        public class StyleLineTypeTrait : StringTrait
        {
            public StyleLineTypeTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public StyleLineTypeTrait(ITraitOwner owner, string value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return StyleLineTypeTraitType.Instance;
                }
            }

            protected override Trait<string> newInstance()
            {
                return new StyleLineTypeTrait(Owner, Value);
            }
        }

        public class StyleLineTypeTraitType : StringTraitType
        {
            internal StyleLineTypeTraitType()
                : base("Components-Publisher-Plugins-Annotations-Style-LineType", "StyleLineType")
            {
            }

            #region Fields

            /// <summary>
            /// Last of the six type singletons; each key passed to a base constructor in this file
            /// is distinct, and so is each short name.
            /// </summary>
            internal static StyleLineTypeTraitType Instance = new StyleLineTypeTraitType();

            #endregion Fields
        }

        #endregion Style Line Type

        #endregion Classes
    }
}
