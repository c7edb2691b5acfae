/*
 * Builds a firefly scene from the active sheet of an illustration document and hands it to a save
 * callback chosen by the caller. ExportDesign and ExportWebO3D check their options, then pass
 * Publish a callback that either records counts and writes a temporary file, or writes a package
 * to a folder. Publish creates a native context and publishes the component nodes and the
 * annotations first. It then walks every sequence that Sequences yields and adds one frame for
 * each snapshot entry, at a running time, with that snapshot's trait layer active so the
 * publishers read its state. After all frames exist it generates the animations and saves; on
 * every path it restores the sheet's original layer and frees the instance entries and the
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common;
using firefly_publish;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators
{
    /// <summary>
    /// Publishes a document into the firefly engine's scene through the scene publishers: the
    /// components (a node for each, placed in its parent, with its part's meshes), then a frame for
    /// each published snapshot (the document's storyboards, the current one, or the current
    /// snapshot), at the time its storyboard reaches it, with the components it hides, moves and
    /// colours, the annotations and arrows it shows, and its camera.
    /// </summary>
    public class CFireflyPublish
    {
        /// <summary>
        /// The mobile scene, written to the options' temporary file, with its size counted into them.
        /// </summary>
        public bool ExportDesign(TranslatorExportOptions options)
        {
            // Only mobile options carry a temporary file and the counters, so any other options
            // type, or an empty path, returns false before any context is created.
            CMobileTranslatorExportOptions mobileOptions = options as CMobileTranslatorExportOptions;
            if (mobileOptions == null || string.IsNullOrEmpty(mobileOptions.TemporaryFile))
            {
                return false;
            }
            return Publish(options.Document, mobileOptions.PublishObject, mobileOptions.Title, scene =>
            {
                mobileOptions.NumberOfTriangles = scene.Triangles;
                mobileOptions.AbsoluteNumberOfTriangles = scene.Triangles;
                // The raw vertex size counts three floats per vertex: for example, 1,000 vertices
                // give 1,000 × 3 × 4 = 12,000 bytes.
                mobileOptions.SizeRawVertexData = scene.Vertices * 3 * sizeof(float);
                scene.Save(mobileOptions.TemporaryFile);
            });
        }

        /// <summary>
        /// The web package (O3D scene and page), written to the options' output folder.
        /// </summary>
        public bool ExportWebO3D(CWebO3DTranslatorExportOptions options)
        {
            // Without an output folder nothing is published.
            if (string.IsNullOrEmpty(options.OutputDirectory))
            {
                return false;
            }
            return Publish(options.Document, options.PublishObject, null, scene => scene.SaveO3D(options.OutputDirectory));
        }

        private static unsafe bool Publish(IDocument document, PublishContent content, string title, Action<FireflyScene> save)
        {
            // A null document falls back to the application's active document; anything other than
            // an illustration document whose active sheet is an illustration sheet returns false
            // before native resources exist.
            IllustrationDocument illustration = (document ?? Application.ApplicationInstance.ActiveDocument) as IllustrationDocument;
            IllustrationSheet sheet = illustration == null ? null : illustration.ActiveSheet as IllustrationSheet;
            if (sheet == null)
            {
                return false;
            }
            // Snapshot maps to SNAPSHOT, Storyboard to MORPH and any other value to ANIMATION; the
            // same content value picks the sequences in Sequences.
            CExportTYpe exportType = content == PublishContent.Snapshot ? CExportTYpe.SNAPSHOT : content == PublishContent.Storyboard ? CExportTYpe.MORPH : CExportTYpe.ANIMATION;
            // The context is allocated natively and is released only by CFireflyContext.Destroy,
            // which the finally block calls on every path after this line.
            CFireflyContext* context = CFireflyContext.Create(Application.ApplicationInstance, illustration, exportType, title ?? illustration.DisplayName);
            // The current layer is kept so finally can restore it, since each snapshot below
            // activates its own layer.
            TraitLayer activeLayer = sheet.TraitSystem.ActiveTraitLayer;
            // The component publisher fills these entries and the annotation publisher reads them;
            // finally disposes every entry after the using blocks have disposed both publishers.
            ComponentInstanceEntries entries = new ComponentInstanceEntries();
            try
            {
                using (ComponentPublisher components = new ComponentPublisher(context->scene, context->partData, entries))
                using (AnnotationPublisher annotations = new AnnotationPublisher())
                {
                    // Component nodes must exist before annotations, frames and animations refer
                    // to them; population starts at the top-level definition with no parent.
                    components.Populate(context, null, illustration.GetTopLevelComponentDefinition());
                    ArrowPublisher arrows = new ArrowPublisher(context->scene);
                    CameraPublisher camera = new CameraPublisher(context->scene);
                    List<ITraitOwner> owners = new List<ITraitOwner>();
                    // The arrow publisher is given every annotation through owners when it fills
                    // each frame.
                    foreach (Annotation annotation in sheet.Model.ComponentDefinition.Annotations)
                    {
                        annotations.AddAnnotation(entries, annotation);
                        arrows.Add(annotation);
                        owners.Add(annotation);
                    }
                    FireflyScene scene = FireflyUtilities.GetScene(context);
                    foreach (List<SequenceEntry> sequence in Sequences(sheet, content))
                    {
                        // Time restarts at zero for each sequence, while frame indexes keep
                        // counting across sequences.
                        double time = 0;
                        // A transition adds its duration before the next snapshot, and a snapshot
                        // adds its own after its frame: transition 2, snapshot A lasting 3,
                        // transition 1, then snapshot B puts A at time 2 and B at 2 + 3 + 1 = 6.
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
                            // Frames are only appended, so the count before the add is the new
                            // frame's index, which every publisher uses to key its data.
                            int frameIndex = scene.Frames.Count;
                            scene.Frames.Add(new FireflyFrame(snapshot.DisplayName, time, snapshot.Duration, snapshot.Description));
                            // Activating the snapshot's layer makes the sheet, including its
                            // active camera, show that snapshot while the publishers read it.
                            sheet.TraitSystem.ActivateTraitLayer(snapshot);
                            // Null traits and traits without an owner are dropped; the rest are
                            // grouped by owner so each instance or occurrence gets one call with
                            // all its traits, and owners of other types are ignored.
                            foreach (IGrouping<ITraitOwner, ITrait> traits in snapshot.Cast<ITrait>().Where(trait => trait != null && trait.Owner != null).GroupBy(trait => trait.Owner))
                            {
                                if (traits.Key is ComponentInstance)
                                    components.PopulateComponentInstanceFrame(context, traits.Key, traits.ToList(), frameIndex);
                                else if (traits.Key is ComponentInstanceOccurrence)
                                    components.PopulateComponentInstanceOccurenceFrame(context, traits.Key, traits.ToList(), frameIndex);
                            }
                            arrows.PopulateFrame(context, owners, snapshot, frameIndex);
                            annotations.PopulateFrame(context, snapshot, frameIndex);
                            camera.PopulateFrame(context, sheet.ActiveCamera, frameIndex);
                            time += snapshot.Duration;
                        }
                    }
                    // Animations are generated only once every frame has been filled.
                    components.GenerateAnimation(context);
                    annotations.GenerateAnimations(context);
                    arrows.GenerateAnimations(context);
                    // The scene is saved inside the using blocks, while the publishers are still
                    // alive.
                    save(scene);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is reported to the outcome manager and gives false; the finally
                // block still restores and frees everything.
                OutcomeManager.Instance.AddExceptioin(ex);
                return false;
            }
            finally
            {
                sheet.TraitSystem.ActivateTraitLayer(activeLayer);
                // The node map holds a list of entries for each instance, so it is flattened to
                // dispose each one.
                foreach (ComponentInstanceEntry entry in entries.ComponentInstanceNodeMap.Values.SelectMany(nodes => nodes))
                {
                    entry.Dispose();
                }
                // The context is destroyed last, after the layer is restored and the entries are
                // disposed.
                CFireflyContext.Destroy(context);
            }
        }

        /// <summary>
        /// Snapshot content yields one list with only the active snapshot entry, or nothing.
        /// Storyboard yields the active storyboard's whole sequence, transitions included. Any
        /// other value yields, for each storyboard entry in the sheet's storyboard sequence, that
        /// storyboard's sequence. An empty result still saves a scene with no frames.
        /// </summary>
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
    }
}
