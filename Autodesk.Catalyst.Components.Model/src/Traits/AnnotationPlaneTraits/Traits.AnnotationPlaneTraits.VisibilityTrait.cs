using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;

namespace Autodesk.Catalyst.Components.Model.Traits.AnnotationPlaneTraits
{
    /// <summary>
    /// Trait Visibility of AnnotationPlane.
    /// </summary>
    public class VisibilityTrait : BoolTrait
    {
        /// <summary>
        /// Constructor for the context.
        /// </summary>
        /// <param name="context">context.</param>
        public VisibilityTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Visibility trait constructor.
        /// </summary>
        /// <param name="owner">ITraitOwner object.</param>
        /// <param name="value">Value of visibility trait.</param>
         public VisibilityTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        /// <summary>
        /// Overridden function of the Trait class.
        /// </summary>
        /// <returns> A new Visibility trait for the owner with the visibility value.</returns>
        protected override Trait<bool> newInstance()
        {
            // The copy keeps the same owner and the current value, so it reports the same trait
            // type as the original.
            return new VisibilityTrait(Owner, Value);
        }

        /// <summary>
        /// Returns the trait type.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                // Every instance reports the shared singleton type, so type comparisons work by
                // reference.
                return VisibilityTraitType.Instance;
            }
        }
    } // class VisibilityTrait
}
