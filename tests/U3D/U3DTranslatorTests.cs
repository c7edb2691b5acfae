using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using U3D;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.U3D
{
    /// <summary>
    /// The U3D translator (Novastar.PlugIns.U3D), registered by the plug-in loader and activated as the start
    /// activates it: an illustration with a part and an arrow that a storyboard moves and hides,
    /// exported through the SDK and imported back into another illustration.
    /// </summary>
    [Collection("Framework")]
    public class U3DTranslatorTests : IDisposable
    {
        readonly Tests.Documents.IllustrationApplication mProgram = new Tests.Documents.IllustrationApplication();
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "u3d-" + Guid.NewGuid().ToString("N"));
        readonly Translator mTranslator;

        public U3DTranslatorTests()
        {
            mProgram.Application.PlugIns.Load();
            mTranslator = mProgram.Application.Translators[Names.Translators.U3D.UniqueIdentifier];
            mTranslator.Activate();
            Directory.CreateDirectory(mFolder);
        }

        public void Dispose()
        {
            mProgram.Dispose();
            Directory.Delete(mFolder, true);
        }

        [Fact]
        public void TheModelAndItsArrowsAreExportedWithTheStoryboardsMotionAndImportedBack()
        {
            IllustrationDocument illustration = mProgram.NewDocument();
            ComponentDefinition plate = Tests.Publish.PublishProgram.CreatePlate(illustration, Color.Blue);
            illustration.GetTopLevelComponentDefinition().ReferencedComponentInstances.Add(plate, new Matrix3d(new Vector3d(5, 0, 0))).Name = "Plate:1";

            // The arrow is shown at height 3 in the first snapshot, then hidden in the second,
            // which follows a transition of 2 seconds.
            ComponentDefinition model = ((ModelSheet3D)illustration.ActiveModelSheet).Model.ComponentDefinition;
            LinearArrow arrow = new LinearArrow(model, new Matrix3d(new Vector3d(0, 0, 3)), new SizeF(40, 10), new Point2d(25, 5));
            model.Annotations.Add(arrow);
            arrow.Visibility = false;
            arrow.Visibility = true;
            StoryboardSequenceEntry root = illustration.ActiveSheet.StoryboardSequenceEntry;
            StoryboardSequenceEntry assembly = root.Storyboard.Sequence.AddStoryboardSequenceEntry("Assembly", root);
            assembly.Storyboard.Sequence.AddSnapshotSequenceEntry("Step 1", assembly).Snapshot.Duration = 1.5;
            assembly.Storyboard.Sequence.AddTransitionSequenceEntry(2.0, assembly);
            arrow.Visibility = false;
            assembly.Storyboard.Sequence.AddSnapshotSequenceEntry("Step 2", assembly);

            string fileName = Path.Combine(mFolder, "plate.u3d");
            TranslatorExportOptions options = mTranslator.CreateExportOptions();
            options.FileName = fileName;
            options.Document = illustration;
            TranslatorExportResults exported = mTranslator.Export(options);
            Assert.True(exported.Succeeded);
            Assert.IsType<Autodesk.Catalyst.Novastar.PlugIns.U3D.U3DTranslatorExportResults>(exported);

            // The storyboard's motion keys the arrow at each snapshot: shown at 0, hidden once the
            // first snapshot and the transition have passed.
            U3DKeyFrame[] keys = U3DScene.Read(fileName).Motions.Single().KeyFrames.ToArray();
            Assert.Equal(new[] { 0.0, 3.5 }, keys.Select(key => key.Time).ToArray());
            Assert.Equal(new[] { true, false }, keys.Select(key => key.Visible).ToArray());
            Assert.Equal(3.0, keys[0].Transform[11]);

            // Imported, the part keeps its place, mesh and colour; the arrow is a component of its own.
            IllustrationDocument target = mProgram.NewDocument();
            TranslatorImportOptions import = mTranslator.CreateImportOptions();
            import.FileName = fileName;
            import.Target = target;
            TranslatorImportResults results = mTranslator.Import(import);
            Assert.True(results.Succeeded);
            Assert.Same(results.Document, target.Assets.OfType<DocumentAsset>().Single().Asset);
            ComponentInstance[] parts = ((ComponentInstance)results.ComponentInstance).Child.ReferencedComponentInstances.ToArray();
            Assert.Equal(2, parts.Length);
            Assert.Equal("Plate:1", parts[0].Name);
            Assert.Equal(5.0, parts[0].ChildToParentTransform.getTranslation().x);
            Mesh read = parts[0].Child.Bodies.Single().Meshes.Single();
            Assert.Equal(new[] { 0, 1, 2 }, read.Indices.ToArray());
            Assert.Equal(Color.Blue.ToArgb(), read.Material.DiffuseColor.ToArgb());
            Assert.Equal(3.0, parts[1].ChildToParentTransform.getTranslation().z);

            // Open and save are not offered and always fail.
            Assert.Null(mTranslator.ITranslator.TranslatorForOpen);
            Assert.False(((ITranslatorOpen)mTranslator.ITranslator).Open(new TranslatorOpenOptions { FileName = fileName }).Succeeded);
        }
    }
}
