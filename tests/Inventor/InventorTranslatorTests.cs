/*
 * Tests the translator found under its registered identifier once the application has loaded its
 * plug-ins. The translator reads documents placed in the server library's static document table,
 * keyed by full path. The constructor builds a bolt part with one triangle mesh and a gear
 * assembly that places the bolt twice, and registers both. Dispose empties the table again. The
 * tests open, import, update and show the options dialog through the translator's own option
 * objects. Open clears the outcome manager first, so the outcomes a test reads come only from that
 * call.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Services;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Inventor;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor;
using Autodesk.Catalyst.Novastar.Toolkits.InventorOnlyModule;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using ServerDocument = Inventor.ServerDocument;
using ServerMesh = Inventor.ServerMesh;
using ServerOccurrence = Inventor.ServerOccurrence;

namespace Tests.Translators
{
    /// <summary>
    /// The Inventor translator (Novastar.PlugIns.Inventor, with Novastar.Toolkits.CommonModule and InventorOnlyModule), registered by the plug-in loader, reading
    /// the parts and assemblies that the conversion server's stand-in is given, as the insert and
    /// update commands reach it.
    /// </summary>
    [Collection("Framework")]
    public class InventorTranslatorTests : IDisposable
    {
        /// <summary>
        /// Both paths are keys into the server's document table. They are also checked back against
        /// the FullFileName of the definitions that get built.
        /// </summary>
        const string AssemblyFile = @"C:\parts\gear.iam";
        const string PartFile = @"C:\parts\bolt.ipt";
        readonly Tests.Documents.IllustrationApplication mProgram = new Tests.Documents.IllustrationApplication();
        readonly Translator mTranslator;
        readonly ServerDocument mBolt = new ServerDocument { DisplayName = "Bolt", FullFileName = PartFile };
        readonly ServerDocument mGear = new ServerDocument { DisplayName = "Gear", FullFileName = AssemblyFile };

        public InventorTranslatorTests()
        {
            mProgram.Application.PlugIns.Load();
            // The translator is looked up by identifier in the application's translator table,
            // which is why the plug-ins are loaded first.
            mTranslator = mProgram.Application.Translators[Names.Translators.Inventor.UniqueIdentifier];
            mTranslator.Activate();

            // A gear assembly holding the bolt part twice, the second moved 5 along X.
            ServerMesh triangle = new ServerMesh();
            // Three vertices (0,0,0), (1,0,0) and (0,1,0) as flat x,y,z triples, each with normal
            // +Z. They are joined by the single index triple 0,1,2 that the open test reads back.
            triangle.Vertices.AddRange(new float[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 });
            triangle.Normals.AddRange(new float[] { 0, 0, 1, 0, 0, 1, 0, 0, 1 });
            triangle.Indices.AddRange(new[] { 0, 1, 2 });
            mBolt.Meshes.Add(triangle);
            // Both occurrences point at the same bolt document. This is why the opened assembly
            // must share one definition between them.
            mGear.Occurrences.Add(new ServerOccurrence { Name = "Bolt:1", Definition = mBolt });
            mGear.Occurrences.Add(new ServerOccurrence { Name = "Bolt:2", Definition = mBolt, Transformation = Moved(5) });
            // Open, import and update find their documents here by full path.
            global::Inventor.InventorServer.Documents[AssemblyFile] = mGear;
            global::Inventor.InventorServer.Documents[PartFile] = mBolt;
        }

        public void Dispose()
        {
            // The table is static, so it is emptied here to keep one test's documents from
            // reaching the next.
            global::Inventor.InventorServer.Documents.Clear();
            mProgram.Dispose();
        }

        /// <summary>
        /// Returns a 4x4 matrix with identity rotation and x as the last entry of the first row.
        /// Moved(5) carries the origin to (5, 0, 0), as the open test asserts.
        /// </summary>
        static double[] Moved(double x)
        {
            return new double[] { 1, 0, 0, x, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        }

        /// <summary>
        /// Clears outcomes before opening, so a test that reads GetOutcomes sees only what this
        /// open reported.
        /// </summary>
        TranslatorOpenResults Open(string fileName)
        {
            TranslatorOpenOptions options = mTranslator.CreateOpenOptions();
            options.FileName = fileName;
            OutcomeManager.Instance.ClearOutcomes();
            return mTranslator.Open(options);
        }

        [Fact]
        public void AnAssemblyOpensThroughTheServerIntoSharedPlacedDefinitionsAndOnlyTheReadOperationsAreOffered()
        {
            Assert.True(global::Inventor.InventorServer.IsStarted);
            // Loading the plug-ins is expected to have registered the clipping plane resiliency
            // service.
            Assert.NotNull(mProgram.Application.ServiceManager.GetService(ClippingPlaneResiliencyServiceBase.ClippingPlaneResiliencyServiceType));

            TranslatorOpenResults results = Open(AssemblyFile);
            Assert.True(results.Succeeded);
            IllustrationDocument document = (IllustrationDocument)results.Documents.Single();
            ComponentInstance top = document.ActiveComponentInstance;
            // The top definition's provider information records the assembly path, showing it was
            // read from the gear document.
            Assert.Equal(AssemblyFile, ((AssemblyComponentDefinitionInformation)top.Child.ProviderInformation).FullFileName);

            ComponentInstance[] bolts = top.Child.ReferencedComponentInstances.ToArray();
            Assert.Equal(new[] { "Bolt:1", "Bolt:2" }, bolts.Select(instance => instance.Name).ToArray());
            // Both bolts share the same definition object: the part is read once and placed twice.
            Assert.Same(bolts[0].Child, bolts[1].Child);
            Assert.Equal(PartFile, ((ComponentDefinitionInformation)bolts[0].Child.ProviderInformation).FullFileName);
            // Bolt:2's child-to-parent matrix carries the origin to (5, 0, 0), the translation
            // given by Moved(5).
            Assert.Equal(new Point3d(5, 0, 0), bolts[1].ChildToParentTransform.transform(Point3d.kOrigin));
            Mesh mesh = bolts[0].Child.Bodies.Cast<Body>().Single().Meshes.Cast<Mesh>().Single();
            Assert.Equal(new[] { 0, 1, 2 }, mesh.Indices.ToArray());

            // A file the server holds nothing for is not opened; saving, exporting and thumbnails
            // are not offered.
            Assert.False(Open(@"C:\parts\missing.iam").Succeeded);
            // The failed open leaves exactly one outcome, and it is an error. It is then cleared
            // so nothing carries into the checks after it.
            Assert.Equal(OutcomeSeverity.Error, OutcomeManager.Instance.GetOutcomes().Single().Severity);
            OutcomeManager.Instance.ClearOutcomes();
            Assert.Null(mTranslator.ITranslator.TranslatorForSave);
            Assert.Null(mTranslator.ITranslator.TranslatorForExport);
            Assert.Null(((ITranslatorRetrieveThumbnail)mTranslator.ITranslator).RetrieveThumbnail(AssemblyFile));
        }

        [Fact]
        public void APartIsImportedIntoTheIllustration()
        {
            // Import needs a target, here a fresh illustration document. The bolt lands in it as
            // one instance whose definition takes the part's DisplayName and holds its single
            // body.
            IllustrationDocument illustration = mProgram.NewDocument();
            TranslatorImportOptions options = mTranslator.CreateImportOptions();
            options.FileName = PartFile;
            options.Target = illustration;

            TranslatorImportResults results = mTranslator.Import(options);
            Assert.True(results.Succeeded);
            Assert.Equal("Bolt", ((ComponentInstance)results.ComponentInstance).Child.Name);
            Assert.Single(((ComponentInstance)results.ComponentInstance).Child.Bodies.Cast<Body>());
        }

        [Fact]
        public void AnUpdateMovesAddsAndRemovesTheInstancesOfTheChangedAssembly()
        {
            IllustrationDocument document = (IllustrationDocument)Open(AssemblyFile).Documents.Single();
            ComponentDefinition gear = document.GetTopLevelComponentDefinition();

            // These edits happen after opening. Bolt:2 moves from 5 to 7, Bolt:1 is removed and
            // Bolt:3 is added. After RemoveAt, Bolt:2 sits at index 0.
            mGear.Occurrences[1].Transformation = Moved(7);
            mGear.Occurrences.RemoveAt(0);
            mGear.Occurrences.Add(new ServerOccurrence { Name = "Bolt:3", Definition = mBolt });

            TranslatorUpdateOptions options = mTranslator.ITranslator.TranslatorForUpdate.CreateUpdateOptions();
            options.FileName = AssemblyFile;
            options.Document = document;
            TranslatorUpdateResults results = mTranslator.Update(options);

            Assert.True(results.Succeeded);
            // Bolt:2 stays ahead of the added Bolt:3. The three edits show up as one changed, one
            // added and one removed instance.
            Assert.Equal(new[] { "Bolt:2", "Bolt:3" }, gear.ReferencedComponentInstances.Select(instance => instance.Name).ToArray());
            // The instance at index 0 is Bolt:2, and its matrix now carries the origin to (7, 0,
            // 0).
            Assert.Equal(new Point3d(7, 0, 0), gear.ReferencedComponentInstances[0].ChildToParentTransform.transform(Point3d.kOrigin));
            Assert.Single(results.ChangedInstances);
            Assert.Single(results.AddedInstances);
            Assert.Single(results.RemovedInstances);
        }

        /// <summary>
        /// Answers each showing of the options dialog in turn: records which options it offers,
        /// names the project file and confirms.
        /// </summary>
        static void Answer(System.Collections.Generic.List<bool[]> offered, params string[] projectFiles)
        {
            // Counts the showings handled so far and indexes projectFiles, so each showing gets
            // the next path. Callers list one path per expected showing.
            int shown = 0;
            // Declared null first so the lambda can name itself when it unsubscribes.
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                // Runs on each idle tick of the message loop. It acts only once a visible options
                // form exists and otherwise returns to wait for the next tick.
                InventorOptionsForm dialog = System.Windows.Forms.Application.OpenForms.OfType<InventorOptionsForm>().FirstOrDefault(form => form.Visible);
                if (dialog == null)
                    return;
                // Records, in this order, whether the dialog enables the project file, the
                // structured BOM view and the precision, before it answers.
                offered.Add(new[] { dialog.IsProjectFileEnabled, dialog.IsStructuredBOMViewEnabled, dialog.IsPrecisionEnabled });
                dialog.ProjectFile = projectFiles[shown++];
                dialog.ImportPrecision = 0.5;
                // Setting DialogResult on the modal form closes it with OK.
                dialog.DialogResult = DialogResult.OK;
                // Detaches after the last listed answer, so later dialogs are left alone.
                if (shown == projectFiles.Length)
                    System.Windows.Forms.Application.Idle -= idle;
            };
            // Attached before DisplayOpenOptions because that call blocks in the modal dialog. The
            // answers come from the idle events of the loop the dialog runs.
            System.Windows.Forms.Application.Idle += idle;
        }

        [Fact]
        public void AnAssemblyGetsAllThreeOptionsAPartOnlyThePrecisionAndAMissingProjectFileIsAskedAgain()
        {
            // A real temporary file gives the second answer a project path that exists. The
            // finally block deletes it whatever the assertions do.
            string project = System.IO.Path.GetTempFileName();
            try
            {
                System.Collections.Generic.List<bool[]> offered = new System.Collections.Generic.List<bool[]>();
                CInventorTranslatorOpenOptions options = (CInventorTranslatorOpenOptions)mTranslator.CreateOpenOptions();
                options.FileName = AssemblyFile;
                // The first answer names a project file that does not exist, so the dialog is
                // shown again. The existing temp path is then accepted, giving two showings with
                // ProjectFilePath set to the temp file.
                Answer(offered, @"C:\nowhere\missing.ipj", project);
                mTranslator.ITranslator.TranslatorForOpen.DisplayOpenOptions(options);
                Assert.Equal(2, offered.Count);
                // The assembly's first showing enables all three options.
                Assert.Equal(new[] { true, true, true }, offered[0]);
                Assert.Equal(project, options.ProjectFilePath);
                Assert.Equal(0.5, options.ImportPrecision);

                offered.Clear();
                // The upper-case extension still counts as a part, so only precision is enabled.
                // The empty project answer ends the single showing.
                options.FileName = @"C:\parts\BOLT.IPT";
                Answer(offered, "");
                mTranslator.ITranslator.TranslatorForOpen.DisplayOpenOptions(options);
                Assert.Equal(new[] { false, false, true }, offered.Single());
            }
            finally
            {
                System.IO.File.Delete(project);
            }
        }
    }
}
