/*
 * Models one part or assembly definition. It holds handles to the collections it owns, reports
 * whether it is a part or an assembly, builds mesh bounds by walking down through the instances it
 * places, and persists all of this through the storage stream. A definition is created either by
 * the document constructor, which makes its collections at once, or by the activation constructor
 * followed by Load, which reads the handles back. The parts list, property sets and occurrence
 * manager are made on first use, and section planes are also made on first use when a loaded file
 * has none. Occurrences that were read by Load wait as a list of handles until the occurrence
 * manager is first asked for.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Explode;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Providers;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Graphics;
using ComponentDefinitionNames = Autodesk.Catalyst.Components.Interfaces.Names.ComponentDefinitions;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// What a part or an assembly is made of: its bodies, the instances of other definitions it
    /// holds, and what is attached to it (annotations, dimensions, images, lights, section planes,
    /// a parts list). Instances place a definition; a definition may be placed many times.
    /// </summary>
    public class ComponentDefinition : StorageObjectIdentified, IDisplayNode, IComponentDefinition
    {
        /// <summary>
        /// Client id of the appearance attribute that the definition's material puts on its node.
        /// </summary>
        public const byte AppearanceClientId = 0x31;

        #region Fields

        /// <summary>
        /// The collections are held through storage handles; getters return the handle as the
        /// collection type and check Target to see whether the collection is really there.
        /// </summary>
        private StorageObjectHandle<ModelDocument> mDocument;
        private string mName = string.Empty;
        private Guid mType = ComponentDefinitionNames.Part;
        private StorageObjectHandle<Bodies> mBodies;
        private StorageObjectHandle<ComponentInstances> mReferencedComponentInstances;
        private StorageObjectHandle<Annotations> mAnnotations;
        private StorageObjectHandle<Dimensions> mDimensions;
        private StorageObjectHandle<Images> mImages;
        private StorageObjectHandle<Lights> mLights;
        private StorageObjectHandle<SectionPlanes> mSectionPlanes;
        private StorageObjectHandle<PartsList> mPartsList;
        private StorageObjectHandle<Material> mMaterial;
        private StorageObjectHandle<ProteinMaterial> mProteinMaterial;
        /// <summary>
        /// Both material choices default to the definition's own material.
        /// </summary>
        private MaterialResolution mMaterialResolution = MaterialResolution.UseLocalMaterial;
        private ProteinMaterialResolution mProteinMaterialResolution = ProteinMaterialResolution.UseLocalMaterial;
        /// <summary>
        /// Identity by default, so the contents are used unscaled until a source sets a conversion.
        /// </summary>
        private Matrix3d mScalingTransform = Matrix3d.Identity;
        private PropertySets mPropertySets;
        private StorageObjectHandle<ProviderInformation> mProviderInformation;
        private string mVaultFilePath;
        private byte[] mZippedSATInformation;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        /// <summary>
        /// Built on first access to ComponentInstanceOccurrenceManager, never in a constructor.
        /// </summary>
        private ComponentInstanceOccurrenceManager mOccurrenceManager;
        /// <summary>
        /// Filled only by Load, and moved into the manager when the manager is built.
        /// </summary>
        private List<StorageObjectHandle<ComponentInstanceOccurrence>> mLoadedOccurrences;

        #endregion

        #region Construction

        /// <summary>
        /// Used when loading.
        /// </summary>
        public ComponentDefinition(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A new, empty definition of the document.
        /// </summary>
        public ComponentDefinition(ModelDocument document)
            : base(document._StorageProvider)
        {
            // The parts list, the materials, the provider information and the graphics cache stay
            // null here; the parts list is made later on first use.
            mDocument = document;
            mReferencedComponentInstances = new ComponentInstances(this);
            // Bodies are created on the document's storage provider instead of taking this
            // definition as owner like the other collections do.
            mBodies = new Bodies(document._StorageProvider);
            mAnnotations = new Annotations(this);
            mDimensions = new Dimensions(this);
            mImages = new Images(this);
            mLights = new Lights(this);
            mSectionPlanes = new SectionPlanes(this);
            mPropertySets = new PropertySets();
        }

        #endregion

        #region Properties

        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get { return Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance; }
        }

        public ModelDocument Document
        {
            get { return mDocument; }
        }

        public string Name
        {
            get { return mName; }
            // Null is stored as an empty string, so Name never returns null.
            set { mName = value ?? string.Empty; }
        }

        /// <summary>
        /// Whether the definition is a part or an assembly, one of the names of
        /// Interfaces.Names.ComponentDefinitions. A definition that holds instances is an assembly
        /// whatever was set (the translators make parts and fill some of them).
        /// </summary>
        public Guid Type
        {
            get
            {
                // Example: a definition stored as Part that holds 3 instances reports Assembly.
                // Setting Part again has no effect while instances exist, and any other stored
                // value is returned as it is.
                if (mType == ComponentDefinitionNames.Part)
                {
                    ComponentInstances instances = mReferencedComponentInstances;
                    if (instances != null && instances.Count > 0)
                        return ComponentDefinitionNames.Assembly;
                }
                return mType;
            }
            set { mType = value; }
        }

        public Bodies Bodies
        {
            get { return mBodies; }
            set { mBodies = value; }
        }

        /// <summary>
        /// The instances the definition holds: its children in the assembly tree.
        /// </summary>
        public ComponentInstances ReferencedComponentInstances
        {
            get { return mReferencedComponentInstances; }
        }

        public Annotations Annotations
        {
            get { return mAnnotations; }
        }

        public Dimensions Dimensions
        {
            get { return mDimensions; }
        }

        public Images Images
        {
            get { return mImages; }
        }

        public Lights Lights
        {
            get { return mLights; }
        }

        /// <summary>
        /// The section groups that cut the definition, made on first use for loaded files that
        /// predate them.
        /// </summary>
        public SectionPlanes SectionPlanes
        {
            get
            {
                // A handle can exist and still point at nothing, so both cases lead to a new,
                // empty collection.
                if (mSectionPlanes == null || mSectionPlanes.Target == null)
                {
                    mSectionPlanes = new SectionPlanes(this);
                }
                return mSectionPlanes;
            }
        }

        /// <summary>
        /// The parts list of the definition, made on first use.
        /// </summary>
        public PartsList PartsList
        {
            get
            {
                if (mPartsList == null || mPartsList.Target == null)
                {
                    mPartsList = new PartsList(this);
                }
                return mPartsList;
            }
        }

        public Material Material
        {
            get { return mMaterial; }
            set { mMaterial = value; }
        }

        public MaterialResolution MaterialResolution
        {
            get { return mMaterialResolution; }
            set { mMaterialResolution = value; }
        }

        public ProteinMaterial ProteinMaterial
        {
            get { return mProteinMaterial; }
            set { mProteinMaterial = value; }
        }

        public ProteinMaterialResolution ProteinMaterialResolution
        {
            get { return mProteinMaterialResolution; }
            set { mProteinMaterialResolution = value; }
        }

        /// <summary>
        /// The scale applied to the definition's contents, the unit conversion of its source.
        /// </summary>
        public Matrix3d ScalingTransform
        {
            get { return mScalingTransform; }
            set { mScalingTransform = value; }
        }

        public PropertySets PropertySets
        {
            get
            {
                // The activation constructor does not create property sets, and Load does not read
                // them, so a loaded definition gets an empty set here on first use.
                if (mPropertySets == null)
                    mPropertySets = new PropertySets();
                return mPropertySets;
            }
        }

        /// <summary>
        /// What the translator that made the definition knows of its source, or null for
        /// definitions made here.
        /// </summary>
        public ProviderInformation ProviderInformation
        {
            get { return mProviderInformation; }
            set { mProviderInformation = value; }
        }

        public string VaultFilePath
        {
            get { return mVaultFilePath; }
            set { mVaultFilePath = value; }
        }

        /// <summary>
        /// The source geometry kept with the definition, compressed.
        /// </summary>
        public byte[] ZippedSATInformation
        {
            get { return mZippedSATInformation; }
            set { mZippedSATInformation = value; }
        }

        public bool HasZippedSATInformation
        {
            // Null and a zero-length array both count as having no data.
            get { return mZippedSATInformation != null && mZippedSATInformation.Length > 0; }
        }

        /// <summary>
        /// The occurrences of the instances below this definition that carry their own traits.
        /// </summary>
        public ComponentInstanceOccurrenceManager ComponentInstanceOccurrenceManager
        {
            get
            {
                if (mOccurrenceManager == null)
                {
                    // Loaded occurrences are added only this one time, when the manager is first
                    // made. Later calls return the same manager.
                    mOccurrenceManager = new ComponentInstanceOccurrenceManager(this);
                    if (mLoadedOccurrences != null)
                        mLoadedOccurrences.ForEach(occurrence => mOccurrenceManager.Add(occurrence.Target));
                }
                return mOccurrenceManager;
            }
        }

        IDocument IComponentDefinition.Document
        {
            get { return Document; }
        }

        /// <summary>
        /// How the definition's instances are spread out in an exploded view; a plain definition
        /// has no explosion of its own.
        /// </summary>
        public virtual IExplode Explode
        {
            // Always null here; subclasses can override it to supply an explosion.
            get { return null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A new material of the definition's storage, to be given to the definition or an
        /// instance.
        /// </summary>
        public Material CreateMaterial()
        {
            // Needs Document to be set, because the material is created in the document's
            // materials collection.
            return new Material(Document.Materials);
        }

        /// <summary>
        /// Tells the graphics of every instance of the definition to rebuild.
        /// </summary>
        public void FireUpdated()
        {
            // With no graphics factory there is nothing to update, so the call does nothing.
            IDisplayNodeGraphicsFactory factory = GraphicsFactory;
            if (factory == null)
                return;
            // The path holds only this definition, so the update applies wherever the definition
            // is shown, and UpdateAll asks for a full rebuild.
            TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            factory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.UpdateAll));
        }

        /// <summary>
        /// The box, aligned with the axes of the given transform, around the meshes of the
        /// definition's bodies and those of its instances below.
        /// </summary>
        public BoundBlock3d MeshOrthoBoundBlock(PathedObject pathedObject, Matrix3d transform)
        {
            // Starts from an empty box. A definition with no mesh points at any level returns it
            // still empty.
            BoundBlock3d block = new BoundBlock3d();
            // The definition's own scaling is combined with the given transform before any point
            // is placed.
            AddMeshBounds(block, transform * ScalingTransform);
            return block;
        }

        /// <summary>
        /// Extends the box in place with this definition's mesh points, then calls itself for each
        /// child definition with that child's accumulated transform.
        /// </summary>
        private void AddMeshBounds(BoundBlock3d block, Matrix3d transform)
        {
            Bodies bodies = Bodies;
            if (bodies != null)
            {
                foreach (Autodesk.Catalyst.Components.Body.Objects.Body body in bodies)
                {
                    foreach (Mesh mesh in body.MeshAndFaceEnumerator)
                    {
                        foreach (Point3f point in mesh.Payload.Coordinates)
                        {
                            // Each float mesh vertex is widened to double precision, moved by the
                            // accumulated transform, and the box grows to take it in.
                            block.orthoExtend(transform.transform((Point3d)point));
                        }
                    }
                }
            }
            foreach (ComponentInstance instance in ReferencedComponentInstances)
            {
                // Skips instances with no child and instances that place this same definition, so
                // a definition never walks into itself directly.
                if (instance.Child != null && instance.Child != this)
                {
                    // The transforms pile up level by level: for a grandchild, the chain is
                    // transform, child placement, child scaling, grandchild placement, grandchild
                    // scaling.
                    instance.Child.AddMeshBounds(block, transform * instance.ChildToParentTransform * instance.Child.ScalingTransform);
                }
            }
        }

        #endregion

        #region IDisplayNode

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // Every definition shares the one factory instance unless a subclass overrides it.
            get { return ComponentDefinitionGraphicsFactory.Instance; }
        }

        public virtual IStorageObject GraphicsCache
        {
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            // Setting null clears the handle, and the getter then returns null.
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        #endregion

        #region Storage

        public override void Save(IStorageContext context)
        {
            // The identified-object base is written in its own section before this class's values.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveGuid("Type", mType);
            context.CurrentStream.SaveHandle("Bodies", mBodies);
            context.CurrentStream.SaveHandle("ReferencedComponentInstances", mReferencedComponentInstances);
            context.CurrentStream.SaveHandle("Annotations", mAnnotations);
            context.CurrentStream.SaveHandle("Dimensions", mDimensions);
            context.CurrentStream.SaveHandle("Images", mImages);
            context.CurrentStream.SaveHandle("Lights", mLights);
            context.CurrentStream.SaveHandle("SectionPlanes", mSectionPlanes);
            context.CurrentStream.SaveHandle("PartsList", mPartsList);
            context.CurrentStream.SaveHandle("Material", mMaterial);
            context.CurrentStream.SaveHandle("ProteinMaterial", mProteinMaterial);
            context.CurrentStream.SaveInt32("MaterialResolution", (int)mMaterialResolution);
            context.CurrentStream.SaveInt32("ProteinMaterialResolution", (int)mProteinMaterialResolution);
            context.CurrentStream.SaveMatrix3d("ScalingTransform", mScalingTransform);
            context.CurrentStream.SaveHandle("ProviderInformation", mProviderInformation);
            context.CurrentStream.SaveString("VaultFilePath", mVaultFilePath);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
            // Reads the occurrences through the manager property, which builds the manager if
            // needed, so occurrences that were loaded but never used are still written back.
            List<StorageObjectHandle<ComponentInstanceOccurrence>> occurrences = new List<StorageObjectHandle<ComponentInstanceOccurrence>>();
            foreach (ComponentInstanceOccurrence occurrence in ComponentInstanceOccurrenceManager.Occurrences)
                occurrences.Add(occurrence);
            context.CurrentStream.SaveListHandles("ComponentInstanceOccurrences", occurrences);
        }

        public override void Load(IStorageContext context)
        {
            // The version is read before the base load so that the fields below are read in the
            // layout that version used.
            ulong version = context.CurrentObject.StorageObjectVersion;
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            // Only version 0 is read; for any other version every field keeps its constructor
            // default.
            if (version == 0)
            {
                int materialResolution, proteinMaterialResolution;
                context.CurrentStream.LoadHandle("Document", out mDocument);
                context.CurrentStream.LoadString("Name", out mName);
                context.CurrentStream.LoadGuid("Type", out mType);
                context.CurrentStream.LoadHandle("Bodies", out mBodies);
                context.CurrentStream.LoadHandle("ReferencedComponentInstances", out mReferencedComponentInstances);
                context.CurrentStream.LoadHandle("Annotations", out mAnnotations);
                context.CurrentStream.LoadHandle("Dimensions", out mDimensions);
                context.CurrentStream.LoadHandle("Images", out mImages);
                context.CurrentStream.LoadHandle("Lights", out mLights);
                context.CurrentStream.LoadHandle("SectionPlanes", out mSectionPlanes);
                context.CurrentStream.LoadHandle("PartsList", out mPartsList);
                context.CurrentStream.LoadHandle("Material", out mMaterial);
                context.CurrentStream.LoadHandle("ProteinMaterial", out mProteinMaterial);
                context.CurrentStream.LoadInt32("MaterialResolution", out materialResolution);
                context.CurrentStream.LoadInt32("ProteinMaterialResolution", out proteinMaterialResolution);
                // The stored integers are cast straight to the enum types with no range check.
                mMaterialResolution = (MaterialResolution)materialResolution;
                mProteinMaterialResolution = (ProteinMaterialResolution)proteinMaterialResolution;
                context.CurrentStream.LoadMatrix3d("ScalingTransform", out mScalingTransform);
                context.CurrentStream.LoadHandle("ProviderInformation", out mProviderInformation);
                context.CurrentStream.LoadString("VaultFilePath", out mVaultFilePath);
                context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                // Kept as handles until the manager property first builds the manager and adds
                // them.
                context.CurrentStream.LoadListHandles("ComponentInstanceOccurrences", out mLoadedOccurrences);
            }
        }

        #endregion
    }
}
