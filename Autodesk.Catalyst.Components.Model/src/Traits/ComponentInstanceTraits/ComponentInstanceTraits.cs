/*
 * Defines the traits a component instance in the model carries, each as a pair: a TraitType
 * subclass that passes a namespaced key and a short name to its base and exposes one static
 * Instance, and a trait class whose Type property returns that Instance and whose newInstance
 * override rebuilds a trait of its own class from Owner and Value. Most pairs only specialize
 * existing matrix, bool, vector, matrix-list or style value traits. TrailVisibleTraitType replaces
 * interpolation so a changing flag switches rather than blends. The rendering-style handle and
 * hatching-style types serve as their own payload support: creating, updating and deleting a trait
 * adds, replaces or removes an adorner in the owning ModelDocument. The adorner is handed back as
 * the payload so later calls can find it again.
 */
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Adorners.Services;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits
{
    /// <summary>
    /// Matrix-valued trait for an instance's transformation. One constructor serves activation
    /// through a registered type context; the other builds the trait directly from an owner and a
    /// starting matrix.
    /// </summary>
    public class TransformationTrait : Matrix3dTrait
    {
        public TransformationTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public TransformationTrait(ITraitOwner owner, Matrix3d value)
            : base(owner, value)
        { }

        /// <summary>
        /// Returns a fresh trait of this same concrete class with the current owner and value, so
        /// anything the base class makes from it stays a TransformationTrait and reports the
        /// matching trait type rather than that of a plain matrix trait.
        /// </summary>
        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<Matrix3d> newInstance()
        {
            return new TransformationTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return TransformationTraitType.Instance; }
        }
    }
    
    /// <summary>
    /// Descriptor for the scaling matrix trait. It adds nothing to Matrix3dTraitType beyond its key
    /// and name, so interpolation and the other behaviour come from the base.
    /// </summary>
    public class ScalingTraitType : Matrix3dTraitType
    {
        internal ScalingTraitType()
            : base("Components-Model-ComponentInstance-Scaling", "Scaling")
        { }

        /// <summary>
        /// Single shared descriptor that ScalingTrait.Type returns, so every scaling trait refers
        /// to this one object.
        /// </summary>
        internal static readonly ScalingTraitType Instance = new ScalingTraitType();
    }
    /// <summary>
    /// Matrix-valued trait for the instance's scaling, kept separate from the transformation trait
    /// under its own type.
    /// </summary>
    public class ScalingTrait : Matrix3dTrait
    {
        public ScalingTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public ScalingTrait(ITraitOwner owner, Matrix3d value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<Matrix3d> newInstance()
        {
            return new ScalingTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return ScalingTraitType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the instance's visibility flag. It inherits all boolean handling from
    /// BoolTraitType unchanged, unlike the trail visibility type below.
    /// </summary>
    public class VisibleTraitType : BoolTraitType
    {
        internal VisibleTraitType()
            : base("Components-Model-ComponentInstance-Visible", "Visible")
        { }

        internal static readonly VisibleTraitType Instance = new VisibleTraitType();
    }
    public class VisibleTrait : BoolTrait
    {
        public VisibleTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public VisibleTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<bool> newInstance()
        {
            return new VisibleTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return VisibleTraitType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the trail visibility flag. Unlike the other bool descriptors here, its
    /// constructor and Instance are public, and it overrides Interpolate.
    /// </summary>
    public class TrailVisibleTraitType : BoolTraitType
    {
        public TrailVisibleTraitType()
            : base("Components-Model-ComponentInstance-TrailVisible", "TrailVisible")
        { }

        public static readonly TrailVisibleTraitType Instance = new TrailVisibleTraitType();


        /// <summary>
        /// Never blends two flags: it returns a clone of one endpoint. Equal endpoints return the
        /// initial one. When they differ, the true endpoint wins only at its own end of the range,
        /// so any parameter strictly between 0 and 1 yields false in both directions.
        /// </summary>
        public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
        {
            // The as casts give null for traits that are not BoolTrait instances, and the null
            // test below is made on the uncast arguments.
            var first = initialValue as BoolTrait;
            var second = finalValue as BoolTrait;

            // When both endpoints are present the step rule below applies; otherwise the call
            // falls through to the inherited boolean interpolation.
            if (initialValue != null && finalValue != null)
            {
                // Both flags agree, so every parameter gives the same value, and a clone of the
                // initial trait is returned.
                if (first.Value == second.Value)
                {
                    return first.Clone();
                }

                // otherwise, only one is true, which does get the final or initial result, based on parameter.
                if (first.Value)
                {
                    // Going from true to false, the initial true is kept only at parameter 0 or
                    // below. For example, 0.0 returns true, while 0.01 already returns the final
                    // false.
                    if (parameter <= 0.0)
                    {
                        return first.Clone();
                    }
                    else
                    {
                        return second.Clone();
                    }
                }
                else
                {
                    // Going from false to true, the final true appears only at parameter 1 or
                    // above. For example, 0.99 still returns the initial false, while 1.0 returns
                    // true.
                    if (parameter >= 1.0)
                    {
                        return second.Clone();
                    }
                    else
                    {
                        return first.Clone();
                    }
                }
            }
            // Reached when either endpoint is null, so BoolTraitType decides how missing values
            // are handled.
            return base.Interpolate(initialValue, finalValue, parameter);
        }
    }
    /// <summary>
    /// Boolean trait whose type is TrailVisibleTraitType, so interpolating it follows the step rule
    /// above instead of the plain boolean one.
    /// </summary>
    public class TrailVisibleTrait : BoolTrait
    {
        public TrailVisibleTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public TrailVisibleTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<bool> newInstance()
        {
            return new TrailVisibleTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return TrailVisibleTraitType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the trail offset, a Vector3d value that uses the base vector behaviour.
    /// </summary>
    public class TrailOffsetTraitType : Vector3dTraitType
    {
        internal TrailOffsetTraitType()
            : base("Components-Model-ComponentInstance-TrailOffset", "TrailOffset")
        { }

        internal static readonly TrailOffsetTraitType Instance = new TrailOffsetTraitType();
    }
    /// <summary>
    /// Vector trait holding the instance's trail offset.
    /// </summary>
    public class TrailOffsetTrait : Vector3dTrait
    {
        public TrailOffsetTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public TrailOffsetTrait(ITraitOwner owner, Vector3d value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<Vector3d> newInstance()
        {
            return new TrailOffsetTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return TrailOffsetTraitType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the trail point list, a list of Matrix3d entries, with a public constructor
    /// and Instance.
    /// </summary>
    public class TrailPointsTraitType : Matrix3dListTraitType
    {
        public TrailPointsTraitType()
            : base("Components-Model-ComponentInstance-TrailPoints", "TrailPoints")
        { }

        public static readonly TrailPointsTraitType Instance = new TrailPointsTraitType();
    }
    /// <summary>
    /// Trail point list trait. It wraps the list in new SequenceList objects wherever a list enters
    /// or leaves the trait.
    /// </summary>
    public class TrailPointsTrait : Matrix3dListTrait
    {
        public TrailPointsTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        /// <summary>
        /// Builds a new SequenceList from the argument before storing it, so the trait never holds
        /// the caller's list object itself.
        /// </summary>
        public TrailPointsTrait(ITraitOwner owner, SequenceList<Matrix3d> value)
            : base(owner, new SequenceList<Matrix3d>(value))
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<SequenceList<Matrix3d>> newInstance()
        {
            // Value goes through the constructor above, which wraps it again, so the new trait and
            // this one hold different list objects.
            return new TrailPointsTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return TrailPointsTraitType.Instance; }
        }
        /// <summary>
        /// Both accessors construct a new SequenceList. A caller therefore never receives, or hands
        /// in, the list object the base class actually stores.
        /// </summary>
        public override SequenceList<Matrix3d> ActiveValue
        {
            get { return new SequenceList<Matrix3d>(base.ActiveValue); }
            set { base.ActiveValue = new SequenceList<Matrix3d>(value); }
        }
    }

    /// <summary>
    /// Descriptor for the RenderingStyle value trait. It derives straight from TraitType and,
    /// unlike the handle type below, gives no payload support.
    /// </summary>
    public class RenderingStyleTraitType : TraitType
    {
        internal RenderingStyleTraitType()
            : base("Components-Model-ComponentInstance-RenderingStyle", "RenderingStyle")
        { }

        internal static readonly RenderingStyleTraitType Instance = new RenderingStyleTraitType();
    }
    /// <summary>
    /// Trait holding a RenderingStyle value directly, with no adorner attached.
    /// </summary>
    public class RenderingStyleTrait : Trait<RenderingStyle>
    {
        public RenderingStyleTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public RenderingStyleTrait(ITraitOwner owner, RenderingStyle value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<RenderingStyle> newInstance()
        {
            return new RenderingStyleTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return RenderingStyleTraitType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the rendering style handle trait. It also implements ITraitTypePayloadSupport
    /// explicitly, so that a RenderingStyleAdorner in the owning model document follows the trait's
    /// value.
    /// </summary>
    public class RenderingStyleHandleType : TraitType, ITraitTypePayloadSupport
    {
        public RenderingStyleHandleType()
            : base("Components-Model-ComponentInstance-RenderingStyleHandle", "RenderingStyleHandle")
        { }

        public static readonly RenderingStyleHandleType Instance = new RenderingStyleHandleType();

        /// <summary>
        /// Returns the type object itself, so the payload callbacks below are the ones the trait
        /// system reaches through this property.
        /// </summary>
        public override ITraitTypePayloadSupport PayloadSupport
        {
            get { return this; }
        }

        /// <summary>
        /// Resolves the ModelDocument, builds an adorner for the owner from the handle's style when
        /// one applies, and registers it with the document. The payload is that adorner, or null if
        /// any step yields nothing.
        /// </summary>
        void ITraitTypePayloadSupport.CreatePayload(ITrait trait, out object payload)
        {
            // The payload is set to null first, so every early return reports that no adorner
            // exists.
            payload = null;
            var rsTrait = trait as RenderingStyleHandleTrait;
            if (rsTrait == null)
            {
                // The trait is not a RenderingStyleHandleTrait, so there is no handle value to
                // read.
                return;
            }

            var storageProvider = trait.StorageProvider;

            // The document is looked up first through the trait's storage provider; the owner's
            // document is used only when that lookup gives no ModelDocument.
            IDocument document = Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);

            ModelDocument modelDocument = document as ModelDocument;

            if (modelDocument == null)
            {
                // The fallback casts the owner to ComponentInstance and then reads its Document
                // directly, with no check on the cast.
                ComponentInstance componentInstance = trait.Owner as ComponentInstance;

                modelDocument = componentInstance.Document;
            }

            if (modelDocument == null)
            {
                // With no model document there is nowhere to register an adorner, so the payload
                // stays null.
                return;
            }

            // The adorner is tied to the trait's owner through this PathedObject.
            PathedObject pathedObject = new PathedObject(trait.Owner);

            Autodesk.Catalyst.Components.Adorners.Adorners.RenderingStyleAdorner adorner = null;

            AdornerService service = AdornerService.Instance;

            // An adorner is requested only when the service exists, the handle and its Style are
            // set, and the classification is not Abstract. Otherwise the payload stays null.
            if (service != null && rsTrait.Value != null && rsTrait.Value.Style != null
                && rsTrait.Value.Classification != StyleClassification.Abstract)
            {
                // The as cast gives null for any result that is not a RenderingStyleAdorner, and
                // such a result is neither added nor returned.
                adorner = service.CreateAdornerFromRenderingStyle(rsTrait.Value.Style, pathedObject)
                          as RenderingStyleAdorner;
            }

            if (adorner != null)
            {
                modelDocument.Adorners.Add(adorner);
            }

            // Returning the adorner as the payload is what later lets UpdatePayload and
            // DeletePayload remove it from the document.
            payload = adorner;
        }

        /// <summary>
        /// Removes the old adorner from the original trait's document and adds a freshly built one,
        /// for the new value, to the new trait's document. The two documents are resolved
        /// separately and may differ.
        /// </summary>
        void ITraitTypePayloadSupport.UpdatePayload(ITrait originalTrait, ITrait newTrait, object originalPayload, out object newPayload)
        {
            // Each early return leaves the original payload in place, so the existing adorner
            // stays registered and tracked.
            newPayload = originalPayload;

            var rsTrait = newTrait as RenderingStyleHandleTrait;
            if (rsTrait == null)
            {
                return;
            }

            var adorner = originalPayload as RenderingStyleAdorner;

            // The original document comes from the original trait, because that is where the old
            // adorner was added.
            var storageProvider = originalTrait.StorageProvider;

            var document = Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);

            var modelDocument = document as ModelDocument;

            if (modelDocument == null)
            {
                var componentInstance = originalTrait.Owner as ComponentInstance;

                modelDocument = componentInstance.Document;
            }

            if (modelDocument == null)
            {
                return;
            }

            // The storage provider is read again, from the new trait, to find where the
            // replacement adorner belongs.
            storageProvider = newTrait.StorageProvider;

            var newDocument = Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);

            var newModelDocument = newDocument as ModelDocument;

            if (newModelDocument == null)
            {
                var componentInstance = newTrait.Owner as ComponentInstance;

                newModelDocument = componentInstance.Document;
            }

            // If the new document cannot be resolved, the method returns before removing anything,
            // so the old adorner remains in its document and is still the payload.
            if (newModelDocument == null)
            {
                return;
            }

            // The old adorner leaves the document it was registered in, which may not be the new
            // document.
            if (adorner != null)
            {
                modelDocument.Adorners.Remove(adorner);
            }

            PathedObject pathedObject = new PathedObject(newTrait.Owner);

            AdornerService service = AdornerService.Instance;

            // Cleared so that a new handle with a null Style, or with an Abstract classification,
            // ends with no adorner and a null payload.
            adorner = null;

            if (service != null && rsTrait.Value != null && rsTrait.Value.Style != null
                && rsTrait.Value.Classification != StyleClassification.Abstract)
            {
                adorner = service.CreateAdornerFromRenderingStyle(rsTrait.Value.Style, pathedObject)
                          as RenderingStyleAdorner;
            }

            if (adorner != null)
            {
                newModelDocument.Adorners.Add(adorner);
            }

            // The new adorner, or null, replaces the old payload.
            newPayload = adorner;
        }

        /// <summary>
        /// Only removes the adorner passed in as the payload. It does not check the trait's class,
        /// unlike the create and update callbacks.
        /// </summary>
        void ITraitTypePayloadSupport.DeletePayload(ITrait trait, object originalPayload)
        {
            var storageProvider = trait.StorageProvider;

            var document = Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);

            var modelDocument = document as ModelDocument;

            if (modelDocument == null)
            {
                var componentInstance = trait.Owner as ComponentInstance;

                modelDocument = componentInstance.Document;
            }

            if (modelDocument == null)
            {
                // Without a resolvable document the removal is skipped, and the adorner stays
                // wherever it was added.
                return;
            }

            // A payload that is null or not a RenderingStyleAdorner leaves the document untouched.
            var adorner = originalPayload as RenderingStyleAdorner;

            if (adorner != null)
            {
                modelDocument.Adorners.Remove(adorner);
            }
        }
    }
    /// <summary>
    /// Trait whose RenderingStyleHandle value drives the adorner callbacks of
    /// RenderingStyleHandleType.
    /// </summary>
    public class RenderingStyleHandleTrait : Trait<RenderingStyleHandle>
    {
        public RenderingStyleHandleTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public RenderingStyleHandleTrait(ITraitOwner owner, RenderingStyleHandle value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<RenderingStyleHandle> newInstance()
        {
            return new RenderingStyleHandleTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return RenderingStyleHandleType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the protein material trait, derived from ProteinMatrialTraitType.
    /// </summary>
    public class ProteinMaterialTraitType : ProteinMatrialTraitType
    {
        internal ProteinMaterialTraitType()
            : base("Components-Model-ComponentInstance-ProteinMaterial", "ProteinMaterial")
        { }

        public static readonly ProteinMaterialTraitType Instance = new ProteinMaterialTraitType();
    }
    /// <summary>
    /// Derives from the class of the same name in the Interfaces.Traits namespace. The full name is
    /// needed because, inside this namespace, the short name would refer to this class itself.
    /// </summary>
    public class ProteinMaterialTrait : Autodesk.Catalyst.Components.Interfaces.Traits.ProteinMaterialTrait
    {
        public ProteinMaterialTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public ProteinMaterialTrait(ITraitOwner owner, Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial value)
            : base(owner, value)
        { }

        /// <summary>
        /// Returns a new trait of this derived class rather than of the interfaces class it
        /// extends, so Type keeps reporting ProteinMaterialTraitType.
        /// </summary>
        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial> newInstance()
        {
            return new ProteinMaterialTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return ProteinMaterialTraitType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the suppressed flag, with plain boolean behaviour.
    /// </summary>
    public class SuppressedTraitType : BoolTraitType
    {
        internal SuppressedTraitType()
            : base("Components-Model-ComponentInstance-Suppressed", "Suppressed")
        { }

        internal static readonly SuppressedTraitType Instance = new SuppressedTraitType();
    }
    public class SuppressedTrait : BoolTrait
    {
        public SuppressedTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public SuppressedTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<bool> newInstance()
        {
            return new SuppressedTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return SuppressedTraitType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the enabled flag, with plain boolean behaviour.
    /// </summary>
    public class EnabledTraitType : BoolTraitType
    {
        internal EnabledTraitType()
            : base("Components-Model-ComponentInstance-Enabled", "Enabled")
        { }

        internal static readonly EnabledTraitType Instance = new EnabledTraitType();
    }
    public class EnabledTrait : BoolTrait
    {
        public EnabledTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public EnabledTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<bool> newInstance()
        {
            return new EnabledTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return EnabledTraitType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the grounded flag, with plain boolean behaviour.
    /// </summary>
    public class GroundedTraitType : BoolTraitType
    {
        internal GroundedTraitType()
            : base("Components-Model-ComponentInstance-Grounded", "Grounded")
        { }

        internal static readonly GroundedTraitType Instance = new GroundedTraitType();
    }
    public class GroundedTrait : BoolTrait
    {
        public GroundedTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public GroundedTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<bool> newInstance()
        {
            return new GroundedTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return GroundedTraitType.Instance; }
        }
    }

    /// <summary>
    /// Descriptor for the hatching style trait. It mirrors RenderingStyleHandleType's payload flow,
    /// but constructs the HatchingStyleAdorner directly instead of going through AdornerService,
    /// and it has no classification check.
    /// </summary>
    public class HatchingStyleTraitType : TraitType, ITraitTypePayloadSupport
    {
        public HatchingStyleTraitType()
            : base("Components-Model-ComponentInstance-HatchingStyle", "HatchingStyle")
        { }

        public static readonly HatchingStyleTraitType Instance = new HatchingStyleTraitType();

        public override ITraitTypePayloadSupport PayloadSupport
        {
            get { return this; }
        }

        /// <summary>
        /// Resolves the model document the same way as the rendering style handle, and registers a
        /// HatchingStyleAdorner whenever the trait holds a non-null HatchingStyle.
        /// </summary>
        void ITraitTypePayloadSupport.CreatePayload(ITrait trait, out object payload)
        {
            payload = null;
            var hsTrait = trait as HatchingStyleTrait;
            if (hsTrait == null)
            {
                return;
            }

            var storageProvider = trait.StorageProvider;

            IDocument document = Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);

            ModelDocument modelDocument = document as ModelDocument;

            if (modelDocument == null)
            {
                ComponentInstance componentInstance = trait.Owner as ComponentInstance;

                modelDocument = componentInstance.Document;
            }

            if (modelDocument == null)
            {
                return;
            }

            PathedObject pathedObject = new PathedObject(trait.Owner);

            HatchingStyleAdorner adorner = null;

            // The only condition on the value is that it is not null, so any hatching style yields
            // an adorner.
            if (null != hsTrait.Value)
            {
                adorner = new HatchingStyleAdorner(pathedObject, hsTrait.Value);
            }

            if (adorner != null)
            {
                modelDocument.Adorners.Add(adorner);
            }

            payload = adorner;
        }

        /// <summary>
        /// Replaces the adorner, following the same order as the rendering style handle: resolve
        /// both documents, remove the old adorner from the original document, then add the new one
        /// to the new document.
        /// </summary>
        void ITraitTypePayloadSupport.UpdatePayload(ITrait originalTrait, ITrait newTrait, object originalPayload, out object newPayload)
        {
            newPayload = originalPayload;

            var hsTrait = newTrait as HatchingStyleTrait;
            if (hsTrait == null)
            {
                return;
            }

            var adorner = originalPayload as HatchingStyleAdorner;

            var storageProvider = originalTrait.StorageProvider;

            var document = Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);

            var modelDocument = document as ModelDocument;

            if (modelDocument == null)
            {
                var componentInstance = originalTrait.Owner as ComponentInstance;

                modelDocument = componentInstance.Document;
            }

            if (modelDocument == null)
            {
                // If the original document cannot be resolved, the old adorner is left in place
                // and the payload is unchanged.
                return;
            }

            storageProvider = newTrait.StorageProvider;

            var newDocument = Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);

            var newModelDocument = newDocument as ModelDocument;

            if (newModelDocument == null)
            {
                var componentInstance = newTrait.Owner as ComponentInstance;

                newModelDocument = componentInstance.Document;
            }

            if (newModelDocument == null)
            {
                // If the new document cannot be resolved, the method returns before removing the
                // old adorner, so it stays registered and remains the payload.
                return;
            }

            if (adorner != null)
            {
                modelDocument.Adorners.Remove(adorner);
            }

            PathedObject pathedObject = new PathedObject(newTrait.Owner);

            // Reset so that a null new value leaves no adorner registered and results in a null
            // payload.
            adorner = null;

            if (null != hsTrait.Value)
            {
                adorner = new HatchingStyleAdorner(pathedObject, hsTrait.Value);
            }

            if (adorner != null)
            {
                newModelDocument.Adorners.Add(adorner);
            }

            newPayload = adorner;
        }

        /// <summary>
        /// Removes the hatching adorner passed in as the payload from the trait's resolved
        /// document. A null or non-matching payload changes nothing.
        /// </summary>
        void ITraitTypePayloadSupport.DeletePayload(ITrait trait, object originalPayload)
        {
            var storageProvider = trait.StorageProvider;

            var document = Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);

            var modelDocument = document as ModelDocument;

            if (modelDocument == null)
            {
                var componentInstance = trait.Owner as ComponentInstance;

                modelDocument = componentInstance.Document;
            }

            if (modelDocument == null)
            {
                return;
            }

            var adorner = originalPayload as HatchingStyleAdorner;

            if (adorner != null)
            {
                modelDocument.Adorners.Remove(adorner);
            }
        }
    }
    /// <summary>
    /// Trait holding a HatchingStyle value; its type's payload callbacks keep a matching adorner in
    /// the model document.
    /// </summary>
    public class HatchingStyleTrait : Trait<HatchingStyle>
    {
        public HatchingStyleTrait(IRegisteredTypeActivationContext context)
            : base(context)
        { }
        public HatchingStyleTrait(ITraitOwner owner, HatchingStyle value)
            : base(owner, value)
        { }

        protected override Autodesk.Catalyst.Components.Interfaces.Traits.Trait<HatchingStyle> newInstance()
        {
            return new HatchingStyleTrait(this.Owner, this.Value);
        }

        public override ITraitType Type
        {
            get { return HatchingStyleTraitType.Instance; }
        }
    }
}
