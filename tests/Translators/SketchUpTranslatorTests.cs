/*
 * Loads the plug-ins in a test application, activates the translator, and gives it a model stored
 * in the converter's document table under a temporary file name; the file on disk is empty. Open
 * builds options for that file and clears the outcomes first, so the error test can expect exactly
 * one. The first test checks how components, faces, materials, textures, transforms, visibility
 * and names become component instances and meshes, and that the opened document becomes an asset
 * of the document created before it. Dispose removes the table entry and the file, then disposes
 * the application.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using SketchUpServer;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.Translators
{
    /// <summary>
    /// The SketchUp translator (Novastar.PlugIns.SketchUp), registered by the plug-in loader, reading the XML that the
    /// converter's stand-in writes for the model it is given, as the insert command opens a file.
    /// </summary>
    [Collection("Framework")]
    public class SketchUpTranslatorTests : IDisposable
    {
        readonly Tests.Documents.IllustrationApplication mProgram = new Tests.Documents.IllustrationApplication();
        readonly string mFileName = Path.Combine(Path.GetTempPath(), "gear-" + Guid.NewGuid().ToString("N") + ".skp");
        readonly Translator mTranslator;

        public SketchUpTranslatorTests()
        {
            mProgram.Application.PlugIns.Load();
            mTranslator = mProgram.Application.Translators[Names.Translators.SketchUp.UniqueIdentifier];
            mTranslator.Activate();
            // An empty file gives the path something to open; the model the translator reads comes
            // from the Documents table under this name.
            File.WriteAllText(mFileName, "");
        }

        public void Dispose()
        {
            SketchUpConverter.SketchUpImporter.Documents.Remove(mFileName);
            File.Delete(mFileName);
            mProgram.Dispose();
        }

        TranslatorOpenResults Open()
        {
            TranslatorOpenOptions options = mTranslator.CreateOpenOptions();
            options.FileName = mFileName;
            options.OpenVisibly = false;
            // Outcomes from earlier work are cleared, so only this open's outcomes are counted.
            OutcomeManager.Instance.ClearOutcomes();
            return mTranslator.Open(options);
        }

        /// <summary>
        /// Three vertices in the XY plane with +Z normals; the UVs give three values per vertex,
        /// and the indices choose the winding.
        /// </summary>
        static SketchUpBody Triangle(params int[] indices)
        {
            SketchUpBody body = new SketchUpBody();
            body.mVertices.AddRange(new float[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 });
            body.mNormals.AddRange(new float[] { 0, 0, 1, 0, 0, 1, 0, 0, 1 });
            // Per vertex (u, v, third): (0,0,1), (2,4,2), (2,2,2). Dividing by the third and
            // negating v gives u 0,1,1 and v 0,-2,-1, which the first test asserts.
            body.mUVs.AddRange(new float[] { 0, 0, 1, 2, 4, 2, 2, 2, 2 });
            SketchUpFace face = new SketchUpFace();
            face.mIndices.AddRange(indices);
            body.mFaces.Add(face);
            return body;
        }

        static SketchUpComponentInstance Instance(string componentId, string name)
        {
            SketchUpComponentInstance instance = new SketchUpComponentInstance();
            instance.mComponentID = componentId;
            instance.mName = name;
            return instance;
        }

        static bool Visible(IllustrationDocument document, ComponentInstance top, ComponentInstance instance)
        {
            // Visibility is read through the path from the top instance to this one, because the
            // trait is looked up by path.
            return (bool)instance.GetTraitValue(ComponentInstanceTraitName.Visibility, new PathedObject(new object[] { top, instance }));
        }

        [Fact]
        public void TheConvertersModelBecomesComponentsMeshesMaterialsAndPlacedInstances()
        {
            IllustrationDocument illustration = mProgram.NewDocument();
            string texture = Path.Combine(Path.GetTempPath(), "wood.png");

            // A gear of one textured, half transparent triangle, holding the part "Bolt" three
            // times: moved, hidden with a material of its own, and under a name of its own.
            SketchUpComponent gear = new SketchUpComponent { mID = "gear" };
            SketchUpBody gearBody = Triangle(0, 1, 2);
            SketchUpFace face = (SketchUpFace)gearBody.mFaces[0];
            face.mMaterial = new SketchUpMaterial { R = 255, G = 0, B = 0, A = 255, mTexture = texture };
            face.mOpacity = 0.5f;
            gear.mBodies.Add(gearBody);
            SketchUpComponentInstance moved = Instance("bolt", null);
            // Sixteen values with 5 in the fourth place of the first row; the test checks that
            // this maps the origin to (5, 0, 0).
            moved.mTransform.AddRange(new double[] { 1, 0, 0, 5, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
            SketchUpComponentInstance hidden = Instance("bolt", null);
            hidden.mVisibility = false;
            hidden.mMaterial = new SketchUpMaterial { R = 0, G = 0, B = 255, A = 255 };
            hidden.mOpacity = 0.25f;
            gear.mComponentInstances.AddRange(new[] { moved, hidden, Instance("bolt", "Spare") });
            SketchUpComponent bolt = new SketchUpComponent { mID = "bolt", mName = "Bolt" };
            bolt.mBodies.Add(Triangle(2, 1, 0));

            // The root is an instance of "gear", so gear's body goes into the top definition and
            // its instances become the top's children.
            SketchUpModel model = new SketchUpModel { mRoot = Instance("gear", null) };
            model.mComponents.AddRange(new[] { gear, bolt });
            SketchUpConverter.SketchUpImporter.Documents[mFileName] = model;

            TranslatorOpenResults results = Open();
            Assert.True(results.Succeeded);
            IllustrationDocument document = (IllustrationDocument)results.Documents.Single();
            ComponentInstance top = document.ActiveComponentInstance;

            // The root's geometry goes into the top definition: its face is a two-sided mesh with
            // the face's material and texture; the texture coordinates are divided by their third
            // and V turned over.
            Mesh mesh = top.Child.Bodies.Cast<Body>().Single().Meshes.Cast<Mesh>().Single();
            Assert.Equal(new[] { 0, 1, 2 }, mesh.Indices.ToArray());
            Assert.True(mesh.TwoSided);
            Assert.Equal(Color.Red.ToArgb(), mesh.Material.DiffuseColor.ToArgb());
            Assert.Equal(0.5, mesh.Material.Opacity);
            Assert.Equal(texture, mesh.Material.DiffuseTexture.Filename);
            Assert.Equal(MaterialResolution.Embedded, mesh.MaterialResolution);
            Assert.Equal(new[] { 0f, 1f, 1f }, mesh.Payload.TextureCoordinates.Select(uv => uv.x).ToArray());
            Assert.Equal(new[] { 0f, -2f, -1f }, mesh.Payload.TextureCoordinates.Select(uv => uv.y).ToArray());

            // The part is defined once and placed three times; names clash no more than the
            // converter's own names make them.
            ComponentInstance[] bolts = top.Child.ReferencedComponentInstances.ToArray();
            // The two unnamed instances take the component's name "Bolt", and the second gets ":0"
            // appended; the third keeps its own name.
            Assert.Equal(new[] { "Bolt", "Bolt:0", "Spare" }, bolts.Select(instance => instance.Name).ToArray());
            // All three instances share one definition, the bolt component.
            Assert.True(bolts.All(instance => instance.Child == bolts[0].Child));
            Assert.Equal(new[] { 2, 1, 0 }, bolts[0].Child.Bodies.Cast<Body>().Single().Meshes.Cast<Mesh>().Single().Indices.ToArray());
            Assert.Equal(new Point3d(5, 0, 0), bolts[0].ChildToParentTransform.transform(Point3d.kOrigin));
            // The hidden instance was given no transform and comes in at identity.
            Assert.Equal(Matrix3d.Identity, bolts[1].ChildToParentTransform);
            Assert.Equal(Color.Blue.ToArgb(), bolts[1].Material.DiffuseColor.ToArgb());
            Assert.Equal(0.25, bolts[1].Material.Opacity);
            Assert.False(Visible(document, top, bolts[1]));
            Assert.True(Visible(document, top, bolts[0]));

            // The opened document is added as an asset of the document that was created before
            // opening.
            Assert.Same(document, illustration.Assets.OfType<DocumentAsset>().Single().Asset);
        }

        [Fact]
        public void AFileTheConverterMakesNothingOfIsAnError()
        {
            // No model is stored for this file name, so the open fails and leaves exactly one
            // outcome, an error.
            TranslatorOpenResults results = Open();
            Assert.False(results.Succeeded);
            Assert.Equal(OutcomeSeverity.Error, OutcomeManager.Instance.GetOutcomes().Single().Severity);
        }
    }
}
