using System;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Annotations.Properties;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    /// <summary>
    /// Implements custom traits for <see cref="Shape" />.
    /// </summary>
    internal class ShapeTraits
    {

        #region Position trait
        /// <summary>
        /// Implement Position trait and type to store the Position parameter of each pre-defined or
        /// user-defined <see cref="Shape" />.
        /// </summary>
        public class PositionTraitType : Point3dTraitType
        {
            /// <summary>
            /// Constructs a new instance of <see cref="PositionTraitType"/> with default values.
            /// </summary>
            internal PositionTraitType()
                : base("Components-Annotations-Shape-Position", "Position")
            {
            }

            /// <summary>
            /// This is the single shared type instance that every Shape PositionTrait returns from
            /// Type, so all shape positions report the same trait type.
            /// </summary>
            internal static PositionTraitType Instance = new PositionTraitType();
        }

        /// <summary>
        /// Stores a Position value for annotation shape.
        /// </summary>
        public class PositionTrait : Point3dTrait
        {
            /// <summary>
            /// Constructs a new instance of <see cref="PositionTrait"/>.
            /// </summary>
            /// <param name="context">
            /// The activation context of this and all nested objects used in activation.
            /// This cannot be null. It does not have to be activated, initialized, or support token resolution.
            /// </param>
            public PositionTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Constructs a new instance of <see cref="PositionTrait"/> with specified owner and value.
            /// </summary>
            /// <param name="owner">
            /// The trait owner
            /// </param>
            /// <param name="value">
            /// The value
            /// </param>
            public PositionTrait(ITraitOwner owner, Point3d value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates a new instance of itself.
            /// This is used by <see cref="Trait.Clone()"/>.
            /// Do not implement this yourself. Instead, tell codegen gendoc to implement it.
            /// </summary>
            /// <returns>a new instance of itself</returns>
            protected override Trait<Point3d> newInstance()
            {
                // The clone keeps the same owner and position value. Point3d is passed by value,
                // so the clone carries its own copy of the point.
                return new PositionTrait(Owner, Value);
            }

            /// <summary>
            /// Gets the static <b>ITraitType</b> for this type.
            /// </summary>
            public override ITraitType Type
            {
                // Every instance returns the shared static type instead of making a new one, so
                // trait types can be compared by reference.
                get
                {
                    // This refers to the nested ShapeTraits.PositionTraitType, and not to the
                    // ImageBlockTraits type that has the same name.
                    return PositionTraitType.Instance;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// This class mirrors ShapeTraits but uses its own type identifier, so an ImageBlock position
    /// is kept apart from a Shape position even though both are called "Position".
    /// </summary>
    internal class ImageBlockTraits
    {
        #region Position trait
        /// <summary>
        /// Implement Position trait and type to store the Position parameter of each pre-defined or
        /// user-defined <see cref="ImageBlock" />.
        /// </summary>
        public class PositionTraitType : Point3dTraitType
        {
            /// <summary>
            /// Constructs a new instance of <see cref="PositionTraitType"/> with default values.
            /// </summary>
            internal PositionTraitType()
                : base("Components-Annotations-ImageBlock-Position", "Position")
            {
            }

            /// <summary>
            /// The trait type implementation to be used.
            /// </summary>
            internal static PositionTraitType Instance = new PositionTraitType();
        }

        /// <summary>
        /// Stores a Position value for ImageBlock.
        /// </summary>
        public class PositionTrait : Point3dTrait
        {
            /// <summary>
            /// Constructs a new instance of <see cref="PositionTrait"/>.
            /// </summary>
            /// <param name="context">
            /// The activation context of this and all nested objects used in activation.
            /// This cannot be null. It does not have to be activated, initialized, or support token resolution.
            /// </param>
            public PositionTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            /// <summary>
            /// Constructs a new instance of <see cref="PositionTrait"/> with specified owner and value.
            /// </summary>
            /// <param name="owner">
            /// The trait owner
            /// </param>
            /// <param name="value">
            /// The value
            /// </param>
            public PositionTrait(ITraitOwner owner, Point3d value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Creates a new instance of itself.
            /// This is used by <see cref="Trait.Clone()"/>.
            /// Do not implement this yourself. Instead, tell codegen gendoc to implement it.
            /// </summary>
            /// <returns>a new instance of itself</returns>
            protected override Trait<Point3d> newInstance()
            {
                // The clone keeps the same owner and value, matching the Shape position trait.
                return new PositionTrait(Owner, Value);
            }

            /// <summary>
            /// Gets the static <b>ITraitType</b> for this type.
            /// </summary>
            public override ITraitType Type
            {
                // The type is resolved inside the enclosing ImageBlockTraits, which gives the
                // ImageBlock identifier.
                get
                {
                    // This returns the ImageBlock type instance, so the trait reports a type that
                    // is separate from the Shape position trait.
                    return PositionTraitType.Instance;
                }
            }
        }
        #endregion
    }

 
}
