/*
 * Walks a component model and copies its geometry, materials and per-frame traits into native
 * publishing structures through NativeMethod calls and raw pointers. Populate sets up the instance
 * tree between applying and removing an XRef map. Per-frame calls then feed transformation,
 * material, protein material and visibility traits into ComponentInstanceEntry objects held by the
 * shared mComponentInstanceEntries, either to one occurrence's entry or fanned out to every entry
 * of a component instance. Interpolated frames are added only where the start and target
 * transforms pass NativeMethod.HasRotation, and GenerateAnimation asks each entry to emit its
 * animation. A visibility pass walks storyboards and snapshots, recording each owner's visible
 * value per snapshot and counting snapshots in mTotalFrames, so IsVisibleInAtleastOneSnapshot
 * relies on that pass having run first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits;
using ComponentInstanceTraits = Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits;
using ComponentInstanceOccurrenceTraits = Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits;
using RenderCacheCapabilities = Autodesk.Catalyst.Components.Interfaces.Display.RenderCacheContainerCapabilities;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using firefly_publish;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Display.Geometry;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.ProteinMaterialUtility;
    using Autodesk.Catalyst.Components.Interfaces.Display;

    /// <summary>
    /// Traverse the component tree and extracts the appropriate geometry and
    /// traits, populates it into the firefly_publish objects.
    /// </summary>
    public partial class ComponentPublisher : IDisposable
    {
        /// <summary>
        /// Destination scene pointer taken from the constructor; it is only stored here, and
        /// Dispose does not release it.
        /// </summary>
        private unsafe CScene* mScene;
        /// <summary>
        /// Destination part data pointer; like mScene it is only stored, and Dispose leaves it
        /// alone.
        /// </summary>
        private unsafe CPartData* mPartData;
		/// <summary>
		/// Shared registry of ComponentInstanceEntry objects. Frame methods look entries up either
		/// by instance through ComponentInstanceNodeMap, which yields all entries of that instance,
		/// or by instance plus occurrence path through GetNode, which yields one entry.
		/// </summary>
		public ComponentInstanceEntries mComponentInstanceEntries;
        //ComponentInstance to InstanceEntry
        private Dictionary<int, InstanceNodeEntry> mInstanceNodeMap;
        /// <summary>
        /// Native texture utility created in the constructor and freed either by Dispose(true) or
        /// by ReleaseUnmanagedResources.
        /// </summary>
        private unsafe TextureUtility* mTextureUtility;
        /// <summary>
        /// Number of snapshots visited by the visibility pass; it is compared with the length of
        /// each visibility list to tell whether an owner lacked a visible trait in some snapshot.
        /// </summary>
        private int mTotalFrames;
        /// <summary>
        /// Protein material lookup tables keyed by definition name or by asset pointer; the
        /// constructor creates them empty.
        /// </summary>
        private Dictionary<string, System.Drawing.Color> m_ProteinDefColorMap;
        private Dictionary<string, MaterialTextureProperties> m_ProteinDefTextureMap;
        private Dictionary<IntPtr, System.Drawing.Color> m_ProteinAssetColorMap;
        private Dictionary<IntPtr, MaterialTextureProperties> m_ProteinAssetTextureMap;
        //Finding the visibilty of each occurrence of a component instance across all the snapshots.
        private Dictionary<ITraitOwner, List<bool>> m_componentVisibilityMatrix;
        
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pScene">Destination scene</param>
		/// <param name="pPartData">Destination part data</param>
		public unsafe ComponentPublisher(CScene* pScene, CPartData* pPartData, ComponentInstanceEntries componentInstanceEntries)
        {
            // The pointers and the entry registry are stored exactly as passed in.
            mScene = pScene;
            mPartData = pPartData;
            mComponentInstanceEntries = componentInstanceEntries;
            mTotalFrames = 0;
            mInstanceNodeMap = new Dictionary<int, InstanceNodeEntry>();
            m_ProteinDefColorMap = new Dictionary<string, System.Drawing.Color>();
            m_ProteinDefTextureMap = new Dictionary<string, MaterialTextureProperties>();
            m_ProteinAssetColorMap = new Dictionary<IntPtr, System.Drawing.Color>();
            m_ProteinAssetTextureMap = new Dictionary<IntPtr, MaterialTextureProperties>();
            // Each lookup table starts empty; the visibility matrix fills only during the snapshot
            // walk.
            m_componentVisibilityMatrix = new Dictionary<ITraitOwner, List<bool>>();            

            // The texture utility is the only native object this constructor allocates, which is
            // why Dispose releases just this one.
            mTextureUtility = NativeMethod.CreateTextureUtility();
        }

        /// <summary>
        /// Releases the native texture utility.
        /// </summary>
        private unsafe void ReleaseUnmanagedResources()
        {
            // Destroy runs before Delete, the same order Dispose uses; the null test skips a
            // utility that was never created or that Dispose has already cleared.
            if (mTextureUtility != null)
            {
                NativeMethod.Destroy(mTextureUtility);
                NativeMethod.Delete(mTextureUtility);
            }
        }

        /// <summary>
        /// Populate scene and part data according to components.
        /// </summary>
        /// <param name="rootInstance">Component instance (assembly) to use as root.</param>
        /// <param name="rootDefinition">Component definition (assembly) to use as root.</param>
        public unsafe void Populate(CFireflyContext* pContext, ComponentInstance rootInstance, ComponentDefinition rootDefinition)
        {
            //Applying XRefMap
            NativeMethod.ApplyXRefMap(pContext, rootInstance);

            // Top-down population runs from the root definition with no parent instance while the
            // XRef map of rootInstance is in place.
            Populate(pContext, null, rootDefinition, true);

            // The map is removed right after the traversal, balancing the ApplyXRefMap call above,
            // so PopulateComponentInstances runs with no map applied.
            NativeMethod.RemoveXRefMap(pContext);

            //Send the ComponentInstanceOccurences' transformation traits to the FP layer
            NativeMethod.PopulateComponentInstances(pContext);
        }

        /// <summary>
        /// Populate the Component Instance occurence frame specified by currentFrameIndex with traits specified in the parameter.
        /// </summary>
        /// <param name="owner">The ComponentInstanceOccurence</param>
        /// <param name="traits">ComponentInstanceOccurence Traits</param>
        /// <param name="currentFrameIndex">The frame Index</param>
        public unsafe void PopulateComponentInstanceOccurenceFrame(CFireflyContext* pContext, ITraitOwner owner, System.Collections.Generic.ICollection<ITrait> traits, int currentFrameIndex)
        {
            // The occurrence is turned into its component scene path, and that path together with
            // its component instance selects a single entry from the registry; if no entry
            // matches, every trait is ignored.
            ComponentInstanceOccurrence occurrence = owner as ComponentInstanceOccurrence;
            PathedObject occurrencePath = ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(occurrence);

            ComponentInstanceEntry instanceNodeEntry = mComponentInstanceEntries.GetNode(occurrence.ComponentInstance, occurrencePath);

            if (instanceNodeEntry != null)
            {
                // The one entry is wrapped in a list so the same collection-based frame helpers
                // used for whole component instances can be reused.
                List<ComponentInstanceEntry> enTry = new List<ComponentInstanceEntry>();
                enTry.Add(instanceNodeEntry);

                // Each trait is matched against the four occurrence trait types in turn, protein
                // material first; traits of any other type are skipped without effect.
                foreach (ITrait trait in traits)
                {
                    {
                        ComponentInstanceOccurrenceTraits.ProteinMaterialTrait proteinMaterialTrait = trait as ComponentInstanceOccurrenceTraits.ProteinMaterialTrait;
                        if (null != proteinMaterialTrait)
                        {
                            ProteinMaterial proteinMaterial = null;
                            // The explicit Value wins when it is set; ActiveValue is used only
                            // when Value is null and ActiveValue is not, so if both are null a
                            // null material is passed on.
                            if (proteinMaterialTrait.Value == null && proteinMaterialTrait.ActiveValue != null)
                            {
                                proteinMaterial = proteinMaterialTrait.ActiveValue;
                            }
                            else
                            {
                                proteinMaterial = proteinMaterialTrait.Value;
                            }
                            PopulateComponentInstanceProteinMaterialFrame(pContext, proteinMaterial, enTry, currentFrameIndex);
                        }
                        else
                        {

                            ComponentInstanceOccurrenceTraits.MaterialTrait materialTrait = trait as ComponentInstanceOccurrenceTraits.MaterialTrait;
                            if (null != materialTrait)
                            {
                                PopulateComponentInstanceMaterialFrame(pContext, materialTrait.Value, enTry, currentFrameIndex);
                            }
                            else
                            {
                                // Only the matrix is read here; it becomes a native transform
                                // inside PopulateComponentInstanceMotionFrame.
                                ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait transformationTrait = trait as ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait;
                                if (null != transformationTrait)
                                {
                                    Matrix3d transformation = transformationTrait.Value;
                                    PopulateComponentInstanceMotionFrame(pContext, transformation, enTry, currentFrameIndex);
                                }
                                else
                                {
                                    ComponentInstanceOccurrenceTraits.VisibleTrait visibleTrait = trait as ComponentInstanceOccurrenceTraits.VisibleTrait;
                                    if (null != visibleTrait)
                                    {
                                        PopulateComponentInstanceVisiblityFrame(pContext, visibleTrait.Value, enTry, currentFrameIndex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populate the Component Instances specified by currentFrameIndex with traits specified in the parameter.
        /// </summary>
        /// <param name="owner">The Component Instances</param>
        /// <param name="traits">Traits</param>
        /// <param name="currentFrameIndex">The frame Index</param>
        public unsafe void PopulateComponentInstanceFrame(CFireflyContext* pContext, ITraitOwner owner, System.Collections.Generic.ICollection<ITrait> traits, int currentFrameIndex)
        {
            // Unlike the occurrence variant, a component instance fans out: the same trait is
            // recorded on every entry registered for that instance.
            ComponentInstance componentInstance = owner as ComponentInstance;

            ICollection<ComponentInstanceEntry> instanceNodeEntries = null;

            // A missing key leaves instanceNodeEntries null, and an empty collection is skipped
            // too, so instances that were never registered get no frames.
            mComponentInstanceEntries.ComponentInstanceNodeMap.TryGetValue(componentInstance, out instanceNodeEntries);
            if (instanceNodeEntries != null)
            {
                if(instanceNodeEntries.Count>0)
                {
                    // Dispatch order and the Value/ActiveValue rule match
                    // PopulateComponentInstanceOccurenceFrame, but with the component instance
                    // trait types, including TransformationTrait instead of
                    // OccurrenceTransformationTrait.
                    foreach (ITrait trait in traits)
                    {
                        {
                            ComponentInstanceTraits.ProteinMaterialTrait proteinMaterialTrait = trait as ComponentInstanceTraits.ProteinMaterialTrait;
                            if (null != proteinMaterialTrait)
                            {
                                ProteinMaterial proteinMaterial = null;
                                if (proteinMaterialTrait.Value == null && proteinMaterialTrait.ActiveValue != null)
                                {
                                    proteinMaterial = proteinMaterialTrait.ActiveValue;
                                }
                                else
                                {
                                    proteinMaterial = proteinMaterialTrait.Value;
                                }
                                PopulateComponentInstanceProteinMaterialFrame(pContext, proteinMaterial, instanceNodeEntries, currentFrameIndex);
                            }
                            else
                            {
                                ComponentInstanceTraits.MaterialTrait materialTrait = trait as ComponentInstanceTraits.MaterialTrait;
                                if (null != materialTrait)
                                {
                                    PopulateComponentInstanceMaterialFrame(pContext, materialTrait.Value, instanceNodeEntries, currentFrameIndex);
                                }
                                else
                                {
                                    ComponentInstanceTraits.TransformationTrait transformationTrait = trait as ComponentInstanceTraits.TransformationTrait;
                                    if (null != transformationTrait)
                                    {
                                        Matrix3d transformation = transformationTrait.Value;
                                        PopulateComponentInstanceMotionFrame(pContext, transformation, instanceNodeEntries, currentFrameIndex);
                                    }
                                    else
                                    {
                                        ComponentInstanceTraits.VisibleTrait visibleTrait = trait as ComponentInstanceTraits.VisibleTrait;
                                        if (null != visibleTrait)
                                        {
                                            PopulateComponentInstanceVisiblityFrame(pContext, visibleTrait.Value, instanceNodeEntries, currentFrameIndex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Populate Interpolation frame to the component instance and component instance occurences.
        /// </summary>
        /// <param name="startLayer">The start layer.</param>
        /// <param name="interpolationLayer">The interpolation layer.</param>
        /// <param name="startFrameIndex">The start frame index</param>
        /// <param name="param">The interpolation factor</param>
        public unsafe void PopulateInterpolationFrame(CFireflyContext* pContext, TraitLayer startLayer, TraitLayer interpolationLayer, int startFrameIndex, double param)
        {
            // Works in two passes: first it collects target transforms per owner from the
            // interpolation layer, then it writes them as interpolated frames into the matching
            // entries.
            Dictionary<ComponentInstance, Matrix3d> componentInstanceMap = new Dictionary<ComponentInstance, Matrix3d>();
            Dictionary<ComponentInstanceOccurrence, Matrix3d> componentInstanceOccurenceMap = new Dictionary<ComponentInstanceOccurrence, Matrix3d>();
            ITrait startTrait = null;

            // Only transformation traits owned by a component instance or an occurrence are
            // considered; all other traits in the layer are ignored.
            foreach (ITrait interpolationTrait in interpolationLayer)
            {
                if (interpolationTrait.Owner is ComponentInstance)
                {
                    {
                        if (interpolationTrait is ComponentInstanceTraits.TransformationTrait)
                        {
                            ComponentInstanceTraits.TransformationTrait interpolationTransformationTrait = interpolationTrait as ComponentInstanceTraits.TransformationTrait;

                            Matrix3d transform1 = interpolationTransformationTrait.Value;

                            // startTrait is reset before each lookup so a value from a previous
                            // iteration cannot leak into the null test that follows.
                            startTrait = null;
                            // The start transform comes from the start layer when it holds the
                            // same trait, otherwise from the trait's OriginalValue; for example, a
                            // part absent from the start layer is compared against its original
                            // placement.
                            Matrix3d transform0 = startLayer.TryGetValue(interpolationTransformationTrait, out startTrait) && startTrait != null ? (startTrait as ComponentInstanceTraits.TransformationTrait).Value : interpolationTransformationTrait.OriginalValue;
                            // Owners whose start and target transforms do not pass HasRotation get
                            // no interpolated frame at all.
                            if (!NativeMethod.HasRotation(transform0, transform1))
                                continue;
                            // Dictionary.Add requires each owner to appear at most once among the
                            // layer's transformation traits; a repeated owner would throw.
                            componentInstanceMap.Add(interpolationTrait.Owner as ComponentInstance, transform1);
                        }
                    }
                }
                else if (interpolationTrait.Owner is ComponentInstanceOccurrence)
                {
                    {                            
                        if (interpolationTrait is ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait)
                        {
                            ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait interpolationOccurrenceTransformationTrait = interpolationTrait as ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait;

                            Matrix3d transform1 = interpolationOccurrenceTransformationTrait.Value;

                            startTrait = null;
                            Matrix3d transform0 = startLayer.TryGetValue(interpolationOccurrenceTransformationTrait, out startTrait) && startTrait != null ? (startTrait as ComponentInstanceOccurrenceTraits.OccurrenceTransformationTrait).Value : interpolationOccurrenceTransformationTrait.OriginalValue;
                            if (!NativeMethod.HasRotation(transform0, transform1))
                                continue;
                            componentInstanceOccurenceMap.Add(interpolationTrait.Owner as ComponentInstanceOccurrence, transform1);
                        }
                    }
                }
            }

            // Occurrence targets go to the single entry found by instance and scene path, as in
            // PopulateComponentInstanceOccurenceFrame.
            foreach (KeyValuePair<ComponentInstanceOccurrence, Matrix3d> instanceToMatrixMapping in componentInstanceOccurenceMap)
            {
                ComponentInstanceOccurrence occurrence = instanceToMatrixMapping.Key;
                PathedObject occurrencePath = ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(occurrence);

                ComponentInstanceEntry instanceNodeEntry = mComponentInstanceEntries.GetNode(occurrence.ComponentInstance, occurrencePath);

                if (instanceNodeEntry != null)
                {
                    Matrix3d transformation = instanceToMatrixMapping.Value;
                    // The frame is keyed by the start frame index plus the interpolation factor
                    // param, with the target transform stored as given.
                    instanceNodeEntry.AddInterpolatedFrame(startFrameIndex, param, transformation);
                }
            }

            // Instance targets are added to every registered entry of the instance; unregistered
            // instances and empty collections are skipped.
            foreach (KeyValuePair<ComponentInstance, Matrix3d> instanceToMatrixMapping in componentInstanceMap)
            {
                ComponentInstance instance = instanceToMatrixMapping.Key;
                ICollection<ComponentInstanceEntry> instanceNodeEntries = null;

                mComponentInstanceEntries.ComponentInstanceNodeMap.TryGetValue(instance, out instanceNodeEntries);
                if (instanceNodeEntries != null)
                {
                    if (instanceNodeEntries.Count > 0)
                    {
                        foreach (ComponentInstanceEntry instanceNodeEntry in instanceNodeEntries)//for each component instance in the collection
                        {
                            Matrix3d transformation = instanceToMatrixMapping.Value;
                            instanceNodeEntry.AddInterpolatedFrame(startFrameIndex, param, transformation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates animation files for publishing.
        /// </summary>
        public unsafe void GenerateAnimation(CFireflyContext* pContext)
        {
            //For each component instance entries containing all occurence of that ComponentInstance, generate animation 
            foreach (KeyValuePair<ComponentInstance, ICollection<ComponentInstanceEntry>> entry in mComponentInstanceEntries.ComponentInstanceNodeMap)
            {
                // Each entry is given its owning component instance, the dictionary key, along
                // with the context; an instance with several entries produces one call per entry.
                foreach (ComponentInstanceEntry instanceNodeEntry in entry.Value)
                {
                    instanceNodeEntry.GenerateAnimation(pContext, entry.Key);
                }
            }
        }

        /// <summary>
        /// Execute the native geometry population method.
        /// </summary>
        /// <param name="pContext">Firefly context.</param>
        /// <param name="geometry">Geometry pointer.</param>
        /// <param name="instance">Instance node.</param>
        /// <param name="material">Material pointer.</param>
        private unsafe void PopulateGeometry(CFireflyContext* pContext, Geometry geometry, Instance instance, CMaterial* material)
        {
            // Only geometry that implements ITriangleMesh is published; any other geometry passes
            // through without effect, and PopulateTriangles receives null as its last argument.
            ITriangleMesh triangleMesh = geometry as ITriangleMesh;
            if (null != triangleMesh)
            {
                PopulateTriangles(pContext, triangleMesh, instance, material, null);
            }
        }

        private unsafe void PopulateGeometry(CFireflyContext* pContext, ComponentInstance componentInstance, ComponentDefinition componentDefinition)
        {
            // The Body trait is read at the occurrence path the context currently points to; a
            // value that is not a Bodies collection means nothing is populated.
            Bodies bodies = componentInstance.GetTraitValue(ComponentInstanceTraitName.BodyTrait, OccurrenceHelper.PathTo(pContext, false)) as Bodies;
            if (null != bodies)
            {
                foreach (Body body in bodies)
                {
                    // Each body's graphics cache is the root of the scene subtree walked for that
                    // body.
                    Node gcNode = (Node)((IDisplayNode)body).GraphicsCache;
                    PopulateFromSceneNode(pContext, gcNode, componentInstance, componentDefinition, body);
                }
            }
        }

        private unsafe void PopulateFromSceneNode(CFireflyContext* pContext, Node gcNode, ComponentInstance componentInstance, ComponentDefinition componentDefinition, Body body)
        {
            // Group nodes recurse into their children and Instance nodes are populated as leaves;
            // any other node type is ignored. Together with PopulateFromGroupNode this forms a
            // depth-first walk.
            Group group = gcNode as Group;
            if (null != group)
            {
                PopulateFromGroupNode(pContext, group, componentInstance, componentDefinition, body);
            }
            else
            {
                Instance instance = gcNode as Instance;
                if (null != instance)
                {
                    PopulateFromInstanceNode(pContext, instance, componentInstance, componentDefinition, body);
                }
            }
        }

        private unsafe void PopulateFromGroupNode(CFireflyContext* pContext, Group group, ComponentInstance componentInstance, ComponentDefinition componentDefinition, Body body)
        {
            // The runtime type of the group's user data decides whether its subtree is walked.
            Type userDataType = group.UserData.GetType();

            // The test compares exact full type names, so groups tagged with these four body
            // element collections are skipped along with all their descendants, while a subclass
            // of one of them would still be walked.
            if (userDataType.FullName != "Autodesk.Catalyst.Components.Body.Objects.CoalescedLineLists"
                && userDataType.FullName != "Autodesk.Catalyst.Components.Body.Objects.Faces"
                && userDataType.FullName != "Autodesk.Catalyst.Components.Body.Objects.Vertices"
                && userDataType.FullName != "Autodesk.Catalyst.Components.Body.Objects.Meshes"
                )
            {
                // Children are visited in enumeration order, each going back through
                // PopulateFromSceneNode.
                foreach (Node child in group)
                {
                    PopulateFromSceneNode(pContext, child, componentInstance, componentDefinition, body);
                }
            }
        }

		private StdMaterial GetStdMaterial(Material material)
		{
			// A null material yields null and no StdMaterial is created.
			if (null == material)
			{
				return null;
			}

			// The new StdMaterial shares the source material's storage provider, then receives
			// copies of its four colors.
			StdMaterial stdMaterial = new StdMaterial(material._StorageProvider);
			stdMaterial.AmbientColor = material.AmbientColor;
			stdMaterial.DiffuseColor = material.DiffuseColor;
			stdMaterial.EmissiveColor = material.EmissiveColor;
			stdMaterial.SpecularColor = material.SpecularColor;

			// Scalar properties are cast to float for the standard material.
			stdMaterial.Glossiness = (float)material.Glossiness;
			stdMaterial.Opacity = (float)material.Opacity;
			stdMaterial.Refraction = (float)material.Refraction;

			// UseColorBlend is turned on only when the diffuse image resolves to a Texture; for
			// example, an image with no loaded data and a file path that does not exist leaves it
			// false, unless the material's texture cache supplies one.
			stdMaterial.DiffuseTexture = GetTexture(material, material.DiffuseTexture);
			if (null != stdMaterial.DiffuseTexture)
			{
				stdMaterial.UseColorBlend = true;
			}

			// BumpAmount is copied whenever a bump image is present, even if GetTexture cannot
			// build a texture for it and BumpTexture stays null.
			if (null != material.BumpTexture)
			{
                stdMaterial.BumpTexture = GetTexture(material, material.BumpTexture);
                stdMaterial.BumpAmount = (float)material.BumpAmount;
			}

			return stdMaterial;
		}

		private StdProteinMaterial GetProteinMaterial(ProteinMaterial proteinMaterial)
		{
			if (null == proteinMaterial)
			{
				return null;
			}

			StdProteinMaterial stdProteinMaterial;

			// When the material advertises a protein cache and that cache is a StdProteinMaterial,
			// the cached object is returned as is and nothing new is built.
			if (RenderCacheCapabilities.ProteinCache == (proteinMaterial.CacheCapabilities & RenderCacheCapabilities.ProteinCache))
			{
			    stdProteinMaterial = proteinMaterial.GetProteinCache() as StdProteinMaterial;
			    if (null != stdProteinMaterial)
			    {
			        return stdProteinMaterial;
			    }
			}

            // A zero AssetInstance means no native asset is attached, so only the three names are
            // copied; otherwise the asset pointer is carried over as well. Both branches build a
            // fresh StdProteinMaterial on the material's storage provider.
            if (IntPtr.Zero == proteinMaterial.AssetInstance)
            {
				stdProteinMaterial = new StdProteinMaterial(proteinMaterial._StorageProvider);
				stdProteinMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
				stdProteinMaterial.LibraryName = proteinMaterial.LibraryName;
				stdProteinMaterial.GenericName = proteinMaterial.GenericName;
			}
			else
			{
				stdProteinMaterial = new StdProteinMaterial(proteinMaterial._StorageProvider);
			    stdProteinMaterial.AssetInstance = proteinMaterial.AssetInstance;
			    stdProteinMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
			    stdProteinMaterial.LibraryName = proteinMaterial.LibraryName;
			    stdProteinMaterial.GenericName = proteinMaterial.GenericName;
			}
			
			return stdProteinMaterial;
		}

		private Texture GetTexture(Material material, ResourceImage image)
		{
			// A null image yields null, even when the material has a texture cache.
			if (null == image)
			{
				return null;
			}

			Texture texture = null;

			// The texture cache belongs to the material, not to the image, so while the material
			// advertises a texture cache the cached object is returned for any image argument,
			// returning before the material settings below are applied.
			if (null != material && RenderCacheCapabilities.TextureCache == (material.CacheCapabilities & RenderCacheCapabilities.TextureCache))
			{
				texture = material.GetTextureCache() as Texture;
				if (null != texture)
				{
					return texture;
				}
			}

			// An in-memory image takes precedence; the file is used only when no image is loaded
			// and the path exists on disk, otherwise null is returned.
			if (null != image.Image)
			{
				texture = new Texture(image._StorageProvider, image.Image);
			}
			else if (System.IO.File.Exists(image.Filename))
			{
				texture = new Texture(image._StorageProvider, image.Filename);
			}

			// Texture matrix, addressing and decal settings come from the material, so with a null
			// material a new texture is returned without them being copied.
			if ((null != texture) && (null != material))
			{
				texture.TextureMatrix = material.TextureMatrix;
				texture.TextureAddress = material.TextureAddress;
				texture.Decal = material.Decal;
			}

			return texture;
		}

        private unsafe void PopulateComponentInstanceMotionFrame(CFireflyContext* pContext, ValueType transform, ICollection<ComponentInstanceEntry> instanceNodeEntries, int currentFrameIndex)
        {
            // One native transform is built from the boxed matrix and offered to every entry.
            STransform* stransform = NativeMethod.CreateTransform();
            NativeMethod.PopulateMatrix(stransform, transform);

            bool hasInserted = false;
            foreach (ComponentInstanceEntry instanceNodeEntry in instanceNodeEntries)
            {
                // The non-short-circuit | makes AddFrame run for each entry even after one has
                // accepted the transform; for three entries returning true, false, false the flag
                // ends up true.
                hasInserted = instanceNodeEntry.AddFrame(currentFrameIndex, stransform) | hasInserted;
            }
            // If no entry accepted the transform it is deleted here; once any entry has taken it,
            // this method does not free it.
            if (!hasInserted)
            {
                NativeMethod.Delete(stransform);
            }
        }

        private unsafe void PopulateComponentInstanceVisiblityFrame(CFireflyContext* pContext, [MarshalAs(UnmanagedType.U1)] bool visible,
                                                            ICollection<ComponentInstanceEntry> instanceNodeEntries, int currentFrameIndex)
        {
            // Visibility is a plain bool, so there is no native object whose ownership has to be
            // settled as in the motion and material helpers, and AddFrame's result is ignored.
            foreach (ComponentInstanceEntry instanceNodeEntry in instanceNodeEntries)
            {
                instanceNodeEntry.AddFrame(currentFrameIndex, visible);
            }
        }

        private unsafe void PopulateComponentInstanceMaterialFrame(CFireflyContext* pContext, Material material, ICollection<ComponentInstanceEntry> instanceNodeEntries, int currentFrameIndex)
        {
			// A null material adds no frame to any entry.
			if (null != material)
			{
				// A single native material is filled from the managed material by PopulateMaterial
				// and shared by all entries.
				SMaterial* pMaterial = NativeMethod.CreateMaterial();
				PopulateMaterial(pMaterial, material);

				bool hasInserted = false;
				foreach (ComponentInstanceEntry instanceNodeEntry in instanceNodeEntries)
				{
					hasInserted = instanceNodeEntry.AddFrame(currentFrameIndex, pMaterial) | hasInserted;
				}

				// When no entry accepted the material it is destroyed and then deleted, the same
				// two-step release used for the texture utility.
				if (!hasInserted && null != pMaterial)
				{
					NativeMethod.Destroy(pMaterial);
					NativeMethod.Delete(pMaterial);
				}
			}
        }

        private unsafe void CollectAllVisibleComponents(CFireflyContext* pContext)
        {
            // The active sheet must be an IllustrationSheet; otherwise nothing is collected and
            // mTotalFrames stays unchanged.
            IllustrationSheet activeSheet = NativeMethod.GetDocument(pContext).ActiveSheet as IllustrationSheet;

			if (null != activeSheet)
			{
				// The export type picks the source: ANIMATION walks the sheet's storyboard
				// sequence entry, MORPH the active storyboard sequence entry, and any other type
				// looks only at the active snapshot, giving one frame.
				if (pContext->exportType == CExportTYpe.ANIMATION)
				{
					CollectVisibleComponentsInStoryboard(pContext, activeSheet.StoryboardSequenceEntry.Storyboard);
				}
				else if (pContext->exportType == CExportTYpe.MORPH)
				{
					CollectVisibleComponentsInStoryboard(pContext, activeSheet.ActiveStoryboardSequenceEntry.Storyboard);
				}
				else
				{
					CollectVisibleComponentsInSnapshot(pContext, activeSheet.ActiveSnapshotSequenceEntry.Snapshot);
				}
			}
        }

        private unsafe void CollectVisibleComponentsInStoryboard(CFireflyContext* pContext, Storyboard storyboard)
        {
            // Entries are visited in sequence order, nested storyboards are expanded in place
            // depth-first, and entries that are neither storyboards nor snapshots are skipped. For
            // a storyboard holding snapshot A, a storyboard with B and C, then D, snapshots are
            // visited A, B, C, D.
            foreach (SequenceEntry sequenceEntry in storyboard.Sequence)
            {
                if (sequenceEntry is StoryboardSequenceEntry)
                {
                    CollectVisibleComponentsInStoryboard(pContext, (sequenceEntry as StoryboardSequenceEntry).Storyboard);
                }
                else
                {
                    if (sequenceEntry is SnapshotSequenceEntry)
                        CollectVisibleComponentsInSnapshot(pContext, (sequenceEntry as SnapshotSequenceEntry).Snapshot);
                }
            }
        }

        private unsafe void CollectVisibleComponentsInSnapshot(CFireflyContext* pContext, Snapshot snapshot)
        {
            // Every snapshot counts as one frame, whether or not it carries any visibility traits.
            mTotalFrames++;
            
            // A fresh layer stack per snapshot keeps traits from earlier snapshots out of this
            // snapshot's flattened view.
            TraitLayerStack stack = new TraitLayerStack(GlobalStorageProvider.Instance);
            ITrait trait;

            //Getting the Visibity of the componenet instance and the occurences in a snapshot - True and false
            stack.Push(snapshot, true);
            foreach (ITrait snapshotTrait in stack.FlattenedLayer)
            {
                trait = snapshotTrait;
                // Only visible traits whose owner matches their trait family are recorded:
                // instance visible traits on component instances, occurrence visible traits on
                // occurrences.
                if ((trait.Owner is ComponentInstance && trait is ComponentInstanceTraits.VisibleTrait)
                    || (trait.Owner is ComponentInstanceOccurrence && trait is ComponentInstanceOccurrenceTraits.VisibleTrait))
                {
                    // An owner gets its list the first time it is seen, so a list can start after
                    // the first snapshot. With three snapshots where an owner has a visible trait
                    // only in the second and third, mTotalFrames is 3 and its list holds two
                    // values, each unboxed from ActiveValue.
                    if (m_componentVisibilityMatrix.ContainsKey(trait.Owner))
                        m_componentVisibilityMatrix[trait.Owner].Add((bool)trait.ActiveValue);                                              
                    else
                    {
                        m_componentVisibilityMatrix.Add(trait.Owner, new List<bool>());
                        m_componentVisibilityMatrix[trait.Owner].Add((bool)trait.ActiveValue);
                    }
                }
            }
        }


        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool IsVisibleInAtleastOneSnapshot(CFireflyContext* pContext, ComponentInstance componentInstance)
        {
            // The XRef map for this instance is applied only while reading its current visible
            // value and resolving its trait owner, then removed before the recorded visibility is
            // consulted.
            NativeMethod.ApplyXRefMap(pContext, componentInstance);
            bool isVisibleInAtleastOneSnapshot = (bool)componentInstance.GetTraitValue(ComponentInstanceTraitName.VisibleTrait, OccurrenceHelper.PathTo(pContext, false));

            // The owner returned here is the key used to look up the visibility matrix.
            ITraitOwner traitHolder = NativeMethod.GetOccurrenceHOPSforComponentInstance(pContext, componentInstance);
            NativeMethod.RemoveXRefMap(pContext);
            
            // Owners never seen in any snapshot fall back to the current visible value.
            if (m_componentVisibilityMatrix.ContainsKey(traitHolder))
            {
                List<bool> visibility = m_componentVisibilityMatrix[traitHolder];
                // A list shorter than mTotalFrames means some snapshot had no visible trait for
                // this owner, and those snapshots are taken to show the current value; with three
                // frames, recorded values false, false and a current value of true, the result is
                // true.
                if (isVisibleInAtleastOneSnapshot && visibility.Count < mTotalFrames)
                    return true;
                else
                {
                    // Otherwise the result is true only if at least one recorded snapshot value is
                    // true.
                    foreach (bool snapshotVisibility in visibility)
                    {
                        if (snapshotVisibility)
                            return true;
                    }
                    return false;
                }                                                         
            }
            else
                return isVisibleInAtleastOneSnapshot;
        }

        #region IDisposable
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            // Dispose(true) releases only the texture utility; mScene and mPartData are not
            // touched.
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }


        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the disposing path frees anything, so a call with false releases nothing;
            // mTextureUtility is set to null afterwards so a second Dispose call finds nothing to
            // release.
            if (disposing)
            {
                // Release the native texture utility.
                if (mTextureUtility != null)
                {
                    NativeMethod.Destroy(mTextureUtility);
                    NativeMethod.Delete(mTextureUtility);
                    mTextureUtility = null;
                }
            }
        }
        #endregion
    }
}
