/*
 * Checks how traits resolve through layered overrides. A layer stack answers with the top-most
 * layer's trait. The trait system's mode decides whether ActiveValue writes a layer or the owner's
 * own value. Pushed modes combine their bits, and comparing two stacks collects only the traits
 * that differ. Owner is both a storage object and a trait owner and records change notices.
 * SizeTraitType writes payload create, update and delete calls into one static log shared by all
 * tests here.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Xunit;

namespace Tests.Interfaces
{
    public class TraitSystemTests
    {
        /// <summary>
        /// Supplies the trait dictionary and the trait system that a trait reaches through its
        /// owner. It logs each change notice's timing so the test can see the Before and After
        /// pair.
        /// </summary>
        private class Owner : StorageObject, ITraitOwner
        {
            private readonly TraitDictionary mTraits;
            /// <summary>
            /// A public field, so a test can attach its system after building the owner.
            /// </summary>
            public TraitSystem System;
            public readonly List<ValueChangedTiming> Notices = new List<ValueChangedTiming>();
            public Owner() : base(GlobalStorageProvider.Instance) { mTraits = new TraitDictionary(this); }
            public TraitDictionary Traits { get { return mTraits; } }
            public TraitSystem TraitSystem { get { return System; } }
            public void OnTraitChanged(TraitChangedContext context) { Notices.Add(context.Timing); }
        }

        /// <summary>
        /// Acts as its own payload support. Every layer write of a SizeTrait is logged as text,
        /// such as "create 5", "update 5&gt;6" or "delete 6".
        /// </summary>
        private class SizeTraitType : TraitType, ITraitTypePayloadSupport
        {
            public readonly List<string> Calls = new List<string>();
            public SizeTraitType() : base("Tests-Size", "Size") { }
            public override ITraitTypePayloadSupport PayloadSupport { get { return this; } }
            void ITraitTypePayloadSupport.CreatePayload(ITrait trait, out object payload) { Calls.Add("create " + trait.Value); payload = trait.Value; }
            void ITraitTypePayloadSupport.UpdatePayload(ITrait originalTrait, ITrait newTrait, object originalPayload, out object newPayload) { Calls.Add("update " + originalPayload + ">" + newTrait.Value); newPayload = newTrait.Value; }
            void ITraitTypePayloadSupport.DeletePayload(ITrait trait, object originalPayload) { Calls.Add("delete " + originalPayload); }
        }

        /// <summary>
        /// Static, so its Calls log outlives a single test. The assertions index the log by
        /// position, so leftover entries would shift them.
        /// </summary>
        private static readonly SizeTraitType gType = new SizeTraitType();

        private class SizeTrait : Trait<float>
        {
            public SizeTrait(ITraitOwner owner, float value) : base(owner, value) { }
            /// <summary>
            /// Copies stay SizeTraits with the same owner and value, so they report the same gType.
            /// </summary>
            protected override Trait<float> newInstance() { return new SizeTrait(Owner, Value); }
            public override ITraitType Type { get { return gType; } }
        }

        private class Layers : TraitSystem
        {
            public Layers() : base(GlobalStorageProvider.Instance) { }
        }

        /// <summary>
        /// Builds an interpolated layer holding the given traits. With no arguments it returns an
        /// empty layer, used either as the active layer to write into or as a layer that only
        /// inherits.
        /// </summary>
        private static TraitLayer Layer(params ITrait[] traits)
        {
            TraitLayer layer = new InterpolatedTraitLayer(GlobalStorageProvider.Instance);
            foreach (ITrait trait in traits)
            {
                layer.Add(trait);
            }
            return layer;
        }

        [Fact]
        public void StackResolvesTopLayerFirstAndFallsBackToTheOwnersTrait()
        {
            Owner owner = new Owner();
            SizeTrait root = new SizeTrait(owner, 1f);
            TraitLayerStack stack = new TraitLayerStack(GlobalStorageProvider.Instance);
            // An empty stack has nothing to override with, so Resolve returns the root trait
            // itself.
            Assert.Same(root, stack.Resolve(root));

            stack.Push(Layer(new SizeTrait(owner, 2f)));
            TraitLayer top = Layer(new SizeTrait(owner, 3f));
            stack.Push(top);
            // With layers holding 2 and 3 pushed, the top one answers 3. FlattenedLayer still has
            // one entry, since both layers override the same owner's trait.
            Assert.Equal(3f, stack.Resolve(root).Value);
            Assert.Single(stack.FlattenedLayer);

            stack.Pop();
            Assert.Equal(2f, stack.Resolve(root).Value);

            // An empty layer that inherits top. Pushed with false, its inherited layers are not
            // consulted and 2 still shows. Pushed with true, they are consulted and 3 shows.
            TraitLayer inheriting = Layer();
            inheriting.InheritedTraitLayers.Push(top);
            stack.Push(inheriting, false);
            Assert.Equal(2f, stack.Resolve(root).Value);
            stack.Pop();
            stack.Push(inheriting, true);
            Assert.Equal(3f, stack.Resolve(root).Value);
        }

        [Fact]
        public void ActiveValueWritesTheActiveLayerAndTellsTheOwnerAroundTheChange()
        {
            Owner owner = new Owner();
            SizeTrait root = new SizeTrait(owner, 1f);
            Layers system = new Layers();
            owner.System = system;
            // After an empty layer is pushed and one mode popped, the system is in DefaultMode.
            // The ActiveValue writes below start from that state.
            system.PushTraitLayer(Layer());
            system.PopMode();
            Assert.Equal(TraitSystemModes.DefaultMode, system.Mode);

            // In default mode the write lands in the active layer. ActiveValue reads 5 while the
            // owner's Value stays 1, the owner hears Before then After, and the type creates a
            // payload from 5.
            root.ActiveValue = 5f;
            Assert.Equal(5f, root.ActiveValue);
            Assert.Equal(1f, root.Value);
            Assert.Equal(new[] { ValueChangedTiming.Before, ValueChangedTiming.After }, owner.Notices.ToArray());
            Assert.Equal(new[] { "create 5" }, gType.Calls);

            // A second write to the same layer updates the existing payload from 5 to 6 rather
            // than creating a new one.
            root.ActiveValue = 6f;
            Assert.Equal("update 5>6", gType.Calls[1]);

            // Restore drops the layer's override, so ActiveValue falls back to the root's 1 and
            // the payload holding 6 is deleted.
            root.Restore();
            Assert.Equal(1f, root.ActiveValue);
            Assert.Equal("delete 6", gType.Calls[2]);

            // In kWriteToObject mode the write goes to the root itself, so Value becomes 7.
            system.PushMode(TraitSystemModes.kWriteToObject);
            root.ActiveValue = 7f;
            Assert.Equal(7f, root.Value);
            // Both pops are needed to return to DefaultMode, as the next assertion checks.
            system.PopMode();
            system.PopMode();
            Assert.Equal(TraitSystemModes.DefaultMode, system.Mode);
            // Empties the shared static log so another test using gType starts with an empty list.
            gType.Calls.Clear();
        }

        [Fact]
        public void PushedModeInheritsTheMutableBitsItLacks()
        {
            Layers system = new Layers();
            // The pushed value lacks the bits of DefaultMode, so they are taken from the mode
            // beneath and Translation is added on top.
            system.PushMode(TraitSystemModes.Translation);
            Assert.Equal(TraitSystemModes.DefaultMode | TraitSystemModes.Translation, system.Mode);
            // The result is exactly ModifyRoot | Query. Nothing of the Translation mode below is
            // carried over.
            system.PushMode(TraitSystemModes.kWriteToObject);
            Assert.Equal(TraitSystemModes.ModifyRoot | TraitSystemModes.Query, system.Mode);
        }

        [Fact]
        public void ActionComparerCollectsOnlyTraitsWhoseValueDiffers()
        {
            Owner owner = new Owner();
            SizeTrait root = new SizeTrait(owner, 1f);
            Owner other = new Owner();
            SizeTrait otherRoot = new SizeTrait(other, 1f);
            Layers system = new Layers();
            // The owner's trait is 2 in both layers, while other's goes from 4 to 5. Only other's
            // trait should be collected, with current value 5.
            TraitLayer initial = Layer(new SizeTrait(owner, 2f), new SizeTrait(other, 4f));
            TraitLayer final = Layer(new SizeTrait(owner, 2f), new SizeTrait(other, 5f));

            Autodesk.Catalyst.Components.Interfaces.Actions.TraitLayerStackActionComparer comparer = new Autodesk.Catalyst.Components.Interfaces.Actions.TraitLayerStackActionComparer();
            system.CompareTraitLayerStacks(new TraitLayerStack(initial), new TraitLayerStack(final), comparer);
            Assert.Single(comparer.ActionTraits);
            Assert.Equal(5f, comparer.ActionTraits[0].CurrentValue);

            comparer = new Autodesk.Catalyst.Components.Interfaces.Actions.TraitLayerStackActionComparer();
            // The final stack lacks other's trait entirely, and this still counts as a difference.
            // The collected current value is 1, the value of other's own trait.
            system.CompareTraitLayerStacks(new TraitLayerStack(initial), new TraitLayerStack(Layer(new SizeTrait(owner, 2f))), comparer);
            Assert.Single(comparer.ActionTraits);
            Assert.Equal(1f, comparer.ActionTraits[0].CurrentValue);
        }
    }
}
