/*
 * Tests that insert models into the started program's active 3D sheet and then run the commands
 * that work on them, reading the outcome back from the sheet's model definition. Each test
 * instance writes its source files (OBJ text, a drawing's XML text or placeholder assembly files)
 * into its own temporary folder, and the insert command reads them from there. InsertAssembly also
 * registers documents in InventorServer.Documents, keyed by file path, and the insert reads the
 * assembly's structure from that table. Dispose removes the folder and empties that table, so
 * nothing one test leaves behind reaches the next test in the shared "Framework" collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG;
using Autodesk.Catalyst.Novastar.UI.Explode.HUDs;
using Inventor;
using Tests.CommonCommands;
using Xunit;
using AnnotationsGlobals = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using SectionGlobals = Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn.Globals;
using ExplodeGlobals = Autodesk.Catalyst.Novastar.UI.Explode.PlugIn.Globals;
using UpdateGlobals = Autodesk.Catalyst.Novastar.UI.Update.Plugin.Globals;

namespace Tests.UICommands
{
    /// <summary>
    /// Models inserted through the insert command, and the commands that read them from the sheet:
    /// its scene, its parts list, the file status and update paths of their source files.
    /// </summary>
    [Collection("Framework")]
    public class InsertedModelTests : RunningProgram, IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance keeps the folders of separate tests apart, so files
        /// written by one test never collide with another's.
        /// </summary>
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "inserted-" + Guid.NewGuid().ToString("N"));

        public InsertedModelTests()
        {
            // Created before any test writes into it, because File.WriteAllText fails when the
            // directory is missing.
            Directory.CreateDirectory(mFolder);
        }

        void IDisposable.Dispose()
        {
            Dispose();
            // Deletes recursively, since the tests leave OBJ, DWG, IAM and IPT files in the
            // folder.
            Directory.Delete(mFolder, true);
            // Clears the paths InsertAssembly registered, so a later test can't resolve a file
            // through a leftover ServerDocument.
            InventorServer.Documents.Clear();
        }

        ModelSheet3D Sheet
        {
            // A cast rather than an as-cast: if the active sheet were not a 3D model sheet, the
            // test fails at once with an InvalidCastException instead of a later null reference.
            get { return (ModelSheet3D)Document.ActiveModelSheet; }
        }

        /// <summary>
        /// Inserts an OBJ file of the given text; the model's instance under the sheet's model.
        /// </summary>
        ComponentInstance InsertObj(string name, string obj)
        {
            // The ".obj" extension is what routes the file to the OBJ translator when the insert
            // command runs.
            string file = Path.Combine(mFolder, name + ".obj");
            File.WriteAllText(file, obj);
            Execute(CommandsGlobals.CommandFileInsert, file);
            // Takes Last on the assumption that each insert appends its instance after the ones
            // already there, so a second insert returns the new model.
            return Sheet.Model.ComponentDefinition.ReferencedComponentInstances.Cast<ComponentInstance>().Last();
        }

        /// <summary>
        /// Three parts within the box from the origin to [4, 2, 6].
        /// </summary>
        ComponentInstance InsertFasteners()
        {
            // The four vertices span x 0 to 4, y 0 to 2 and z 0 to 6. Each group ("g") becomes one
            // part, and the three triangles are taken from those same vertices, so the model's
            // bounds are that box.
            return InsertObj("fasteners", "v 0 0 0\nv 4 0 0\nv 4 2 0\nv 0 0 6\ng Nut\nf 1 2 3\ng Bolt\nf 1 2 4\ng Washer\nf 2 3 4\n");
        }

        /// <summary>
        /// Inserts an assembly of two bolts read through the host program's conversion server from
        /// a file on disk, selected.
        /// </summary>
        ComponentInstance InsertAssembly(out string file)
        {
            file = Path.Combine(mFolder, "gear.iam");
            string part = Path.Combine(mFolder, "bolt.ipt");
            // The assembly and part files only have to exist on disk. Their contents are never
            // parsed, because the structure comes from the ServerDocument objects registered
            // below.
            File.WriteAllText(file, "assembly");
            File.WriteAllText(part, "part");
            ServerDocument bolt = new ServerDocument { DisplayName = "Bolt", FullFileName = part };
            ServerDocument gear = new ServerDocument { DisplayName = "Gear", FullFileName = file };
            gear.Occurrences.Add(new ServerOccurrence { Name = "Bolt:1", Definition = bolt });
            gear.Occurrences.Add(new ServerOccurrence { Name = "Bolt:2", Definition = bolt });
            // The table is keyed by full path, and the insert of `file` looks the assembly up by
            // the path it is given. Bolt is registered as well, because both occurrences point at
            // it as their definition.
            InventorServer.Documents[part] = bolt;
            InventorServer.Documents[file] = gear;
            Execute(CommandsGlobals.CommandFileInsert, file);
            // Single holds because this helper is only called on a sheet with no earlier insert.
            ComponentInstance model = Sheet.Model.ComponentDefinition.ReferencedComponentInstances.Cast<ComponentInstance>().Single();
            Document.SelectionSet.Clear();
            // The selection path runs from the scene's top node through the sheet and the sheet's
            // own model instance down to the inserted model. This is the shape the update commands
            // expect for a picked model.
            Document.SelectionSet.Add(new PathedObject(new object[] { Sheet.Scene.TopNode, Sheet, Sheet.Model.ComponentInstance, model }));
            return model;
        }

        /// <summary>
        /// The top section plane goes through the centre of the model's bounds. For the fasteners'
        /// box from the origin to (4, 2, 6), that centre is (2, 1, 3).
        /// </summary>
        [Fact]
        public void ATopSectionPlaneCutsAnInsertedModelThroughItsCentre()
        {
            InsertFasteners();
            Execute(SectionGlobals.CommandCreateTopSectionPlane);
            // Planes are held in groups, so they are flattened before Single checks that the
            // command made exactly one plane.
            SectionPlane plane = Sheet.Model.ComponentDefinition.SectionPlanes.SelectMany(group => group).Single();
            Assert.True(new Point3d(2, 1, 3).isEqualTo(plane.Position), plane.Position.ToString());

            // Undone, the insert takes the model out of the scene again.
            Execute(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandUndo);
            // The first undo takes away the section plane and this second one takes away the
            // insert. With nothing left in the scene, the bounds' centre falls back to the origin.
            Execute(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandUndo);
            Assert.True(Sheet.Scene.ComputeBounds(true).Center.isEqualTo(Point3d.kOrigin));
        }

        [Fact]
        public void APartsListHasARowForEachPartOfEveryInsertedModelByItsName()
        {
            // Two separate inserts, so the parts list has to cover the parts of both models: three
            // parts from the fasteners and one from the cover.
            ComponentInstance fasteners = InsertFasteners();
            InsertObj("cover", "v 0 0 0\nv 1 0 0\nv 0 1 0\ng Lid\nf 1 2 3\n");
            // The model's definition is named after the file without its extension.
            Assert.Equal("fasteners", fasteners.Child.Name);

            Execute(AnnotationsGlobals.CommandCreatePartsListForRibbon);
            TableView view = ((TableAnnotation)Assert.Single(Sheet.Model.ComponentDefinition.Annotations)).TableView;
            // Column IDs are looked up by header text, not by position, so the reads below don't
            // depend on the order of the columns.
            int number = view.GetColumn("Part Number").ColumnID;
            int quantity = view.GetColumn("Quantity").ColumnID;
            // The rows follow insert order and then group order within each file, which gives Nut,
            // Bolt, Washer, Lid.
            Assert.Equal(new[] { "Nut", "Bolt", "Washer", "Lid" }, view.Rows.Select(row => view.GetCellValue(row.RowID, number)).ToArray());
            // Each part occurs once, so every quantity reads as the text "1".
            Assert.All(view.Rows, row => Assert.Equal("1", view.GetCellValue(row.RowID, quantity)));
        }

        [Fact]
        public void TheFileStatusComparesTheSourceWithTheTimeItWasInsertedOrUpdatedFrom()
        {
            // Right after the insert, the time stored with the model equals the file's last write
            // time, so the status is up to date.
            ComponentInstance model = InsertAssembly(out string file);
            Execute(UpdateGlobals.CommandCheckFileStatus);
            Assert.Equal(SourceFileState.UpToDate, model.SourceFileState);

            // A source older than the one read: the illustration is ahead of it.
            File.SetLastWriteTimeUtc(file, File.GetLastWriteTimeUtc(file).AddMinutes(-1));
            // Moving the file's time back one minute makes it differ from the stored time, which
            // turns the status to out of date.
            Execute(UpdateGlobals.CommandCheckFileStatus);
            Assert.Equal(SourceFileState.OutOfDate, model.SourceFileState);

            // Updated from it, the model is read at the file's time.
            Execute(UpdateGlobals.CommandUpdateAll);
            Execute(UpdateGlobals.CommandCheckFileStatus);
            Assert.Equal(SourceFileState.UpToDate, model.SourceFileState);
        }

        [Fact]
        public void ADrawingsModelHasTheFileStatusOfItsDrawingAndIsReplacedFromALocalFile()
        {
            string file = Path.Combine(mFolder, "plan.dwg"), other = Path.Combine(mFolder, "other.dwg");
            // The XML text is a minimal drawing: one triangle mesh in the model-space block,
            // enough for the drawing provider to make a model from it.
            File.WriteAllText(file, "<drawing><block name='*Model_Space'><mesh points='0,0,0 1,0,0 0,1,0' faces='0 1 2' /></block></drawing>");
            // The copy has identical contents, so the replace can only be seen through the file
            // name the provider information holds afterwards.
            File.Copy(file, other);
            Execute(CommandsGlobals.CommandFileInsert, file);
            ComponentInstance model = Sheet.Model.ComponentDefinition.ReferencedComponentInstances.Cast<ComponentInstance>().Single();
            // Replace from Local works on the selection, so the model is selected through the same
            // path form as in InsertAssembly.
            Document.SelectionSet.Add(new PathedObject(new object[] { Sheet.Scene.TopNode, Sheet, Sheet.Model.ComponentInstance, model }));
            Execute(UpdateGlobals.CommandCheckFileStatus);
            Assert.Equal(SourceFileState.UpToDate, model.SourceFileState);

            // The answer is queued before the command runs, because the command opens the file
            // dialog itself and waits on it.
            AnswerFileDialog(other);
            Execute(UpdateGlobals.CommandReplaceFromLocal);
            Assert.Equal(other, ((ModelSpaceInformation)model.Child.ProviderInformation).FullFileName);
        }

        /// <summary>
        /// Nothing selected (a click on empty space in the window), Replace from Local does nothing.
        /// </summary>
        [Fact]
        public void ReplaceFromLocalWithNothingSelectedLeavesTheModelAsItIs()
        {
            // Starts the program with a real window, which Click needs in order to pick in window
            // coordinates.
            Start(null, true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new System.Drawing.Size(600, 400));
            ComponentInstance model = InsertFasteners();
            // Within a 600 by 400 window, the point (5, 5) is at the corner, away from the model;
            // a click there clears the selection, as the next assertion checks.
            Click(5, 5);
            Assert.Empty(Document.SelectionSet);

            Execute(UpdateGlobals.CommandReplaceFromLocal);
            // Assert.Same checks that the one instance left is the very object that was inserted,
            // not a replacement read from a file.
            Assert.Same(model, Sheet.Model.ComponentDefinition.ReferencedComponentInstances.Cast<ComponentInstance>().Single());
        }

        [Fact]
        public void SetUpdatePathsListsTheInsertedModelWithItsSourceFile()
        {
            InsertAssembly(out string file);
            string[] row = null;
            // A Windows Forms timer ticks on the UI thread from the message loop, so it keeps
            // firing while the command's modal list is open. That is how the test reads the list
            // and closes it.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                // The form is matched by its type name, as it is found through
                // Application.OpenForms and not through a referenced type.
                Form list = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "ShowAllUpdatePaths");
                if (list == null)
                    return;
                // Disposed at the first tick that finds the list, so later ticks can't read or
                // close it a second time.
                timer.Dispose();
                DataGridView grid = Within(list).OfType<DataGridView>().Single();
                // Each row is joined as first cell, "|", then the UpdatePath cell. The assembly's
                // row is expected as "gear:1|" followed by the full path of gear.iam.
                row = grid.Rows.Cast<DataGridViewRow>().Select(cells => cells.Cells[0].Value + "|" + cells.Cells["UpdatePath"].Value).ToArray();
                list.Close();
            };
            timer.Start();
            Execute(UpdateGlobals.CommandSetUpdatePaths);
            // `row` stays null if the list never opened, and then the comparison with the expected
            // array fails.
            Assert.Equal(new[] { "gear:1|" + file }, row);
        }

        [Fact]
        public void AnInsertedModelsExplosionIsPutBackByCancelAndByUndo()
        {
            // Three 10 unit boxes 2 apart in z, each corner ten times (explode samples every
            // tenth coordinate).
            StringBuilder obj = new StringBuilder();
            // k / 10 counts through 24 corner slots, ten vertices each. Its low three bits pick x,
            // y and z of a 10-unit cube, and k / 80 (0, 1 or 2) lifts each box by 2 in z. For
            // example, k = 83 gives slot 8, corner (0, 0, 0) and box 1, which is the vertex (0, 0,
            // 2).
            for (int k = 0; k < 240; k++)
                obj.AppendFormat("v {0} {1} {2}\n", (k / 10 & 1) * 10, (k / 10 >> 1 & 1) * 10, (k / 10 >> 2 & 1) * 10 + k / 80 * 2);
            // Each box gets 26 triangles from its own 80 vertices, with a group line before the
            // first one. For t = 27 (box 1, triangle 1), the indices are 84 85 86, all 1-based,
            // and all lie within box 1's vertices 81 to 160.
            for (int t = 0; t < 78; t++)
                obj.Append(t % 26 == 0 ? "g Box" + t / 26 + "\n" : "").AppendFormat("f {0} {1} {2}\n", t / 26 * 80 + t % 26 * 3 + 1, t / 26 * 80 + t % 26 * 3 + 2, t / 26 * 80 + t % 26 * 3 + 3);
            ComponentInstance model = InsertObj("boxes", obj.ToString());
            PathedObject selected = new PathedObject(new object[] { Sheet.Scene.TopNode, Sheet });
            // The occurrence path (the sheet's model instance, then the inserted model) is turned
            // into the scene path a pick would give, and put after the top node and the sheet.
            foreach (object item in ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(new PathedObject(new object[] { Sheet.Model.ComponentInstance, model })))
                selected.Push(item);
            // A part's transform is read along the selected path extended by the model's
            // definition, its instance collection and the part. The translations are turned into
            // strings, so arrays can be compared directly and Distinct can count different places.
            Func<string[]> offsets = () => model.Child.ReferencedComponentInstances.Cast<ComponentInstance>().Select(part =>
                ((Matrix3d)part.GetTraitValue(ComponentInstanceTraitName.Transform, new PathedObject(selected.Cast<object>().Concat(new object[] { model.Child, model.Child.ReferencedComponentInstances, part }).ToArray()))).getTranslation().ToString()).ToArray();
            // The parts' translations before any explosion, which later undo and cancel must give
            // back exactly.
            string[] home = offsets();
            // Explodes the model through the command, the parts' places once exploded, then leaves the panel.
            Func<ExitState, string[]> explode = exit =>
            {
                // The selection is put back on each call, because the command and its panel may
                // change it.
                Document.SelectionSet.Clear();
                Document.SelectionSet.Add(selected);
                Execute(ExplodeGlobals.CommandExplodeAllParts);
                string[] exploded = offsets();
                ExplosionHUD panel = Document.DefaultWindow.HeadsUpDisplays.OfType<ExplosionHUD>().Single();
                // Ends the explode session as the panel's exit would, either cancelled or accepted
                // depending on `exit`.
                panel.ExplosionEvents.FireExplosionExit(panel, new ExitEventArgs(exit, false));
                return exploded;
            };

            // Exploded, the three boxes lie in three different places. After Cancel, each goes
            // back to its place from before.
            Assert.Equal(3, explode(ExitState.Cancel).Distinct().Count());
            Assert.Equal(home, offsets());
            // The same selection explodes again; kept, its undo puts the parts back.
            Assert.Equal(3, explode(ExitState.Ok).Distinct().Count());
            // One undo reverts the accepted explosion, which shows that it was recorded as a
            // single step.
            Execute(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandUndo);
            Assert.Equal(home, offsets());
        }
    }
}
