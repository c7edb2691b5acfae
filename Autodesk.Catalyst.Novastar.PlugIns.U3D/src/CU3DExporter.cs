/*
 * Exports a model document to a U3D file. Component instances are gathered depth first into model
 * data, parent before child, and then written as group nodes named by the instance, each with one
 * identity-placed model node per mesh. Animations are then written as motions whose key frames
 * place and show the arrows that the snapshots bring in. Arrows found in any motion stay in the
 * shared arrow list, so later motions key them too. The scene is written to the file only after
 * all of this succeeds; any exception is recorded as an outcome and Export returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.U3D;
using U3D;
using AnnotationTraits = Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;
using Profile = Autodesk.Catalyst.Components.Profiles.Objects.Profile;

/// <summary>
/// Writes a model document as a U3D scene through the SDK: a group node for each component
/// instance, placed by its transform, with a model node for each of its meshes (gathered as model
/// and face data). The arrows that the exported snapshots show are models too, and each exported
/// storyboard, or the published snapshot, is a motion: a key frame per snapshot, at the time the
/// sequence reaches it, with each arrow's placement and visibility there.
/// </summary>
internal class CU3DExporter
{
    private readonly Application mApplication;
    private readonly TranslatorExportOptions mOptions;
    /// <summary>
    /// Holds one entry per component instance, in the depth-first order CollectModelDatas visits
    /// them; nodes are written in this order, so a parent node always precedes its children.
    /// </summary>
    private readonly List<CModelDatas> mModelDatas = new List<CModelDatas>();
    /// <summary>
    /// Holds every arrow seen so far in any animation; an arrow's index gives its node name, so
    /// arrows are only ever appended.
    /// </summary>
    private readonly List<Arrow> mArrows = new List<Arrow>();
    private readonly U3DScene mScene = new U3DScene();

    public CU3DExporter(Application application, TranslatorExportOptions options)
    {
        mApplication = application;
        mOptions = options;
    }

    public bool Export()
    {
        // The options' document takes precedence over the active one, and either must be a
        // ModelDocument; without a file name nothing is exported.
        ModelDocument document = (mOptions.Document ?? (mApplication != null ? mApplication.ActiveDocument : null)) as ModelDocument;
        if (document == null || string.IsNullOrEmpty(mOptions.FileName))
            return false;
        CU3DTranslatorExportOptions u3dOptions = mOptions as CU3DTranslatorExportOptions;
        // Options that are not U3D options export the whole document, that is, every storyboard of
        // the active sheet.
        PublishContent content = u3dOptions != null ? u3dOptions.PublishObject : PublishContent.ActiveDocument;

        try
        {
            // Top-level instances get the empty parent name, which the importer finds no instance
            // for and so places in its current component.
            CollectModelDatas(document.GetTopLevelComponentDefinition(), "");
            foreach (CModelDatas modelDatas in mModelDatas)
                WriteModelDatas(modelDatas);

            foreach (KeyValuePair<string, List<SequenceEntry>> animation in GetAnimations(document, content))
                ExportAnimation(document, animation.Key, animation.Value);

            mScene.Write(mOptions.FileName);
            return true;
        }
        catch (Exception ex)
        {
            OutcomeManager.Instance.AddExceptioin(ex);
            return false;
        }
    }

    #region Model

    private void CollectModelDatas(ComponentDefinition definition, string parent)
    {
        foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
        {
            CModelDatas modelDatas = new CModelDatas();
            modelDatas.SetComponentInstance(instance);
            if (instance.Child != null)
            {
                foreach (Body body in instance.Child.Bodies)
                {
                    foreach (Mesh mesh in body.Meshes)
                    {
                        CFaceData faceData = new CFaceData();
                        // Flattens each point into three floats, x, y and z, so a mesh of n points
                        // gives 3n values.
                        faceData.SetPoints(mesh.Payload.Coordinates.SelectMany(p => new[] { p.x, p.y, p.z }).ToArray());
                        faceData.SetMeshFaces(mesh.Indices.ToArray());
                        // A mesh without a material is exported gray, and its channels are scaled
                        // to 0..1 in R, G, B, A order; for example, 255 becomes 1.0.
                        System.Drawing.Color color = mesh.Material != null ? mesh.Material.DiffuseColor : System.Drawing.Color.Gray;
                        faceData.SetMeshColors(new[] { color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f });
                        modelDatas.AddFaceData(faceData);
                    }
                }
            }
            mModelDatas.Add(modelDatas);
            // The parent name is recorded before recursing, as passed in by the caller.
            mParents[instance] = parent;
            if (instance.Child != null)
                CollectModelDatas(instance.Child, NodeName(instance));
        }
    }

    private readonly Dictionary<ComponentInstance, string> mParents = new Dictionary<ComponentInstance, string>();

    private static string NodeName(ComponentInstance instance)
    {
        return instance.Name;
    }

    private void WriteModelDatas(CModelDatas modelDatas)
    {
        ComponentInstance instance = modelDatas.GetComponentInstance();
        string node = NodeName(instance);
        // The group node is placed by the instance's child-to-parent transform, relative to its
        // parent node, and carries no model.
        mScene.Nodes.Add(new U3DNode(node, mParents[instance], instance.ChildToParentTransform.getRowMajor(), null));
        for (int i = 0; i < modelDatas.GetFaceDataCount(); i++)
        {
            CFaceData faceData = modelDatas.GetItemByIndex(i);
            float[] c = faceData.GetMeshColors();
            // Face data exist only when the instance has a child definition, so Child is never
            // null inside this loop; for example, the third mesh of a definition named Bracket
            // becomes the model Bracket-2.
            string model = (instance.Child.Name ?? node) + "-" + i;
            // Color.FromArgb takes alpha first, so c[3] goes first, and each 0..1 channel is
            // scaled back to 0..255.
            mScene.Models.Add(new U3DMesh(model, faceData.GetPoints(), faceData.GetMeshFaces(),
                System.Drawing.Color.FromArgb((int)(c[3] * 255), (int)(c[0] * 255), (int)(c[1] * 255), (int)(c[2] * 255))));
            // The model node sits at identity under the group node, so the mesh takes only the
            // group's placement.
            mScene.Nodes.Add(new U3DNode(model, node, new Matrix3d(true).getRowMajor(), model));
        }
    }

    #endregion

    #region Snapshots, storyboards and arrows

    /// <summary>
    /// A document gives a motion of each storyboard of the sheet; a storyboard or a snapshot, the
    /// active one's.
    /// </summary>
    private static IEnumerable<KeyValuePair<string, List<SequenceEntry>>> GetAnimations(ModelDocument document, PublishContent content)
    {
        // A sheet that is not an IllustrationSheet yields no motion for a snapshot or a
        // storyboard.
        IllustrationSheet sheet = document.ActiveSheet as IllustrationSheet;
        switch (content)
        {
            case PublishContent.Snapshot:
                // A single snapshot becomes a one-entry sequence, so its motion has key frames at
                // time 0 only.
                if (sheet != null && sheet.ActiveSnapshotSequenceEntry != null)
                    yield return new KeyValuePair<string, List<SequenceEntry>>(sheet.ActiveSnapshotSequenceEntry.Snapshot.DisplayName, new List<SequenceEntry> { sheet.ActiveSnapshotSequenceEntry });
                break;
            case PublishContent.Storyboard:
                if (sheet != null && sheet.ActiveStoryboardSequenceEntry != null)
                    yield return new KeyValuePair<string, List<SequenceEntry>>(sheet.ActiveStoryboardSequenceEntry.Storyboard.Name, sheet.ActiveStoryboardSequenceEntry.Storyboard.Sequence.ToList());
                break;
            default:
                // Only the sheet storyboard's entries that are themselves storyboards become
                // motions; any other entry at that level is skipped.
                foreach (StoryboardSequenceEntry entry in document.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>())
                    yield return new KeyValuePair<string, List<SequenceEntry>>(entry.Storyboard.Name, entry.Storyboard.Sequence.ToList());
                break;
        }
    }

    private void ExportAnimation(ModelDocument document, string name, List<SequenceEntry> sequence)
    {
        ModelSheet3D modelSheet3D = document.ActiveModelSheet as ModelSheet3D;
        TraitSystem traitSystem = modelSheet3D != null ? modelSheet3D.TraitSystem : null;
        // Without a 3D model sheet there is no trait system to read the snapshots through, so no
        // motion is added.
        if (traitSystem == null)
            return;

        U3DMotion motion = new U3DMotion(name);
        // Time advances by each transition's duration before the next snapshot is keyed, and by
        // each snapshot's own duration after it. For example, snapshot A lasting 2, then a
        // transition of 1, then snapshot B gives keys at 0 and 3.
        double time = 0;
        foreach (SequenceEntry entry in sequence)
        {
            TransitionSequenceEntry transition = entry as TransitionSequenceEntry;
            if (transition != null && transition.Transition != null)
                time += transition.Transition.Duration;
            SnapshotSequenceEntry snapshotEntry = entry as SnapshotSequenceEntry;
            if (snapshotEntry == null)
                continue;

            Snapshot snapshot = snapshotEntry.Snapshot;
            // The snapshot is pushed as a trait layer while its arrows are read, and popped before
            // time moves on to the next entry.
            traitSystem.PushTraitLayer(snapshot);
            foreach (ITrait trait in snapshot)
            {
                Arrow arrow = trait != null ? trait.Owner as Arrow : null;
                if (arrow != null && !mArrows.Contains(arrow))
                    AddArrow(arrow);
            }
            // Every arrow collected so far gets a key frame, including arrows from earlier
            // snapshots or motions. An arrow is visible only if this snapshot holds a visibility
            // trait for it whose value is true.
            foreach (Arrow arrow in mArrows)
            {
                ITrait visibility;
                bool visible = snapshot.TryGetValue(new AnnotationTraits.VisibilityTrait(arrow, false), out visibility) && visibility != null && (bool)visibility.Value;
                motion.KeyFrames.Add(new U3DKeyFrame(ArrowNode(arrow), time, arrow.Transform.getRowMajor(), visible));
            }
            traitSystem.PopTraitLayer();
            time += snapshot.Duration;
        }
        mScene.Motions.Add(motion);
    }

    /// <summary>
    /// An arrow is the model of its shape's outline filled with triangles, in its fill colour.
    /// </summary>
    private void AddArrow(Arrow arrow)
    {
        mArrows.Add(arrow);
        List<Point2d> outline;
        List<List<int>> borders;
        List<int> triangles;
        Profile profile = arrow.Shape.Profile;
        profile.GetDiscretization(out outline, out borders, out triangles, 32);
        string node = ArrowNode(arrow);
        // Outline points lie in the plane z = 0, so an arrow is flat in its own space and placed
        // by its transform.
        mScene.Models.Add(new U3DMesh(node, outline.SelectMany(p => new[] { (float)p.x, (float)p.y, 0f }).ToArray(), triangles.ToArray(), arrow.FillColor));
        // An arrow node has the empty parent name and references its own model; the importer turns
        // such a node into a component of its own.
        mScene.Nodes.Add(new U3DNode(node, "", arrow.Transform.getRowMajor(), node));
    }

    private string ArrowNode(Arrow arrow)
    {
        // This is called only after the arrow is in mArrows, so the index is at least 0; for
        // example, the first arrow named Arrow becomes "Arrow 1".
        return arrow.DisplayName + " " + (mArrows.IndexOf(arrow) + 1);
    }

    #endregion
}
