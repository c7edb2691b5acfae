/*
 * Defines the traits carried by a component instance: a material, a material resolution stored as
 * an unsigned 16-bit number, an opacity and a transformation. Each trait class is paired with a
 * trait type whose static Instance it returns from Type, so every trait of a class reports one
 * shared type object. The opacity type also acts as its own payload handler, mirroring each
 * opacity trait as an OpacityAdorner in the owning model document's adorner list. The
 * transformation type overrides interpolation so that a change that behaves as a rotation is
 * followed along a circular arc, and otherwise falls back to the inherited interpolation.
 */
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using System.Collections.Generic;


namespace Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits
{
    /// <summary>
    /// Material trait type.
    /// </summary>
    public class MaterialTraitType : Interfaces.Traits.MatrialTraitType
    {
        /// <summary>
        /// Internal constructor, so outside this assembly the material type is reached only through
        /// Instance.
        /// </summary>
        internal MaterialTraitType() : base("Components-Model-ComponentInstance-Material", "Material")
        {
        }

        /// <summary>
        /// Shared singleton returned by every MaterialTrait's Type property.
        /// </summary>
        internal static MaterialTraitType Instance = new MaterialTraitType();
    }

    /// <summary>
    /// Material trait.
    /// </summary>
    public class MaterialTrait : Interfaces.Traits.MaterialTrait
    {
        // Used by storage service.
        public MaterialTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        // Used by derived action functions.
        public MaterialTrait(ITraitOwner owner, Material value) : base(owner, value)
        {
        }

        /// <summary>
        /// Gives the base class a new MaterialTrait with the same owner and value, so instances
        /// made through the base keep this concrete class and its Type.
        /// </summary>
        protected override Trait<Material> newInstance()
        {
            return new MaterialTrait(Owner, Value);
        }

        /// <inheritdoc cref="ITrait.Type"/>
        public override ITraitType Type => MaterialTraitType.Instance;
    }

    /// <summary>
    /// MaterialResolution trait type.
    /// </summary>
    public class MaterialResolutionTraitType : Interfaces.Traits.UShortTraitType
    {
        internal MaterialResolutionTraitType() : base("Components-Model-ComponentInstance-MaterialResolution",
                                                      "MaterialResolution")
        {
        }

        /// <summary>
        /// Shared singleton returned by every MaterialResolutionTrait's Type property.
        /// </summary>
        internal static MaterialResolutionTraitType Instance = new MaterialResolutionTraitType();
    }

    /// <summary>
    /// MaterialResolution trait.
    /// </summary>
    public class MaterialResolutionTrait : Interfaces.Traits.UShortTrait
    {
        // Used by storage service.
        public MaterialResolutionTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        // Used by derived action functions.
        public MaterialResolutionTrait(ITraitOwner owner, MaterialResolution materialResolution) :
            base(owner, (ushort)materialResolution)
        {
        }

        protected override Trait<ushort> newInstance()
        {
            // The value is held as a ushort; casting it back to MaterialResolution lets it pass
            // through the enum constructor, which casts it to ushort again, so the stored number
            // is unchanged.
            return new MaterialResolutionTrait(Owner, (MaterialResolution)Value);
        }

        /// <inheritdoc cref="ITrait.Type"/>
        public override ITraitType Type => MaterialResolutionTraitType.Instance;
    }

    /// <summary>
    /// Opacity trait type.
    /// </summary>
    public class OpacityTraitType : Interfaces.Traits.OpacityTraitType, ITraitTypePayloadSupport
    {
        internal OpacityTraitType() : base("Components-Model-ComponentInstance-Opacity", "Opacity")
        {
        }

        /// <summary>
        /// Shared singleton returned by every OpacityTrait's Type property; it is also the object
        /// that handles opacity payloads.
        /// </summary>
        internal static OpacityTraitType Instance = new OpacityTraitType();

        /// <summary>
        /// Payload for OpacityTraitType to handle opacity adorners.
        /// </summary>
        public override ITraitTypePayloadSupport PayloadSupport => this;

        /// <summary>
        /// Builds the adorner that mirrors an opacity trait: it wraps the trait's owner in a
        /// PathedObject, copies the trait value into the adorner's Opacity, adds it to the document
        /// found for the trait's storage provider and returns it as the payload. A trait that is
        /// not an OpacityTrait gets a null payload and no adorner.
        /// </summary>
        void ITraitTypePayloadSupport.CreatePayload(ITrait trait, out object payload)
        {
            // Set first so the out parameter has a value on the early return.
            payload = null;
            OpacityTrait opacityTrait = trait as OpacityTrait;
            if (opacityTrait == null)
            {
                return;
            }

            IStorageProvider storageProvider = trait.StorageProvider;
            // The document is found through the trait's storage provider; the adorner list lives
            // on ModelDocument.
            IDocument document = StorageProviderHost.GetDocumentForStorageProvider(storageProvider);
            ModelDocument modelDocument = document as ModelDocument;
            PathedObject pathedObject = new PathedObject(trait.Owner);
            OpacityAdorner opacityAdorner = new OpacityAdorner(pathedObject);
            opacityAdorner.Opacity = opacityTrait.Value;
            modelDocument.Adorners.Add(opacityAdorner);
            // The returned adorner is the object that UpdatePayload and DeletePayload expect back
            // as their original payload.
            payload = opacityAdorner;
        }

        /// <summary>
        /// Reuses the existing adorner rather than building a new one, so the payload stays the
        /// same object and only its document membership and Opacity change. If the new trait is not
        /// an OpacityTrait or the old payload is not an OpacityAdorner, the original payload is
        /// returned untouched.
        /// </summary>
        void ITraitTypePayloadSupport.UpdatePayload(ITrait originalTrait,
                                                    ITrait newTrait,
                                                    object originalPayload,
                                                    out object newPayload)
        {
            newPayload = originalPayload;

            OpacityTrait opacityTrait = newTrait as OpacityTrait;
            if (opacityTrait == null)
            {
                return;
            }

            OpacityAdorner opacityAdorner = originalPayload as OpacityAdorner;
            if (opacityAdorner == null)
            {
                return;
            }

            // Both documents are resolved because the original and new traits may sit under
            // different storage providers; with the same provider both lookups give one document.
            IStorageProvider storageProvider = originalTrait.StorageProvider;
            IDocument document = StorageProviderHost.GetDocumentForStorageProvider(storageProvider);
            ModelDocument modelDocument = document as ModelDocument;

            storageProvider = newTrait.StorageProvider;
            document = StorageProviderHost.GetDocumentForStorageProvider(storageProvider);
            ModelDocument newModelDocument = document as ModelDocument;

            // Removing from the old list before adding to the new one leaves the adorner in one
            // list, including when both documents are the same.
            modelDocument.Adorners.Remove(opacityAdorner);
            opacityAdorner.Opacity = opacityTrait.Value;
            newModelDocument.Adorners.Add(opacityAdorner);
        }

        /// <summary>
        /// Removes the adorner made for the trait from the trait's document; a payload that is not
        /// an OpacityAdorner, including null, is ignored.
        /// </summary>
        void ITraitTypePayloadSupport.DeletePayload(ITrait trait, object originalPayload)
        {
            IStorageProvider storageProvider = trait.StorageProvider;
            IDocument document = StorageProviderHost.GetDocumentForStorageProvider(storageProvider);
            ModelDocument modelDocument = document as ModelDocument;

            OpacityAdorner opacityAdorner = originalPayload as OpacityAdorner;
            if (opacityAdorner == null)
            {
                return;
            }

            modelDocument.Adorners.Remove(opacityAdorner);
        }
    }

    /// <summary>
    /// Opacity trait.
    /// </summary>
    public class OpacityTrait : Interfaces.Traits.OpacityTrait
    {
        // Used by storage service.
        public OpacityTrait(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        // Used by derived action functions.
        public OpacityTrait(ITraitOwner owner, float value) : base(owner, value)
        {
        }

        protected override Trait<float> newInstance()
        {
            // Same owner and value, new OpacityTrait, so the copy still reports OpacityTraitType.
            return new OpacityTrait(Owner, Value);
        }

        /// <inheritdoc cref="ITrait.Type"/>
        public override ITraitType Type => OpacityTraitType.Instance;
    }

    /// <summary>
    /// Transformation trait type.
    /// </summary>
    public class TransformationTraitType : Interfaces.Traits.Matrix3dTraitType
    {
        public TransformationTraitType() :
            base("Components-Model-ComponentInstance-Transformation", "Transformation")
        {
        }

        /// <summary>
        /// Treats the change from start to end as the relative transform R = end * inverse(start),
        /// which carries the start translation onto the end translation. Applying R once more to
        /// the end translation gives midPoint; if R is a rotation, the three points lie on one
        /// circle two equal steps apart. The result at a parameter t is a rotation by t times the
        /// one-step angle about that circle's centre, applied to start. Equal translations, a
        /// midPoint on the start-end line or a failed end check fall back to the inherited
        /// interpolation.
        /// </summary>
        public override ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
        {
            Interfaces.Traits.Matrix3dTrait startTrait = initialValue as Interfaces.Traits.Matrix3dTrait;
            Interfaces.Traits.Matrix3dTrait endTrait = finalValue as Interfaces.Traits.Matrix3dTrait;

            Matrix3d start = startTrait.Value;
            Point3d startPosition = start.getTranslation();
            Matrix3d end = endTrait.Value;
            Point3d endPosition = end.getTranslation();

            // With no change in position there is no arc to follow, so in-place rotations and
            // identical matrices use the inherited interpolation.
            if (startPosition.isEqualTo(endPosition, Tol.defaultTol))
            {
                return base.Interpolate(initialValue, finalValue, parameter);
            }

            Matrix3d transform = start;
            transform.invert();
            // R applied to startPosition gives endPosition, so R applied to endPosition lands one
            // further step along the same motion.
            Point3d midPoint = (end * transform) * endPosition;
            Point3d center = Point3d.kOrigin;
            Vector3d normal = Vector3d.kZeroVec;
            double parameterMax = 0;

            // If that second step returns to an endpoint, R acts as a half turn: a 180-degree spin
            // about an axis through the midpoint of the two positions swaps them, so midPoint
            // equals startPosition.
            if (startPosition.isEqualTo(midPoint, Tol.defaultTol) ||
                midPoint.isEqualTo(endPosition, Tol.defaultTol))
            {
                // A probe point (1,1,1) carried by start and by end shows which way the instance
                // moved; the rotation normal is perpendicular to both that motion and the
                // translation direction.
                Point3d initialOrigin = new Point3d(1, 1, 1);
                Point3d initialInstanceOrigin = start * initialOrigin;
                Point3d finalInstanceOrigin = end * initialOrigin;
                Vector3d deltaTranslation = endPosition - startPosition;
                Vector3d axis = deltaTranslation.normal();
                Vector3d deltaOrigin = finalInstanceOrigin - initialInstanceOrigin;
                Vector3d instance = deltaOrigin.normal();
                normal = axis.crossProduct(instance).normal();

                // place the imaginary rotation center at the midpoint
                center.x = (startPosition.x + endPosition.x) * 0.5;
                center.y = (startPosition.y + endPosition.y) * 0.5;
                center.z = (startPosition.z + endPosition.z) * 0.5;
                // A half turn spans pi radians, so parameter 0.5 gives a quarter turn about the
                // centre.
                parameterMax = System.Math.PI;
            }
            else
            {
                Line3d line = new Line3d(startPosition, endPosition);
                // Collinear points define no circle, so the motion is not treated as a rotation.
                if (line.isOn(midPoint))
                {
                    return base.Interpolate(initialValue, finalValue, parameter);
                }

                CircArc3d arc = new CircArc3d(startPosition, endPosition, midPoint);
                // The arc covers two steps of R, so half its angle is one step; for example a
                // 90-degree R gives a 180-degree arc and a parameterMax of pi/2.
                parameterMax = (arc.endAng - arc.startAng) * 0.5;
                center = arc.center;
                // The negated arc normal sets the sense of rotation used below; the end check that
                // follows confirms it.
                normal = -arc.normal;

                // validate arc end position and orientation
                Point3d testOrigin = new Point3d(1, 1, 1);
                Point3d finalInstanceOrigin = end * testOrigin;
                Matrix3d testTransform = Matrix3d.Identity;
                testTransform.setRotation(center, normal, parameterMax);
                Point3d testInstanceOrigin = testTransform * start * testOrigin;
                // Rotating start by the full angle must bring the probe point to where end puts
                // it; otherwise the arc does not reproduce end's orientation.
                if (!finalInstanceOrigin.isEqualTo(testInstanceOrigin, Tol.defaultTol))
                    return base.Interpolate(initialValue, finalValue, parameter);
            }

            Matrix3d transformation = Matrix3d.Identity;
            // Parameter 0 yields start unchanged and parameter 1 the full rotation, which the
            // checks above match to end.
            transformation.setRotation(center, normal, parameterMax * parameter);
            // Cloning initialValue gives the result the class and owner of the initial trait
            // before its value is replaced.
            ITrait result = initialValue.Clone();
            result.Value = transformation * start;
            return result;
        }


        /// <summary>
        /// Public singleton, unlike the internal Instance fields of the other trait types here.
        /// </summary>
        public static TransformationTraitType Instance = new TransformationTraitType();
    }
}
