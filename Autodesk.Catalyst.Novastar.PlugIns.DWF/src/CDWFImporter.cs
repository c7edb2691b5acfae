/*
 * Reads a DWF package into component geometry of an illustration document, then, if asked, into
 * storyboards and snapshots. Import is the entry point: it runs DoImport and copies the outcome
 * into the import results when the import constructor was used. DoImport reads every section,
 * builds a TranslatorContext and walks the first 3D graphics resource's segment tree into
 * definitions and instances. It reads the animation and markup resources only when the options are
 * the DWF subclass. mContext exists only after DoImport has built it and is released by Dispose,
 * so Dispose must follow Import.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.Components.Documents.Utilities;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using DWFToolkit;

/// <summary>
/// Reads a DWF package into an illustration: the model section's segments become component
/// instances placed by their transforms, their shells meshes coloured as the segments; on open,
/// the package's animations become storyboards of their snapshots and transitions, and its other
/// views top-level snapshots, as the open options ask. An import reads the package hidden into the
/// target document, as its asset.
/// </summary>
internal class CDWFImporter : IDisposable
{
    private readonly Application mApplication;
    private readonly TranslatorOpenOptions mOpenOptions;
    private readonly TranslatorOpenResults mOpenResults;
    private readonly TranslatorImportResults mImportResults;
    /// <summary>
    /// Set only inside DoImport, and still null when reading the package throws before the context
    /// is built; Import and Dispose both check for that.
    /// </summary>
    private TranslatorContext mContext;

    public CDWFImporter(Application application, TranslatorOpenOptions options, TranslatorOpenResults results)
    {
        mApplication = application;
        mOpenOptions = options;
        mOpenResults = results;
    }

    /// <summary>
    /// An import runs the open path with invisible open options for the same file and a results
    /// object of its own, which Import copies into the import results afterwards. These options are
    /// plain TranslatorOpenOptions, so an import never reads views or animations.
    /// </summary>
    public CDWFImporter(Application application, TranslatorImportOptions options, TranslatorImportResults results)
        : this(application, new TranslatorOpenOptions { FileName = options.FileName, OpenVisibly = false }, new TranslatorOpenResults(false))
    {
        mImportResults = results;
    }

    public void Import()
    {
        mOpenResults.Succeeded = DoImport();
        if (mImportResults != null)
        {
            mImportResults.Succeeded = mOpenResults.Succeeded;
            mImportResults.Documents.AddRange(mOpenResults.Documents);
            mImportResults.Document = mOpenResults.Documents.FirstOrDefault();
            // The context is null when reading the package failed before it was built; otherwise
            // its current instance is reported as the imported one.
            if (mContext != null)
                mImportResults.ComponentInstance = mContext.GetCurrentComponentInstance();
        }
    }

    private bool DoImport()
    {
        try
        {
            List<DWFSection> sections = new DWFPackageReader(mOpenOptions.FileName).GetSections();
            // Only the first 3D graphics resource across all sections is read; any further ones
            // are ignored.
            DWFResource graphics = sections.SelectMany(section => section.FindResourcesByRole(DWFResource.RoleGraphics3d)).FirstOrDefault();
            // The context is built before the geometry check so that the missing-geometry error
            // can be reported through it.
            mContext = new TranslatorContext(mApplication, mOpenOptions, mOpenResults);
            if (graphics == null)
            {
                mContext.ReportNoGeometryError();
                return false;
            }

            IllustrationDocument document = mContext.GetEmbedDoc();
            mContext.BeginTranslation();
            foreach (DWFSegment segment in DWFModelScene.Parse(graphics.Content).Root.Segments)
                ImportSegment(document, segment, mContext.GetCurrentComponentDefinition());
            mContext.EndTranslation();
            document.ProcessOverrides();

            // With the base options class the package yields geometry alone.
            CDWFTranslatorOpenOptions dwfOptions = mOpenOptions as CDWFTranslatorOpenOptions;
            if (dwfOptions != null)
                ImportViewsAndAnimations(document, sections, dwfOptions);
            return true;
        }
        catch (Exception ex)
        {
            // Any failure, including a malformed duration in an animation, is recorded as an
            // outcome and becomes a false result instead of propagating.
            OutcomeManager.Instance.AddExceptioin(ex);
            return false;
        }
    }

    /// <summary>
    /// A segment with a transform is an instance; its segments without one are the meshes of its
    /// definition, the others its own instances.
    /// </summary>
    private void ImportSegment(IllustrationDocument document, DWFSegment segment, ComponentDefinition parent)
    {
        // Every segment gets a definition and an instance of its own, even when it holds only
        // child instances and no meshes.
        ComponentDefinition definition = document.CreateComponentDefinition();
        // Identity unless the segment carries a transform, so a root segment without one still
        // becomes an instance at the origin.
        Matrix3d transform = new Matrix3d(true);
        if (segment.Transform != null)
            transform.setRowMajor(segment.Transform);
        ComponentInstance instance = parent.ReferencedComponentInstances.Add(definition, transform);
        instance.Name = segment.Name;

        Body body = null;
        foreach (DWFSegment child in segment.Segments)
        {
            if (child.Transform != null)
            {
                ImportSegment(document, child, definition);
                continue;
            }
            // The definition is named after each mesh child in turn, so with mesh children A then
            // B it ends up named B.
            definition.Name = child.Name;
            if (body == null)
            {
                body = new Body(definition.Bodies);
                definition.Bodies.Add(body);
            }
            foreach (DWFShell shell in child.Shells)
            {
                Payload payload = new Payload(body);
                // Points come as a flat x, y, z array; the i + 2 bound drops an incomplete
                // trailing triple, so seven values give two points.
                for (int i = 0; i + 2 < shell.Points.Length; i += 3)
                    payload.Coordinates.Add(new Point3f(shell.Points[i], shell.Points[i + 1], shell.Points[i + 2]));
                body.Payloads.Add(payload);
                // Each shell has its own payload, so its triangle indices refer to that shell's
                // points only.
                Mesh mesh = new Mesh(payload, shell.Triangles.ToList());
                if (child.Color.HasValue)
                {
                    // Every shell of a coloured child gets a new material of its own; shells of an
                    // uncoloured child have none.
                    Material material = new Material(document.Materials);
                    material.DiffuseColor = child.Color.Value;
                    mesh.Material = material;
                }
                body.Meshes.Add(mesh);
            }
        }
    }

    private static void ImportViewsAndAnimations(IllustrationDocument document, List<DWFSection> sections, CDWFTranslatorOpenOptions options)
    {
        StoryboardSequenceEntry root = document.ActiveSheet.StoryboardSequenceEntry;
        List<string> animated = new List<string>();
        foreach (DWFResource resource in sections.SelectMany(section => section.FindResourcesByRole(DWFResource.RoleAnimation)))
        {
            foreach (XElement storyboard in XElement.Parse(resource.Content).Elements("Storyboard"))
            {
                // Snapshot names are gathered from every storyboard, nested ones included, even
                // when animations are not imported. A view that an animation already shows is
                // therefore never added again as a separate snapshot.
                animated.AddRange(storyboard.Descendants("Snapshot").Select(snapshot => (string)snapshot.Attribute("name")));
                if (options.IsImportAnimations)
                    ImportStoryboard(root, storyboard);
            }
        }
        if (!options.IsImportViews)
            return;
        foreach (DWFResource view in sections.SelectMany(section => section.FindResourcesByRole(DWFResource.RoleMarkup)))
        {
            // An unmatched view becomes a snapshot directly under the sheet's root storyboard.
            if (!animated.Contains(view.Title))
                root.Storyboard.Sequence.AddSnapshotSequenceEntry(view.Title, root);
        }
    }

    private static void ImportStoryboard(StoryboardSequenceEntry parent, XElement animation)
    {
        StoryboardSequenceEntry entry = parent.Storyboard.Sequence.AddStoryboardSequenceEntry((string)animation.Attribute("name"), parent);
        Sequence sequence = entry.Storyboard.Sequence;
        foreach (XElement element in animation.Elements())
        {
            // The duration is parsed with the invariant culture, so "1.5" reads as one and a half
            // in any locale. A missing attribute gives zero, and text that is not a number throws,
            // which fails the whole import.
            double duration = element.Attribute("duration") != null ? double.Parse((string)element.Attribute("duration"), CultureInfo.InvariantCulture) : 0;
            switch (element.Name.LocalName)
            {
                case "Storyboard":
                    ImportStoryboard(entry, element);
                    break;
                case "Snapshot":
                    sequence.AddSnapshotSequenceEntry((string)element.Attribute("name"), entry).Snapshot.Duration = duration;
                    break;
                case "Transition":
                    sequence.AddTransitionSequenceEntry(duration, entry);
                    break;
            }
        }
    }

    public void Dispose()
    {
        if (mContext != null)
            mContext.Dispose();
    }
}
