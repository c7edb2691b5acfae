using System; using System.Text; using System.Collections.Generic; using System.Linq; using Autodesk.Catalyst.Components.Interfaces.Types; using Autodesk.Catalyst.Components.Interfaces.Traits; using Autodesk.Catalyst.Components.Interfaces.Core; using Autodesk.Catalyst.Components.Adorners.Adorners; using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits; using Autodesk.Catalyst.Components.Framework.Objects; using Autodesk.Catalyst.Components.Model.Objects; using Autodesk.Catalyst.Components.Interfaces.Framework; using Autodesk.Catalyst.Components.Interfaces.Storage; using Autodesk.Catalyst.Components.Core.Utility; 

namespace Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits
{
    #region Material

    /// <summary>
    /// This class represents an instance of a trait that contains information about the material of a ComponentInstanceOccurrence.
    /// </summary>
    public class MaterialTraitType : MatrialTraitType
    {
        /// <summary>
        /// Passes this trait type's identifier and display name to the base. Every type in this
        /// file uses its own "Components-Model-ComponentInstanceOccurrence-" identifier.
        /// </summary>
        internal MaterialTraitType()
            : base("Components-Model-ComponentInstanceOccurrence-Material", "Material")
        {
        }

        #region Singleton
        /// <summary>
        /// This is the single instance that every MaterialTrait reports as its Type. It is built
        /// when the class is first used.
        /// </summary>
        internal static
        MaterialTraitType Instance = new MaterialTraitType();
        #endregion
    }

    /// <summary>
    /// This class represents an instance of a trait that contains information about the material of a ComponentInstanceOccurrence.
    /// </summary>
    public class MaterialTrait : global::Autodesk.Catalyst.Components.Interfaces.Traits.MaterialTrait
    {
	    
	    public MaterialTrait(IRegisteredTypeActivationContext context) 
			: base(context)
	    {	
	    }
		
		public MaterialTrait(ITraitOwner owner, Material value) 
			: base(owner, value)
		{
		}
		
		
		protected override Trait<Material> newInstance()
		{
			// Builds the copy as this subclass with the same owner and value, so the copy still
			// reports MaterialTraitType.Instance as its Type.
			return new MaterialTrait(Owner, Value);
		}
   
		 /// <summary>
		/// Gets a handle to the sub-class specific ITraitType interface.
		/// </summary>
		public override ITraitType Type
		{
			get
			{
				return MaterialTraitType.Instance;
			}
		}
    }
    #endregion

    #region ProteinMaterial
    /// <summary>
    /// This class represents an instance of a trait.
    /// </summary>
    public class ProteinMaterialTraitType : ProteinMatrialTraitType
    {
        /// <summary>
        /// Unlike MaterialTraitType, this type exposes its Instance publicly.
        /// </summary>
        internal ProteinMaterialTraitType()
            : base("Components-Model-ComponentInstanceOccurrence-ProteinMaterial", "ProteinMaterial")
        {
        }

        /// <summary>
        /// Gets the singleton instance of this class.
        /// </summary>
        public static
        ProteinMaterialTraitType Instance = new ProteinMaterialTraitType();
    }

    /// <summary>
    /// This class represents an instance of a trait.
    /// </summary>
    public class ProteinMaterialTrait : global::Autodesk.Catalyst.Components.Interfaces.Traits.ProteinMaterialTrait
    {
	    
	    public ProteinMaterialTrait(IRegisteredTypeActivationContext context) 
			: base(context)
	    {	
	    }
		
		public ProteinMaterialTrait(ITraitOwner owner, Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial value) 
			: base(owner, value)
		{
		}
		
		
		protected override Trait<Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterial> newInstance()
		{
			// Follows the same copy rule as MaterialTrait, keeping the ProteinMaterialTraitType.
			return new ProteinMaterialTrait(Owner, Value);
		}
   
		 /// <summary>
		/// Gets a handle to the sub-class specific ITraitType interface.
		/// </summary>
		public override ITraitType Type
		{
			get
			{
				return ProteinMaterialTraitType.Instance;
			}
		}
    }
    #endregion

    #region Material Resolution
    /// <summary>
    /// This class represents an instance of a trait that contains the material resolution value of a ComponentInstanceOccurrence.
    /// </summary>
    public class MaterialResolutionTraitType : UShortTraitType
    {
        internal MaterialResolutionTraitType()
            : base("Components-Model-ComponentInstanceOccurrence-MaterialResolution", "MaterialResolution")
        {
        }

        #region Singleton
        internal static
        MaterialResolutionTraitType Instance = new MaterialResolutionTraitType();
        #endregion
    }

    /// <summary>
    /// This class represents an instance of a trait that contains the material resolution value of a ComponentInstanceOccurrence.
    /// </summary>
    public class MaterialResolutionTrait : UShortTrait
    {
        public MaterialResolutionTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The enum is stored as a ushort, so every MaterialResolution value must fit in 0 to
        /// 65535.
        /// </summary>
        public MaterialResolutionTrait(ITraitOwner owner, MaterialResolution materialResolution)
            : base(owner, (ushort)materialResolution)
        {
        }

        protected override Trait<ushort> newInstance()
        {
            // Casting back never fails. A stored number with no matching MaterialResolution member
            // comes back as an unnamed enum value.
            return new MaterialResolutionTrait(Owner, (MaterialResolution)Value);
        }

          /// <summary>
        /// Gets a handle to the sub-class specific ITraitType interface.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                return MaterialResolutionTraitType.Instance;
            }
        }

    }
    #endregion

    #region Opacity
    /// <summary>
    /// This class represents an instance of a trait that contains the opacity valud of a ComponentInstanceOccurrence.
    /// </summary>
    public class OpacityTraitType : global::Autodesk.Catalyst.Components.Interfaces.Traits.OpacityTraitType,
         ITraitTypePayloadSupport
    {
        /// <summary>
        /// This type also supplies payload callbacks through PayloadSupport, so each opacity trait
        /// is mirrored by an OpacityAdorner in its document.
        /// </summary>
        internal OpacityTraitType()
            : base("Components-Model-ComponentInstanceOccurrence-Opacity", "Opacity")
        {
        }

        /// <summary>
        /// Gets a handle to the ITraitTypePayloadSupport interface.  ITraitTypePayloadSupport is used by trait types that need
        /// to create a payload object when creating, updating, or deleting a trait that this trait type is managing.
        /// </summary>
        public override ITraitTypePayloadSupport PayloadSupport
        {
            get
            {
                // Returning this makes the type its own payload handler. The three methods below
                // are its explicit ITraitTypePayloadSupport implementation.
                return this;
            }
        }

        void ITraitTypePayloadSupport.CreatePayload(ITrait trait, out object payload)
        {
            // For any trait that is not an OpacityTrait, the payload stays null and no adorner is
            // created.
            payload = null;
            OpacityTrait opacityTrait = trait as OpacityTrait;
            if (opacityTrait == null)
            {
                return;
            }

            // Get the model document that holds the trait.
            IStorageProvider storageProvider = trait.StorageProvider;
            IDocument document = Interfaces.Core.Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);
            ModelDocument modelDocument = document as ModelDocument;

            // The trait's storage provider must belong to a ModelDocument, and its owner must be a
            // ComponentInstanceOccurrence. Otherwise the code below throws NullReferenceException.
            PathedObject path = (trait.Owner as ComponentInstanceOccurrence).Path;

            var opacityAdorner = new OpacityAdorner(path);
            opacityAdorner.Opacity = opacityTrait.Value;

            modelDocument.Adorners.Add(opacityAdorner);

            // The adorner is handed back as the payload so that UpdatePayload and DeletePayload
            // can find it later.
            payload = opacityAdorner;
        }

        void ITraitTypePayloadSupport.UpdatePayload(ITrait originalTrait, ITrait newTrait, object originalPayload, out object newPayload)
        {
            // If either check below fails, the original payload is kept unchanged and keeps its
            // old opacity.
            newPayload = originalPayload;
            OpacityTrait opacityTrait = newTrait as OpacityTrait;
            if (opacityTrait == null)
            {
                return;
            }

            // Verify that the payload object is of our expected type...
            OpacityAdorner opacityAdorner = originalPayload as OpacityAdorner;
            if (opacityAdorner == null)
            {
                return;
            }

            // Remove the payload so that it may be updated.
            IStorageProvider storageProvider = originalTrait.StorageProvider;
            IDocument document = Interfaces.Core.Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);
            ModelDocument originalModelDocument = document as ModelDocument;

            // The old and new traits may belong to different storage providers, so each document
            // is looked up separately. The adorner leaves the old document and joins the new one;
            // when both are the same document, it is removed and re-added.
            storageProvider = newTrait.StorageProvider;
            document = Interfaces.Core.Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);
            ModelDocument newModelDocument = document as ModelDocument;
            originalModelDocument.Adorners.Remove(opacityAdorner);

            // The opacity is changed while the adorner is out of both documents, so it is re-added
            // carrying the new value.
            opacityAdorner.Opacity = opacityTrait.Value;

            newModelDocument.Adorners.Add(opacityAdorner);
        }

        void ITraitTypePayloadSupport.DeletePayload(ITrait trait, object originalPayload)
        {
            // Unlike the other two methods, this one does not require an OpacityTrait. Any payload
            // that is an OpacityAdorner is removed, and any other payload leaves the document
            // unchanged.
            IStorageProvider storageProvider = trait.StorageProvider;
            IDocument document = Interfaces.Core.Singletons.StorageProviderHost.GetDocumentForStorageProvider(storageProvider);
            ModelDocument modelDocument = document as ModelDocument;

            OpacityAdorner opacityAdorner = originalPayload as OpacityAdorner;
            if (opacityAdorner == null)
            {
                return;
            }

            modelDocument.Adorners.Remove(opacityAdorner);
        }

        #region Singleton
        /// <summary>
        /// This is the singleton that every OpacityTrait reports as its Type. It is created once,
        /// when the class is first used.
        /// </summary>
        internal static
        OpacityTraitType Instance = new OpacityTraitType();
        #endregion
    }

    /// <summary>
    /// This class represents an instance of a trait that contains the opacity valud of a ComponentInstanceOccurrence.
    /// </summary>
    public class OpacityTrait : global::Autodesk.Catalyst.Components.Interfaces.Traits.OpacityTrait
    {
        public OpacityTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public OpacityTrait(ITraitOwner owner, float value)
            : base(owner, value)
        {
        }

        protected override Trait<float> newInstance()
        {
			// Copies the owner and value, so the copy reports the same type and gets the same
			// payload handling.
			return new OpacityTrait(Owner, Value);
        }

        /// <summary>
        /// Gets a handle to the sub-class specific ITraitType interface.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                return OpacityTraitType.Instance;
            }
        }

    }
    #endregion

    #region OccurrenceTransformation
    /// <summary>
    /// This trait holds the transformation matrix for a ComponentInstanceOccurrence.
    /// </summary>
    public class OccurrenceTransformationTraitType : Matrix3dTraitType
    {
        internal OccurrenceTransformationTraitType()
            : base("Components-Model-ComponentInstanceOccurrence-Transformation", "Transformation")
        {
        }

        /// <summary>
        /// The instance is public while the constructor is internal, so code outside the assembly
        /// can read the instance but cannot make another.
        /// </summary>
        public static OccurrenceTransformationTraitType Instance = new OccurrenceTransformationTraitType();
    }

    /// <summary>
    /// This trait holds the transformation matrix for a ComponentInstanceOccurrence.
    /// </summary>
    public class OccurrenceTransformationTrait : TransformationTrait
    {
        public OccurrenceTransformationTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public OccurrenceTransformationTrait(ITraitOwner owner, Core.Math.Matrix3d value)
            : base(owner, value)
        {
        }

        protected override Trait<Core.Math.Matrix3d> newInstance()
        {
            return new OccurrenceTransformationTrait(Owner, Value);
        }

        /// <summary>
        /// Gets a handle to the sub-class specific ITraitType interface.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                return OccurrenceTransformationTraitType.Instance;
            }
        }
    }
    #endregion

    #region Visibility
    /// <summary>
    /// This trait holds whether or not the instance occurrence is visible.
    /// </summary>
    public class VisibleTraitType : BoolTraitType
    {
        internal VisibleTraitType()
            : base("Components-Model-ComponentInstanceOccurrence-Visible", "Visible")
        {
        }

        #region Singleton
        internal static
        VisibleTraitType Instance = new VisibleTraitType();
        #endregion
    }

    /// <summary>
    /// This trait holds whether or not the instance occurrence is visible.
    /// </summary>
    public class VisibleTrait : BoolTrait
    {
        public VisibleTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public VisibleTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            return new VisibleTrait(Owner, Value);
        }

        /// <summary>
        /// Gets a handle to the sub-class specific ITraitType interface.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                return VisibleTraitType.Instance;
            }
        }
    }
    #endregion

    #region TrailVisible
    /// <summary>
    /// This trait holds whether or not a trail is visible.  When TrailVisible is true, we can use this value
    /// to adorn the trail.  When false, we should remove all adorners.  This is stored on the
    /// ComponentInstanceOccurrence due to being unable to adorn modifier handles.  While we can only have a selected
    /// ComponentInstanceOccurrence with a TrailVisible value of true, we have the added benefit that a modifier payload
    /// that is not selected should have no payload, thus resulting in updates to the payload objects when this value is
    /// changed will not be lost by the modifier.  Old tails lines can just be recreated in the appropriate spot.  In
    /// addition, this placement allows for protein selection not to require special adornment code.  Editing the trait
    /// on this ComponentInstanceOccurrence which has its trail shared will modify all other paths that this
    /// occurrence is on.
    /// </summary>
    public class TrailVisibleTraitType : BoolTraitType
    {
        /// <summary>
        /// Unlike the other trait types here, this constructor is public, so more than one
        /// TrailVisibleTraitType can exist. TrailVisibleTrait still always reports Instance.
        /// </summary>
        public TrailVisibleTraitType()
            : base("Components-Model-ComponentInstanceOccurrence-TrailVisible", "TrailVisible")
        {
        }
        /// <summary>
        /// Gets the singleton instance of this class.
        /// </summary>
        public static
        TrailVisibleTraitType Instance = new TrailVisibleTraitType();
    }

    /// <summary>
    /// This trait holds whether or not a trail is visible.  When TrailVisible is true, we can use this value
    /// to adorn the trail.  When false, we should remove all adorners.  This is stored on the
    /// ComponentInstanceOccurrence due to being unable to adorn modifier handles.  While we can only have a selected
    /// ComponentInstanceOccurrence with a TrailVisible value of true, we have the added benefit that a modifier payload
    /// that is not selected should have no payload, thus resulting in updates to the payload objects when this value is
    /// changed will not be lost by the modifier.  Old tails lines can just be recreated in the appropriate spot.  In
    /// addition, this placement allows for protein selection not to require special adornment code.  Editing the trait
    /// on this ComponentInstanceOccurrence which has its trail shared will modify all other paths that this
    /// occurrence is on.
    /// </summary>
    public class TrailVisibleTrait : BoolTrait
    {
        public TrailVisibleTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public TrailVisibleTrait(ITraitOwner owner, bool value)
            : base(owner, value)
        {
        }

        protected override Trait<bool> newInstance()
        {
            return new TrailVisibleTrait(Owner, Value);
        }

        /// <summary>
        /// Gets a handle to the sub-class specific ITraitType interface.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                return TrailVisibleTraitType.Instance;
            }
        }
    }
    #endregion

    #region RenderingStyleTrait
    /// <summary>
    /// This trait type represents a RenderingStyle trait.
    /// </summary>
    public class RenderingStyleTraitType : TraitType
    {
        /// <summary>
        /// Derives from the plain TraitType rather than from a value-specific trait type, as the
        /// others in this file do.
        /// </summary>
        internal RenderingStyleTraitType()
            : base("Components-Model-ComponentInstanceOccurrence-RenderingStyle", "RenderingStyle")
        {
        }

        /// <summary>
        /// Gets the singleton instance of this class.
        /// </summary>
        internal static
        RenderingStyleTraitType Instance = new RenderingStyleTraitType();
    }

    /// <summary>
    /// This trait holds the RenderingStyle object.
    /// </summary>
    public class RenderingStyleTrait : Trait<Framework.Objects.RenderingStyle>
    {
        /// <summary>
        /// This contructor is required by the persistence engine.
        /// </summary>
        /// <param name="context"> A IRegisterTypeActivationContext reference that is used by the actual trait constructor to properly initialize the object.
        /// </param>
        public RenderingStyleTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Contructs a new instance of this class.
        /// </summary>
        /// <param name="owner">The owner of this trait.</param>
        /// <param name="value">A rendering style value to be managed by this trait.</param>
        public RenderingStyleTrait(ITraitOwner owner, RenderingStyle value)
            : base(owner, value)
        {
        }

        protected override Trait<RenderingStyle> newInstance()
        {
            // Follows the same copy rule as the other traits, so the copy reports
            // RenderingStyleTraitType.Instance.
            return new RenderingStyleTrait(Owner, Value);
        }

        /// <summary>
        /// Gets a handle to the sub-class specific ITraitType interface.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                return RenderingStyleTraitType.Instance;
            }
        }
    }
    #endregion

}
