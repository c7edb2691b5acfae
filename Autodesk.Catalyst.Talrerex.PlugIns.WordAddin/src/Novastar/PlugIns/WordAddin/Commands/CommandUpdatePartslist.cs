/*
 * Rebuilds the Word table inside a parts-list content control from a table annotation held in a
 * snapshot. Execute parses the control's tag for a publish area index, looks up the annotation's
 * unique id, rewrites the tag and picks the target table. It then resizes the table to a header
 * row plus the annotation's visible rows and columns, and fills in text and thumbnail pictures.
 * RecordColumnSize and RestoreColumnSize run before and after the rebuild, so a column whose
 * heading text survives keeps its old width. Once the context cast succeeds, every return path
 * sets UpdatedFlag.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.Word;
using System.Reflection;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    class CommandUpdatePartslist : Command
    {
        public const string UniqueIdentifier = "Command_Update_Partslist";

        public CommandUpdatePartslist(PublisherAddIn addin) : base(addin) { }

        public override void Execute(CommandContext args)
        {
            CommandUpdatePartslistContext context = args as CommandUpdatePartslistContext;
            if (null == context)
                return;

            ContentControl contentControl = context.ContentControl;
            Objects.Snapshot snapshot = context.SnapshotObj;
            int tableIndexOfCurrentSnapshot = context.TableIndexOfCurrentSnapshot;

            string fieldTitleString = "";
            int fieldNameIndex = 0;
            int fieldPublishArea = -1;
            if (!Utility.StringUtility.ParserPartsListTagString(contentControl.Tag, out fieldTitleString, out fieldNameIndex, out fieldPublishArea))
            {
                // Something went wrong with this partslist field, delete it
                context.UpdatedFlag = true;
                return;
            }

            if (fieldPublishArea < 0)
            {
                // Something went wrong with this partslist field, delete it
                context.UpdatedFlag = true;
                return;
            }

            // The id is looked up on the application's active document, not on the document that
            // owns the content control.
            string caUniqueId = Objects.BackendContext.GetTableAnnotation(Globals.ThisAddIn.Application.ActiveDocument, fieldPublishArea);
            if (caUniqueId == null || caUniqueId.Length <= 0)
            {
                context.UpdatedFlag = true;
                return;
            }

            // A null result is handled only after the target table is chosen, so that the stale
            // table can be deleted.
            Objects.TableAnnotation ca = snapshot.FindTableAnnotationByUniqueId(caUniqueId);

            // Set the tag to be ready for the new publish area ID
            contentControl.Tag = Utility.StringUtility.AssemblingPartsListTagString(snapshot, fieldPublishArea);

            Microsoft.Office.Interop.Word.Table table = contentControl.Range.Tables[1];
            // A single-column, four-row table is treated as a frame whose third row holds nested
            // tables. The context index is incremented and clamped to the nested count: 0 selects
            // table 1, and 5 with three nested tables selects table 3. The incremented value is
            // not written back to the context.
            if (table.Columns.Count == 1 && table.Rows.Count == 4)
            {
                Microsoft.Office.Interop.Word.Cell cell = table.Cell(3, 1);
                if (cell.Tables.Count >= 1)
                {
                    ++tableIndexOfCurrentSnapshot;
                    if (tableIndexOfCurrentSnapshot > cell.Tables.Count) tableIndexOfCurrentSnapshot = cell.Tables.Count;
                    table = cell.Tables[tableIndexOfCurrentSnapshot];
                }
            }

            if (null == ca)
            {
                table.Delete();
                context.UpdatedFlag = true;
                return;
            }

            // Widths must be read now, because the column deletions below discard them.
            RecordColumnSize(context, table);

            // Adjust the table according to the current PartList
            while (table.Columns.Count > 1)
                table.Columns[1].Delete();
            // Deleting down to one column and then adding Count - 1 leaves exactly Count columns;
            // for example, 4 visible columns gives 1 + 3.
            for (int i = 0; i < ca.SortedVisibleCanvasColumns.Count - 1; ++i)
            {
                object designerBehavior = System.Reflection.Missing.Value; // Leave behavior as default
                table.Columns.Add(ref designerBehavior);
            }
            while (table.Rows.Count > 1)
                table.Rows[1].Delete();
            // Rows end up as one header row plus one row per visible row.
            for (int i = 0; i < ca.SortedVisibleCanvasRows.Count; ++i)
            {
                object designerBehavior = System.Reflection.Missing.Value; // Leave behavior as default
                table.Rows.Add(ref designerBehavior);
            }


            // Add the content of the Publish Area to the Word tableAnnotation
            for (int r = 1; r <= ca.SortedVisibleCanvasRows.Count + 1; ++r) // Rows.Count + 1, because we add the first row for the column headers
            {
                for (int c = 1; c <= ca.SortedVisibleCanvasColumns.Count; ++c)
                {
                    Microsoft.Office.Interop.Word.Cell cell = table.Cell(r, c);
                    if (1 == r)
                    {
                        cell.Range.Text = ca.SortedVisibleCanvasColumns[c - 1];
                    }
                    else
                    {
                        // r - 2 skips the header row and converts to the zero-based list, so Word
                        // row 2 reads data row 0.
                        Objects.TableCell tableCell = ca.SortedVisibleCanvasRows[r - 2][c - 1];
                        switch (tableCell.Type)
                        {
                            case Objects.TableCell.CellType.CellType_String:
                                cell.Range.Text = tableCell.StringValue;
                                break;

                            case Objects.TableCell.CellType.CellType_Thumbnail:
                                // The thumbnail is inserted through a temporary file, with linking
                                // and saving left at Word's defaults. Cell types other than string
                                // and thumbnail leave the cell untouched.
                                string filename = Path.GetTempFileName();
                                tableCell.ThumbnailValue.Save(filename);
                                object linkToFile = System.Reflection.Missing.Value;
                                object saveWithDocument = System.Reflection.Missing.Value;
                                object range = System.Reflection.Missing.Value;
                                cell.Range.InlineShapes.AddPicture(filename, ref linkToFile, ref saveWithDocument, ref range);
                                break;
                        }
                    }
                }
            }

            // This runs after the fill because the header cells now hold the new column names used
            // as keys.
            RestoreColumnSize(context, table);

            // Delete extra tables, that was the unused tables that can be used by the other PartList.
            while (contentControl.Range.Tables.Count > 1)
            {
                // Index 2 is deleted on each pass because each deletion shifts the remaining
                // tables down.
                Table extraTable = contentControl.Range.Tables[2];
                extraTable.Delete();
            }
            context.UpdatedFlag = true;
        }

        /// <summary>
        /// Heading text is read in the same way here and in RestoreColumnSize, so the keys match,
        /// including any end-of-cell characters that Word includes in Range.Text.
        /// </summary>
        private void RecordColumnSize(CommandUpdatePartslistContext context, Microsoft.Office.Interop.Word.Table table)
        {
            // Remember the size of the current column
            if (table.Rows.Count < 1)
                return;

            // Use column heading to identify column
            for (int i = 1; i <= table.Columns.Count; ++i)
            {
                Microsoft.Office.Interop.Word.Cell cell = table.Cell(1, i);
                string heading = cell.Range.Text;
                float width = table.Columns[i].Width;
                context.AddToColumnWidthMap(heading, width);
            }
        }

        /// <summary>
        /// Only columns whose heading was recorded get a width back; new headings keep the width
        /// Word gave them.
        /// </summary>
        private void RestoreColumnSize(CommandUpdatePartslistContext context, Microsoft.Office.Interop.Word.Table table)
        {
            // Restore the remembered size of the column
            if (table.Rows.Count < 1)
                return;

            for (int i = 1; i <= table.Columns.Count; ++i)
            {
                Microsoft.Office.Interop.Word.Cell cell = table.Cell(1, i);
                string heading = cell.Range.Text;
                if (context.IsColumnInColumnWidthMap(heading))
                    table.Columns[i].Width = context.GetWidthForColumn(heading);
            }
        }
    }
}
