/*
 * Checks that files saved with an older stored version of a type are upgraded when the program
 * opens them. Each test builds content in a new document and gets the older form in one of two
 * ways. SaveAsVersion re-registers a type under an older version number only for the length of one
 * save, and Open then reads the file back through the migrators. The second test instead puts
 * opacity where an older version kept it and calls the migrator directly. Each test instance owns
 * its program and temporary folder, and Dispose releases both.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Migrators;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Migrators;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Tests.Documents;
using Xunit;
using InstanceOpacity = Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.OpacityTrait;
using PlaceOpacity = Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits.OpacityTrait;

namespace Tests.Migrations
{
    /// <summary>
    /// Documents written by older versions, upgraded on open by the migrators that the migrations
    /// plug-in registers.
    /// </summary>
    [Collection("Framework")]
    public class MigrationsTests : IDisposable
    {
        /// <summary>
        /// The program is built with the migrations plug-in, so its migrators take part when a file
        /// is opened.
        /// </summary>
        readonly IllustrationApplication mProgram = new IllustrationApplication(new Autodesk.Catalyst.Talrerex.Components.Migrations.PlugIn.PlugIn());
        /// <summary>
        /// Format "N" gives the GUID as 32 digits without hyphens, so each test instance gets its
        /// own folder name.
        /// </summary>
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "MigrationsTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            mProgram.Dispose();
            // The folder exists only if a test saved into it, hence the check before the recursive
            // delete.
            if (Directory.Exists(mFolder))
                Directory.Delete(mFolder, true);
        }

        /// <summary>
        /// Saves the document with the type written as the given version, as an older version of
        /// the program wrote it.
        /// </summary>
        static void SaveAsVersion(IllustrationDocument document, string file, Type type, ulong version)
        {
            // The registered types live in a singleton, so this change is visible to every test in
            // the "Framework" collection until it is undone.
            RegisteredTypes types = Singletons.RegisteredTypeManager.Types;
            RegisteredType current = types.Query(type);
            // The type keeps its factory and identifiers and changes only its version, so the
            // saved file records the given version for it.
            types.Register(current.Factory, type, version, current.GlobalTypeIdentifier, current.FactoryTypeIdentifier);
            try
            {
                document.Storage.SaveNative(file);
            }
            finally
            {
                // Restoring in finally puts the current version back even if the save throws, so
                // later saves are not written as the old version.
                types.Register(current);
            }
        }

        [Fact]
        public void AnAngularDimensionOfAnOlderDocumentGetsItsAngleOnOpen()
        {
            IllustrationDocument document = mProgram.NewDocument();
            ComponentDefinition model = document.GetTopLevelComponentDefinition();
            // The anchors at (10,0,0) and (0,10,0) lie on the x and y axes around the vertex at
            // the origin, so the angle between them is 90 degrees, or π/2.
            AngularDimension angular = new AngularDimension(model, new AnchorPoint(document, new Point3d(10, 0, 0)), new AnchorPoint(document, new Point3d(0, 10, 0)),
                new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ), new Point3d(7, 7, 0), Point3d.kOrigin);
            model.Dimensions.Add(angular);

            // The first version of the angular dimension stored no angle.
            Directory.CreateDirectory(mFolder);
            string file = Path.Combine(mFolder, "Older.nov");
            // Version 0 is the form the migrator is expected to upgrade on open.
            SaveAsVersion(document, file, typeof(AngularDimension), 0);
            document.Close();

            // The comparison uses 9 decimal places, so a computed π/2 passes despite
            // floating-point rounding.
            Assert.Equal(Math.PI / 2, Open(file).Value, 9);

            // A routine the plug-in took out of its list is not run: the angle stays as read.
            MigrationService service = (MigrationService)mProgram.Application.ServiceManager.GetService(MigrationService.MigrationServiceType);
            service.Migrators.Remove(CalculateInitAngularDimensionMigrator.Instance);
            try
            {
                // Exact equality holds because nothing computes the angle once the migrator is out
                // of the list.
                Assert.Equal(0.0, Open(file).Value);
            }
            finally
            {
                // Adding the migrator back keeps the shared service whole for the tests that
                // follow.
                service.Migrators.Add(CalculateInitAngularDimensionMigrator.Instance);
            }
        }

        [Fact]
        public void AnOpacityThatASnapshotGaveAPartPlacedTwiceGoesToItsPlaces()
        {
            IllustrationDocument document = mProgram.NewDocument();
            ComponentDefinition model = document.GetTopLevelComponentDefinition();
            ComponentInstance modelInstance = ((ModelSheet3D)document.ActiveModelSheet).Model.ComponentInstance;
            ComponentDefinition assembly = document.CreateComponentDefinition();
            ComponentInstance part = assembly.ReferencedComponentInstances.Add(document.CreateComponentDefinition());
            // The assembly is placed twice, so there are two paths, model instance, placement and
            // part, that both end at the one part.
            PathedObject[] places = new[] { model.ReferencedComponentInstances.Add(assembly), model.ReferencedComponentInstances.Add(assembly) }
                .Select(placed => new PathedObject(new object[] { modelInstance, placed, part })).ToArray();
            foreach (PathedObject place in places)
                model.ComponentInstanceOccurrenceManager.CreateOccurrence(part, place);
            // As an older version kept it: the part's own opacity, changed in a snapshot.
            part.Traits.Add(new InstanceOpacity(part, 1.0f));
            StoryboardSequenceEntry root = document.ActiveSheet.StoryboardSequenceEntry;
            // Each snapshot made here gives the part's own instance 0.5 opacity, which is the old
            // form the migrator rewrites.
            Func<string, Snapshot> faded = name =>
            {
                Snapshot snapshot = root.Storyboard.Sequence.AddSnapshotSequenceEntry(name, root).Snapshot;
                snapshot.Add(new InstanceOpacity(part, 0.5f));
                return snapshot;
            };

            // On open, to each place; for one place, to that place alone.
            Snapshot both = faded("Faded");
            // Run over the whole document, the single instance opacity in the snapshot becomes one
            // placement opacity per place, each 0.5.
            ComponentInstanceMigrator.Instance.Migrate(document);
            Assert.Equal(new[] { 0.5f, 0.5f }, both.OfType<PlaceOpacity>().Select(trait => trait.Value));
            Assert.Empty(both.OfType<InstanceOpacity>());
            // This snapshot is made after the migration, so it holds the old instance form again
            // for the one-place transfer.
            Snapshot one = faded("One faded");
            ComponentInstanceMigrator.Instance.TransferTraitsFromCIToCIO(document, places[1]);
            // Single also proves that the other place got no opacity.
            PlaceOpacity moved = one.OfType<PlaceOpacity>().Single();
            Assert.Same(model.ComponentInstanceOccurrenceManager.GetOccurrence(places[1]), moved.Owner);
            Assert.Equal(0.5f, moved.Value);
            Assert.Empty(one.OfType<InstanceOpacity>());
        }

        /// <summary>
        /// The angular dimension of the file, opened anew.
        /// </summary>
        AngularDimension Open(string file)
        {
            // ToList copies the list first, so closing documents does not change the collection
            // being looped over. Closing every document makes each call read the file afresh and
            // run the migrators again.
            foreach (Autodesk.Catalyst.Components.Framework.Objects.Document open in mProgram.Application.Documents.ToList())
                open.Close();
            IllustrationDocument opened = (IllustrationDocument)mProgram.Application.Documents.OpenNative(file, true);
            // Single fails unless the file holds exactly one angular dimension.
            return opened.GetTopLevelComponentDefinition().Dimensions.OfType<AngularDimension>().Single();
        }
    }
}
