/*
 * Defines the cap-material trait of a section plane, which holds an Appearance.
 * CapMaterialTraitType carries the trait's identifier and short name. Every CapMaterialTrait
 * reports the one shared Instance as its Type, so traits of this kind compare equal by type.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits
{
    public class CapMaterialTraitType : SectionPlaneTraitType
    {
        internal CapMaterialTraitType()
            : base("Components-Model-SectionPlane-CapMaterial", "CapMaterial")
        {
        }

        internal static CapMaterialTraitType Instance = new CapMaterialTraitType();
    }

    public class CapMaterialTrait : Trait<Appearance>
    {
        public CapMaterialTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public CapMaterialTrait(ITraitOwner owner, Appearance value)
            : base(owner, value)
        {
        }

        protected override Trait<Appearance> newInstance()
        {
            // Copies keep the same owner and value.
            return new CapMaterialTrait(Owner, Value);
        }

        public override ITraitType Type 
        {
            get { return CapMaterialTraitType.Instance; }
        }
    }
}
