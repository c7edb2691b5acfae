/*
 * Defines the canvas row height as a float trait. It is paired with a type class whose single
 * shared instance every height trait reports as its Type.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    public class CanvasRowTraits
    {
        public class CanvasRowHeightTraitType : FloatTraitType
        {
            internal static CanvasRowHeightTraitType Instance = new CanvasRowHeightTraitType();
            /// <summary>
            /// Passes two fixed strings to the base float trait type.
            /// </summary>
            internal CanvasRowHeightTraitType() : base("Components-Annotations-CanvasRow-Height", "Height")
            {
            }
        }

        public class CanvasRowHeightTrait : FloatTrait
        {
            public CanvasRowHeightTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            public CanvasRowHeightTrait(ITraitOwner owner, float value) : base(owner, value)
            {
            }

            /// <summary>
            /// The copy keeps the same owner and value as this trait, so a clone still belongs to
            /// the original owner.
            /// </summary>
            protected override Trait<float> newInstance()
            {
                return new CanvasRowHeightTrait(this.Owner, this.Value);
            }

            public override ITraitType Type
            {
                get
                {
                    // Every height trait returns this one shared type object instead of building a
                    // new one.
                    return CanvasRowHeightTraitType.Instance;
                }
            }
        }
    }
}
