using System;

using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Graphics;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using static Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Traits.EntityStyleTraits;
using static Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Traits.TwoDTraits;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin
{
    /// <summary>
    /// Maps the small factory type identifiers declared below to the annotation objects of this
    /// plug-in. Register ties each identifier to a CLR type and a global registered type, and
    /// Create maps the identifier back to a constructor. The two must stay in step: an identifier
    /// registered but missing from Create's switch makes Create return null for that type.
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {

#region Private Fields

        /// <summary>
        /// An implementation of the 2d view instance.
        /// </summary>
        private const uint KTwoDViewInstance = 0;

        /// <summary>
        /// An implementation of the 2d position trait.
        /// </summary>
        private const uint KTwoDPosistionTrait = 1;

        /// <summary>
        /// An implementation of the 2d always on top trait.
        /// </summary>
        private const uint KTwoDAlwaysOnTopTrait = 2;

        /// <summary>
        /// An implementation of the 2d bounding box trait.
        /// </summary>
        private const uint KTwoDBoundingBoxTrait = 3;

        /// <summary>
        /// An implementation of the 2d fill color trait.
        /// </summary>
        private const uint KTwoDFillColorTrait = 4;

        /// <summary>
        /// An implementation of thre 2d no border trait.
        /// </summary>
        private const uint KTwoDNoBorderTrait = 5;

        /// <summary>
        /// An implementation of the 2d padding trait.
        /// </summary>
        private const uint KTwoDPaddingTrait = 6;

        /// <summary>
        /// An implementation of the 2d view 2d asset.
        /// </summary>
        private const uint KView2DAsset = 8;

        /// <summary>
        /// An implementation of a style instance.
        /// </summary>
        private const uint KStyleInstance = 9;



        /// <summary>
        /// An implementation of the style color trait.
        /// </summary>
        private const uint KStyleColorTrait = 10;

        /// <summary>
        /// An implementation of the style line weight trait.
        /// </summary>
        private const uint KStyleLineWeightTrait = 11;

        /// <summary>
        /// An implementation of the style visible trait.
        /// </summary>
        private const uint KStyleVisibleTrait = 12;

        /// <summary>
        /// An implementation of the style line scale trait.
        /// </summary>
        private const uint KStyleLineScaleTrait = 13;

        /// <summary>
        /// An implementation of the style type trait.
        /// </summary>
        private const uint KStyleLineTypeTrait = 14;

        /// <summary>
        /// An implementation of the 2d constant size trait.
        /// </summary>
        private const uint KTwoDConstantSizeTrait = 15;

        /// <summary>
        /// An implementation of the 2d line weight trait.
        /// </summary>
        private const uint KTwoDLineWeightTrait = 16;

        /// <summary>
        /// An implementation of the 2d line color trait.
        /// </summary>
        private const uint KTwoDLineColorTrait = 17;

        /// <summary>
        /// An implementation of the 2d shape GU uid trait.
        /// </summary>
        private const uint KTwoDShapeGuidTrait = 18;

        /// <summary>
        /// An implementation of the 2d inscribed bounding box trait.
        /// </summary>
        private const uint KTwoDInscribedBoundingBoxTrait = 19;

        /// <summary>
        /// An implementation of the graphics text group metaphor.
        /// </summary>
        private const uint KTextGroup = 20;

        /// <summary>
        /// An implementation of the graphics custom group metaphor.
        /// </summary>
        private const uint KCustomGroup = 21;

        /// <summary>
        /// An implementation of the 2d halo gap trait.
        /// </summary>
        private const uint KHaloGapTrait = 22;

        /// <summary>
        /// An implementation of the style opacity trait.
        /// </summary>
        private const uint KStyleOpacityTrait = 23;

        /// <summary>
        /// An implementation of the 2d view style.
        /// </summary>
        private const uint KView2DStyle = 24;

        /// <summary>
        /// An implementation of the 2d view style handle.
        /// </summary>
        private const uint KView2DStyleHandle = 25;

        /// <summary>
        /// An implementation of the 2d view style handle collection.
        /// </summary>
        private const uint KView2DStyleHandleCollection = 26;

        /// <summary>
        /// The registered types created by this registered type factory.
        /// </summary>
        private readonly RegisteredTypes mRegisteredTypes;

#endregion

#region Construction and Finalization

        /// <summary>
        /// Registers every annotation type once, so the document can create them by identifier. The
        /// singleton Instance below runs this when the class is first used. Each call passes a
        /// changed-types flag: only the 2d view instance and the view 2d asset use Standard, the
        /// style instance uses Style, and every other type uses None. A new type needs a new
        /// constant, a Register call here and a case in Create.
        /// </summary>
        public Factory()
        {
            // Filled only in this constructor; the RegisteredTypes property hands out this same
            // collection.
            mRegisteredTypes = new RegisteredTypes();

            // //Custom Group
            // Create the registered type that describes the custom group and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(CustomGroup), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.CustomGroup, KCustomGroup);
    
            // //Text Group
            // Create the registered type that describes the text group and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TextGroup), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TextGrouip, KTextGroup);

            // // Traits

            // Create the registered type that describes the 2d position trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDPositionTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDPositionTrait, KTwoDPosistionTrait);

            // Create the registered type that describes the 2d view instance and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDViewInstance), (ulong)DieComponentsChangedTypes.Standard,
                Globals.RegisteredTypes.TwoDViewInstance, KTwoDViewInstance);

            // Create the registered type that describes the 2d always on top trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDAlwaysOnTopTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDAlwaysOnTopTrait, KTwoDAlwaysOnTopTrait);

            // Create the registered type that describes the 2d bounding box trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDBoundingBoxTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDBoundingBoxTrait, KTwoDBoundingBoxTrait);

            // Create the registered type that describes the 2d fill color trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDFillColorTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDFillColorTrait, KTwoDFillColorTrait);

            // Create the registered type that describes the 2d no border trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDNoBorderTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDNoBorderTrait, KTwoDNoBorderTrait);

            // Create the registered type that describes the 2d constant size trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDConstantSizeTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDConstantSizeTrait, KTwoDConstantSizeTrait);

            // Create the registered type that describes the 2d padding trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDPaddingTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDPaddingTrait, KTwoDPaddingTrait);

            // Create the registered type that describes the 2d view 2d asset and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(View2DAsset), (ulong)DieComponentsChangedTypes.Standard,
                Globals.RegisteredTypes.View2DAsset, KView2DAsset);
            //Style Traits

            // Create the registered type that describes the style color trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(StyleColorTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.StyleColorTrait, KStyleColorTrait);

            // Create the registered type that describes the style line weight trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(StyleLineWeightTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.StyleLineWeightTrait, KStyleLineWeightTrait);

            // Create the registered type that describes the style visible trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(StyleVisibleTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.StyleVisibleTrait, KStyleVisibleTrait);

            // Create the registered type that describes the style line scale trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(StyleLineScaleTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.StyleLineScaleTrait, KStyleLineScaleTrait);

            // Create the registered type that describes the style line type trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(StyleLineTypeTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.StyleLineTypeTrait, KStyleLineTypeTrait);

            // Objects

            // Create the registered type that describes the style instance and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDStyleInstance), (ulong)DieComponentsChangedTypes.Style,
                Globals.RegisteredTypes.StyleInstance, KStyleInstance);

            // Create the registered type that describes the 2d line weight trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDLineWeightTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDLineWeightTrait, KTwoDLineWeightTrait);

            // Create the registered type that describes the 2d line color trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDLineColorTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDLineColorTrait, KTwoDLineColorTrait);

            // Create the registered type that describes the 2d shape GU uid trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDShapeGuidTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDShapeGuidTrait, KTwoDShapeGuidTrait);

            // Create the registered type that describes the 2d inscribed bounding box trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(TwoDInscribedBoundingBoxTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.TwoDInscribedBoundingBoxTrait, KTwoDInscribedBoundingBoxTrait);

            // Create the registered type that describes the 2d halo gap trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(HaloGapTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.HaloGapTrait, KHaloGapTrait);

            // Create the registered type that describes the style opacity trait and its factory type identifier.
            mRegisteredTypes.Register(this, typeof(StyleOpacityTrait), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.StyleOpacityTrait, KStyleOpacityTrait);

            // Styles
            mRegisteredTypes.Register(this, typeof(TwoDViewStyle), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.View2DStyle,
                KView2DStyle);
            // The style handle and handle collection are registered the same way as the view
            // style. Each needs its own constant, and the three constants (24, 25, 26) must differ
            // from every other constant in this class.
            mRegisteredTypes.Register(this, typeof(TwoDViewStyleHandle), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.View2DStyleHandle,
                KView2DStyleHandle);
            // The last registration. Its constant, 26, is the highest identifier in use; a new
            // type should take an unused value.
            mRegisteredTypes.Register(this, typeof(TwoDViewStyleHandleCollection), (ulong)DieComponentsChangedTypes.None,
                Globals.RegisteredTypes.View2DStyleHandleCollection,
                KView2DStyleHandleCollection);
        }
#endregion

#region Public Properties

        /// <summary>
        /// Gets the unique identifier of a registered type factory. This allows a factory type identifier, to be unique across one or more registered
        /// type factories.
        /// </summary>
        public override Guid UniqueIdentifier
        {
            // The same Guid is returned on every call. It is the scope in which the uint
            // identifiers are unique, so the pair (this Guid, identifier) names a type across all
            // factories.
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        /// <summary>
        /// Gets the registered types created by this registered type factory.
        /// </summary>
        public override RegisteredTypes RegisteredTypes
        {
            // Returns the collection built in the constructor, not a copy, so changes made through
            // it are seen by this factory.
            get { return mRegisteredTypes; }
        }
#endregion

#region Public Factory Methods

        /// <summary>
        /// Creates an instance of an object described by the registered type. The context parameter
        /// specifies the object that is creating the new object and on which the new object may be dependent
        /// on for correct initialization or behavior.
        /// </summary>
        /// <param name="registeredType">The registered type describing the type of intermate objects to create.</param>
        /// <param name="context">The context for intermate objects. This value should not be null unless the
        /// intermate objects require no context (e.g. diagnostic output messages) and therefore can operate
        /// without context information.</param>
        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            // The identifier given at registration. For example, a registered type with identifier
            // 9 (KStyleInstance) yields a new TwoDStyleInstance.
            var factoryIdentifier = registeredType.FactoryTypeIdentifier;
            // Every constant registered in the constructor has a case here. The cases are in a
            // different order from the registrations; order does not matter, only that each value
            // appears once.
            switch (factoryIdentifier)
            {
                // Each case passes the activation context straight to the new object's
                // constructor. Per the summary above, the context may be null only for types that
                // need no context.
                case KTwoDPosistionTrait:
                    return new TwoDPositionTrait(context);
                case KTwoDAlwaysOnTopTrait:
                    return new TwoDAlwaysOnTopTrait(context);
                case KTwoDBoundingBoxTrait:
                    return new TwoDBoundingBoxTrait(context);
                case KTwoDFillColorTrait:
                    return new TwoDFillColorTrait(context);
                case KTwoDNoBorderTrait:
                    return new TwoDNoBorderTrait(context);
                case KTwoDPaddingTrait:
                    return new TwoDPaddingTrait(context);
                case KTwoDConstantSizeTrait:
                    return new TwoDConstantSizeTrait(context);
                case KView2DAsset:
                    return new View2DAsset(context);
                case KStyleColorTrait:
                    return new StyleColorTrait(context);
                case KStyleLineWeightTrait:
                    return new StyleLineWeightTrait (context);
                case KStyleVisibleTrait:
                    return new StyleVisibleTrait (context);
                case KStyleLineScaleTrait:
                    return new StyleLineScaleTrait (context);
                case KStyleLineTypeTrait:
                    return new StyleLineTypeTrait (context);
                case KStyleInstance:
                    return new TwoDStyleInstance (context);
                case KTwoDLineWeightTrait:
                    return new TwoDLineWeightTrait (context);
                case KTwoDLineColorTrait:
                    return new TwoDLineColorTrait (context);
                case KTwoDShapeGuidTrait:
                    return new TwoDShapeGuidTrait (context);
                case KTwoDInscribedBoundingBoxTrait:
                    return new TwoDInscribedBoundingBoxTrait (context);
                // Identifier 0 is a real type here, so a default-valued FactoryTypeIdentifier
                // builds a TwoDViewInstance rather than falling through to null.
                case KTwoDViewInstance:
                    return new TwoDViewInstance(context);
                case KCustomGroup:
                    return new CustomGroup(context);
                case KTextGroup:
                    return new TextGroup(context);
                case KHaloGapTrait:
                    return new HaloGapTrait(context);
                case KStyleOpacityTrait:
                    return new StyleOpacityTrait(context);
                case KView2DStyle:
                    return new TwoDViewStyle(context);
                case KView2DStyleHandle:
                    return new TwoDViewStyleHandle(context);
                case KView2DStyleHandleCollection:
                    return new TwoDViewStyleHandleCollection(context);
            }
            // Reached for any identifier with no case above, including ones that belong to other
            // factories. Callers get null instead of an exception.
            return null;
   }
#endregion

       
        // The singleton instance.
        public static Factory Instance = new Factory();
    }
    }
