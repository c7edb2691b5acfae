/*
 * Exports an illustration through the translators registered in the program and reads the results
 * back: the mobile scene as XML, then packed into an .ipm zip, and the web package as scene.json
 * and index.html. The PublishProgram fixture is shared by every test of the class, but the
 * constructor runs for each test, so every test starts from a new illustration holding one plate
 * instance and a storyboard. Each translator's options come from CreateExportOptions and are given
 * the document and a temporary output before Export.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators;
using Tests.Publish;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.Firefly
{
    /// <summary>
    /// The mobile and web translators (Novastar.PlugIns.Firefly) as the program registers them, on an illustration with a
    /// part and a storyboard of two snapshots: the mobile scene packed
    /// into an .ipm, and the web's O3D package, read back.
    /// </summary>
    [Collection("Framework")]
    public class FireflyTranslatorTests : IClassFixture<PublishProgram>
    {
        readonly PublishProgram mProgram;

        public FireflyTranslatorTests(PublishProgram program)
        {
            mProgram = program;
            IllustrationDocument illustration = mProgram.NewIllustration();
            ComponentDefinition plate = Tests.Publish.PublishProgram.CreatePlate(illustration);
            // The plate is placed with a translation of 5 along x, which the web test finds again
            // in the instance's transform.
            ComponentInstance instance = illustration.GetTopLevelComponentDefinition().ReferencedComponentInstances.Add(plate, new Matrix3d(new Vector3d(5, 0, 0)));
            instance.Name = "Plate:1";
            mProgram.Storyboard(0, 5);
        }

        [Fact]
        public void TheMobileSceneHasThePartAndAFramePerSnapshotAndIsPackedWithItsThumbnailAndDescription()
        {
            Translator translator = mProgram.Application.Translators[Names.Translators.Mobile.UniqueIdentifier];
            CMobileTranslatorExportOptions options = (CMobileTranslatorExportOptions)translator.CreateExportOptions();
            options.Document = mProgram.Application.ActiveDocument;
            // The scene is written to a temporary path with the .fysc extension and loaded back
            // with XElement.Load.
            options.TemporaryFile = TemporaryFile.AcquireByExtension(".fysc");
            options.Title = "Plate";
            Assert.True(translator.Export(options).Succeeded);

            XElement scene = XElement.Load(options.TemporaryFile);
            Assert.Equal("Plate", (string)scene.Attribute("title"));
            XElement node = scene.Elements("Node").Single();
            Assert.Equal("Plate:1", (string)node.Attribute("name"));
            // Indices 0 1 2 make exactly one triangle, matching NumberOfTriangles.
            Assert.Equal("0 1 2", (string)node.Element("Mesh").Element("Indices"));
            Assert.Equal(1, options.NumberOfTriangles);
            Assert.Equal(36, options.SizeRawVertexData);
            // The second snapshot is reached once the first is held and the transition to it has run.
            SnapshotSequenceEntry[] snapshots = mProgram.Sheet.ActiveStoryboardSequenceEntry.Storyboard.Sequence.OfType<SnapshotSequenceEntry>().ToArray();
            // The storyboard's sequence runs snapshot, transition, snapshot, so the transition
            // sits at index 1; the first frame's time is 0.
            TransitionSequenceEntry transition = (TransitionSequenceEntry)mProgram.Sheet.ActiveStoryboardSequenceEntry.Storyboard.Sequence.ElementAt(1);
            Assert.Equal(snapshots.Select(snapshot => snapshot.Snapshot.DisplayName), scene.Elements("Frame").Select(frame => (string)frame.Attribute("name")));
            Assert.Equal(new[] { 0.0, snapshots[0].Snapshot.Duration + transition.Transition.Duration }, scene.Elements("Frame").Select(frame => (double)frame.Attribute("time")));

            // Packed by the firefly service, as the mobile publisher and the migration of online files do.
            string thumbnail = TemporaryFile.AcquireByExtension(".png");
            // The thumbnail and meta.xml only need to exist as files with some content. CreateIPM
            // is given the folder of meta.xml, the output path and the three files, and the
            // archive lists them by file name in the order scene, thumbnail, meta.xml.
            File.WriteAllBytes(thumbnail, new byte[] { 137, 80, 78, 71 });
            string meta = TemporaryFile.AcquireByName("meta.xml");
            File.WriteAllText(meta, "<ipm/>");
            string ipm = TemporaryFile.AcquireByExtension(".ipm");
            // The export translator behind the registered translator is cast to IFireflyService to
            // reach CreateIPM.
            Assert.True(((IFireflyService)translator.ITranslator.TranslatorForExport).CreateIPM(Path.GetDirectoryName(meta), ipm, options.TemporaryFile, thumbnail, meta));
            // The using block closes the archive before the test ends, so the .ipm is not left
            // open.
            using (ZipArchive archive = ZipFile.OpenRead(ipm))
                Assert.Equal(new[] { Path.GetFileName((string)options.TemporaryFile), Path.GetFileName(thumbnail), "meta.xml" }, archive.Entries.Select(entry => entry.FullName).ToArray());
        }

        [Fact]
        public void BothPackagesHoldTheCalloutTheArrowAndTheCameraOfEachSnapshot()
        {
            // A second part, a callout and an arrow, shown in both snapshots, whose cameras are 5 apart along x.
            IllustrationDocument illustration = (IllustrationDocument)mProgram.Application.ActiveDocument;
            ComponentDefinition bolt = Tests.Publish.PublishProgram.CreatePlate(illustration);
            bolt.Name = "Bolt";
            illustration.GetTopLevelComponentDefinition().ReferencedComponentInstances.Add(bolt, new Matrix3d(new Vector3d(0, 5, 0))).Name = "Bolt:1";
            ComponentDefinition model = ((ModelSheet3D)illustration.ActiveModelSheet).Model.ComponentDefinition;
            Callout callout = new Callout(model, new Point3d(0, 0, 0), new Point3d(10, 10, 0));
            // Added to the model's annotations, the callout and the arrow appear in both frames:
            // frames 0 1 on the published annotation and Frame elements 0 and 1 under the arrow.
            model.Annotations.Add(callout);
            LinearArrow arrow = new LinearArrow(model, new Matrix3d(new Vector3d(0, 0, 3)), new System.Drawing.SizeF(40, 10), new Point2d(25, 5));
            model.Annotations.Add(arrow);

            Translator mobile = mProgram.Application.Translators[Names.Translators.Mobile.UniqueIdentifier];
            CMobileTranslatorExportOptions options = (CMobileTranslatorExportOptions)mobile.CreateExportOptions();
            options.Document = illustration;
            options.TemporaryFile = TemporaryFile.AcquireByExtension(".fysc");
            Assert.True(mobile.Export(options).Succeeded);
            XElement scene = XElement.Load(options.TemporaryFile);
            Assert.Equal(new[] { "Plate:1", "Bolt:1" }, scene.Elements("Node").Select(node => (string)node.Attribute("name")));
            XElement published = scene.Elements("Annotation").Single();
            Assert.Equal(callout.ManualText ?? string.Empty, (string)published.Attribute("text"));
            Assert.Equal("0 1", (string)published.Attribute("frames"));
            Assert.Equal(new[] { "0", "1" }, scene.Element("Arrow").Elements("Frame").Select(frame => (string)frame.Attribute("index")));
            // Only the first three numbers of each frame's camera attribute are compared: 0 0 10
            // and 5 0 10.
            Assert.Equal(new[] { "0 0 10", "5 0 10" }, scene.Elements("Frame").Select(frame => string.Join(" ", ((string)frame.Attribute("camera")).Split(' ').Take(3))));

            // The web export writes into its own output directory; scene.json is checked as text
            // for fragments, so the key order and number format the web translator writes are part
            // of what is tested.
            Translator web = mProgram.Application.Translators[Names.Translators.WebO3D.UniqueIdentifier];
            CWebO3DTranslatorExportOptions webOptions = (CWebO3DTranslatorExportOptions)web.CreateExportOptions();
            webOptions.Document = illustration;
            webOptions.OutputDirectory = TemporaryFile.Acquire();
            Assert.True(web.Export(webOptions).Succeeded);
            string json = File.ReadAllText(Path.Combine(webOptions.OutputDirectory, "scene.json"));
            Assert.Contains("\"annotations\":[{\"text\":", json);
            Assert.Contains("\"frames\":[0,1]}],\"arrows\":[{\"name\":\"LinearArrow\"", json);
            Assert.Contains("\"camera\":[0,0,10,", json);
            Assert.Contains("\"camera\":[5,0,10,", json);
        }

        [Fact]
        public void TheWebPackageHoldsTheO3DSceneAndItsPage()
        {
            Translator translator = mProgram.Application.Translators[Names.Translators.WebO3D.UniqueIdentifier];
            CWebO3DTranslatorExportOptions options = (CWebO3DTranslatorExportOptions)translator.CreateExportOptions();
            options.Document = mProgram.Application.ActiveDocument;
            options.OutputDirectory = TemporaryFile.Acquire();
            Assert.True(translator.Export(options).Succeeded);

            string scene = File.ReadAllText(Path.Combine(options.OutputDirectory, "scene.json"));
            // The plate's transform starts 1,0,0,5, with the 5 it was placed at along x; its
            // positions and indices are its single triangle, and the two "time" keys match the
            // storyboard's two snapshots.
            Assert.Contains("\"name\":\"Plate:1\",\"parent\":null,\"transform\":[1,0,0,5,", scene);
            Assert.Contains("\"positions\":[0,0,0,1,0,0,0,1,0],\"indices\":[0,1,2]", scene);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(scene, "\"time\":").Count);
            // The page names scene.json in its data-scene attribute, which ties the page to the
            // scene.
            Assert.Contains("data-scene=\"scene.json\"", File.ReadAllText(Path.Combine(options.OutputDirectory, "index.html")));
        }
    }
}
