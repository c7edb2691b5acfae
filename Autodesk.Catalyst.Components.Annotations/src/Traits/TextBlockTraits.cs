/*
 * Groups the position traits used for text blocks, in a 3D and a 2D form. Each form has a trait
 * type with a shared static Instance and an identifier string, and a trait class whose Type
 * returns that Instance. Each trait class can be created from an activation context or from an
 * owner and value, and its newInstance copies both the owner and the value. Both trait types share
 * the display name "Position" but have distinct identifiers.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    class TextBlockTraits
    {
        #region Constructors
        #endregion

        #region Public methods

        public class PositionTraitType : Interfaces.Traits.Point3dTraitType
        {
            internal PositionTraitType() : base(
                "Components-Annotations-TextBlock-Position",
                "Position")
            {
            }
            /// <summary>
            /// The single shared 3D position type; PositionTrait.Type returns this object.
            /// </summary>
            internal static PositionTraitType Instance = new PositionTraitType();
        }

        public class PositionTrait : Interfaces.Traits.Point3dTrait
        {

            #region Constructors

            /// <summary>
            /// Used when a trait is re-activated from stored data rather than created with a value.
            /// </summary>
            public PositionTrait(IRegisteredTypeActivationContext context) :
                base (context)
            { }

            public PositionTrait(
                ITraitOwner owner,
                Point3d value) :
                base(owner, value)
            {
            }

            #endregion

            #region Public methods
            #endregion

            #region Public properties

            /// <summary>
            /// Produces a new trait with the same owner and point value.
            /// </summary>
            protected override Trait<Point3d> newInstance()
            {
                return new PositionTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get
                {
                    return PositionTraitType.Instance;
                }
            }

            #endregion
        }

        public class Position2dTraitType : Interfaces.Traits.Point2dTraitType
        {
            #region Constructors

            /// <summary>
            /// Unlike the 3D type, this constructor is public, so instances other than the shared
            /// one can be created.
            /// </summary>
            public Position2dTraitType() : base(
                "Components-Annotations-TextBlock-Position2d",
                "Position")
            {
            }

            /// <summary>
            /// The shared 2D position type that Position2dTrait.Type returns.
            /// </summary>
            public static Position2dTraitType Instance =
                new Position2dTraitType();           

            #endregion
        }

        public class Position2dTrait : Interfaces.Traits.Point2dTrait
        {
            #region Constructors

            public Position2dTrait(IRegisteredTypeActivationContext context) :
                base(context)
            { }

            public Position2dTrait(ITraitOwner owner,
                Point2d value)
                : base(owner, value)
            {
            }

            #endregion

            #region Public methods
            #endregion

            #region Public properties

            /// <summary>
            /// Produces a new 2D position trait with the same owner and point value.
            /// </summary>
            protected override Trait<Point2d> newInstance()
            {
                return new Position2dTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get
                {
                    return Position2dTraitType.Instance;
                }
            }

            #endregion           
        }       

        #endregion
    }
}
