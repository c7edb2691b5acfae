/*
 * Drives the OBJ translator end to end. Each test writes OBJ text (and, where needed, an MTL file
 * and a PNG texture) into its own temporary folder, opens it hidden through the translator, and
 * checks the resulting illustration's groups, meshes and materials, or the warning the open
 * raised. The constructor loads the plug-ins and activates the translator before any test calls
 * Open, and Dispose releases the program before deleting the folder. Open clears the outcome list
 * before every open, so a test that reads outcomes sees only those of its own open.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.Translators
{
    /// <summary>
    /// The OBJ translator (Novastar.PlugIns.Obj), registered by the plug-in loader, reading files the test writes
    /// into the illustration as the insert command opens them (hidden, into the active one).
    /// </summary>
    [Collection("Framework")]
    public class ObjTranslatorTests : IDisposable
    {
        /// <summary>
        /// Program host for this test instance; Dispose releases it before the folder is removed.
        /// </summary>
        readonly Tests.Documents.IllustrationApplication mProgram = new Tests.Documents.IllustrationApplication();
        /// <summary>
        /// A new GUID ("N" format, 32 hex digits without dashes) per test instance keeps runs from
        /// sharing files, and relative names such as parts.mtl and wood.png resolve inside this
        /// folder.
        /// </summary>
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "obj-" + Guid.NewGuid().ToString("N"));
        readonly Translator mTranslator;

        public ObjTranslatorTests()
        {
            // Registered by the loader and activated as the start activates the modules.
            mProgram.Application.PlugIns.Load();
            // The lookup by unique identifier only finds the translator after PlugIns.Load has
            // registered it.
            mTranslator = mProgram.Application.Translators[Names.Translators.OBJ.UniqueIdentifier];
            // Activated once here so every Open call below reaches a working translator.
            mTranslator.Activate();
            Directory.CreateDirectory(mFolder);
        }

        public void Dispose()
        {
            mProgram.Dispose();
            // The recursive delete also removes the MTL and PNG files that tests write beside the
            // OBJ.
            Directory.Delete(mFolder, true);
        }

        /// <summary>
        /// Writes the text to the named file, then opens it hidden (OpenVisibly false), which
        /// attaches the model as an asset of the active illustration instead of showing a window.
        /// </summary>
        TranslatorOpenResults Open(string name, string obj)
        {
            string fileName = Path.Combine(mFolder, name);
            File.WriteAllText(fileName, obj);
            TranslatorOpenOptions options = mTranslator.CreateOpenOptions();
            options.FileName = fileName;
            options.OpenVisibly = false;
            // Cleared just before the open, so OutcomeManager.GetOutcomes().Single() in a test
            // counts only this open's outcomes.
            OutcomeManager.Instance.ClearOutcomes();
            return mTranslator.Open(options);
        }

        /// <summary>
        /// Both Single calls throw unless the group has exactly one body holding exactly one mesh,
        /// so this also checks the structure.
        /// </summary>
        static Mesh OnlyMesh(ComponentInstance instance)
        {
            return instance.Child.Bodies.Cast<Body>().Single().Meshes.Cast<Mesh>().Single();
        }

        [Fact]
        public void AnObjWithItsMaterialsBecomesTheIllustrationsAssetOfGroupsMeshesAndMaterials()
        {
            // The new illustration is the active one that the hidden open later attaches the model
            // to, as the last assertion checks.
            IllustrationDocument illustration = mProgram.NewDocument();
            // A 2×2 PNG is enough; map_Kd only needs a real file to point at.
            using (Bitmap picture = new Bitmap(2, 2))
                picture.Save(Path.Combine(mFolder, "wood.png"), ImageFormat.Png);
            // "red" has a near-zero opacity (d 0.01); "wood" is black (Kd 0 0 0) with Tr 0.7 and a
            // texture whose name follows the -s option's three numbers.
            File.WriteAllText(Path.Combine(mFolder, "parts.mtl"),
                "newmtl red\nKd 1 0 0\nd 0.01\n" +
                "newmtl wood\nKd 0 0 0\nTr 0.7\nmap_Kd -s 1 1 1 wood.png\n");
            // Five vertices, and texture coordinates whose V values are 0.25, -0.25 and 1; the
            // first group name contains a space.
            TranslatorOpenResults results = Open("box.obj",
                "mtllib parts.mtl\n" +
                "v 0 0 0\nv 2 0 0\nv 2 2 0\nv 0 2 0\nv 0 0 2\n" +
                "vt 0 0.25\nvt 1 -0.25\nvt 1 1\n" +
                "g Side Panel\nusemtl red\nf 1 2 3 4\n" +
                "g Lid\nusemtl wood\nf 1/1 2/2 5/3\nf -1 -2 -3\n");

            Assert.True(results.Succeeded);
            IllustrationDocument model = (IllustrationDocument)results.Documents.Single();
            Assert.Equal("box", model.DisplayName);
            Assert.Equal("box", model.GetTopLevelComponentDefinition().Name);
            ComponentInstance[] groups = model.GetTopLevelComponentDefinition().ReferencedComponentInstances.ToArray();
            // The space in "Side Panel" becomes an underscore, and the groups keep file order.
            Assert.Equal(new[] { "Side_Panel", "Lid" }, groups.Select(instance => instance.Child.Name).ToArray());

            // The quad is fanned from its first corner into two triangles of the 1-based
            // vertices, each corner its own point; normals are made for faces that have none.
            Mesh side = OnlyMesh(groups[0]);
            // The quad f 1 2 3 4 is fanned into (1,2,3) and (1,3,4), and no corner is shared, so
            // the indices simply count 0 to 5.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, side.Indices.ToArray());
            // Tracing the fan: corners 1,2,3 give (0,0,0),(2,0,0),(2,2,0) and corners 1,3,4 give
            // (0,0,0),(2,2,0),(0,2,0).
            Assert.Equal(new[] { new Point3f(0, 0, 0), new Point3f(2, 0, 0), new Point3f(2, 2, 0), new Point3f(0, 0, 0), new Point3f(2, 2, 0), new Point3f(0, 2, 0) },
                side.Payload.Coordinates.ToArray());
            // One generated normal per corner, six in all.
            Assert.Equal(6, side.Payload.Normals.Count);
            Assert.True(side.TwoSided);
            // A nearly invisible material is made faintly visible.
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), side.Material.DiffuseColor.ToArgb());
            // The material's d of 0.01 is raised to an opacity of 0.2.
            Assert.Equal(0.2, side.Material.Opacity);

            // The face of negative (relative) indices is left out; a textured material is opaque
            // and white where it was black; the texture's V is wrapped into [0,1] and flipped.
            Mesh lid = OnlyMesh(groups[1]);
            // Only f 1/1 2/2 5/3 survives; f -1 -2 -3 is dropped, leaving three indices.
            Assert.Equal(3, lid.Indices.Count);
            Assert.Equal(Path.Combine(mFolder, "wood.png"), lid.Material.DiffuseTexture.Filename);
            // With a diffuse texture, Kd 0 0 0 becomes white so the texture is not darkened.
            Assert.Equal(Color.White.ToArgb(), lid.Material.DiffuseColor.ToArgb());
            // Tr 0.7 does not lower the opacity of the textured material.
            Assert.Equal(1.0, lid.Material.Opacity);
            // V is wrapped into [0,1] and then flipped to 1−V: 0.25 gives 0.75; -0.25 wraps to
            // 0.75 and flips to 0.25; 1 gives 0.
            Assert.Equal(new[] { 0.75f, 0.25f, 0f }, lid.Payload.TextureCoordinates.Select(uv => uv.y).ToArray());

            // Opened hidden, the model is the asset of the illustration active when it was read.
            Assert.Same(model, illustration.Assets.OfType<DocumentAsset>().Single().Asset);
        }

        [Fact]
        public void AFaceWithANegativeCornerAndABackslashInsideALineLeaveTheRestOfTheFileRead()
        {
            // f 1 3 -1 is dropped for its negative corner, while f 1 2 3 still yields three
            // indices and the open succeeds.
            TranslatorOpenResults results = Open("mixed.obj", "v 0 0 0\nv 1 0 0\nv 0 1 0\nf 1 2 3\nf 1 3 -1\n");
            Assert.True(results.Succeeded);
            ComponentInstance group = ((IllustrationDocument)results.Documents.Single()).GetTopLevelComponentDefinition().ReferencedComponentInstances.Single();
            Assert.Equal(3, OnlyMesh(group).Indices.Count);

            // Only a backslash that ends a line joins the next one to it.
            results = Open("slash.obj", "g Side\\Panel\nv 0 0 0\nv 1 0 0\nv 0 1 0\nf 1 2 3\n");
            // Here the backslash sits inside "g Side\Panel", so the group line is not joined to
            // the following v line, and all three vertices and the face are read.
            Assert.True(results.Succeeded);
            group = ((IllustrationDocument)results.Documents.Single()).GetTopLevelComponentDefinition().ReferencedComponentInstances.Single();
            Assert.Equal(3, OnlyMesh(group).Indices.Count);
        }

        [Fact]
        public void MadeNormalsAreAveragedOverSharedCornersOnlyInASmoothingGroupThatIsOn()
        {
            // Two triangles folded along the edge of vertices 1 and 2: the first faces +z, the second +y.
            const string folded = "v 0 0 0\nv 1 0 0\nv 0 1 0\nv 0 0 1\n";
            const string faces = "f 1 2 3\nf 2 1 4\n";
            // both is the unit vector of (0,1,1), each nonzero component 1/√2 ≈ 0.70710677.
            Vector3f z = new Vector3f(0, 0, 1), y = new Vector3f(0, 1, 0), both = new Vector3f(0, 0.70710677f, 0.70710677f);
            // Cases: no s statement, "s off", "s 0" and "s 1". For f 1 2 3 the normal is
            // (1,0,0)×(0,1,0) = +z; for f 2 1 4 it is (-1,0,0)×(-1,0,1) = +y. Only with s 1 do
            // vertices 1 and 2, which both faces share, take the average (0,1,1)/√2.
            foreach (var test in new[] {
                Tuple.Create("none.obj", folded + faces, new[] { z, z, z, y, y, y }),
                Tuple.Create("off.obj", folded + "s off\n" + faces, new[] { z, z, z, y, y, y }),
                Tuple.Create("zero.obj", folded + "s 0\n" + faces, new[] { z, z, z, y, y, y }),
                Tuple.Create("on.obj", folded + "s 1\n" + faces, new[] { both, both, z, both, both, y }) })
            {
                TranslatorOpenResults results = Open(test.Item1, test.Item2);
                ComponentInstance group = ((IllustrationDocument)results.Documents.Single()).GetTopLevelComponentDefinition().ReferencedComponentInstances.Single();
                Vector3f[] normals = OnlyMesh(group).Payload.Normals.ToArray();
                Assert.Equal(test.Item3.Length, normals.Length);
                // Each normal must match within 1e-5 on the summed absolute component differences;
                // the message names the file and the corner.
                for (int i = 0; i < normals.Length; ++i)
                    Assert.True(Math.Abs(normals[i].x - test.Item3[i].x) + Math.Abs(normals[i].y - test.Item3[i].y) + Math.Abs(normals[i].z - test.Item3[i].z) < 1e-5f,
                        test.Item1 + " corner " + i + ": " + normals[i]);
            }
        }

        [Fact]
        public void AnObjOfNegativeIndicesOnlyIsRefusedWithAWarning()
        {
            // The only face uses negative indices, so dropping it leaves nothing to build.
            TranslatorOpenResults results = Open("relative.obj", "v 0 0 0\nv 1 0 0\nv 0 1 0\nf -3 -2 -1\n");
            Assert.False(results.Succeeded);
            Assert.Empty(results.Documents);
            // Single works because Open cleared earlier outcomes; the refusal leaves exactly one
            // outcome.
            Outcome warning = OutcomeManager.Instance.GetOutcomes().Single();
            Assert.Equal(OutcomeSeverity.Warning, warning.Severity);
            Assert.Contains("negative vertex indices", warning.Description);
        }
    }
}
