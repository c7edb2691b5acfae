/*
 * Declares the traits used by annotations: a boolean visibility and a 2D point position. Each
 * trait class reports one shared type object through Type and copies itself through newInstance
 * with the same owner and value. The visibility type replaces blending with a step rule. When the
 * two end values differ, that rule keeps the annotation hidden for every parameter strictly
 * between 0 and 1.
 */
namespace Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits
{
    public class VisibilityTraitType : Interfaces.Traits.BoolTraitType
    {
        public static VisibilityTraitType Instance = new VisibilityTraitType();

        public VisibilityTraitType() : base("Components-Model-Annotation-Visibility", "Visibility") { }

        /// <summary>
        /// The result steps instead of blending. Equal end values give a clone of the initial
        /// value; otherwise the false end wins for any parameter strictly inside 0 to 1. For true
        /// to false, parameter 0 gives true and 0.3 gives false; for false to true, 0.99 gives
        /// false and 1 gives true.
        /// </summary>
        public override Interfaces.Traits.ITrait Interpolate(Interfaces.Traits.ITrait initialValue,
                                                              Interfaces.Traits.ITrait finalValue,
                                                              double parameter)
        {
            var initial = initialValue as VisibilityTrait;
            var final = finalValue as VisibilityTrait;
            if (initialValue != null && finalValue != null)
            {
                if (initial.Value == final.Value)
                {
                    return initial.Clone();
                }
                else if (initial.Value)
                {
                    if (parameter > 0)
                    {
                        return final.Clone();
                    }
                    else
                    {
                        return initial.Clone();
                    }
                }
                else if (final.Value)
                {
                    if (parameter < 1)
                    {
                        return initial.Clone();
                    }
                    else
                    {
                        return final.Clone();
                    }
                }
            }
            // Reached when either end value is null, so the base type decides the result.
            return base.Interpolate(initialValue, finalValue, parameter);
        }
    }

    public class VisibilityTrait : Interfaces.Traits.BoolTrait
    {
        public VisibilityTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The owner's visibility trait as a key, to look it up in a layer.
        /// </summary>
        public VisibilityTrait(Interfaces.Traits.ITraitOwner owner)
            : base(owner, true)
        {
        }

        /// <summary>
        /// Used by newInstance, so a copy keeps both the owner and the current value.
        /// </summary>
        public VisibilityTrait(Interfaces.Traits.ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Interfaces.Traits.Trait<bool> newInstance()
        {
            return new VisibilityTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return VisibilityTraitType.Instance; }
        }
    }

    public class Position2dTraitType : Interfaces.Traits.Point2dTraitType
    {
        public static Position2dTraitType Instance = new Position2dTraitType();

        /// <summary>
        /// Apart from its identifier and display name, all behaviour of this type is inherited from
        /// Point2dTraitType.
        /// </summary>
        public Position2dTraitType() : base("Components-Annotations-Annotation-Position", "Position")
        {
        }
    }

    public class Position2dTrait : Interfaces.Traits.Point2dTrait
    {
        public Position2dTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context) { }

        public Position2dTrait(Interfaces.Traits.ITraitOwner owner,
                                Core.Math.Point2d value)
            : base(owner, value) { }

        protected override Interfaces.Traits.Trait<Core.Math.Point2d> newInstance()
        {
            return new Position2dTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return Position2dTraitType.Instance; }
        }
    }
}
