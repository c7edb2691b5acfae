/*
 * Opens a small XML drawing, which the constructor writes to a temporary file, through the DWG
 * translator as a hidden document added to the active illustration. Options() builds the shared
 * open options and Top() asserts success and returns the opened model's active instance. The facts
 * compare the flattened geometry with block instancing, list the layouts through the translator's
 * extension interface, and translate one layout into 2D view data. The last fact overwrites the
 * file with text that is not a drawing and expects an error outcome. Each fact creates a new
 * illustration first, because the drawing is opened into the active one.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.DWG;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.DWG
{
    /// <summary>
    /// The DWG translator (Novastar.PlugIns.DWG), registered by the plug-in loader, reading drawings the test writes
    /// (in the DWG library stand-in's plain form) as the insert commands call it: opened hidden into
    /// the active illustration.
    /// </summary>
    [Collection("Framework")]
    public class DwgTranslatorTests : IDisposable
    {
        /// <summary>
        /// Walls is red, weight 0.5, DASHED; Hidden is turned off; Unused carries nothing. Model
        /// space holds a triangle and a three-point polyline on Walls, a triangle on Hidden, and
        /// two Bolt inserts at (5,5,0) and (7,5,0). Bolt is a triangle reaching z=1. Paper space
        /// holds a 4-unit line and a Frame insert at (1,1,0), and Layout1 names paper space.
        /// </summary>
        const string Drawing =
            "<drawing>" +
            "<layer name='Walls' color='255,0,0' weight='0.5' linetype='DASHED' />" +
            "<layer name='Hidden' color='0,0,255' off='true' />" +
            "<layer name='Unused' color='0,255,0' />" +
            "<block name='*Model_Space'>" +
            "<mesh layer='Walls' points='0,0,0 1,0,0 0,1,0' faces='0 1 2' />" +
            "<line layer='Walls' points='0,0,0 10,0,0 10,5,0' />" +
            "<mesh layer='Hidden' points='0,0,0 1,0,0 0,1,0' faces='0 1 2' />" +
            "<insert block='Bolt' layer='Walls' at='5,5,0' />" +
            "<insert block='Bolt' layer='Walls' at='7,5,0' />" +
            "</block>" +
            "<block name='Bolt'><mesh layer='Walls' points='0,0,0 1,0,0 0,0,1' faces='0 1 2' /></block>" +
            "<block name='*Paper_Space'><line layer='Walls' points='0,0,0 4,0,0' /><insert block='Frame' at='1,1,0' /></block>" +
            "<block name='Frame'><line layer='Walls' points='0,0,0 0,2,0' /></block>" +
            "<layout name='Layout1' block='*Paper_Space' />" +
            "</drawing>";

        readonly Tests.Documents.IllustrationApplication mProgram = new Tests.Documents.IllustrationApplication();
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "dwg-" + Guid.NewGuid().ToString("N"));
        readonly Translator mTranslator;
        readonly string mFile;

        public DwgTranslatorTests()
        {
            mProgram.Application.PlugIns.Load();
            mTranslator = mProgram.Application.Translators[Names.Translators.DWG.UniqueIdentifier];
            mTranslator.Activate();
            Directory.CreateDirectory(mFolder);
            mFile = Path.Combine(mFolder, "plan.dwg");
            // Every fact starts from this drawing; the error fact replaces the file's content.
            File.WriteAllText(mFile, Drawing);
        }

        public void Dispose()
        {
            mProgram.Dispose();
            Directory.Delete(mFolder, true);
        }

        CDWGTranslatorOpenOptions Options()
        {
            CDWGTranslatorOpenOptions options = (CDWGTranslatorOpenOptions)mTranslator.CreateOpenOptions();
            options.FileName = mFile;
            // Opened hidden, as the insert commands do, instead of showing a window.
            options.OpenVisibly = false;
            return options;
        }

        /// <summary>
        /// Asserts success before casting, so a failed open is reported as a failure rather than as
        /// an exception from the cast.
        /// </summary>
        static ComponentInstance Top(TranslatorOpenResults results)
        {
            Assert.True(results.Succeeded);
            IllustrationDocument model = (IllustrationDocument)results.Documents.Single();
            return model.ActiveComponentInstance;
        }

        /// <summary>
        /// Collects every mesh vertex of the body into one array, keeping duplicates.
        /// </summary>
        static Point3f[] Corners(Body body)
        {
            return body.Meshes.SelectMany(mesh => mesh.Payload.Coordinates).ToArray();
        }

        [Fact]
        public void ADrawingOpensAs3DGeometryWithItsBlocksLaidOutInPlaceAndItsLayersOffLeftOut()
        {
            IllustrationDocument illustration = mProgram.NewDocument();
            OutcomeManager.Instance.ClearOutcomes();

            // Without UseBlocks the inserts are flattened into a single body, which is why no
            // component instances are expected.
            ComponentInstance top = Top(mTranslator.Open(Options()));

            Assert.Equal("plan", top.Child.Name);
            Assert.Empty(top.Child.ReferencedComponentInstances);
            Body body = top.Child.Bodies.Single();
            // The solid on the layer that is off is left out; both bolts are laid out where they are inserted.
            Assert.Equal(3, body.Meshes.Sum(mesh => mesh.Indices.Count) / 3);
            // A bolt's vertex (0,0,1) moved by its insert point (5,5,0) gives (5,5,1); the second
            // bolt gives (7,5,1).
            Assert.Contains(new Point3f(5, 5, 1), Corners(body));
            Assert.Contains(new Point3f(7, 5, 1), Corners(body));
            // Every mesh is on Walls, whose colour 255,0,0 gives a red component of 255.
            Assert.All(body.Meshes, mesh => Assert.Equal(255, mesh.Material.DiffuseColor.R));
            // The polyline's two segments.
            Assert.Equal(new[] { new Point3d(10, 0, 0), new Point3d(10, 5, 0) }, body.Lines.Select(line => ((LineSeg3d)line.Curve).end).ToArray());
            // The opened document becomes an asset of the illustration that was active when it was
            // opened.
            Assert.Same(top.Document, illustration.Assets.OfType<DocumentAsset>().Single().Asset);
        }

        [Fact]
        public void WithBlocksEachInsertIsAnInstanceOfTheBlocksOneDefinition()
        {
            mProgram.NewDocument();
            CDWGTranslatorOpenOptions options = Options();
            options.UseBlocks = true;

            ComponentInstance top = Top(mTranslator.Open(options));

            ComponentInstance[] bolts = top.Child.ReferencedComponentInstances.ToArray();
            Assert.Equal(new[] { "Bolt", "Bolt" }, bolts.Select(bolt => bolt.Name).ToArray());
            // Both inserts share one definition rather than each receiving a copy.
            Assert.Same(bolts[0].Child, bolts[1].Child);
            // The second insert's point (7,5,0) becomes its instance translation.
            Assert.Equal(new Point3d(7, 5, 0), bolts[1].ChildToParentTransform.getTranslation());
            // The model space keeps only its own solid; the bolt's is its definition's.
            Assert.Equal(3, Corners(top.Child.Bodies.Single()).Length);
            // The definition keeps the bolt's coordinates untranslated, so (0,0,1) appears as
            // written.
            Assert.Contains(new Point3f(0, 0, 1), Corners(bolts[0].Child.Bodies.Single()));
        }

        [Fact]
        public void AsViewsEachLayoutIsOpenedByItsNameAndAViewReadsAs2DData()
        {
            mProgram.NewDocument();
            CDWGTranslatorOpenOptions options = Options();
            options.IsImportViews = true;
            // The extension interface is reached by casting the translator's ITranslator object.
            ITranslatorExtension extension = (ITranslatorExtension)mTranslator.ITranslator;

            // As the insert command does: the views the translator names, each opened in turn.
            string[] views = (string[])extension.CustomProcessingOfOptions(options);
            Assert.Equal(new[] { "Layout1" }, views);
            options.ViewName = views[0];
            ComponentInstance top = Top(mTranslator.Open(options));
            // Two lines: paper space's own line and the frame's line.
            Assert.Equal(2, top.Child.Bodies.Single().Lines.Count);

            // The 2D view of the layout: its lines (the frame's in place) on the layers they are on.
            ViewDataModel view = (ViewDataModel)extension.TranslateView(mFile, "Layout1");
            Assert.Equal("Layout1", view.Block.Name);
            // Only Walls is listed; Hidden and Unused carry nothing in this layout.
            Assert.Equal(new[] { "Walls" }, view.Layers.Select(layer => layer.Name).ToArray());
            Assert.Equal(0.5, view.GetLayer("Walls").LineWeight);
            Assert.Equal("DASHED", view.GetLayer("Walls").LineType);
            ViewEntityData[] entities = view.Block.GetEntityEnumerator().ToArray();
            // The frame's line end (0,2,0) moved by its insert point (1,1,0) gives (1,3,0).
            Assert.Equal(new Point3d(1, 3, 0), entities[1].LineList.Single().end);
            Point3d low = new Point3d(), high = new Point3d();
            // The largest extents come from the line's x of 4 and the frame's y of 3, giving
            // (4,3,0).
            view.Block.BoundingBox.getMinMaxPoints(ref low, ref high);
            Assert.Equal(new Point3d(4, 3, 0), high);
            // A layout name the drawing does not contain returns null.
            Assert.Null(extension.TranslateView(mFile, "Layout2"));
        }

        [Fact]
        public void AFileThatHoldsNoDrawingIsAnError()
        {
            mProgram.NewDocument();
            File.WriteAllText(mFile, "not a drawing");
            OutcomeManager.Instance.ClearOutcomes();

            // The file can no longer be parsed as a drawing, so the open fails and leaves an error
            // outcome.
            Assert.False(mTranslator.Open(Options()).Succeeded);
            Assert.True(OutcomeManager.Instance.HasErrorOutcomes());
        }
    }
}
