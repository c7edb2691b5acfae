/*
 * Writes a model document to a DWF package with one model section. Export picks the document and
 * the file, builds a 3D scene by walking the component tree from the top definition, and then adds
 * one markup resource per exported snapshot. When any storyboard is exported, it also adds one
 * animation resource of XML describing the storyboards. The package is written only after every
 * resource is in the section, which lives in a field shared by all the export steps and is set at
 * the start of each Export call. The options decide which snapshots and storyboards go out and
 * whether arrows are written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using AnnotationTraits = Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;
using Autodesk.Catalyst.Novastar.PlugIns.DWF;
using DWFToolkit;
using Components = Autodesk.Catalyst.Components;

/// <summary>
/// Writes a model document as a DWF package: one model section with the component tree as its 3D
/// graphics, a markup of the visible arrows of each exported snapshot, and the exported
/// storyboards with their snapshots and transitions as an animation.
/// </summary>
internal class CDWFExporter : IDisposable
{
    private readonly Application mApplication;
    private readonly TranslatorOptions mOptions;
    private readonly CDWFTranslatorExportOptions mExportOptions;
    /// <summary>
    /// Made anew by each Export call; ExportSnapshot and ExportStoryboardsAndSnapshots add their
    /// resources to it, so they must not run before it is set.
    /// </summary>
    private DWFSection mSection;

    public CDWFExporter(Application application, TranslatorOptions options)
    {
        mApplication = application;
        mOptions = options;
        // Save options carry no DWF choices: everything is exported as by default.
        mExportOptions = options as CDWFTranslatorExportOptions ?? new CDWFTranslatorExportOptions();
    }

    public bool Export()
    {
        TranslatorExportOptions exportOptions = mOptions as TranslatorExportOptions;
        // The document given in the export options wins, else the application's active document is
        // used; anything that is not a ModelDocument, or a missing file name, makes Export return
        // false without writing.
        ModelDocument document = ((exportOptions != null ? exportOptions.Document : null) ?? (mApplication != null ? mApplication.ActiveDocument : null)) as ModelDocument;
        if (document == null || string.IsNullOrEmpty(mOptions.FileName))
            return false;

        try
        {
            DWFPackageWriter writer = new DWFPackageWriter(mOptions.FileName);
            mSection = new DWFSection("com.autodesk.dwf.eModel", document.DisplayName);
            DWFModelScene scene = new DWFModelScene();
            ExportDefinition(scene.Root, document.GetTopLevelComponentDefinition());
            mSection.AddResource(new DWFResource(DWFResource.RoleGraphics3d, document.DisplayName, scene.Serialize()));
            ExportStoryboardsAndSnapshots(document);
            writer.AddSection(mSection);
            writer.WritePackage();
            return true;
        }
        catch (Exception ex)
        {
            // Any failure while building or writing the package is recorded with the outcome
            // manager and reported as false rather than thrown.
            OutcomeManager.Instance.AddExceptioin(ex);
            return false;
        }
    }

    #region Model

    /// <summary>
    /// Each instance of the definition becomes a segment placed by its transform, holding a shell
    /// of each mesh of its definition's bodies and the segments of its own instances.
    /// </summary>
    private void ExportDefinition(DWFSegment parent, ComponentDefinition definition)
    {
        // A definition with no instances writes nothing; an instance whose Child is null still
        // leaves a segment holding only its transform.
        foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
        {
            DWFSegment segment = parent.OpenSegment(instance.Name);
            // The segment gets the instance's child-to-parent transform as a row-major matrix.
            segment.Transform = instance.ChildToParentTransform.getRowMajor();
            ComponentDefinition child = instance.Child;
            if (child == null)
                continue;
            foreach (Body body in child.Bodies)
            {
                foreach (Mesh mesh in body.Meshes)
                {
                    DWFSegment meshSegment = segment.OpenSegment(child.Name);
                    if (mesh.Material != null)
                        meshSegment.Color = mesh.Material.DiffuseColor;
                    // Coordinates are flattened into x, y, z triples: points (1, 2, 3) and (4, 5,
                    // 6) become 1, 2, 3, 4, 5, 6, the layout the shell's indices refer to.
                    meshSegment.InsertShell(mesh.Payload.Coordinates.SelectMany(p => new[] { p.x, p.y, p.z }).ToArray(), mesh.Indices.ToArray());
                }
            }
            // The child's own instances become segments nested inside this instance's segment.
            ExportDefinition(segment, child);
        }
    }

    #endregion

    #region Storyboards and snapshots

    private static Sheet SheetOf(ModelDocument document)
    {
        return document.ActiveSheet;
    }

    private IEnumerable<Snapshot> GetSnapshots(ModelDocument document)
    {
        if (!mExportOptions.ExportAllSnapShots)
            return mExportOptions.Snapshots;
        // Only the entries placed directly in the active sheet's top storyboard are taken;
        // snapshots in nested storyboards are reached through ExportStoryboard. When not
        // everything is exported, the list chosen in the options is used as it is.
        return SheetOf(document).StoryboardSequenceEntry.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().Select(entry => entry.Snapshot);
    }

    private IEnumerable<Storyboard> GetStoryboards(ModelDocument document)
    {
        if (!mExportOptions.ExportAllAnimations)
            return mExportOptions.Animations;
        return SheetOf(document).StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>().Select(entry => entry.Storyboard);
    }

    /// <summary>
    /// Top-level snapshots are exported first, then every storyboard with the snapshots of its
    /// sequence; the storyboards also make the package's animation.
    /// </summary>
    private void ExportStoryboardsAndSnapshots(ModelDocument document)
    {
        foreach (Snapshot snapshot in GetSnapshots(document))
            ExportSnapshot(document, snapshot);

        XElement animations = new XElement("Animations");
        foreach (Storyboard storyboard in GetStoryboards(document))
            animations.Add(ExportStoryboard(document, storyboard));
        // An animation resource is added only if at least one storyboard was exported; it is
        // written as one unformatted XML string.
        if (animations.HasElements)
            mSection.AddResource(new DWFResource(DWFResource.RoleAnimation, document.DisplayName, animations.ToString(SaveOptions.DisableFormatting)));
    }

    private XElement ExportStoryboard(ModelDocument document, Storyboard storyboard)
    {
        // Nested storyboards become nested Storyboard elements through recursion; a null name is
        // written as an empty one.
        XElement animation = new XElement("Storyboard", new XAttribute("name", storyboard.Name ?? ""));
        foreach (SequenceEntry sequenceEntry in storyboard.Sequence)
        {
            StoryboardSequenceEntry storyboardSequenceEntry = sequenceEntry as StoryboardSequenceEntry;
            if (null != storyboardSequenceEntry)
                animation.Add(ExportStoryboard(document, storyboardSequenceEntry.Storyboard));

            SnapshotSequenceEntry snapshotSequenceEntry = sequenceEntry as SnapshotSequenceEntry;
            if (null != snapshotSequenceEntry)
            {
                Snapshot snapshot = snapshotSequenceEntry.Snapshot;
                // Durations use the round-trip format with the invariant culture, so the decimal
                // separator is always a point, whatever the machine's locale.
                animation.Add(new XElement("Snapshot", new XAttribute("name", snapshot.DisplayName ?? ""),
                    new XAttribute("duration", snapshot.Duration.ToString("R", CultureInfo.InvariantCulture))));
                // Each snapshot of a storyboard also gets its own markup, so a snapshot that is
                // also exported at the top level, or that appears in two storyboards, is written
                // once for each place.
                ExportSnapshot(document, snapshot);
            }

            TransitionSequenceEntry transitionSequenceEntry = sequenceEntry as TransitionSequenceEntry;
            // A transition entry without a transition adds nothing.
            if (null != transitionSequenceEntry && null != transitionSequenceEntry.Transition)
                animation.Add(new XElement("Transition",
                    new XAttribute("duration", transitionSequenceEntry.Transition.Duration.ToString("R", CultureInfo.InvariantCulture))));
        }
        return animation;
    }

    /// <summary>
    /// Writes the snapshot's markup: the arrows whose visibility the snapshot sets to true, as
    /// the snapshot shows them. Arrows are found through the owners of the traits the snapshot
    /// sets; nothing is written when annotations are not exported or the sheet is not 3D.
    /// </summary>
    private void ExportSnapshot(ModelDocument document, Snapshot snapshot)
    {
        DWFModelScene markup = new DWFModelScene();
        ModelSheet3D modelSheet3D = document.ActiveModelSheet as ModelSheet3D;
        TraitSystem traitSystem = modelSheet3D != null ? modelSheet3D.TraitSystem : null;
        if (mExportOptions.ExportAnnotations && null != traitSystem)
        {
            // Pushing the snapshot onto a new stack gives its flattened layer, the traits to be
            // walked.
            TraitLayerStack traitLayerStack = new TraitLayerStack(Components.Interfaces.Storage.GlobalStorageProvider.Instance);
            traitLayerStack.Push(snapshot, true);
            TraitLayer flattenedLayer = traitLayerStack.FlattenedLayer;
            // The snapshot stays pushed on the sheet's trait system while the arrows are read;
            // after the last arrow is written, it is popped first and the local stack after it.
            traitSystem.PushTraitLayer(snapshot);

            List<Arrow> arrowList = new List<Arrow>();
            foreach (ITrait trait in flattenedLayer)
            {
                if (null == trait || null == trait.Owner)
                    continue;
                Arrow arrow = trait.Owner as Arrow;
                // An arrow that owns several traits is listed once.
                if (null != arrow && !arrowList.Contains(arrow))
                    arrowList.Add(arrow);
            }

            foreach (Arrow arrow in arrowList)
            {
                // This trait is built only as the key for the lookup in the snapshot; the value
                // given to it is not what gets tested.
                AnnotationTraits.VisibilityTrait visibilityTrait = new AnnotationTraits.VisibilityTrait(arrow, false);
                ITrait snapLayerTrait = null;
                // Only arrows whose visibility the snapshot itself sets to true are written; an
                // arrow with no such trait in the snapshot is left out.
                if (snapshot.TryGetValue(visibilityTrait, out snapLayerTrait) && snapLayerTrait != null && (bool)snapLayerTrait.Value == true)
                {
                    ArrowItem item = new ArrowItem();
                    item.Initialize(flattenedLayer, arrow);
                    ExportArrowItem(markup.Root, item);
                }
            }

            traitSystem.PopTraitLayer();
            traitLayerStack.Pop();
        }
        // The markup resource is added even when it holds no arrows, so every exported snapshot
        // has one.
        mSection.AddResource(new DWFResource(DWFResource.RoleMarkup, snapshot.DisplayName, markup.Serialize()));
        if (snapshot.Thumbnail != null)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                // The thumbnail is stored as PNG bytes written as base64 text.
                snapshot.Thumbnail.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                mSection.AddResource(new DWFResource(DWFResource.RoleThumbnail, snapshot.DisplayName, Convert.ToBase64String(stream.ToArray())));
            }
        }
    }

    /// <summary>
    /// An arrow is a segment placed by its matrix, filled with its colour, its outline drawn as
    /// polylines in its line colour when it has a border.
    /// </summary>
    private static void ExportArrowItem(DWFSegment parent, ArrowItem item)
    {
        DWFSegment segment = parent.OpenSegment(item.arrowObject().DisplayName);
        segment.Transform = item.matrix().getRowMajor();
        segment.Color = item.color();
        // Points become one array of x, y, z floats, which the border indices below also read:
        // index 2 reads points[6], points[7] and points[8].
        float[] points = item.points().SelectMany(p => new[] { (float)p.x, (float)p.y, (float)p.z }).ToArray();
        segment.InsertShell(points, item.indeces().ToArray());
        // The outline is drawn only when the item has a border, with each list of indices becoming
        // one polyline.
        if (item.hasBorder())
        {
            segment.LineColor = item.lineColor();
            foreach (List<int> border in item.linePointIndices())
                segment.InsertPolyline(border.SelectMany(index => new[] { points[3 * index], points[3 * index + 1], points[3 * index + 2] }).ToArray());
        }
    }

    #endregion

    public void Dispose()
    {
    }
}
