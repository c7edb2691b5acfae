using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Xunit;
using Globals = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals;

namespace Tests.AnnotationsUI
{
    /// <summary>
    /// The parts list of an illustration as the program makes and edits it: its rows read from the
    /// parts of the model, the rows shown chosen in the table's edit dialog, its columns in the
    /// dialog's customize view.
    /// </summary>
    [Collection("Framework")]
    public class PartsListTests : Tests.CommonCommands.RunningProgram
    {
        ComponentDefinition ModelDefinition
        {
            get { return ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition; }
        }

        /// <summary>
        /// A model of parts with the given part numbers, as a translator loads it.
        /// </summary>
        void PlaceParts(params string[] numbers)
        {
            PathedObject part = PlacePart();
            ((ComponentInstance)part.Object).Number = numbers[0];
            ComponentInstance top = (ComponentInstance)part.ToArray()[2];
            foreach (string number in numbers.Skip(1))
                top.Child.ReferencedComponentInstances.Add(Document.CreateComponentDefinition()).Number = number;
        }

        /// <summary>
        /// Answers the next dialog of the type the program shows, as the user does with it.
        /// </summary>
        static void AnswerDialog<T>(Action<T> answer) where T : Form
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                T dialog = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault();
                if (dialog == null || !dialog.Visible)
                    return;
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        /// <summary>
        /// The item of the menu a right click over the selected table shows.
        /// </summary>
        RibbonControlButton MenuItem(string command)
        {
            ContextMenuEventQuerySourceContext query = new ContextMenuEventQuerySourceContext(ContextMenuCanvasTrigger.Instance, Document.DefaultWindow);
            mApplication.EventManager.ContextMenuEvents.FireQuerySource(query);
            RibbonControls menu = new RibbonControls();
            mApplication.EventManager.ContextMenuEvents.FireQueryContents(new ContextMenuEventQueryContentsContext(menu, query.Source, ContextMenuCanvasTrigger.Instance, Document.DefaultWindow));
            return menu.OfType<RibbonControlButton>().Single(item => item.UniqueIdentifier == command);
        }

        [Fact]
        public void APartsListHasARowForEachPartNumberAndShowsTheRowsCheckedInItsEditDialog()
        {
            PlaceParts("Bolt", "Nut", "Bolt");
            Execute(Globals.CommandCreatePartsListForRibbon);
            TableAnnotation table = (TableAnnotation)Assert.Single(ModelDefinition.Annotations);
            TableView view = table.TableView;
            Assert.Equal(2, view.Rows.Count);
            int quantity = view.GetColumn("Quantity").ColumnID;
            Assert.Equal("2", view.GetCellValue(view.Rows[0].RowID, quantity));
            Assert.Equal(2, view.Rows[0].DataRow.GetReferencedComponentInstances().Count);

            // Edit Parts List from the table's menu: the second row unchecked, then OK.
            AnswerDialog<TableViewEditDialog>(dialog =>
            {
                DataGridView grid = Within(dialog).OfType<DataGridView>().Single();
                grid.Rows[1].Cells["Select"].Value = false;
                ((Button)dialog.AcceptButton).PerformClick();
            });
            RibbonControlButton edit = MenuItem(Globals.CommandEditTableAnnotation);
            edit.Handler.OnClick(edit);
            Assert.Equal(new[] { view.Rows[0].RowID }, table.RowsVisibilityIndex.Keys);
            mApplication.TransactionManager.Undo();
            Assert.Equal(2, table.RowsVisibilityIndex.Count);
        }

        /// <summary>
        /// The rows the table holds, from the top down, once the command (Undo, Redo) is run as
        /// the user runs it.
        /// </summary>
        int[] RowsAfter(string command, TableAnnotation table)
        {
            Run(command);
            return Rows(table);
        }

        static int[] Rows(TableAnnotation table)
        {
            return table.CanvasRows.Children.OrderBy(row => row.Position.y).Select(row => row.RowID).ToArray();
        }

        /// <summary>
        /// The size of the table, then the widths of its columns and the heights of its rows, as
        /// they are shown.
        /// </summary>
        static float[] Sizes(TableAnnotation table)
        {
            return new[] { table.ScaledWidth, table.ScaledHeight }.Concat(table.SortedVisibleCanvasColumns().Select(column => column.Width))
                .Concat(table.SortedVisibleCanvasRows(true).Select(row => row.Height)).ToArray();
        }

        [Fact]
        public void UndoAndRedoOfAnEditThatHidesARowShowTheRowAgainAndHideItAgain()
        {
            PlaceParts("Bolt", "Nut", "Washer");
            Execute(Globals.CommandCreatePartsListForRibbon);
            TableAnnotation table = (TableAnnotation)Assert.Single(ModelDefinition.Annotations);
            int[] all = table.TableView.Rows.Select(row => row.RowID).ToArray();
            float[] sizes = Sizes(table);

            // Edit Parts List from the table's menu: Bolt's Show box unchecked, then OK.
            AnswerDialog<TableViewEditDialog>(dialog =>
            {
                DataGridView grid = Within(dialog).OfType<DataGridView>().Single();
                grid.Rows[0].Cells["Select"].Value = false;
                ((Button)dialog.AcceptButton).PerformClick();
            });
            RibbonControlButton edit = MenuItem(Globals.CommandEditTableAnnotation);
            edit.Handler.OnClick(edit);
            Assert.Equal(all.Skip(1), Rows(table));

            Assert.Equal(all, RowsAfter(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandUndo, table));
            // Bolt's row made again is as high as it was, and the table as large.
            Assert.Equal(sizes, Sizes(table));
            Assert.Equal(all.Skip(1), RowsAfter(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandRedo, table));
        }

        [Fact]
        public void TheExportOfTheTablesContextMenuWritesItsRows()
        {
            PlaceParts("Bolt", "Nut");
            Execute(Globals.CommandCreatePartsListForRibbon);
            TableAnnotation table = (TableAnnotation)Assert.Single(ModelDefinition.Annotations);

            // The Export item of the table's menu clicked.
            RibbonControlButton export = MenuItem(Globals.CommandExportTableAnnotation);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "parts-list-menu.csv");
            System.IO.File.Delete(file);
            AnswerFileDialog(file);
            export.Handler.OnClick(export);
            Assert.Equal(3, System.IO.File.ReadAllLines(file).Length);
            System.IO.File.Delete(file);
        }

        [Fact]
        public void AColumnTakenOutInTheCustomizeViewDialogIsHiddenInThePartsList()
        {
            PlaceParts("Bolt", "Nut");
            Execute(Globals.CommandCreatePartsListForRibbon);
            TableAnnotation table = (TableAnnotation)Assert.Single(ModelDefinition.Annotations);
            ViewColumn quantity = table.TableView.GetColumn("Quantity");
            Assert.Contains(quantity.ColumnID, table.ColumnsVisibilityIndex.Keys);

            // Customize View: Quantity taken out of the shown columns, then OK in both dialogs.
            AnswerDialog<TableViewEditDialog>(dialog =>
            {
                AnswerDialog<TableColumnSelectDialog>(columns =>
                {
                    ListBox shown = Within(columns).OfType<TableLayoutPanel>().Single().Controls.OfType<ListBox>().Single();
                    shown.SelectedItem = shown.Items.Cast<ViewColumnWrapper>().Single(column => column.ViewColumn == quantity);
                    Within(columns).OfType<Button>().Single(button => button.Text == "Remove").PerformClick();
                    ((Button)columns.AcceptButton).PerformClick();
                });
                Within(dialog).OfType<Button>().Single(button => button.Text == "Customize View").PerformClick();
                ((Button)dialog.AcceptButton).PerformClick();
            });
            Execute(Globals.CommandEditTableAnnotation, table);
            Assert.DoesNotContain(quantity.ColumnID, table.ColumnsVisibilityIndex.Keys);
            mApplication.TransactionManager.Undo();
            Assert.Contains(quantity.ColumnID, table.ColumnsVisibilityIndex.Keys);
        }

        /// <summary>
        /// The program started in its main window, the document's window 600 by 400, with a parts
        /// list of a bolt and a nut made by the ribbon's command.
        /// </summary>
        TableAnnotation StartWithPartsList()
        {
            Start(null, true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new System.Drawing.Size(600, 400));
            PlaceParts("Bolt", "Nut");
            Execute(Globals.CommandCreatePartsListForRibbon);
            return (TableAnnotation)Assert.Single(ModelDefinition.Annotations);
        }

        /// <summary>
        /// The mouse brought to a point of the document's window, pressed there, moved by (dx, dy)
        /// with the button held and let go.
        /// </summary>
        void Drag(int x, int y, int dx, int dy)
        {
            Move(x, y);
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Move(x + dx, y + dy);
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x + dx, y + dy, 0));
        }

        /// <summary>
        /// A click on the parts list selects it and shows its grips; its lower right grip dragged
        /// makes the table the size the pointer gives from where each drag began: twice larger, then
        /// smaller down near the size it was made at (its least: the pictures' column and rows are
        /// made at the pictures' size), then no narrower for a drag past its least width.
        /// </summary>
        [Fact]
        public void AClickOnThePartsListShowsItsGripsAndItsCornerGripSizesItByEachDrag()
        {
            TableAnnotation table = StartWithPartsList();
            float[] sizes = Sizes(table);
            Func<int> right = () => (int)(table.WindowPosition.x + table.ScaledWidth), bottom = () => (int)(table.WindowPosition.y + table.ScaledHeight);
            Click(right() - 20, bottom() - 5);
            Assert.Contains(Document.Manipulators, manipulator => manipulator is Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators.ManipulatorForTableAnnotation);

            Drag(right(), bottom(), 30, 20);
            Drag(right(), bottom(), 30, 20);
            Assert.Equal(sizes[0] + 60, table.ScaledWidth, 0);
            Assert.Equal(sizes[1] + 40, table.ScaledHeight, 0);
            Drag(right(), bottom(), -50, -30);
            Assert.Equal(sizes[0] + 10, table.ScaledWidth, 0);
            Assert.Equal(sizes[1] + 10, table.ScaledHeight, 0);
            Drag(right(), bottom(), -150, 10);
            Assert.Equal(sizes[0] + 10, table.ScaledWidth, 0);
            Assert.Equal(sizes[1] + 20, table.ScaledHeight, 0);
        }

        /// <summary>
        /// The parts list selected by a click, then pressed on its body (right of the model's
        /// browser drawn over its left part) and dragged, moves by the drag.
        /// </summary>
        [Fact]
        public void ThePartsListSelectedByAClickAndDraggedByItsBodyMovesByTheDrag()
        {
            TableAnnotation table = StartWithPartsList();
            double left = table.WindowPosition.x, top = table.WindowPosition.y;
            int x = (int)(left + table.ScaledWidth - 20), y = (int)(top + table.ScaledHeight / 2);
            Click(x, y);
            Drag(x, y, 40, 30);
            Assert.Equal(left + 40, table.WindowPosition.x, 0);
            Assert.Equal(top + 30, table.WindowPosition.y, 0);
        }

        /// <summary>
        /// With the real pointer under the start's loop, the pointer moved over a picture cell of
        /// the selected parts list (where the picture's tooltip is asked for), then a click on the
        /// empty window: the program goes on and the click takes the parts list out of the selection.
        /// </summary>
        [Fact]
        public void ThePointerOverAPictureCellOfTheSelectedPartsListLeavesTheProgramRunning()
        {
            TableAnnotation table = StartWithPartsList();
            int x = (int)(table.WindowPosition.x + table.ScaledWidth), y = (int)(table.WindowPosition.y + table.ScaledHeight);
            Click(x - 20, y - 5);
            float picture = table.SortedVisibleCanvasColumns().TakeWhile(column => !column.ViewColumn.IsThumbnail).Sum(column => column.Width) + 5;
            Form window = (Form)Document.DefaultWindow.MDIChild;
            Func<int, int, string> to = (left, top) =>
            {
                System.Drawing.Point at = window.PointToScreen(new System.Drawing.Point(left, top));
                return "mousemove " + at.X + " " + at.Y;
            };
            string[] steps = { to((int)(table.WindowPosition.x + picture), y - 5), to(400, 300) + " click 1" };
            int ticks = 0, selected = -1;
            using (Timer timer = new Timer { Interval = 400 })
            {
                timer.Tick += (sender, e) =>
                {
                    if (ticks == steps.Length)
                    {
                        timer.Stop();
                        selected = Document.SelectionSet.Count;
                        window.MdiParent.Close();
                        return;
                    }
                    System.Diagnostics.Process.Start("xdotool", steps[ticks++]).WaitForExit();
                };
                // Unchanged, the document asks nothing when the window closes.
                Document.ClearDirty();
                timer.Start();
                System.Windows.Forms.Application.Run(window.MdiParent);
            }
            Assert.Equal(0, selected);
        }

        /// <summary>
        /// The picture column of the selected parts list, made wider than its picture by the corner
        /// grip, then its left edge's grip dragged to the right: the column becomes narrower by the
        /// drag (its grip on the edge as drawn), down to its picture's size (not its own width).
        /// </summary>
        [Fact]
        public void ThePictureColumnOfThePartsListMadeWiderIsMadeNarrowerByTheGripOnItsLeftEdge()
        {
            Start(null, true);
            // The browser drawn over the window's left part hidden, as the user hides it.
            Run(Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn.Globals.CommandBrowserVisibility);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new System.Drawing.Size(600, 400));
            PlaceParts("Bolt", "Nut");
            Execute(Globals.CommandCreatePartsListForRibbon);
            TableAnnotation table = (TableAnnotation)Assert.Single(ModelDefinition.Annotations);
            int x = (int)(table.WindowPosition.x + table.ScaledWidth), y = (int)(table.WindowPosition.y + table.ScaledHeight);
            Click(x - 20, y - 5);
            Drag(x, y, 120, 0);

            CanvasColumn[] columns = table.SortedVisibleCanvasColumns().ToArray();
            CanvasColumn picture = columns.Single(column => column.ViewColumn.IsThumbnail);
            float width = picture.Width;
            x = (int)(table.WindowPosition.x + columns.TakeWhile(column => column != picture).Sum(column => column.Width));
            y = (int)(table.WindowPosition.y + table.ScaledHeight / 2);
            Drag(x, y, 10, 0);
            Assert.Equal(width - 10, picture.Width, 0);
        }
    }
}
