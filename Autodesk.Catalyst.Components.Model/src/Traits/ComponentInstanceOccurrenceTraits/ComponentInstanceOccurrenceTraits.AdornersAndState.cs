/*
 * Defines the traits attached to component instance occurrences: rendering style handle,
 * suppressed, enabled, inclusion, bodies, scaling, grounded and hatching style. Each trait's Type
 * returns its type's shared Instance, and newInstance builds a trait of the same class with the
 * same owner and value. The rendering style and hatching style types also serve as their own
 * payload support. Creating, updating or deleting such a trait adds or removes an adorner in a
 * model document's Adorners collection, and that adorner is kept as the payload so later calls can
 * find and remove it.
 */
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits
{
    // Adorners
    public class RenderingStyleHandleType : Interfaces.Traits.TraitType, Interfaces.Traits.ITraitTypePayloadSupport
    {
        /// <summary>
        /// Shared type object returned by RenderingStyleHandleTrait.Type.
        /// </summary>
        public static RenderingStyleHandleType Instance = new RenderingStyleHandleType();

        public RenderingStyleHandleType() : base("Components-Model-ComponentInstanceOccurrence-RenderingStyleHandle", "RenderingStyleHandle")
        {
        }

        /// <summary>
        /// Returns this object, so the three explicit interface methods below act as the payload
        /// handlers for this trait type.
        /// </summary>
        public override Interfaces.Traits.ITraitTypePayloadSupport PayloadSupport
        {
            get { return this; }
        }

        #region ITraitTypePayloadSupport Members

        /// <summary>
        /// Attaches a rendering style adorner for a new trait and returns it as the payload. Any
        /// check that fails leaves the payload null and adds nothing to a document.
        /// </summary>
        void Interfaces.Traits.ITraitTypePayloadSupport.
            CreatePayload(Interfaces.Traits.ITrait trait, out object payload)
        {
            payload = null;
            RenderingStyleHandleTrait handleTrait = trait as RenderingStyleHandleTrait;
            if (handleTrait == null)
            return;
            ComponentInstanceOccurrence occurrence = trait.Owner as 
            ComponentInstanceOccurrence;
            if (occurrence == null)
                return;
            // The document registered for the trait's storage provider is preferred. The
            // occurrence's Document is used only when that lookup gives null or something other
            // than a ModelDocument.
            var sp = trait.StorageProvider;
            var rawDocument = Interfaces.Core.Singletons.
                StorageProviderHost.GetDocumentForStorageProvider(sp);
            var document = rawDocument as ModelDocument;
            if (document == null)
                document = occurrence.Document;
            if (document == null)
                return;

            // Convert the occurrence path to a component path
            var convertedPath = ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(occurrence);
            if (null == convertedPath)
            {
                // A path that doesn't refer to a valid component instance occurrence can be ignored
                return;
            }

            Components.Adorners.Adorners.RenderingStyleAdorner newAdorner = null;
            var adorners = Components.Adorners.Services.AdornerService.Instance;
            // An adorner is requested only when the adorner service exists, the handle and its
            // style are set, and the classification is not Empty. The result is kept only if it is
            // a RenderingStyleAdorner.
            if (adorners != null && 
                handleTrait.Value != null && 
                 handleTrait.Value.Style != null &&
                 handleTrait.Value.Classification != Framework.Objects.StyleClassification.Empty)
            {
                newAdorner = adorners.CreateAdornerFromRenderingStyle(handleTrait.Value.Style, convertedPath) as Components.Adorners.Adorners.RenderingStyleAdorner;
            }
            if (newAdorner != null)
            {
                document.Adorners.Add(newAdorner);
            }

            // May be null, in which case a later UpdatePayload or DeletePayload has nothing to
            // remove.
            payload = newAdorner;
        }

        /// <summary>
        /// Swaps the original trait's adorner for one built from the new trait's handle. The old
        /// adorner is removed from the original trait's document, and the new one is added to the
        /// new trait's document.
        /// </summary>
        void Interfaces.Traits.ITraitTypePayloadSupport.
            UpdatePayload(Interfaces.Traits.ITrait originalTrait,
                          Interfaces.Traits.ITrait newTrait,
                          object originalPayload,
                          out object newPayload)
        {
            // Preset so that every early return before the removal keeps the existing adorner as
            // the payload.
            newPayload = originalPayload;
            RenderingStyleHandleTrait handleTrait = newTrait as RenderingStyleHandleTrait;
            if (handleTrait == null)
                return;
            ComponentInstanceOccurrence occurrence = newTrait.Owner as
            ComponentInstanceOccurrence;
            if (occurrence == null)
                return;
            Components.Adorners.Adorners.RenderingStyleAdorner oldAdorner = originalPayload as Components.Adorners.Adorners.RenderingStyleAdorner;

            // We cannot get the document to retrieve its adorners from the new trait as it is the same
            // object of the trait that holds the old payload, so we retrieve them from the old trait
            // We cannot simply delete the adorner from the new trait document, as they may be different for whatever reason,
            // and we want to avoid leaving orphaned adorners.
            var sp = originalTrait.StorageProvider;
            var rawDocument = Interfaces.Core.Singletons.
                                StorageProviderHost.GetDocumentForStorageProvider(sp);
            var document = rawDocument as ModelDocument;
            if (document == null)
            {
                ComponentInstanceOccurrence occ = originalTrait.Owner as ComponentInstanceOccurrence;
                if (occ != null)
                    document = occ.Document;
            }
            if (document == null)
                return;
            // The destination document is looked up separately, with the same fallback as in
            // CreatePayload but through the new trait's owner. This way the new adorner goes into
            // the document of the new trait.
            sp = newTrait.StorageProvider;
            rawDocument = Interfaces.Core.Singletons.
                                StorageProviderHost.GetDocumentForStorageProvider(sp);
            var newDocument = rawDocument as ModelDocument;
            if (newDocument == null)
                newDocument = occurrence.Document;
            if (newDocument == null)
                return;

            // Removal happens only once both documents are known, so a failed document lookup
            // never drops the old adorner without adding a replacement.
            if (oldAdorner != null)
            {
                document.Adorners.Remove(oldAdorner);
            }
            // Convert the occurrence path to a component path
            var convertedPath = ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(occurrence);
            if (null == convertedPath)
            {
                // A path that doesn't refer to a valid component instance occurrence can be ignored
                return;
            }

            Components.Adorners.Adorners.RenderingStyleAdorner newAdorner = null;
            var adorners = Components.Adorners.Services.AdornerService.Instance;
            // Same conditions as in CreatePayload. If they fail, the old adorner stays removed and
            // the payload becomes null.
            if (adorners != null &&
                handleTrait.Value != null &&
                 handleTrait.Value.Style != null &&
                 handleTrait.Value.Classification != Framework.Objects.StyleClassification.Empty)
            {
                newAdorner = adorners.CreateAdornerFromRenderingStyle(handleTrait.Value.Style, convertedPath) as Components.Adorners.Adorners.RenderingStyleAdorner;
            }
            if (newAdorner != null)
            {
                newDocument.Adorners.Add(newAdorner);
            }

            newPayload = newAdorner;
        }

        /// <summary>
        /// Removes the adorner held as the payload from the trait's document. Nothing happens if
        /// the document can't be found or the payload is null or not a RenderingStyleAdorner.
        /// </summary>
        void Interfaces.Traits.ITraitTypePayloadSupport.
            DeletePayload(Interfaces.Traits.ITrait trait, object originalPayload)
        {
            var sp = trait.StorageProvider;
            var rawDocument = Interfaces.Core.Singletons.
                StorageProviderHost.GetDocumentForStorageProvider(sp);
            var document = rawDocument as ModelDocument;
            // The owner is consulted only as a fallback here. A trait whose owner isn't an
            // occurrence still removes its adorner when the storage provider gives a
            // ModelDocument.
            if (document == null)
            {
                var occurrence = trait.Owner as ComponentInstanceOccurrence;
                if (occurrence != null)
                    document = occurrence.Document;
            }
            if (document == null)
                return;
            Components.Adorners.Adorners.RenderingStyleAdorner originalAdorner = originalPayload as Components.Adorners.Adorners.RenderingStyleAdorner;
            if (originalAdorner != null)
            {
                document.Adorners.Remove(originalAdorner);
            }
        }

        #endregion
    }

    /// <summary>
    /// Its Type links it to RenderingStyleHandleType, whose payload handlers act only on traits of
    /// this class.
    /// </summary>
    public class RenderingStyleHandleTrait : Interfaces.Traits.Trait<Framework.Objects.RenderingStyleHandle>
    {
        public RenderingStyleHandleTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context) { }

        public RenderingStyleHandleTrait(Interfaces.Traits.ITraitOwner owner,
                                Framework.Objects.RenderingStyleHandle value)
            : base(owner, value) { }

        protected override Interfaces.Traits.Trait<Framework.Objects.RenderingStyleHandle> newInstance()
        {
            return new RenderingStyleHandleTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return RenderingStyleHandleType.Instance; }
        }
    }

    // Misc
    public class SuppressedTraitType : Interfaces.Traits.BoolTraitType
    {
        /// <summary>
        /// Internal, unlike the public Instance fields of the rendering style, bodies and hatching
        /// types. Together with the internal constructor, only this assembly can reach or create
        /// suppressed types.
        /// </summary>
        internal static SuppressedTraitType Instance = new SuppressedTraitType();

        internal SuppressedTraitType() : base("Components-Model-ComponentInstanceOccurrence-Suppressed", "Suppressed") { }
    }

    public class SuppressedTrait : Interfaces.Traits.BoolTrait
    {
        public SuppressedTrait(Interfaces.Types.IRegisteredTypeActivationContext context) : base(context) { }

        public SuppressedTrait(Interfaces.Traits.ITraitOwner owner, bool value) : base(owner, value) { }

        protected override Interfaces.Traits.Trait<bool> newInstance()
        {
            return new SuppressedTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return SuppressedTraitType.Instance; }
        }
    }

    /// <summary>
    /// Same pattern as the suppressed type: an internal shared instance and constructor, with all
    /// value handling inherited from BoolTraitType.
    /// </summary>
    public class EnabledTraitType : Interfaces.Traits.BoolTraitType
    {
        internal static EnabledTraitType Instance = new EnabledTraitType();

        internal EnabledTraitType() : base("Components-Model-ComponentInstanceOccurrence-Enabled", "Enabled") { }
    }

    public class EnabledTrait : Interfaces.Traits.BoolTrait
    {
        public EnabledTrait(Interfaces.Types.IRegisteredTypeActivationContext context) : base(context) { }

        public EnabledTrait(Interfaces.Traits.ITraitOwner owner, bool value) : base(owner, value) { }

        protected override Interfaces.Traits.Trait<bool> newInstance()
        {
            return new EnabledTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return EnabledTraitType.Instance; }
        }
    }

    /// <summary>
    /// Whether the occurrence is included: isolating excludes the parts outside the selection.
    /// </summary>
    public class InclusionTraitType : Interfaces.Traits.BoolTraitType
    {
        internal static InclusionTraitType Instance = new InclusionTraitType();

        internal InclusionTraitType() : base("Components-Model-ComponentInstanceOccurrence-Inclusion", "Inclusion") { }
    }

    public class InclusionTrait : Interfaces.Traits.BoolTrait
    {
        public InclusionTrait(Interfaces.Types.IRegisteredTypeActivationContext context) : base(context) { }

        public InclusionTrait(Interfaces.Traits.ITraitOwner owner, bool value) : base(owner, value) { }

        protected override Interfaces.Traits.Trait<bool> newInstance()
        {
            return new InclusionTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return InclusionTraitType.Instance; }
        }
    }

    // Physical Properties
    public class BodiesTraitType : Interfaces.Traits.TraitType
    {
        /// <summary>
        /// Derives from the plain TraitType and adds nothing beyond its identifier and display
        /// name.
        /// </summary>
        public static BodiesTraitType Instance = new BodiesTraitType();

        public BodiesTraitType() : base("Components-Model-ComponentInstanceOccurrence-Bodies", "Bodies")
        {
        }
    }

    /// <summary>
    /// Carries the occurrence's Bodies object; newInstance hands the same Bodies value to the copy.
    /// </summary>
    public class BodiesTrait : Interfaces.Traits.Trait<Body.Objects.Bodies>
    {
        public BodiesTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context) { }

        public BodiesTrait(Interfaces.Traits.ITraitOwner owner,
                                Body.Objects.Bodies value)
            : base(owner, value) { }

        protected override Interfaces.Traits.Trait<Body.Objects.Bodies> newInstance()
        {
            return new BodiesTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return BodiesTraitType.Instance; }
        }
    }

    /// <summary>
    /// Scaling is stored as a full 3D matrix, and any interpolation or comparison comes from
    /// Matrix3dTraitType.
    /// </summary>
    public class ScalingTraitType : Interfaces.Traits.Matrix3dTraitType
    {
        internal static ScalingTraitType Instance = new ScalingTraitType();

        internal ScalingTraitType() : base("Components-Model-ComponentInstanceOccurrence-Scaling", "Scaling") { }
    }

    public class ScalingTrait : Interfaces.Traits.Matrix3dTrait
    {
        public ScalingTrait(Interfaces.Types.IRegisteredTypeActivationContext context) : base(context) { }

        public ScalingTrait(Interfaces.Traits.ITraitOwner owner, Core.Math.Matrix3d value) : base(owner, value) { }

        protected override Interfaces.Traits.Trait<Core.Math.Matrix3d> newInstance()
        {
            return new ScalingTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return ScalingTraitType.Instance; }
        }
    }

    /// <summary>
    /// Internal shared instance and constructor, with value handling inherited from BoolTraitType.
    /// </summary>
    public class GroundedTraitType : Interfaces.Traits.BoolTraitType
    {
        internal static GroundedTraitType Instance = new GroundedTraitType();

        internal GroundedTraitType() : base("Components-Model-ComponentInstanceOccurrence-Grounded", "Grounded") { }
    }

    public class GroundedTrait : Interfaces.Traits.BoolTrait
    {
        public GroundedTrait(Interfaces.Types.IRegisteredTypeActivationContext context) : base(context) { }

        public GroundedTrait(Interfaces.Traits.ITraitOwner owner, bool value) : base(owner, value) { }

        protected override Interfaces.Traits.Trait<bool> newInstance()
        {
            return new GroundedTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return GroundedTraitType.Instance; }
        }
    }
    // Hatching
    public class HatchingStyleTraitType : Interfaces.Traits.TraitType, Interfaces.Traits.ITraitTypePayloadSupport
    {
        /// <summary>
        /// Shared type object returned by HatchingStyleTrait.Type.
        /// </summary>
        public static HatchingStyleTraitType Instance = new HatchingStyleTraitType();

        public HatchingStyleTraitType() : base("Components-Model-ComponentInstanceOccurrence-HatchingStyle", "HatchingStyle")
        {
        }

        /// <summary>
        /// Returns this object, so the explicit interface methods below handle hatching adorners.
        /// </summary>
        public override Interfaces.Traits.ITraitTypePayloadSupport PayloadSupport
        {
            get { return this; }
        }

        #region ITraitTypePayloadSupport Members

        /// <summary>
        /// Follows the same steps as the rendering style CreatePayload, including how the document
        /// is found. The difference is that it builds the HatchingStyleAdorner directly from the
        /// path and the hatching style, without the adorner service or a classification check.
        /// </summary>
        void Interfaces.Traits.ITraitTypePayloadSupport.
            CreatePayload(Interfaces.Traits.ITrait trait, out object payload)
        {
            payload = null;
            HatchingStyleTrait hatchingTrait = trait as HatchingStyleTrait;
            if (hatchingTrait == null)
                return;
            ComponentInstanceOccurrence occurrence = trait.Owner as
            ComponentInstanceOccurrence;
            if (occurrence == null)
                return;
            var sp = trait.StorageProvider;
            var rawDocument = Interfaces.Core.Singletons.
                StorageProviderHost.GetDocumentForStorageProvider(sp);
            var document = rawDocument as ModelDocument;
            if (document == null)
                document = occurrence.Document;
            if (document == null)
                return;

            // Convert the occurrence path to a component path
            var convertedPath = ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(occurrence);
            if (null == convertedPath)
            {
                // A path that doesn't refer to a valid component instance occurrence can be ignored
                return;
            }

            Components.Adorners.Adorners.HatchingStyleAdorner newAdorner = null;
            // A null hatching style gives no adorner and a null payload.
            if (null != hatchingTrait.Value)
            {
                newAdorner = new Components.Adorners.Adorners.HatchingStyleAdorner(convertedPath, hatchingTrait.Value);
            }
            if (null != newAdorner)
            {
                document.Adorners.Add(newAdorner);
            }

            payload = newAdorner;
        }

        /// <summary>
        /// Mirrors the rendering style UpdatePayload. The old hatching adorner leaves the original
        /// trait's document, and a new one joins the new trait's document if the new value is not
        /// null.
        /// </summary>
        void Interfaces.Traits.ITraitTypePayloadSupport.
            UpdatePayload(Interfaces.Traits.ITrait originalTrait,
                          Interfaces.Traits.ITrait newTrait,
                          object originalPayload,
                          out object newPayload)
        {
            // Preset so that returns before the removal keep the old adorner as the payload.
            newPayload = originalPayload;
            HatchingStyleTrait hatchingTrait = newTrait as HatchingStyleTrait;
            if (hatchingTrait == null)
                return;
            ComponentInstanceOccurrence occurrence = newTrait.Owner as
            ComponentInstanceOccurrence;
            if (occurrence == null)
                return;
            Components.Adorners.Adorners.HatchingStyleAdorner oldAdorner = originalPayload as Components.Adorners.Adorners.HatchingStyleAdorner;

            // We cannot get the document to retrieve its adorners from the new trait as it is the same
            // object of the trait that holds the old payload, so we retrieve them from the old trait
            // We cannot simply delete the adorner from the new trait document, as they may be different for whatever reason,
            // and we want to avoid leaving orphaned adorners.
            var sp = originalTrait.StorageProvider;
            var rawDocument = Interfaces.Core.Singletons.
                                StorageProviderHost.GetDocumentForStorageProvider(sp);
            var document = rawDocument as ModelDocument;
            if (document == null)
            {
                ComponentInstanceOccurrence occ = originalTrait.Owner as ComponentInstanceOccurrence;
                if (occ != null)
                    document = occ.Document;
            }
            if (document == null)
                return;
            sp = newTrait.StorageProvider;
            rawDocument = Interfaces.Core.Singletons.
                                StorageProviderHost.GetDocumentForStorageProvider(sp);
            var newDocument = rawDocument as ModelDocument;
            if (newDocument == null)
                newDocument = occurrence.Document;
            if (newDocument == null)
                return;

            // When the style changes from one hatching to another in the same document, the old
            // adorner is removed here and a new one is built below. The trait's adorner is
            // therefore replaced, not duplicated.
            if (oldAdorner != null)
            {
                document.Adorners.Remove(oldAdorner);
            }
            // Convert the occurrence path to a component path
            var convertedPath = ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(occurrence);
            if (null == convertedPath)
            {
                // A path that doesn't refer to a valid component instance occurrence can be ignored
                return;
            }

            Components.Adorners.Adorners.HatchingStyleAdorner newAdorner = null;
            // Setting the value to null ends with the old adorner removed and a null payload.
            if (null != hatchingTrait.Value)
            {
                newAdorner = new Components.Adorners.Adorners.HatchingStyleAdorner(convertedPath, hatchingTrait.Value);
            }
            if (null != newAdorner)
            {
                newDocument.Adorners.Add(newAdorner);
            }

            newPayload = newAdorner;
        }

        /// <summary>
        /// Removes the hatching adorner held as the payload, finding the document the same way as
        /// the rendering style DeletePayload.
        /// </summary>
        void Interfaces.Traits.ITraitTypePayloadSupport.
            DeletePayload(Interfaces.Traits.ITrait trait, object originalPayload)
        {
            var sp = trait.StorageProvider;
            var rawDocument = Interfaces.Core.Singletons.
                StorageProviderHost.GetDocumentForStorageProvider(sp);
            var document = rawDocument as ModelDocument;
            if (document == null)
            {
                var occurrence = trait.Owner as ComponentInstanceOccurrence;
                if (occurrence != null)
                    document = occurrence.Document;
            }
            if (document == null)
                return;
            Components.Adorners.Adorners.HatchingStyleAdorner originalAdorner = originalPayload as Components.Adorners.Adorners.HatchingStyleAdorner;
            if (originalAdorner != null)
            {
                document.Adorners.Remove(originalAdorner);
            }
        }

        #endregion
    }

    /// <summary>
    /// Its Type links it to HatchingStyleTraitType, whose payload handlers act only on traits of
    /// this class.
    /// </summary>
    public class HatchingStyleTrait : Interfaces.Traits.Trait<Framework.Objects.HatchingStyle>
    {
        public HatchingStyleTrait(Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context) { }

        public HatchingStyleTrait(Interfaces.Traits.ITraitOwner owner,
                                Framework.Objects.HatchingStyle value)
            : base(owner, value) { }

        protected override Interfaces.Traits.Trait<Framework.Objects.HatchingStyle> newInstance()
        {
            return new HatchingStyleTrait(Owner, Value);
        }

        public override Interfaces.Traits.ITraitType Type
        {
            get { return HatchingStyleTraitType.Instance; }
        }
    }
}
