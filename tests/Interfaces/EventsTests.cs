/*
 * Checks three parts of the framework's plumbing: the order and suppression of trait-system event
 * handlers, the callbacks a storage object gets on entering and leaving the deleted state, and
 * type lookup through a manager that holds factories. Each test builds its own objects. Only
 * mCalls is kept in a field, and xUnit makes a new instance for every test, so it starts empty
 * each time. The third test depends on the order register, query, unregister.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Xunit;

namespace Tests.Interfaces
{
    public class EventsTests
    {
        /// <summary>
        /// Holds handler calls in the order they ran. It grows across every fire in one test, so
        /// the second assertion lists the first fire's calls again.
        /// </summary>
        private readonly List<string> mCalls = new List<string>();

        /// <summary>
        /// Has no priority attribute. It runs between the handler marked byte.MaxValue and the one
        /// marked 0, as the first assertion shows.
        /// </summary>
        private void Plain(TraitSystemEventContext context) { mCalls.Add("plain"); }

        [EventHandlerPriority(byte.MaxValue)]
        private void First(TraitSystemEventContext context) { mCalls.Add("first"); }

        [EventHandlerPriority(0)]
        private void Last(TraitSystemEventContext context) { mCalls.Add("last"); }

        [Fact]
        public void HandlersRunByPriorityAndNotWhileDisabled()
        {
            TraitSystemEvents events = new TraitSystemEvents(null);
            // Handlers are added lowest priority first. The expected "first, plain, last" can
            // therefore only come from sorting by priority, not from the order they were added.
            events.OnTraitLayerActivated += Last;
            events.OnTraitLayerActivated += Plain;
            events.OnTraitLayerActivated += First;
            TraitSystemEventContext context = new TraitSystemEventContext(null, null, EventContextTiming.After, null, null);

            events.FireTraitLayerActivated(context);
            Assert.Equal(new[] { "first", "plain", "last" }, mCalls.ToArray());

            events.OnTraitLayerActivated -= Plain;
            // While Enabled is false the fire adds nothing. After Plain is removed, only the fire
            // after re-enabling adds entries, giving "first", "last".
            events.Enabled = false;
            events.FireTraitLayerActivated(context);
            events.Enabled = true;
            events.FireTraitLayerActivated(context);
            Assert.Equal(new[] { "first", "plain", "last", "first", "last" }, mCalls.ToArray());
        }

        /// <summary>
        /// Counts each time the storage layer reports entering or leaving the deleted state, so the
        /// test can prove each transition is reported exactly once.
        /// </summary>
        private class Counted : StorageObject
        {
            public int ToDeleted;
            public int FromDeleted;
            public Counted() : base(GlobalStorageProvider.Instance) { }
            protected override void _StorageStateChangedToDeleted() { ToDeleted++; }
            protected override void _StorageStateChangedFromDeleted() { FromDeleted++; }
        }

        [Fact]
        public void DeletingAndRestoringTellsTheObjectOnceEach()
        {
            Counted counted = new Counted();
            // The object goes to Going first, then to Deleted with Transient. Only the second
            // change crosses into deleted, so ToDeleted becomes 1 and the object turns invalid.
            counted._StorageChangeState(StorageObjectStates.Going);
            counted._StorageChangeState(StorageObjectStates.Deleted | StorageObjectStates.Transient);
            Assert.Equal(1, counted.ToDeleted);
            Assert.False(counted._IsValid);
            // Changing to Coming leaves the deleted state. FromDeleted becomes 1 and the object is
            // valid again.
            counted.ChangeState(StorageObjectStates.Coming);
            Assert.Equal(1, counted.FromDeleted);
            Assert.True(counted._IsValid);
        }

        /// <summary>
        /// Registers one open generic type under a fixed GUID string, with itself as the factory.
        /// Create returns null because the test only looks the type up.
        /// </summary>
        private class Factory : RegisteredTypeFactory
        {
            private readonly RegisteredTypes mTypes = new RegisteredTypes();
            public Factory() { mTypes.Register(this, typeof(StorageObjectHandle<>), 0, "918EDE10-A0C3-4196-8E44-901A39B1E52D", 1); }
            public override System.Guid UniqueIdentifier { get { return System.Guid.Empty; } }
            public override RegisteredTypes RegisteredTypes { get { return mTypes; } }
            public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context) { return null; }
        }

        [Fact]
        public void RegisteredTypesAreFoundByGuidAndGenericDefinitionUntilUnregistered()
        {
            RegisteredTypeManager manager = new RegisteredTypeManager();
            Factory factory = new Factory();
            RegisteredTypeFactories factories = new RegisteredTypeFactories();
            factories.Add(factory);
            manager.RegisterTypeFactories(factories);

            // The GUID is parsed from the same string given to Register, so the entry found must
            // carry this factory.
            RegisteredType type = manager.Query(new System.Guid("918EDE10-A0C3-4196-8E44-901A39B1E52D"));
            Assert.Same(factory, type.Factory);
            // A closed generic type finds the entry registered for its open definition. The
            // non-generic StorageObject has no entry and yields null.
            Assert.Same(type, manager.Query(typeof(StorageObjectHandle<StorageObject>)));
            Assert.Null(manager.Query(typeof(StorageObject)));

            // Unregistering the same collection removes the type entry and also leaves the manager
            // with no factories.
            manager.UnregisterTypeFactories(factories);
            Assert.Null(manager.Query(typeof(StorageObjectHandle<StorageObject>)));
            Assert.Empty(manager.Factories);
        }
    }
}
