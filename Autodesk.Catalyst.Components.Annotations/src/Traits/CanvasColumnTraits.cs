/*
 * Defines a float trait for a canvas column's width, together with its type descriptor. Every
 * trait instance reports the one shared type object, and copies keep the same owner and value.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    public class CanvasColumnTraits
    {
        /// <summary>
        /// Registered under an identifier string with the display name "Width". The constructor is
        /// internal, so outside this assembly only the static Instance is available.
        /// </summary>
        public class CanvasColumnWidthTraitType : FloatTraitType
        {
            internal CanvasColumnWidthTraitType() : base("Components-Annotations-CanvasColumn-Width", "Width") { }
            internal static CanvasColumnWidthTraitType Instance = new CanvasColumnWidthTraitType();
        }

        public class CanvasColumnWidthTrait : FloatTrait
        {
            public CanvasColumnWidthTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public CanvasColumnWidthTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            /// <summary>
            /// Copies the trait with the same owner and current value.
            /// </summary>
            protected override Trait<float> newInstance()
            {
                return new CanvasColumnWidthTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the shared instance, so comparing Type between two width traits matches by
            /// reference.
            /// </summary>
            public override ITraitType Type
            {
                get
                {
                    return CanvasColumnWidthTraitType.Instance;
                }
            }
        }
    }
}
