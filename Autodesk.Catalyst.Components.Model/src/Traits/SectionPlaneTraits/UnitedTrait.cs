/*
 * Defines the United boolean trait with a type that also supplies payload handling, returning
 * itself as PayloadSupport. Each hook acts only when the trait's owner is a SectionGroup whose
 * Visibility is true. The payload it keeps is the list of clipping adorners that the group's
 * UpdateClipping returns.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits
{
    public class UnitedTraitType : BoolTraitType, ITraitTypePayloadSupport
    {
        public static UnitedTraitType Instance = new UnitedTraitType();

        public UnitedTraitType()
            : base("Components-Model-SectionPlane-United", "United")
        {
        }

        public override ITraitTypePayloadSupport PayloadSupport
        {
            get { return this; }
        }

        void ITraitTypePayloadSupport.CreatePayload(ITrait trait, out object payload)
        {
            // Without a visible group the payload stays null.
            payload = null;

            SectionGroup sectionGroup = trait.Owner as SectionGroup;
            if (null == sectionGroup || !sectionGroup.Visibility)
                return;

            payload = sectionGroup.UpdateClipping();
        }

        void ITraitTypePayloadSupport.UpdatePayload(ITrait originalTrait, ITrait newTrait, object originalPayload, out object newPayload)
        {
            // Without a visible group the old payload is carried over unchanged.
            newPayload = originalPayload;

            SectionGroup sectionGroup = newTrait.Owner as SectionGroup;
            if (null == sectionGroup || !sectionGroup.Visibility)
                return;


            // Clipping is removed first only when the old payload was an adorner list, then
            // rebuilt; a null old payload skips the removal.
            List<Adorners.ClippingAdorner> adorners = originalPayload as List<Adorners.ClippingAdorner>;
            if (null != adorners)
                sectionGroup.RemoveClipping();

            newPayload = sectionGroup.UpdateClipping();
        }

        void ITraitTypePayloadSupport.DeletePayload(ITrait trait, object originalPayload)
        {
            SectionGroup sectionGroup = trait.Owner as SectionGroup;
            if (null == sectionGroup || !sectionGroup.Visibility)
                return;

            // With no adorner list from before, nothing is refreshed; otherwise the group rebuilds
            // its clipping and the result is not kept.
            List<Adorners.ClippingAdorner> adorners = originalPayload as List<Adorners.ClippingAdorner>;
            if (null == adorners)
                return;

            sectionGroup.UpdateClipping();            
        }
    }

    public class UnitedTrait : BoolTrait
    {
        public UnitedTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public UnitedTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            // The copy keeps the owner and value.
            return new UnitedTrait(Owner, Value);
        }

        public override ITraitType Type 
        {
            get { return UnitedTraitType.Instance; }
        }
    }
}
