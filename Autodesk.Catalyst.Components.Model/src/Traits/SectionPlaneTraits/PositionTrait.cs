/*
 * Trait holding a section plane's position as a Point3d. newInstance copies the owner and value
 * into a new PositionTrait, and Type always returns the shared PositionTraitType.Instance, so all
 * position traits compare equal by type.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits
{
    public class PositionTrait : Point3dTrait
    {
        public PositionTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public PositionTrait(ITraitOwner owner, Point3d value)
            : base(owner, value)
        {
        }

        protected override Trait<Point3d> newInstance()
        {
            return new PositionTrait(Owner, Value);
        }

        public override ITraitType Type 
        {
            get { return PositionTraitType.Instance; }
        }
    }
}
