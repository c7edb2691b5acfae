/*
 * Publishes a model's component instances, annotations, arrows and cameras into a firefly scene
 * and records per-frame state for animation. ComponentPublisher walks the instances depth first,
 * making a node under the parent's node for each and registering a ComponentInstanceEntry per
 * occurrence. Per-frame calls then record visibility, transform and material frames on those
 * entries, while annotation and arrow entries record frames of their own. Each entry's
 * GenerateAnimation copies its frames into the scene, and ReleaseNativeResources afterwards frees
 * the native blocks and vectors the entries allocated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using firefly_publish;
using Annotation = Autodesk.Catalyst.Components.Model.Objects.Annotation;

// The parts of the scene publishers and their entries that the plug-in's native half held: each entry
// keeps its frames in the engine's vectors and hands them to the engine's scene when the animation is
// generated.
namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
    public partial class ComponentPublisher
    {
        /// <summary>
        /// A node for each component instance of the definition, placed in the parent's node, with
        /// the meshes of its part's bodies; an entry for each, by the path walked to it.
        /// </summary>
        private unsafe void Populate(CFireflyContext* pContext, CNode* parent, ComponentDefinition definition, bool recurse)
        {
            if (definition == null)
            {
                return;
            }
            FireflyScene scene = Native.Get<FireflyScene>(mScene);
            FireflyUtilities.PublishState state = FireflyUtilities.State(pContext);
            foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
            {
                // Each applied xref map is removed at the end of the same iteration, so the path
                // below is resolved while this instance's map is in effect.
                NativeMethod.ApplyXRefMap(pContext, instance);
                PathedObject path = OccurrenceHelper.PathTo(pContext, true);
                // A node is made for every occurrence: when a definition is instanced twice, its
                // children are walked twice and each child gets two nodes.
                FireflyNode node = new FireflyNode(instance.Name, Native.Get<FireflyNode>(parent), new double[16]);
                scene.Nodes.Add(node);
                state.Paths[node] = path;
                CNode* pNode = Native.New<CNode>(node);

                ComponentInstanceEntry entry = new ComponentInstanceEntry(path, pNode);
                ICollection<ComponentInstanceEntry> entries;
                // One instance can appear at several places in the tree, so the map keeps a list
                // of entries per instance, one per occurrence.
                if (!mComponentInstanceEntries.ComponentInstanceNodeMap.TryGetValue(instance, out entries))
                {
                    entries = new List<ComponentInstanceEntry>();
                    mComponentInstanceEntries.ComponentInstanceNodeMap.Add(instance, entries);
                }
                entries.Add(entry);

                // Meshes are attached even when recurse is false; recurse only stops nodes from
                // being made for deeper instances.
                if (instance.Child != null)
                {
                    // The bodies carry no display graphics of their own here (a body is no display
                    // node), so their meshes are taken as the translators stored them.
                    PopulatePartMeshes(node, instance.Child);
                    if (recurse)
                    {
                        Populate(pContext, pNode, instance.Child, recurse);
                    }
                }
                NativeMethod.RemoveXRefMap(pContext);
            }
        }

        /// <summary>
        /// The meshes of a part's bodies, kept once in the part data for every node that shows it.
        /// </summary>
        private unsafe void PopulatePartMeshes(FireflyNode node, ComponentDefinition part)
        {
            FireflyPartData partData = Native.Get<FireflyPartData>(mPartData);
            // Parts are keyed by name and hash code, so two definitions sharing a name get
            // separate mesh lists, and a nameless part keys as "#" followed by its hash.
            string key = part.Name + "#" + part.GetHashCode();
            List<firefly_publish.FireflyMesh> meshes;
            if (!partData.Parts.TryGetValue(key, out meshes))
            {
                meshes = new List<firefly_publish.FireflyMesh>();
                foreach (Body body in part.Bodies)
                {
                    foreach (Autodesk.Catalyst.Components.Body.Objects.Mesh mesh in body.Meshes)
                    {
                        // Mesh names count up per part, e.g. Bolt-0 then Bolt-1. Coordinates are
                        // flattened into x, y, z triples, and a mesh without a material is grey.
                        meshes.Add(new firefly_publish.FireflyMesh((part.Name ?? node.Name) + "-" + meshes.Count,
                            mesh.Payload.Coordinates.SelectMany(p => new[] { p.x, p.y, p.z }).ToArray(), mesh.Indices.ToArray(),
                            mesh.Material != null ? mesh.Material.DiffuseColor : System.Drawing.Color.Gray));
                    }
                }
                partData.Parts.Add(key, meshes);
            }
            // The cached mesh objects themselves are added, so every node that shows the part
            // shares them.
            foreach (firefly_publish.FireflyMesh mesh in meshes)
            {
                node.Meshes.Add(mesh);
            }
        }

        /// <summary>
        /// A display instance's geometry, in its material.
        /// </summary>
        private unsafe void PopulateFromInstanceNode(CFireflyContext* pContext, Instance instance, ComponentInstance componentInstance, ComponentDefinition componentDefinition, Body body)
        {
            PopulateGeometry(pContext, instance.Geometry, instance, null);
        }

        /// <summary>
        /// A display mesh's triangles, shown by the node of the component walked to.
        /// </summary>
        private unsafe void PopulateTriangles(CFireflyContext* pContext, ITriangleMesh triangleMesh, Instance instance, CMaterial* material, SMaterial* pMaterial)
        {
            ICollection<ComponentInstanceEntry> entries;
            // The walked path must end at a component instance that Populate registered; otherwise
            // the triangles are dropped.
            PathedObject path = OccurrenceHelper.PathTo(pContext, false);
            ComponentInstance componentInstance = path.Object as ComponentInstance;
            if (componentInstance == null || !mComponentInstanceEntries.ComponentInstanceNodeMap.TryGetValue(componentInstance, out entries))
            {
                return;
            }
            float[] positions = triangleMesh.Positions;
            int[] indices = triangleMesh.Indices.ToArray();
            // The same position and index arrays are added, in grey, to the node of every
            // occurrence of the instance.
            foreach (ComponentInstanceEntry entry in entries)
            {
                Native.Get<FireflyNode>(entry.Node).Meshes.Add(new firefly_publish.FireflyMesh(componentInstance.Name + "-" + instance.GetHashCode(), positions, indices, System.Drawing.Color.Gray));
            }
        }

        private unsafe void PopulateMaterial(SMaterial* pMaterial, Material material)
        {
            // Colours go over as packed ARGB integers, and glossiness and opacity are narrowed to
            // single precision.
            pMaterial->Ambient = material.AmbientColor.ToArgb();
            pMaterial->Diffuse = material.DiffuseColor.ToArgb();
            pMaterial->Specular = material.SpecularColor.ToArgb();
            pMaterial->Emissive = material.EmissiveColor.ToArgb();
            pMaterial->Glossiness = (float)material.Glossiness;
            pMaterial->Opacity = (float)material.Opacity;
        }

        /// <summary>
        /// A protein material is published by its definition's colour, as a material of that colour;
        /// one whose colour is not known is left out.
        /// </summary>
        private unsafe void PopulateComponentInstanceProteinMaterialFrame(CFireflyContext* pContext, ProteinMaterial proteinMaterial, ICollection<ComponentInstanceEntry> instanceNodeEntries, int currentFrameIndex)
        {
            System.Drawing.Color color;
            // A null asset definition name is looked up as the empty string.
            if (proteinMaterial == null || !m_ProteinDefColorMap.TryGetValue(proteinMaterial.AssetDefinitionName ?? string.Empty, out color))
            {
                return;
            }
            // One native material is shared by all entries for this frame, and each entry that
            // accepts it keeps it. When no entry accepts it, for instance because every entry
            // already has a material at this frame, it is deleted at once.
            SMaterial* pMaterial = NativeMethod.CreateMaterial();
            pMaterial->Diffuse = color.ToArgb();
            pMaterial->Opacity = 1;
            bool hasInserted = false;
            foreach (ComponentInstanceEntry instanceNodeEntry in instanceNodeEntries)
            {
                // Once any entry accepts the material, hasInserted stays true.
                hasInserted = instanceNodeEntry.AddFrame(currentFrameIndex, pMaterial) | hasInserted;
            }
            if (!hasInserted)
            {
                NativeMethod.Delete(pMaterial);
            }
        }
    }

    public partial class ComponentInstanceEntry
    {
        public unsafe ComponentInstanceEntry(PathedObject pathedObject, firefly_publish.CNode* node)
        {
            this.PathedObject = pathedObject;
            this.Node = node;
            this.mVisibilityFrames = std.vector<ptr_ref<firefly.COccluderFrame>>.New();
            this.mTransformFrames = std.vector<ptr_ref<firefly.CStaticTransformFrame>>.New();
            this.mMaterialFrames = std.vector<ptr_ref<firefly.CMaterialFrame>>.New();
            this.mInterpolatedTransforms = new Dictionary<int, List<InterpolationData>>();
        }

        private static unsafe ptr_ref<T> Keep<T>(T frame) where T : unmanaged
        {
            // Copies the frame into a new unmanaged block of its own size, so the vector holds
            // only pointers.
            T* block = (T*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(T));
            *block = frame;
            return new ptr_ref<T> { Pointer = block };
        }

        /// <summary>
        /// The transform in a frame; kept (true) unless the frame has one already.
        /// </summary>
        public unsafe bool AddFrame(int frameIndex, firefly_publish.STransform* transform)
        {
            // Only the first transform for a frame index counts; a later one for the same index is
            // refused and not kept. The check scans every frame already recorded.
            List<ptr_ref<firefly.CStaticTransformFrame>> frames = std.vector<ptr_ref<firefly.CStaticTransformFrame>>.Items(mTransformFrames);
            if (frames.Any(frame => frame.Pointer->Index == frameIndex))
            {
                return false;
            }
            frames.Add(Keep(new firefly.CStaticTransformFrame { Index = frameIndex, Transform = transform }));
            // Each transform a frame holds is kept here and released once in
            // ReleaseNativeResources.
            NativeMethod.Keep(transform);
            return true;
        }

        public unsafe bool AddFrame(int frameIndex, bool visible)
        {
            List<ptr_ref<firefly.COccluderFrame>> frames = std.vector<ptr_ref<firefly.COccluderFrame>>.Items(mVisibilityFrames);
            if (frames.Any(frame => frame.Pointer->Index == frameIndex))
            {
                return false;
            }
            frames.Add(Keep(new firefly.COccluderFrame { Index = frameIndex, Visible = visible }));
            return true;
        }

        public unsafe bool AddFrame(int frameIndex, firefly_publish.SMaterial* material)
        {
            List<ptr_ref<firefly.CMaterialFrame>> frames = std.vector<ptr_ref<firefly.CMaterialFrame>>.Items(mMaterialFrames);
            if (frames.Any(frame => frame.Pointer->Index == frameIndex))
            {
                return false;
            }
            frames.Add(Keep(new firefly.CMaterialFrame { Index = frameIndex, Material = material }));
            NativeMethod.Keep(material);
            return true;
        }

        /// <summary>
        /// The node's frames into the scene: hidden in the frames it is not visible in, moved and
        /// coloured in those that set it.
        /// </summary>
        public unsafe void GenerateAnimation(CFireflyContext* pContext, ComponentInstance componentInstance)
        {
            FireflyScene scene = FireflyUtilities.GetScene(pContext);
            FireflyNode node = Native.Get<FireflyNode>(this.Node);
            foreach (ptr_ref<firefly.COccluderFrame> frame in std.vector<ptr_ref<firefly.COccluderFrame>>.Items(mVisibilityFrames))
            {
                // Only hidden frames add anything, and those at or beyond the scene's frame count
                // are skipped.
                if (!frame.Pointer->Visible && frame.Pointer->Index < scene.Frames.Count)
                {
                    scene.Frames[frame.Pointer->Index].Hidden.Add(node);
                }
            }
            foreach (ptr_ref<firefly.CStaticTransformFrame> frame in std.vector<ptr_ref<firefly.CStaticTransformFrame>>.Items(mTransformFrames))
            {
                // Transforms and colours are stored under their frame index; because the entry
                // refuses duplicate indices, there is at most one of each per frame.
                node.Motion[frame.Pointer->Index] = NativeMethod.GetMatrix(frame.Pointer->Transform);
            }
            foreach (ptr_ref<firefly.CMaterialFrame> frame in std.vector<ptr_ref<firefly.CMaterialFrame>>.Items(mMaterialFrames))
            {
                node.Colors[frame.Pointer->Index] = System.Drawing.Color.FromArgb(frame.Pointer->Material->Diffuse);
            }
        }

        /// <summary>
        /// The frames go; the transforms and materials they share with other entries' frames go
        /// with the last of them.
        /// </summary>
        private unsafe void ReleaseNativeResources()
        {
            foreach (ptr_ref<firefly.CStaticTransformFrame> frame in std.vector<ptr_ref<firefly.CStaticTransformFrame>>.Items(mTransformFrames))
            {
                // The transform is read through the frame, so it is released before the frame
                // block is deleted.
                NativeMethod.Release(frame.Pointer->Transform);
                NativeModule.delete(frame.Pointer);
            }
            foreach (ptr_ref<firefly.CMaterialFrame> frame in std.vector<ptr_ref<firefly.CMaterialFrame>>.Items(mMaterialFrames))
            {
                NativeMethod.Release(frame.Pointer->Material);
                NativeModule.delete(frame.Pointer);
            }
            foreach (ptr_ref<firefly.COccluderFrame> frame in std.vector<ptr_ref<firefly.COccluderFrame>>.Items(mVisibilityFrames))
            {
                NativeModule.delete(frame.Pointer);
            }
            std.vector<ptr_ref<firefly.CStaticTransformFrame>>.Delete(mTransformFrames);
            std.vector<ptr_ref<firefly.CMaterialFrame>>.Delete(mMaterialFrames);
            std.vector<ptr_ref<firefly.COccluderFrame>>.Delete(mVisibilityFrames);
            Native.Delete(this.Node);
        }
    }

    internal partial class InstanceNodeEntry
    {
        private unsafe void ReleaseNativeResources()
        {
        }
    }

    public partial class AnnotationPublisher
    {
        /// <summary>
        /// A callout: its text, shape and the end style of its leaders, where it stands, and the
        /// node of the component its leader points at.
        /// </summary>
        private unsafe void PopulateCallout(ComponentInstanceEntries nodes, AnnotationEntry entry, Annotation annotation)
        {
            Callout callout = (Callout)annotation;
            // The key carries the callout's own text, shape, leader end style, position and box
            // size; the entry is given no node to attach.
            firefly_publish.FireflyAnnotation key = new firefly_publish.FireflyAnnotation
            {
                Text = callout.ManualText,
                Shape = GetAnnotationShape(callout.ShapeGuid),
                EndStyle = GetAnnotationEndStyle(callout.ArrowHeadGuid),
                Position = new[] { callout.Position.x, callout.Position.y, callout.Position.z },
                Size = callout.InscribedBoundingBox,
            };
            entry.Populate(key, callout.RTFString, callout.InscribedBoundingBox, null);
        }

        private unsafe void PopulateLabel(AnnotationEntry entry, Annotation annotation)
        {
            Label label = (Label)annotation;
            // A label's text is taken from its RTF string; it has no end style, and its box is
            // recorded as empty.
            firefly_publish.FireflyAnnotation key = new firefly_publish.FireflyAnnotation
            {
                Text = RTFConvertor.GetText(label.RTFString),
                Shape = GetAnnotationShape(label.ShapeGuid),
                Position = new[] { label.Position.x, label.Position.y, label.Position.z },
            };
            entry.Populate(key, label.RTFString, System.Drawing.Size.Empty, null);
        }

        /// <summary>
        /// Each annotation's key in a frame: whether it shows in the trait layer of that frame.
        /// </summary>
        public unsafe void PopulateFrame(CFireflyContext* pContext, TraitLayer traitLayer, int frameIndex)
        {
            TraitSystem traitSystem = FireflyUtilities.GetDocument(pContext).ActiveModelSheet.TraitSystem;
            // Each Visibility below is read while the frame's layer is active; the finally
            // restores the previously active layer even when reading throws.
            TraitLayer previousLayer = traitSystem.ActivateTraitLayer(traitLayer);
            try
            {
                foreach (KeyValuePair<Annotation, AnnotationEntry> annotation in mAnnotations)
                {
                    // Every annotation gets a frame on every call; unlike component entries,
                    // annotation entries do not refuse a repeated frame index.
                    annotation.Value.AddFrame(frameIndex, annotation.Key.Visibility);
                }
            }
            finally
            {
                traitSystem.ActivateTraitLayer(previousLayer);
            }
        }
    }

    internal partial class AnnotationEntry
    {
        public unsafe void Populate(firefly_publish.FireflyAnnotation key, string rtf, System.Drawing.Size box, firefly_publish.CNode* node)
        {
            this.OriginalKey = Native.New<SAnnotationKey>(key);
            this.OriginalRTFString = rtf;
            this.OriginalInscribedBoundingBox = box;
            this.NodeToAttach = node;
            // Populate starts a fresh frame vector, so frames must be added only after it.
            this.mpFrames = std.vector<ptr_ref<firefly.CFrame>>.New();
        }

        public unsafe void AddFrame(int frameIndex, bool visible)
        {
            ptr_ref<firefly.CFrame> frame = new ptr_ref<firefly.CFrame> { Pointer = (firefly.CFrame*)NativeModule.@new((ulong)sizeof(firefly.CFrame)) };
            *frame.Pointer = new firefly.CFrame { Index = frameIndex, Visible = visible };
            std.vector<ptr_ref<firefly.CFrame>>.Items(mpFrames).Add(frame);
        }

        /// <summary>
        /// The annotation into the scene, shown in the frames it is visible in.
        /// </summary>
        public unsafe void GenerateAnimation(CFireflyContext* pContext)
        {
            firefly_publish.FireflyAnnotation key = Native.Get<firefly_publish.FireflyAnnotation>(this.OriginalKey);
            key.Node = Native.Get<FireflyNode>(this.NodeToAttach);
            foreach (ptr_ref<firefly.CFrame> frame in std.vector<ptr_ref<firefly.CFrame>>.Items(mpFrames))
            {
                // Only visible frames are listed: frame 0 visible, 1 hidden and 2 visible give the
                // key the frames 0 and 2.
                if (frame.Pointer->Visible)
                    key.Frames.Add(frame.Pointer->Index);
            }
            FireflyUtilities.GetScene(pContext).Annotations.Add(key);
        }

        private unsafe void ReleaseNativeResources()
        {
            // Frames are freed only while the vector is still set, and the vector is nulled
            // afterwards, so they are never freed twice.
            if (mpFrames != null)
            {
                foreach (ptr_ref<firefly.CFrame> frame in std.vector<ptr_ref<firefly.CFrame>>.Items(mpFrames))
                    NativeModule.delete(frame.Pointer);
                std.vector<ptr_ref<firefly.CFrame>>.Delete(mpFrames);
                mpFrames = null;
            }
            Native.Delete(OriginalKey);
            OriginalKey = null;
        }
    }

    public partial class ArrowPublisher
    {
        /// <summary>
        /// An arrow shown in the frame's layer is placed there by its transform in that layer.
        /// </summary>
        private unsafe void PopulateArrow(CFireflyContext* pContext, Arrow arrow, TraitLayer traitLayer, int frameIndex)
        {
            ArrowEntry entry;
            // A frame is recorded only for a registered, visible arrow. Frames in which it is
            // hidden get no index, so GenerateAnimation gives them no transform.
            if (mArrows.TryGetValue(arrow, out entry) && arrow.Visibility)
            {
                entry.AddFrame(frameIndex, arrow.Transform);
            }
        }

        /// <summary>
        /// Each arrow into the scene with its frames.
        /// </summary>
        public unsafe void GenerateAnimations(CFireflyContext* pContext)
        {
            FireflyScene scene = Native.Get<FireflyScene>(mScene);
            foreach (KeyValuePair<Arrow, ArrowEntry> arrow in mArrows)
            {
                scene.Arrows.Add(arrow.Value.GenerateAnimation(arrow.Key));
            }
        }
    }

    internal partial class ArrowEntry
    {
        public unsafe ArrowEntry(Arrow arrow)
        {
            // The transform at construction is the baseline that every frame without an override
            // falls back to.
            this.mOriginalTransform = arrow.Transform;
            this.mTransformOverrides = new Dictionary<int, Matrix3d>();
            this.mFrameIndices = std.vector<uint>.New();
            this.mGeometries = std.vector<ptr_ref<firefly.CPolyLineAnimator>>.New();
        }

        public unsafe void AddFrame(int frameIndex, Matrix3d transform)
        {
            // The frame index is recorded even when the transform is unchanged; only a transform
            // that differs from the original is passed to AddTransform.
            std.vector<uint>.Items(mFrameIndices).Add((uint)frameIndex);
            if (!transform.isEqual(mOriginalTransform))
            {
                AddTransform(frameIndex, transform);
            }
        }

        /// <summary>
        /// The arrow in each of its frames, by its own transform there, else its original one.
        /// </summary>
        public unsafe firefly_publish.FireflyArrow GenerateAnimation(Arrow arrow)
        {
            // The published name is the arrow's runtime type name, and its colour is the fill
            // colour as packed ARGB.
            firefly_publish.FireflyArrow published = new firefly_publish.FireflyArrow { Name = arrow.GetType().Name, Color = arrow.FillColor.ToArgb() };
            foreach (uint frameIndex in std.vector<uint>.Items(mFrameIndices))
            {
                Matrix3d transform;
                if (!mTransformOverrides.TryGetValue((int)frameIndex, out transform))
                {
                    transform = mOriginalTransform;
                }
                // Each frame's matrix passes through a native animator block, which is kept in
                // mGeometries for release and read back into the published frame. A frame index
                // recorded twice yields two blocks and the same matrix written twice.
                ptr_ref<firefly.CPolyLineAnimator> geometry = new ptr_ref<firefly.CPolyLineAnimator> { Pointer = (firefly.CPolyLineAnimator*)NativeModule.@new((ulong)sizeof(firefly.CPolyLineAnimator)) };
                geometry.Pointer->Index = (int)frameIndex;
                NativeMethod.PopulateMatrix(&geometry.Pointer->Transform, transform);
                std.vector<ptr_ref<firefly.CPolyLineAnimator>>.Items(mGeometries).Add(geometry);
                published.Frames[(int)frameIndex] = NativeMethod.GetMatrix(&geometry.Pointer->Transform);
            }
            return published;
        }

        private unsafe void ReleaseNativeResources()
        {
            // Frees every animator made by GenerateAnimation, then both vectors.
            foreach (ptr_ref<firefly.CPolyLineAnimator> geometry in std.vector<ptr_ref<firefly.CPolyLineAnimator>>.Items(mGeometries))
                NativeModule.delete(geometry.Pointer);
            std.vector<ptr_ref<firefly.CPolyLineAnimator>>.Delete(mGeometries);
            std.vector<uint>.Delete(mFrameIndices);
        }
    }

    public partial class CameraPublisher
    {
        /// <summary>
        /// The camera of a frame: its eye, target and up vector.
        /// </summary>
        public unsafe void PopulateFrame(CFireflyContext* pContext, Camera camera, int frameIndex)
        {
            this.mCamera = camera;
            // Nine values per frame: eye, then target, then up vector, each as x, y, z; frameIndex
            // must lie within the scene's frames.
            Native.Get<FireflyScene>(mScene).Frames[frameIndex].Camera = new[]
            {
                camera.Position.x, camera.Position.y, camera.Position.z,
                camera.Target.x, camera.Target.y, camera.Target.z,
                camera.Up.x, camera.Up.y, camera.Up.z,
            };
        }
    }
}
