/*
 * Tests the Word add-in against a live Word instance and, in most tests, a running illustration
 * program. Each test gets a fresh Word application, a new blank document and an add-in built on
 * that application from the constructor, so the tests share nothing on the Word side. They cover
 * how BackendContext records linked files, snapshots and table annotations in the document's
 * custom XML parts. They also cover how the add-in's commands relocate a linked file, refresh a
 * parts list in a content control and close unused program documents. Helpers save an illustration
 * file, run the program in its own window, and answer a modal file dialog by timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Messages;
using Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects;
using Tests.Documents;
using Xunit;
using Word = Microsoft.Office.Interop.Word;
using Objects = Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects;
using ProgramTableAnnotation = Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation;

namespace Tests.WordAddIn
{
    /// <summary>
    /// The Word add-in as Word loads it, in a new Word document.
    /// </summary>
    [Collection("Framework")]
    public class WordAddInTests
    {
        /// <summary>
        /// xUnit constructs the class anew for each test, so each test starts its own Word
        /// application.
        /// </summary>
        protected readonly Word.Application mWord = new Word.Application();
        protected readonly Word.Document mWordDocument;
        protected readonly PublisherAddIn mAddIn;

        public WordAddInTests()
        {
            object missing = Missing.Value;
            // Missing.Value passed by reference fills each optional argument of the COM
            // Documents.Add call, giving a blank document.
            mWordDocument = mWord.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            // The add-in is given the application, not a document; tests pass the document to
            // BackendContext themselves or reach it through a content control.
            mAddIn = new PublisherAddIn(mWord);
        }

        [Fact]
        public void TheLinksAreKeptInTheDocumentsOwnCustomXmlPart()
        {
            // A part of another add-in is left as it is.
            mWordDocument.CustomXMLParts.Add("<Other><Snapshots/></Other>", Missing.Value);
            // With only another add-in's part present, the document is not yet seen as holding the
            // add-in's data.
            Assert.False(BackendContext.IsValid(mWordDocument));
            // The links go to the document given, not to another document that is active.
            object missing = Missing.Value;
            // The second document becomes Word's active one, so the checks below show each call
            // writes to the document it is passed.
            Word.Document active = mWord.Documents.Add(ref missing, ref missing, ref missing, ref missing);

            // Three snapshots over two files: snapshot-1 and snapshot-3 share a.publisher.
            BackendContext.AddToUniqueIdToFilePathMap(mWordDocument, "snapshot-1", "/models/a.publisher");
            BackendContext.AddToUniqueIdToFilePathMap(mWordDocument, "snapshot-2", "/models/b.publisher");
            BackendContext.AddToUniqueIdToFilePathMap(mWordDocument, "snapshot-3", "/models/a.publisher");
            // AddTableAnnotation gives the annotation's index: "17" gets 0, "23" the next index 1,
            // and "17" again returns its existing 0 instead of a new entry.
            Assert.Equal(0, BackendContext.AddTableAnnotation(mWordDocument, "17"));
            Assert.Equal(1, BackendContext.AddTableAnnotation(mWordDocument, "23"));
            Assert.Equal(0, BackendContext.AddTableAnnotation(mWordDocument, "17"));
            // Two parts in all, the other add-in's and one more, so every link and annotation went
            // into a single part.
            Assert.Equal(2, mWordDocument.CustomXMLParts.Count);
            // The file list holds each path once, in the order first added, though three snapshots
            // were mapped.
            Assert.Equal(new[] { "/models/a.publisher", "/models/b.publisher" }, BackendContext.GetLinkedPublisherFileList(mWordDocument));
            Assert.Equal("23", BackendContext.GetTableAnnotation(mWordDocument, 1));

            // A removed file leaves its place, so the snapshots of the files after it keep theirs.
            Assert.True(BackendContext.RemoveLinkedPublisherFile(mWordDocument, "/models/a.publisher"));
            // Removing a.publisher dropped its snapshots too, snapshot-3 among them.
            Assert.False(BackendContext.IsContainsSnapshot(mWordDocument, "snapshot-3"));
            Assert.Equal("/models/b.publisher", BackendContext.GetLinkedPublisherFilePath(mWordDocument, "snapshot-2"));
            Assert.Equal(new[] { "/models/b.publisher" }, BackendContext.GetLinkedPublisherFileList(mWordDocument));
            // Replacing a path that is not linked gives -1.
            Assert.Equal(-1, BackendContext.ReplaceLinkedPublisherFile(mWordDocument, "/models/c.publisher", "/models/d.publisher"));
            // A file that is not linked is removed without touching the others.
            BackendContext.RemoveLinkedPublisherFile(mWordDocument, "/models/c.publisher");
            Assert.Equal(new[] { "/models/b.publisher" }, BackendContext.GetLinkedPublisherFileList(mWordDocument));
            // The part count is unchanged by the removals, and the active document still has no
            // parts at all.
            Assert.Equal(2, mWordDocument.CustomXMLParts.Count);
            Assert.Equal(0, active.CustomXMLParts.Count);
        }

        [Fact]
        public void ALinkedFileIsRelocatedToTheFileChosenInItsDialog()
        {
            // A unique name under the temp folder, written empty so the file exists on disk for
            // the dialog to accept.
            string moved = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".publisher");
            System.IO.File.WriteAllText(moved, "");
            try
            {
                // The old path sits in a folder named gone under the temp folder, which the test
                // never creates.
                string old = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gone", "a.publisher");
                BackendContext.AddToUniqueIdToFilePathMap(mWordDocument, "snapshot-1", old);
                CommandRelocationFileContext context = new CommandRelocationFileContext { OldFilePath = old };
                // The timer is started before the command runs, so it ticks on the message loop of
                // the dialog the command shows and fills it in.
                AnswerFileDialog(moved);
                mAddIn.CommandManager.ExecuteCommand(CommandRelocationFile.UniqueIdentifier, context);
                Assert.Equal(moved, context.NewFilePath);

                // The relocation itself is applied through BackendContext; it returns 0 for the
                // one linked file, where an unlinked path gave -1 in the test above.
                Assert.Equal(0, BackendContext.ReplaceLinkedPublisherFile(mWordDocument, context.OldFilePath, context.NewFilePath));
                Assert.Equal(moved, BackendContext.GetLinkedPublisherFilePath(mWordDocument, "snapshot-1"));
            }
            finally
            {
                // The temp file is deleted whether or not the asserts pass.
                System.IO.File.Delete(moved);
            }
        }

        /// <summary>
        /// Saves an illustration with a storyboard (two snapshots and the transition between them)
        /// and a parts list of two parts, closed again, in the program.
        /// </summary>
        static string SaveIllustration(IllustrationApplication program)
        {
            IllustrationDocument document = program.NewDocument();
            IllustrationSheet sheet = (IllustrationSheet)((ModelDocument)document).ActiveModelSheet;
            // The new storyboard entry goes into the sequence of the sheet's own storyboard entry,
            // with that entry as its parent.
            StoryboardSequenceEntry storyboard = sheet.StoryboardSequenceEntry.Storyboard.Sequence.AddStoryboardSequenceEntry("Assembly", sheet.StoryboardSequenceEntry);
            // Start, a transition, then End: the reading test checks these three by type and takes
            // End at index 2.
            storyboard.Storyboard.Sequence.AddSnapshotSequenceEntry("Start", storyboard);
            storyboard.Storyboard.Sequence.AddTransitionSequenceEntry(2.0, storyboard);
            storyboard.Storyboard.Sequence.AddSnapshotSequenceEntry("End", storyboard);

            // A master table with id 1; each AddColumn takes a key, used by SetOriginalValue
            // below, and the heading shown.
            TableMaster master = new TableMaster(document, 1, TableType.Illustration);
            master.AddColumn("ITEM", "Item");
            master.AddColumn("PART", "Part Number");
            string[][] parts = { new[] { "1", "Bolt" }, new[] { "2", "Nut" } };
            foreach (string[] part in parts)
            {
                Autodesk.Catalyst.Components.Model.Objects.DataRow row = master.AddRow(null);
                row.SetOriginalValue("ITEM", part[0]);
                row.SetOriginalValue("PART", part[1]);
            }
            // A view with the same id 1 shows the master; it is added to the document's table
            // views and placed as an annotation on the sheet's model.
            TableView view = new TableView(document, 1, master);
            ((ModelDocument)document).TableViews.Add(view);
            ComponentDefinition model = ((ModelSheet3D)sheet).Model.ComponentDefinition;
            model.Annotations.Add(new ProgramTableAnnotation(model, view, new Point2d(10, 10)));

            // The "N" format gives the Guid as 32 digits without hyphens, so two calls in one test
            // save two different files.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "word-" + Guid.NewGuid().ToString("N") + ".nov");
            document.Storage.SaveNative(file);
            // Closing after saving means Document.Open in the tests must load the file into the
            // program again.
            document.Close();
            return file;
        }

        [Fact]
        public void TheProgramsStoryboardsSnapshotsAndTablesAreReadThroughItsAutomationServer()
        {
            using (IllustrationApplication program = new IllustrationApplication())
            {
                string file = SaveIllustration(program);
                try
                {
                    Objects.Document document = Objects.Document.Open(file);
                    Assert.Equal(file, document.FileName);
                    Assert.Equal(1, program.Application.Documents.Count);
                    Objects.Storyboard storyboard = document.Storyboards.Single();
                    Assert.Equal("Assembly", storyboard.Name);
                    // The three entries come back in the order they were added, the two snapshots
                    // sharing one type and the transition another.
                    Assert.Equal(new ushort[] { 1, 2, 1 }, storyboard.SequenceEntries.Select(entry => entry.SequenceEntryType));
                    Objects.Snapshot end = (Objects.Snapshot)storyboard.SequenceEntries[2];
                    Assert.Equal("End", end.Name);
                    // FindSnapshot returns the same object, not a new wrapper, for the snapshot's
                    // unique id.
                    Assert.Same(end, document.FindSnapshot(end.UniqueID));

                    // Read again once set invalid, the entries are there once each.
                    storyboard.SetInValid();
                    // After SetInValid the entries are read again and the list is unchanged, with
                    // no entry duplicated.
                    Assert.Equal(new ushort[] { 1, 2, 1 }, storyboard.SequenceEntries.Select(entry => entry.SequenceEntryType));

                    Objects.TableAnnotation table = end.TableAnnotations.Single();
                    // A Preview column comes between the two columns the table was given, so part
                    // numbers are at index 2 of each row.
                    Assert.Equal(new[] { "Item", "Preview", "Part Number" }, table.SortedVisibleCanvasColumns);
                    Assert.Equal(new[] { "1", "Bolt", "2", "Nut" }, table.SortedVisibleCanvasRows.SelectMany(row => new[] { row[0].StringValue, row[2].StringValue }));
                    Assert.Same(table, end.FindTableAnnotationByUniqueId(table.UniqueId));

                    // Opening the file again finds the document open.
                    Objects.Document.Open(file);
                    Assert.Equal(1, program.Application.Documents.Count);
                }
                finally
                {
                    System.IO.File.Delete(file);
                }
            }
        }

        [Fact]
        public void APartsListIsUpdatedFromTheSnapshotsTableKeepingTheWidthsOfItsColumnsByHeading()
        {
            using (IllustrationApplication program = new IllustrationApplication())
            {
                string file = SaveIllustration(program);
                try
                {
                    Objects.Snapshot end = (Objects.Snapshot)Objects.Document.Open(file).Storyboards.Single().SequenceEntries[2];
                    // The annotation's unique id is recorded in the Word document; the returned
                    // index is the publish area the tag refers to.
                    int publishArea = BackendContext.AddTableAnnotation(mWordDocument, end.TableAnnotations.Single().UniqueId);
                    object missing = Missing.Value;
                    Word.ContentControl control = mWordDocument.ContentControls.Add(Word.WdContentControlType.wdContentControlRichText, ref missing);
                    // The tag built from the snapshot and the publish area is how the update
                    // command finds which table belongs in this control.
                    control.Tag = Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Utility.StringUtility.AssemblingPartsListTagString(end, publishArea);

                    // The list as it was placed, its columns then sized by the user, and a table
                    // of another list left in the control.
                    Word.Table placed = control.Range.Tables.Add(control.Range, 2, 3, ref missing, ref missing);
                    string[] headings = { "Item", "Description", "Part Number" };
                    // Widths by heading: Item 40, Description 100, Part Number 200 points.
                    float[] widths = { 40f, 100f, 200f };
                    for (int c = 1; c <= 3; ++c)
                    {
                        placed.Cell(1, c).Range.Text = headings[c - 1];
                        placed.Columns[c].Width = widths[c - 1];
                    }
                    // A second, one-cell table in the same range; after the update only one table
                    // is left.
                    control.Range.Tables.Add(control.Range, 1, 1, ref missing, ref missing);

                    // The context carries the control and snapshot in and UpdatedFlag out.
                    CommandUpdatePartslistContext context = new CommandUpdatePartslistContext { ContentControl = control, SnapshotObj = end };
                    mAddIn.CommandManager.ExecuteCommand("Command_Update_Partslist", context);
                    Assert.True(context.UpdatedFlag);
                    Assert.Equal(1, control.Range.Tables.Count);
                    Word.Table table = control.Range.Tables[1];
                    // Word ends every cell's text with a paragraph mark and an end-of-cell mark,
                    // hence the "\r\a" on each expected value.
                    Assert.Equal(new[] { "Item\r\a", "Preview\r\a", "Part Number\r\a" }, Enumerable.Range(1, table.Columns.Count).Select(c => table.Cell(1, c).Range.Text));
                    // Columns 1 and 3 of rows 2 and 3 hold item and part number; column 2 is
                    // Preview and is not checked.
                    Assert.Equal(new[] { "1\r\a", "Bolt\r\a", "2\r\a", "Nut\r\a" }, new[] { table.Cell(2, 1), table.Cell(2, 3), table.Cell(3, 1), table.Cell(3, 3) }.Select(cell => cell.Range.Text));
                    // A heading row plus one row per part.
                    Assert.Equal(3, table.Rows.Count);
                    // Item and Part Number keep the widths set by hand since their headings match
                    // columns of the placed table; Description has no new column.
                    Assert.Equal(40f, table.Columns[1].Width);
                    Assert.Equal(200f, table.Columns[3].Width);
                }
                finally
                {
                    System.IO.File.Delete(file);
                }
            }
        }

        [Fact]
        public void TheUnusedLinkedFilesAreClosedInTheProgram()
        {
            using (IllustrationApplication program = new IllustrationApplication())
            {
                string used = SaveIllustration(program);
                string unused = SaveIllustration(program);
                try
                {
                    Objects.Document.Open(used);
                    Objects.Document unusedDocument = Objects.Document.Open(unused);
                    Assert.Equal(2, program.Application.Documents.Count);
                    List<Objects.Document> closed = new List<Objects.Document>();
                    // Every document the add-in reports closed is collected.
                    mAddIn.MessageManager.FileClosed += (sender, e) => closed.Add(e.Document);

                    CommandCloseUnusedFilesContext context = new CommandCloseUnusedFilesContext();
                    // Only the unused document is named in the context; the used one must stay
                    // open.
                    context.UnusedDocuments.Add(unusedDocument);
                    mAddIn.CommandManager.ExecuteCommand(CommandCloseUnusedFiles.UniqueIdentifier, context);
                    Assert.Equal(new[] { unusedDocument }, closed);
                    Assert.Equal(used, program.Application.Documents.Cast<Autodesk.Catalyst.Components.Framework.Objects.Document>().Single().Storage.Filename);
                }
                finally
                {
                    System.IO.File.Delete(used);
                    System.IO.File.Delete(unused);
                }
            }
        }

        /// <summary>
        /// The program as its start runs it in its own main window.
        /// </summary>
        sealed class RunningIllustrator : Tests.CommonCommands.RunningProgram
        {
            /// <summary>
            /// Starts the program when constructed; the base class's Start is given null and true.
            /// </summary>
            public RunningIllustrator()
            {
                Start(null, true);
            }

            public Autodesk.Catalyst.Components.Framework.Objects.Application Application
            {
                get { return mApplication; }
            }

            /// <summary>
            /// The active document's model given a part, then a parts list made of it with the
            /// ribbon's command; gives the table.
            /// </summary>
            public ProgramTableAnnotation AddPartsList()
            {
                ((ComponentInstance)PlacePart().Object).Number = "Bolt";
                // The ribbon command makes the parts list from the placed part numbered Bolt.
                Execute(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.CommandCreatePartsListForRibbon);
                // Assert.Single fails unless the model has exactly one annotation, and returns it.
                return (ProgramTableAnnotation)Assert.Single(((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition.Annotations);
            }
        }

        [Fact]
        public void ADocumentClosedFromTheAddInLeavesTheProgramAndTheOtherDocumentWithItsPartsList()
        {
            using (RunningIllustrator program = new RunningIllustrator())
            {
                ProgramTableAnnotation table = program.AddPartsList();
                // Taken while the first document is still active, before FileNew makes another one
                // active.
                ModelDocument first = (ModelDocument)program.Application.ActiveDocument;
                program.Application.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFileNew].Execute();
                program.AddPartsList();
                // Both saved, as the files linked in Word are; the add-in holds the second as the
                // program's automation server gives it.
                program.Application.ActiveDocument.ClearDirty();
                first.ClearDirty();
                // After FileNew the automation server's active document is the second one, wrapped
                // the way the add-in holds documents.
                Objects.Document second = new Objects.Document(new Autodesk.Catalyst.Novastar.Automation.Application().ActiveDocument);
                // The first document's MDI child form; its MDI parent is the main window run
                // below.
                Form window = (Form)first.DefaultWindow.MDIChild;
                // left doubles as the timer's state: null before the command runs, an empty array
                // after it, and the documents left once read.
                object[] left = null;
                bool sized = false;
                // A Windows Forms timer ticks on the thread running the main window's loop, so the
                // command and the checks both run inside that loop, 400 ms apart.
                using (Timer timer = new Timer { Interval = 400 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        if (left == null)
                        {
                            // Close Unused Files, the second document the unused one.
                            left = new object[0];
                            CommandCloseUnusedFilesContext context = new CommandCloseUnusedFilesContext();
                            context.UnusedDocuments.Add(second);
                            // Returning after the command leaves the loop at least one more
                            // interval to process the close before the checks.
                            mAddIn.CommandManager.ExecuteCommand(CommandCloseUnusedFiles.UniqueIdentifier, context);
                            return;
                        }
                        // Stopped first so no third tick runs.
                        timer.Stop();
                        left = program.Application.Documents.Cast<object>().ToArray();
                        // Whether the first document's window still matches its form's client area
                        // after the other document closed.
                        sized = first.DefaultWindow.Size == window.ClientSize;
                        first.ClearDirty();
                        // Closing the main window ends Application.Run below; the first document
                        // was marked clean again just before.
                        window.MdiParent.Close();
                    };
                    timer.Start();
                    // Blocks until the second tick closes the window; the asserts then check what
                    // the ticks recorded.
                    System.Windows.Forms.Application.Run(window.MdiParent);
                }
                Assert.Equal(new object[] { first }, left);
                Assert.True(sized);
                // The first document's parts list is the very annotation object made at the start.
                Assert.Same(table, Assert.Single(((ModelSheet3D)first.ActiveModelSheet).Model.ComponentDefinition.Annotations));
            }
        }

        /// <summary>
        /// Answers the next file dialog with the file, as the user types its name and accepts it.
        /// </summary>
        static void AnswerFileDialog(string file)
        {
            // Ticks every 200 ms on the thread's message loop, including a modal dialog's loop,
            // until it finds a window to answer.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                // The open forms are copied to a list first, since clicking the button can close a
                // form and change the collection mid-loop.
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                {
                    // Each form and all its nested controls are searched for an editable drop-down
                    // combo box, taken as the file name box.
                    ComboBox name = Within(form).OfType<ComboBox>().FirstOrDefault(box => box.DropDownStyle == ComboBoxStyle.DropDown);
                    // The accept button is the one whose text reads Open once the ampersand
                    // marking its access key is removed.
                    Button accept = Within(form).OfType<Button>().FirstOrDefault(button => button.Text.Replace("&", "") == "Open");
                    if (name != null && accept != null)
                    {
                        // Disposing stops the timer, so the dialog is answered only once.
                        timer.Dispose();
                        name.Text = file;
                        accept.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }

        static IEnumerable<Control> Within(Control control)
        {
            // Yields the control, then each child's subtree in turn, depth first.
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Within));
        }
    }
}
