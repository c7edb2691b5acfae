/*
 * Builds the registry of the framework's storage object types and makes new instances of them on
 * request. The constructor pairs each of 21 classes with its string identifier from
 * Globals.RegisteredTypes and with a small factory-local number from the _k constants below.
 * Create later receives a RegisteredType and switches on that local number to call the matching
 * constructor, passing the activation context through. The shared static Instance is the object
 * the plug-in hands out from its RegisteredTypeFactories property.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Framework.Traits;
using Autodesk.Catalyst.Components.Framework.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.PlugInImplementation
{
    /// <summary>
    /// Makes the framework's storage objects when a document is read.
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {
        /// <summary>
        /// Adding a storage type takes three matching edits: a new _k constant, a Register call
        /// here and a case in Create. Leaving out the case makes Create return null for that type.
        /// </summary>
        public Factory() : base()
        {
            // The field's null initializer runs before this constructor body, so the registry made
            // here is the one that stays.
            this.mRegisteredTypes = new RegisteredTypes();
            // Register receives the class, the string identifier it is stored under and the local
            // number Create switches on. The calls do not follow numeric order, for example 20
            // comes before 19, and nothing depends on their order.
            this.mRegisteredTypes.Register(this, typeof(Storyboard), 0UL, Globals.RegisteredTypes.Storyboard, _kStoryboard);
            this.mRegisteredTypes.Register(this, typeof(Sequence), 0UL, Globals.RegisteredTypes.Sequence, _kSequence);
            this.mRegisteredTypes.Register(this, typeof(StoryboardSequenceEntry), 0UL, Globals.RegisteredTypes.StoryboardSequenceEntry, _kStoryboardSequenceEntry);
            this.mRegisteredTypes.Register(this, typeof(SnapshotSequenceEntry), 0UL, Globals.RegisteredTypes.SnapshotSequenceEntry, _kSnapshotSequenceEntry);
            this.mRegisteredTypes.Register(this, typeof(TransitionSequenceEntry), 0UL, Globals.RegisteredTypes.TransitionSequenceEntry, _kTransitionSequenceEntry);
            this.mRegisteredTypes.Register(this, typeof(Transition), 0UL, Globals.RegisteredTypes.Transition, _kTransition);
            this.mRegisteredTypes.Register(this, typeof(Snapshot), 0UL, Globals.RegisteredTypes.Snapshot, _kSnapshot);
            this.mRegisteredTypes.Register(this, typeof(SheetTraitSystem), 0UL, Globals.RegisteredTypes.SheetTraitSystem, _kSheetTraitSystem);
            this.mRegisteredTypes.Register(this, typeof(SavedSelection), 0UL, Globals.RegisteredTypes.SavedSelection, _kSavedSelection);
            this.mRegisteredTypes.Register(this, typeof(SavedSelectionSet), 0UL, Globals.RegisteredTypes.SavedSelectionSet, _kSavedSelectionSet);
            this.mRegisteredTypes.Register(this, typeof(RenderingStyleHandle), 0UL, Globals.RegisteredTypes.RenderingStyleHandle, _kRenderingStyleHandle);
            this.mRegisteredTypes.Register(this, typeof(RenderingStyleHandles), 0UL, Globals.RegisteredTypes.RenderingStyleHandles, _kRenderingStyleHandles);
            // Qualified because the using System directive also brings System.Action into scope,
            // and a bare Action would be ambiguous.
            this.mRegisteredTypes.Register(this, typeof(Objects.Action), 0UL, Globals.RegisteredTypes.Action, _kAction);
            this.mRegisteredTypes.Register(this, typeof(Actions), 0UL, Globals.RegisteredTypes.Actions, _kActions);
            this.mRegisteredTypes.Register(this, typeof(PublishArea), 0UL, Globals.RegisteredTypes.PublishArea, _kPublishArea);
            this.mRegisteredTypes.Register(this, typeof(HatchingStyle), 0UL, Globals.RegisteredTypes.HatchingStyle, _kHatchingStyle);
            this.mRegisteredTypes.Register(this, typeof(Settings.SnapshotDefaultSettings), 0UL, Globals.RegisteredTypes.SnapshotDefaultSettings, _kSnapshotDefaultSettings);
            this.mRegisteredTypes.Register(this, typeof(Traits.PublishAreaTraits.PublishAreaSizeTrait), 0UL, Globals.RegisteredTypes.PublishAreaSizeTrait, _kPublishAreaSizeTrait);
            this.mRegisteredTypes.Register(this, typeof(DocumentPreviews), 0UL, Globals.RegisteredTypes.DocumentPreviews, _kDocumentPreviews);
            this.mRegisteredTypes.Register(this, typeof(Traits.PublishAreaTraits.PublishAreaDPITrait), 0UL, Globals.RegisteredTypes.PublishAreaDPITrait, _kPublishAreaDPITrait);
            this.mRegisteredTypes.Register(this, typeof(Settings.TransitionDefaultSettings), 0UL, Globals.RegisteredTypes.TransitionDefaultSettings, _kTransitionDefaultSettings);
        }

        /// <summary>
        /// Both calls return the same Guid from Globals, so the factory is identified the same way
        /// wherever it is asked.
        /// </summary>
        public override Guid UniqueIdentifier => Globals.RegisteredTypeFactories.Default;

        /// <summary>
        /// Returns the registry built in the constructor; it is never replaced afterward.
        /// </summary>
        public override RegisteredTypes RegisteredTypes => this.mRegisteredTypes;

        /// <summary>
        /// Turns a registered type back into a new object, for example FactoryTypeIdentifier 7
        /// (_kSnapshot) gives new Snapshot(context). The dispatch uses only the local number, not
        /// the string identifier.
        /// </summary>
        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            // Dispatch uses the factory-local identifier given at registration.
            switch (registeredType.FactoryTypeIdentifier)
            {
                // Each case constructs its object with the same context that was passed in, and
                // there is no other setup before the object is returned.
                case _kStoryboard:
                    return new Storyboard(context);
                case _kSequence:
                    return new Sequence(context);
                case _kStoryboardSequenceEntry:
                    return new StoryboardSequenceEntry(context);
                case _kSnapshotSequenceEntry:
                    return new SnapshotSequenceEntry(context);
                case _kTransitionSequenceEntry:
                    return new TransitionSequenceEntry(context);
                case _kTransition:
                    return new Transition(context);
                case _kSnapshot:
                    return new Snapshot(context);
                case _kSheetTraitSystem:
                    return new SheetTraitSystem(context);
                case _kSavedSelection:
                    return new SavedSelection(context);
                case _kSavedSelectionSet:
                    return new SavedSelectionSet(context);
                case _kRenderingStyleHandle:
                    return new RenderingStyleHandle(context);
                case _kRenderingStyleHandles:
                    return new RenderingStyleHandles(context);
                case _kAction:
                    return new Objects.Action(context);
                case _kActions:
                    return new Actions(context);
                case _kPublishArea:
                    return new PublishArea(context);
                case _kHatchingStyle:
                    return new HatchingStyle(context);
                case _kSnapshotDefaultSettings:
                    return new Settings.SnapshotDefaultSettings(context);
                case _kTransitionDefaultSettings:
                    return new Settings.TransitionDefaultSettings(context);
                case _kPublishAreaSizeTrait:
                    return new Traits.PublishAreaTraits.PublishAreaSizeTrait(context);
                case _kPublishAreaDPITrait:
                    return new Traits.PublishAreaTraits.PublishAreaDPITrait(context);
                case _kDocumentPreviews:
                    return new DocumentPreviews(context);
                // Reached for any number that is not one of the 21 constants, for example one
                // registered by another factory or 0. Callers then receive null rather than an
                // exception.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Stays null only until the constructor body runs; after that it holds all 21
        /// registrations.
        /// </summary>
        private RegisteredTypes mRegisteredTypes = null;

        /// <summary>
        /// A static initializer creates this single shared instance the first time the Factory
        /// class is used.
        /// </summary>
        public static Factory Instance = new Factory();

        /// <summary>
        /// These numbers only need to be distinct within this factory. Two constants with the same
        /// value would make duplicate case labels in Create, which does not compile.
        /// </summary>
        private const uint _kStoryboard = 1;
        private const uint _kSequence = 2;
        private const uint _kStoryboardSequenceEntry = 3;
        private const uint _kSnapshotSequenceEntry = 4;
        private const uint _kTransitionSequenceEntry = 5;
        private const uint _kTransition = 6;
        private const uint _kSnapshot = 7;
        private const uint _kSheetTraitSystem = 8;
        private const uint _kSavedSelection = 9;
        private const uint _kSavedSelectionSet = 10;
        private const uint _kRenderingStyleHandle = 11;
        private const uint _kRenderingStyleHandles = 12;
        private const uint _kAction = 13;
        private const uint _kActions = 14;
        private const uint _kPublishArea = 15;
        private const uint _kHatchingStyle = 16;
        private const uint _kSnapshotDefaultSettings = 17;
        private const uint _kPublishAreaSizeTrait = 18;
        private const uint _kPublishAreaDPITrait = 19;
        private const uint _kDocumentPreviews = 20;
        /// <summary>
        /// Holds the highest number in use, so the next type added would take 22.
        /// </summary>
        private const uint _kTransitionDefaultSettings = 21;
    }
}
