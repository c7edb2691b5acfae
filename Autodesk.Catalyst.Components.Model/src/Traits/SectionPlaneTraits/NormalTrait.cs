/*
 * Defines the normal-direction trait of a section plane, a Vector3dTrait. NormalTraitType holds
 * the identifier and name, and its constructor is internal. The static Instance is the single type
 * that every NormalTrait returns, so type comparisons match all normal traits.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits
{
    public class NormalTraitType : SectionPlaneTraitType
    {
        internal NormalTraitType()
            : base("Components-Model-SectionPlane-Normal", "Normal")
        {
        }

        internal static NormalTraitType Instance = new NormalTraitType();
    }

    public class NormalTrait : Vector3dTrait
    {
        public NormalTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public NormalTrait(ITraitOwner owner, Vector3d value)
            : base(owner, value)
        {
        }

        protected override Trait<Vector3d> newInstance()
        {
            // The copy shares the owner and value.
            return new NormalTrait(Owner, Value);
        }

        public override ITraitType Type 
        {
            get { return NormalTraitType.Instance; }
        }
    }
}
