/*
 * Runs the update commands of the program on a component whose provider information points at a
 * temporary source file, and checks the state each check reports, path changes made through
 * dialogs or a chosen file, and the re-reading of an assembly's occurrences. The constructor
 * writes both temporary files so they exist with a write time before any test runs. Linked places
 * a part, links its definition to the first file and selects it. Dispose removes both files and
 * the documents a test put into InventorServer.Documents.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor;
using Inventor;
using Tests.CommonCommands;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using UpdateGlobals = Autodesk.Catalyst.Novastar.UI.Update.Plugin.Globals;

namespace Tests.EditUI
{
    /// <summary>
    /// The update commands as the program runs them on a component loaded from a source file.
    /// </summary>
    [Collection("Framework")]
    public class UpdateTests : RunningProgram, IDisposable
    {
        /// <summary>
        /// Each test instance gets two new paths in the temporary folder, named by fresh GUIDs, so
        /// tests do not share a file.
        /// </summary>
        readonly string mSource = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ipt");
        readonly string mOther = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ipt");

        public UpdateTests()
        {
            File.WriteAllText(mSource, "part");
            File.WriteAllText(mOther, "part");
        }

        /// <summary>
        /// Dispose runs first; then both files are deleted and InventorServer.Documents emptied, so
        /// documents registered by one test do not reach the next. File.Delete does nothing for a
        /// file a test has already deleted.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
            File.Delete(mSource);
            File.Delete(mOther);
            InventorServer.Documents.Clear();
        }

        /// <summary>
        /// A component of the document's model read from the source file, selected.
        /// </summary>
        ComponentDefinitionInformation Linked(out ComponentInstance instance)
        {
            // Pop drops the last element of the placed part's path, leaving a path whose Object is
            // the component instance; that shorter path is what gets selected, so the commands act
            // on the instance. The provider information goes on the instance's definition, Child,
            // and is returned so a test can set its recorded time.
            PathedObject path = PlacePart();
            path.Pop();
            instance = (ComponentInstance)path.Object;
            ComponentDefinitionInformation information = new ComponentDefinitionInformation(Document._StorageProvider) { FullFileName = mSource };
            instance.Child.ProviderInformation = information;
            Document.SelectionSet.Clear();
            Document.SelectionSet.Add(path);
            return information;
        }

        [Fact]
        public void FileStatusComparesTheRecordedTimeWithTheSourceWithinAnInstantsBand()
        {
            ComponentDefinitionInformation information = Linked(out ComponentInstance instance);
            DateTime written = File.GetLastWriteTimeUtc(mSource);

            // The recorded time is set relative to the file's actual write time: 0.5 s later still
            // counts as UpToDate and 2 s later as OutOfDate, so the tolerance lies between them; 2
            // s earlier gives OOD, and a deleted file gives MISSING. ToFileTimeUtc turns each
            // DateTime into the file-time count the information stores.
            information.SourceFileLastModifyTimeUtc = written.AddSeconds(0.5).ToFileTimeUtc();
            Run(UpdateGlobals.CommandCheckFileStatus);
            Assert.Equal(SourceFileState.UpToDate, instance.SourceFileState);

            information.SourceFileLastModifyTimeUtc = written.AddSeconds(2).ToFileTimeUtc();
            Run(UpdateGlobals.CommandCheckFileStatus);
            Assert.Equal(SourceFileState.OutOfDate, instance.SourceFileState);

            // The source saved after it was read.
            information.SourceFileLastModifyTimeUtc = written.AddSeconds(-2).ToFileTimeUtc();
            Run(UpdateGlobals.CommandCheckFileStatus);
            Assert.Equal(SourceFileState.OOD, instance.SourceFileState);

            File.Delete(mSource);
            Run(UpdateGlobals.CommandCheckFileStatus);
            Assert.Equal(SourceFileState.MISSING, instance.SourceFileState);
        }

        [Fact]
        public void SetUpdatePathsChangesThePathEditedInTheListOnOk()
        {
            ComponentDefinitionInformation information = Linked(out ComponentInstance instance);
            bool clicked = false, edited = false;
            // The command runs its dialogs modally, so the test cannot act between them; a Windows
            // Forms timer ticking every 200 ms on the message loop those dialogs run plays the
            // user instead. Each tick finds the open forms by type name and takes at most one
            // step: fill in and accept the path dialog, or open it once from the list, or, after
            // the edit, press OK on the list.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                Form[] forms = System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray();
                Form path = forms.FirstOrDefault(form => form.GetType().Name == "ModifyUpdatePath");
                Form list = forms.FirstOrDefault(form => form.GetType().Name == "ShowAllUpdatePaths");
                // The path dialog is looked for first because the list stays open underneath it;
                // clicked keeps the list's Change button from being pressed again on later ticks.
                if (path != null)
                {
                    Within(path).OfType<TextBox>().Single().Text = mOther;
                    ((Button)path.AcceptButton).PerformClick();
                    edited = true;
                }
                else if (list != null && !clicked)
                {
                    // The user clicks the Change button of the component's row (posted, as a click
                    // comes, so that its dialog runs outside this tick).
                    clicked = true;
                    DataGridView grid = Within(list).OfType<DataGridView>().Single();
                    // OnCellContentClick is protected, so it is reached by reflection, with the
                    // Operation column of row 0, the linked component's row.
                    grid.BeginInvoke((Action)(() => typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["Operation"].Index, 0) })));
                }
                else if (list != null && edited)
                {
                    // The timer is disposed before OK closes the list, so no tick runs after the
                    // command has returned.
                    timer.Dispose();
                    Within(list).OfType<Button>().Single(button => button.Name == "button_Ok").PerformClick();
                }
            };
            timer.Start();
            Run(UpdateGlobals.CommandSetUpdatePaths);
            Assert.Equal(mOther, information.FullFileName);
        }

        [Fact]
        public void UpdateReadsTheSelectedComponentAgainFromItsChangedSourceFile()
        {
            // An assembly holding the part once, inserted through the conversion server's stand-in.
            ServerDocument part = new ServerDocument { DisplayName = "Bolt", FullFileName = mSource };
            ServerDocument assembly = new ServerDocument { DisplayName = "Gear", FullFileName = mOther };
            assembly.Occurrences.Add(new ServerOccurrence { Name = "Bolt:1", Definition = part });
            InventorServer.Documents[mSource] = part;
            InventorServer.Documents[mOther] = assembly;
            // The insert command is given the assembly file, mOther, and the inserted model is the
            // last instance of the top-level definition; Bolt:2 is added to the assembly
            // afterwards, so only the update can bring it into the model.
            mApplication.CommandManager.Commands[Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileInsert].Execute(mOther);
            ComponentInstance model = ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition.ReferencedComponentInstances.Cast<ComponentInstance>().Last();

            assembly.Occurrences.Add(new ServerOccurrence { Name = "Bolt:2", Definition = part });
            // The selection path is built from the scene's top node through the sheet down to the
            // inserted instance.
            PathedObject path = new PathedObject();
            path.Push(((ModelSheet3D)Document.ActiveModelSheet).Scene.TopNode);
            path.Push(Document.ActiveModelSheet);
            path.Push(model);
            Document.SelectionSet.Clear();
            Document.SelectionSet.Add(path);
            Run(UpdateGlobals.CommandUpdateAll);

            Assert.Equal(new[] { "Bolt:1", "Bolt:2" }, model.Child.ReferencedComponentInstances.Cast<ComponentInstance>().Select(instance => instance.Name).ToArray());
        }

        [Fact]
        public void ReplaceFromLocalPointsTheComponentAtTheFileChosenAsOneUndoStep()
        {
            ComponentDefinitionInformation information = Linked(out ComponentInstance instance);
            // The answer is set before the command opens its file dialog; the replacement is a
            // single undo step, so one undo restores mSource.
            AnswerFileDialog(mOther);
            Run(UpdateGlobals.CommandReplaceFromLocal);
            Assert.Equal(mOther, information.FullFileName);

            Run(Names.Commands.CommandUndo);
            Assert.Equal(mSource, information.FullFileName);
        }
    }
}
