using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using firefly_publish;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators
{
    /// <summary>
    /// Publishes a document into the firefly engine's scene: a node for each component instance,
    /// placed in its parent, with the meshes of its bodies, and a frame for each published snapshot
    /// (the document's storyboards, the current one, or the current snapshot), at the time its
    /// storyboard reaches it, with the components it hides.
    /// </summary>
    public class CFireflyPublish
    {
        /// <summary>
        /// The mobile scene, written to the options' temporary file, with its size counted into them.
        /// </summary>
        public bool ExportDesign(TranslatorExportOptions options)
        {
            CMobileTranslatorExportOptions mobileOptions = options as CMobileTranslatorExportOptions;
            CScene scene = Populate(options.Document, mobileOptions != null ? mobileOptions.PublishObject : PublishContent.ActiveDocument,
                mobileOptions != null ? mobileOptions.Title : null);
            if (scene == null || mobileOptions == null || string.IsNullOrEmpty(mobileOptions.TemporaryFile))
            {
                return false;
            }
            mobileOptions.NumberOfTriangles = scene.Triangles;
            mobileOptions.AbsoluteNumberOfTriangles = scene.Triangles;
            mobileOptions.SizeRawVertexData = scene.Vertices * 3 * sizeof(float);
            scene.Save(mobileOptions.TemporaryFile);
            return true;
        }

        /// <summary>
        /// The web package (O3D scene and page), written to the options' output folder.
        /// </summary>
        public bool ExportWebO3D(CWebO3DTranslatorExportOptions options)
        {
            CScene scene = Populate(options.Document, options.PublishObject, null);
            if (scene == null || string.IsNullOrEmpty(options.OutputDirectory))
            {
                return false;
            }
            scene.SaveO3D(options.OutputDirectory);
            return true;
        }

        private static CScene Populate(IDocument document, PublishContent content, string title)
        {
            IllustrationDocument illustration = (document ?? (IDocument)Application.ApplicationInstance.ActiveDocument) as IllustrationDocument;
            if (illustration == null)
            {
                return null;
            }
            try
            {
                CScene scene = new CScene();
                scene.Title = title ?? illustration.DisplayName;
                Dictionary<ComponentInstance, CNode> nodes = new Dictionary<ComponentInstance, CNode>();
                AddNodes(scene, illustration.GetTopLevelComponentDefinition(), null, nodes);
                IllustrationSheet sheet = illustration.ActiveSheet as IllustrationSheet;
                if (sheet != null)
                {
                    foreach (List<SequenceEntry> sequence in Sequences(sheet, content))
                    {
                        AddFrames(scene, sequence, nodes);
                    }
                }
                return scene;
            }
            catch (Exception ex)
            {
                OutcomeManager.Instance.AddExceptioin(ex);
                return null;
            }
        }

        private static void AddNodes(CScene scene, ComponentDefinition definition, CNode parent, Dictionary<ComponentInstance, CNode> nodes)
        {
            if (definition == null)
            {
                return;
            }
            foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
            {
                CNode node = new CNode(instance.Name, parent, instance.ChildToParentTransform.getRowMajor());
                nodes[instance] = node;
                scene.Nodes.Add(node);
                if (instance.Child == null)
                {
                    continue;
                }
                foreach (Body body in instance.Child.Bodies)
                {
                    foreach (Mesh mesh in body.Meshes)
                    {
                        node.Meshes.Add(new SMesh((instance.Child.Name ?? instance.Name) + "-" + node.Meshes.Count,
                            mesh.Payload.Coordinates.SelectMany(p => new[] { p.x, p.y, p.z }).ToArray(), mesh.Indices.ToArray(),
                            mesh.Material != null ? mesh.Material.DiffuseColor : System.Drawing.Color.Gray));
                    }
                }
                AddNodes(scene, instance.Child, node, nodes);
            }
        }

        private static IEnumerable<List<SequenceEntry>> Sequences(IllustrationSheet sheet, PublishContent content)
        {
            switch (content)
            {
                case PublishContent.Snapshot:
                    if (sheet.ActiveSnapshotSequenceEntry != null)
                        yield return new List<SequenceEntry> { sheet.ActiveSnapshotSequenceEntry };
                    break;
                case PublishContent.Storyboard:
                    if (sheet.ActiveStoryboardSequenceEntry != null)
                        yield return sheet.ActiveStoryboardSequenceEntry.Storyboard.Sequence.ToList();
                    break;
                default:
                    foreach (StoryboardSequenceEntry entry in sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>())
                        yield return entry.Storyboard.Sequence.ToList();
                    break;
            }
        }

        /// <summary>
        /// A frame for each snapshot, its time running on through the storyboard's transitions.
        /// </summary>
        private static void AddFrames(CScene scene, List<SequenceEntry> sequence, Dictionary<ComponentInstance, CNode> nodes)
        {
            double time = 0;
            foreach (SequenceEntry entry in sequence)
            {
                TransitionSequenceEntry transition = entry as TransitionSequenceEntry;
                if (transition != null && transition.Transition != null)
                {
                    time += transition.Transition.Duration;
                }
                SnapshotSequenceEntry snapshotEntry = entry as SnapshotSequenceEntry;
                if (snapshotEntry == null)
                {
                    continue;
                }
                Snapshot snapshot = snapshotEntry.Snapshot;
                CFrame frame = new CFrame(snapshot.DisplayName, time, snapshot.Duration, snapshot.Description);
                foreach (ITrait trait in snapshot)
                {
                    ComponentInstance owner = trait == null ? null : trait.Owner as ComponentInstance;
                    CNode node;
                    if (owner != null && trait is VisibleTrait && !(bool)trait.Value && nodes.TryGetValue(owner, out node))
                    {
                        frame.Hidden.Add(node);
                    }
                }
                scene.Frames.Add(frame);
                time += snapshot.Duration;
            }
        }
    }
}
