/*
 * Defines two boolean traits, show overlay and show underlay, each made of a trait type and a
 * trait class. Each type has one shared Instance created when its class is initialized, and every
 * trait of that kind returns it from Type. All traits of one kind therefore share a single type
 * object and its identifier strings.
 */
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Traits
{
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    public class SandwichTraits
    {
        public class ShowOverlayTraitType : BoolTraitType
        {
            internal ShowOverlayTraitType() : base(
                "PlugIns-SketchBook-Sandwich-ShowOverlay", "ShowOverlay") { }
            /// <summary>
            /// The internal constructor and this field leave one instance per type, created inside
            /// this assembly.
            /// </summary>
            internal static ShowOverlayTraitType Instance = new ShowOverlayTraitType();
        }

        public class ShowOverlayTrait : BoolTrait
        {
            public ShowOverlayTrait(IRegisteredTypeActivationContext context) : base(context) { }
            public ShowOverlayTrait(ITraitOwner owner, bool value) : base(owner, value) { }

            /// <summary>
            /// Copies the trait by creating a new one with the same Owner and current Value.
            /// </summary>
            protected override Trait<bool> newInstance()
            {
                return new ShowOverlayTrait(Owner, Value);
            }
            public override ITraitType Type { get { return ShowOverlayTraitType.Instance; } }
        }

        public class ShowUnderlayTraitType : BoolTraitType
        {
            internal ShowUnderlayTraitType() : base("PlugIns-SketchBook-Sandwich-ShowUnderlay", "ShowUnderlay") { }
            internal static ShowUnderlayTraitType Instance = new ShowUnderlayTraitType();
        }

        public class ShowUnderlayTrait : BoolTrait
        {
            public ShowUnderlayTrait(IRegisteredTypeActivationContext context) : base(context) { }
            public ShowUnderlayTrait(ITraitOwner owner, bool value) : base(owner, value) { }

            protected override Trait<bool> newInstance()
            {
                return new ShowUnderlayTrait(Owner, Value);
            }
            public override ITraitType Type { get { return ShowUnderlayTraitType.Instance; } }
        }
    }
}
