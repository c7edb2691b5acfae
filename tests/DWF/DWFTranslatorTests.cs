/*
 * Builds an illustration, exports it through the DWF translator, and reads the package back in two
 * ways. The DWFToolkit reader checks the markup written for each snapshot. The translator's open
 * and import check that the part, the storyboard and the loose snapshot survive the round trip.
 * xUnit creates the class once per fact, so each fact gets its own program and temporary folder
 * from the constructor, and Dispose removes both. Both facts start with ExportIllustration. The
 * import fact then feeds in a file that is not a package and expects a refusal that records
 * exactly one outcome.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using DWFToolkit;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.DWF
{
    /// <summary>
    /// The DWF translator (Novastar.PlugIns.DWF), registered by the plug-in loader: an illustration with a part, an
    /// arrow, a snapshot and a storyboard exported as the publish command exports it, the package
    /// opened and imported back as the open and import commands read it.
    /// </summary>
    [Collection("Framework")]
    public class DWFTranslatorTests : IDisposable
    {
        /// <summary>
        /// A fresh application for every fact, because xUnit constructs the class anew for each
        /// one.
        /// </summary>
        readonly Tests.Documents.IllustrationApplication mProgram = new Tests.Documents.IllustrationApplication();
        /// <summary>
        /// The GUID in "N" format gives a 32-hex-digit folder name, so runs never share files;
        /// Dispose deletes the folder recursively, together with plate.dwf and other.dwf.
        /// </summary>
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "dwf-" + Guid.NewGuid().ToString("N"));
        readonly Translator mTranslator;

        public DWFTranslatorTests()
        {
            // Plug-ins must be loaded before the lookup, because the translator is fetched by its
            // unique identifier from the registered translators.
            mProgram.Application.PlugIns.Load();
            mTranslator = mProgram.Application.Translators[Names.Translators.DWF.UniqueIdentifier];
            // Activated once here, before any CreateExportOptions, Open or Import call made by the
            // facts.
            mTranslator.Activate();
            Directory.CreateDirectory(mFolder);
        }

        public void Dispose()
        {
            mProgram.Dispose();
            Directory.Delete(mFolder, true);
        }

        /// <summary>
        /// An illustration of one triangle part, moved 5 along x, and an arrow that a snapshot
        /// "Front" shows; a storyboard "Assembly" of two snapshots and a transition.
        /// </summary>
        string ExportIllustration()
        {
            // Returns the exported file's path; both facts read that file back, so the values set
            // here are what they assert.
            IllustrationDocument illustration = mProgram.NewDocument();
            ComponentDefinition plate = Tests.Publish.PublishProgram.CreatePlate(illustration, Color.Red);
            // The translation of 5 along x and the name "Plate:1" are what the open fact checks on
            // the reopened instance.
            illustration.GetTopLevelComponentDefinition().ReferencedComponentInstances.Add(plate, new Matrix3d(new Vector3d(5, 0, 0))).Name = "Plate:1";

            // The arrow is added to the active model sheet's model definition, not to the
            // top-level definition that holds the plate.
            ComponentDefinition model = ((ModelSheet3D)illustration.ActiveModelSheet).Model.ComponentDefinition;
            // The z offset of 3 placed here is what the reader later finds at Transform[11] of the
            // arrow's markup segment.
            LinearArrow arrow = new LinearArrow(model, new Matrix3d(new Vector3d(0, 0, 3)), new SizeF(40, 10), new Point2d(25, 5));
            model.Annotations.Add(arrow);
            // Shown as the show command shows it: set in the sheet's current state, which a new
            // snapshot takes.
            arrow.Visibility = false;
            arrow.Visibility = true;
            StoryboardSequenceEntry root = illustration.ActiveSheet.StoryboardSequenceEntry;
            // "Front" sits directly under the root storyboard, outside "Assembly", so after
            // opening it appears among the top-level entries.
            root.Storyboard.Sequence.AddSnapshotSequenceEntry("Front", root);
            // Inside "Assembly" the order is Step 1 (1.5), then a 2.0 transition, then Step 2; the
            // open fact reads steps[0] and steps[1] by position, so the order must not change.
            StoryboardSequenceEntry assembly = root.Storyboard.Sequence.AddStoryboardSequenceEntry("Assembly", root);
            assembly.Storyboard.Sequence.AddSnapshotSequenceEntry("Step 1", assembly).Snapshot.Duration = 1.5;
            assembly.Storyboard.Sequence.AddTransitionSequenceEntry(2.0, assembly);
            assembly.Storyboard.Sequence.AddSnapshotSequenceEntry("Step 2", assembly);

            string fileName = Path.Combine(mFolder, "plate.dwf");
            TranslatorExportOptions options = mTranslator.CreateExportOptions();
            options.FileName = fileName;
            options.Document = illustration;
            // A failed export stops the fact here instead of surfacing later as a reader error.
            Assert.True(mTranslator.Export(options).Succeeded);
            return fileName;
        }

        [Fact]
        public void StoryboardsSnapshotsAndArrowsAreExportedAndTheModelOpensBack()
        {
            string fileName = ExportIllustration();

            // Each snapshot is a markup of the arrows it shows, placed and coloured as the arrow,
            // its outline filled with triangles.
            DWFSection section = new DWFPackageReader(fileName).GetSections().Single();
            // Exactly one section must exist; the markup titles come out in the order the
            // snapshots were added, with Front before the storyboard's two steps.
            Assert.Equal(new[] { "Front", "Step 1", "Step 2" }, section.FindResourcesByRole(DWFResource.RoleMarkup).Select(markup => markup.Title).ToArray());
            // The first markup is Front's, and its scene root holds a single segment, which is the
            // arrow.
            DWFSegment arrow = DWFModelScene.Parse(section.FindResourcesByRole(DWFResource.RoleMarkup).First().Content).Root.Segments.Single();
            Assert.Equal(3.0, arrow.Transform[11]);
            DWFShell outline = arrow.Shells.Single();
            // Triangles is a flat list of vertex indices, so its length must be a multiple of 3;
            // at least 9 means at least three triangles, for example 9 indices make 3 triangles.
            Assert.True(outline.Triangles.Length >= 9 && outline.Triangles.Length % 3 == 0);

            // Opened, the package is the part, the storyboard with its snapshots and transition,
            // and the snapshot outside it.
            TranslatorOpenOptions open = mTranslator.CreateOpenOptions();
            open.FileName = fileName;
            // Open produces a new document of its own, unlike Import, which attaches to a given
            // target.
            TranslatorOpenResults results = mTranslator.Open(open);
            Assert.True(results.Succeeded);
            IllustrationDocument opened = (IllustrationDocument)results.Documents.Single();
            ComponentInstance part = opened.GetTopLevelComponentDefinition().ReferencedComponentInstances.Single();
            Assert.Equal("Plate:1", part.Name);
            // 5.0 is the x translation given to the instance before export.
            Assert.Equal(5.0, part.ChildToParentTransform.getTranslation().x);
            Mesh read = part.Child.Bodies.Single().Meshes.Single();
            // The plate's single triangle must come back with the indices 0, 1, 2 and the same
            // third vertex.
            Assert.Equal(new[] { 0, 1, 2 }, read.Indices.ToArray());
            Assert.Equal(new Point3f(0, 1, 0), read.Payload.Coordinates[2]);
            // Compared through ToArgb because System.Drawing.Color equality also compares whether
            // a colour is named, so Color.Red would not equal an unnamed colour with the same
            // value.
            Assert.Equal(Color.Red.ToArgb(), read.Material.DiffuseColor.ToArgb());

            SequenceEntry[] top = opened.ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence.ToArray();
            // Single() fails if the opened sheet has no storyboard entry at its top level, or more
            // than one.
            Storyboard storyboard = top.OfType<StoryboardSequenceEntry>().Single().Storyboard;
            Assert.Equal("Assembly", storyboard.Name);
            SequenceEntry[] steps = storyboard.Sequence.ToArray();
            Assert.Equal(new[] { "Step 1", "Step 2" }, steps.OfType<SnapshotSequenceEntry>().Select(entry => entry.Snapshot.DisplayName).ToArray());
            // The casts rely on the exported order: the snapshot first, the transition second.
            Assert.Equal(1.5, ((SnapshotSequenceEntry)steps[0]).Snapshot.Duration);
            Assert.Equal(2.0, ((TransitionSequenceEntry)steps[1]).Transition.Duration);
            Assert.Equal("Front", top.OfType<SnapshotSequenceEntry>().Single().Snapshot.DisplayName);
        }

        [Fact]
        public void APackageIsImportedIntoTheActiveIllustrationAndAnythingElseIsRefused()
        {
            string fileName = ExportIllustration();
            IllustrationDocument target = mProgram.NewDocument();

            TranslatorImportOptions options = mTranslator.CreateImportOptions();
            options.FileName = fileName;
            // With Target set, the package is attached to an existing illustration instead of
            // opening a new document.
            options.Target = target;
            TranslatorImportResults results = mTranslator.Import(options);
            Assert.True(results.Succeeded);
            // The imported document becomes the target's single DocumentAsset.
            Assert.Same(results.Document, target.Assets.OfType<DocumentAsset>().Single().Asset);
            // The imported component is named after the file without its extension.
            Assert.Equal("plate", ((ComponentInstance)results.ComponentInstance).Child.Name);

            string other = Path.Combine(mFolder, "other.dwf");
            // A file with a .dwf name whose content is not a package; Import must fail on it.
            File.WriteAllText(other, "<Drawing/>");
            options.FileName = other;
            // Outcomes are shared through OutcomeManager.Instance, so they are cleared first so
            // that only this import's outcome is counted, and cleared again afterwards so the next
            // fact starts empty.
            OutcomeManager.Instance.ClearOutcomes();
            Assert.False(mTranslator.Import(options).Succeeded);
            Assert.Single(OutcomeManager.Instance.GetOutcomes());
            OutcomeManager.Instance.ClearOutcomes();
        }
    }
}
