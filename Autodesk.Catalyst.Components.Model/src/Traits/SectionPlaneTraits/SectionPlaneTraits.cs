/*
 * Defines the trait types and traits that drive section-plane clipping. Each trait type acts as
 * its own payload handler: when a trait is created, changed or deleted, it calls UpdateClipping or
 * RemoveClipping on the owning SectionPlane (or, for visibility, a SectionGroup) and keeps the
 * returned value as the trait's payload. Visibility decides whether clipping exists at all. The
 * flipped and position trait types share SectionPlaneTraitType's handling, which acts only on
 * visible section planes. The trait classes shown return a shared type instance and clone
 * themselves with the same owner and value.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Utility;

using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Adorners;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits
{
    public class VisibilityTraitType : BoolTraitType, ITraitTypePayloadSupport
    {
        /// <summary>
        /// Shared instance returned by VisibilityTrait.Type.
        /// </summary>
        public static VisibilityTraitType Instance = new VisibilityTraitType();
        public VisibilityTraitType()
            : base("Components-Model-SectionPlane-Visibility", "Visibility")
        {
        }

        public override ITraitTypePayloadSupport PayloadSupport
        {
            // The type handles its own payload callbacks through the explicit interface methods
            // below.
            get { return this; }
        }
        void ITraitTypePayloadSupport.CreatePayload(ITrait trait, out object payload)
        {
            payload = null;
            var visibilityTrait = trait as VisibilityTrait;
            var sectionPlane = trait.Owner as SectionPlane;
            var sectionGroup = trait.Owner as SectionGroup;
            // && binds tighter than ||, so this returns when the trait is not a VisibilityTrait,
            // is false, or has neither a plane nor a group as owner; a hidden section keeps a null
            // payload.
            if (visibilityTrait == null || visibilityTrait.Value == false || sectionPlane == null && sectionGroup == null)
                return;

            // A plane owner is used before a group owner, and the payload is whatever that owner's
            // UpdateClipping returns.
            payload = sectionPlane != null ? sectionPlane.UpdateClipping() : sectionGroup.UpdateClipping();
        }

        void ITraitTypePayloadSupport.UpdatePayload(ITrait originalTrait, ITrait newTrait, object originalPayload, out object newPayload)
        {
            // Defaults to the old payload so the early return keeps it.
            newPayload = originalPayload;
            var visibilityTrait = newTrait as VisibilityTrait;
            var sectionPlane = newTrait.Owner as SectionPlane;
            var sectionGroup = newTrait.Owner as SectionGroup;
            // The new value is not tested, so clipping is recomputed whether visibility was turned
            // on or off.
            if (visibilityTrait == null || sectionPlane == null && sectionGroup == null)
                return;

            newPayload = sectionPlane != null ? sectionPlane.UpdateClipping() : sectionGroup.UpdateClipping();
        }

        void ITraitTypePayloadSupport.DeletePayload(ITrait trait, object originalPayload)
        {
            var visibilityTrait = trait as VisibilityTrait;
            var sectionPlane = trait.Owner as SectionPlane;
            var sectionGroup = trait.Owner as SectionGroup;
            if (visibilityTrait == null || visibilityTrait.Value == false || sectionPlane == null && sectionGroup == null)
                return;
            // A group owner is checked before a plane owner.
            if (sectionGroup != null)
                (sectionGroup).RemoveClipping();
            else if (sectionPlane != null)
                (sectionPlane).RemoveClipping();
        }
    }

    public class VisibilityTrait : BoolTrait
    {
        public VisibilityTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public VisibilityTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        { }

        /**
         * @brief          Returns a duplicate of this trait, preserving the value of the original trait.
         * @return         A duplicate of the given trait with the same specified value as the original.
         */
        protected override Trait<bool> newInstance()
        {
            // The clone keeps the same owner and value.
            return new VisibilityTrait(this.Owner, this.Value);
        }

        /**
         * @brief           returns the trait type for this trait
         */
        public override ITraitType Type { get { return VisibilityTraitType.Instance; } }
    }

    public class SectionPlaneTraitType : TraitType, ITraitTypePayloadSupport
    {
        /// <summary>
        /// Protected, so only derived types such as FlippedTraitType and PositionTraitType create
        /// instances.
        /// </summary>
        protected SectionPlaneTraitType(string uniqueIdentier, string name) : base(uniqueIdentier, name) { }
        public override ITraitTypePayloadSupport PayloadSupport
        {
            get { return this; }
        }
        void ITraitTypePayloadSupport.CreatePayload(ITrait trait, out object payload)
        {
            payload = null;
            var sectionPlane = trait.Owner as SectionPlane;
            // Hidden planes and owners that are not section planes get a null payload.
            if (sectionPlane == null || sectionPlane.Visibility == false)
                return;

            payload = sectionPlane.UpdateClipping();
        }

        void ITraitTypePayloadSupport.UpdatePayload(ITrait originalTrait, ITrait newTrait, object originalPayload, out object newPayload)
        {
            newPayload = originalPayload;
            var sectionPlane = newTrait.Owner as SectionPlane;
            if (sectionPlane == null || sectionPlane.Visibility == false)
                return;

            // A list of clipping adorners in the old payload means clipping was applied before, so
            // it is removed before being rebuilt.
            var updatedSectionPlane = originalPayload as List<ClippingAdorner>;
            if (updatedSectionPlane != null)
                sectionPlane.RemoveClipping();

            newPayload = sectionPlane.UpdateClipping();
        }

        void ITraitTypePayloadSupport.DeletePayload(ITrait trait, object originalPayload)
        {
            var sectionPlane = trait.Owner as SectionPlane;
            if (sectionPlane == null || sectionPlane.Visibility == false)
                return;

            // Acts only when the old payload is a clipping-adorner list, meaning clipping had been
            // applied.
            var updatedSectionPlane = originalPayload as List<ClippingAdorner>;
            if (updatedSectionPlane == null)
                return;

            // Calls UpdateClipping and discards its result.
            sectionPlane.UpdateClipping();
        }
    }

    public class FlippedTraitType : SectionPlaneTraitType
    {
        /// <summary>
        /// Shared instance returned by FlippedTrait.Type.
        /// </summary>
        public static FlippedTraitType Instance = new FlippedTraitType();
        public FlippedTraitType()
            : base("Components-Model-SectionPlane-Flipped", "Flipped")
        {
        }
    }

    public class FlippedTrait : BoolTrait
    {
        public FlippedTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public FlippedTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        { }

        /**
         * @brief          Returns a duplicate of this trait, preserving the value of the original trait.
         * @return         A duplicate of the given trait with the same specified value as the original.
         */
        protected override Trait<bool> newInstance()
        {
            // The clone keeps the same owner and value.
            return new FlippedTrait(this.Owner, this.Value);
        }

        /**
         * @brief           returns the trait type for this trait
         */
        public override ITraitType Type { get { return FlippedTraitType.Instance; } }
    }

    public class PositionTraitType : SectionPlaneTraitType
    {
        /// <summary>
        /// Internal, so this type and its instance are visible only within this assembly.
        /// </summary>
        internal static PositionTraitType Instance = new PositionTraitType();
        internal PositionTraitType()
            : base("Components-Model-SectionPlane-Position", "Position")
        {
        }
    }
}
