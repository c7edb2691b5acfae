/*
 * Writes the visible part of a table annotation to a CSV file. The table comes from the execute
 * context. Columns listed in ColumnsVisibilityIndex are collected together with their index, and
 * rows listed in RowsVisibilityIndex are collected in view order. A save dialog repeats until the
 * chosen path is usable. TableView.SaveCurrentView then writes the UTF-8 file. Errors are gathered
 * in the OutcomeManager singleton, which is cleared first, and are reported through one
 * OutcomeDialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.UI.Controls.Utility;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using OutcomeDialog = Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// This class supports exporting the visible content of a table annotation to a CSV file.
    /// </summary>
    public class CommandExportTableAnnotation : Command
    {
        /// <summary>
        /// Initializes a new instance of the CommandExportTableAnnotation class.
        /// </summary>
        /// <param name="application"> The Application instance </param>
        public CommandExportTableAnnotation(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandExportTableAnnotation;
            }
        }

        public override bool Enabled
        {
            get
            {
                // Availability depends only on the application being present; whether a table is
                // actually in the context is checked in OnExecute.
                return Application != null;
            }
        }

        protected override void OnExecute()
        {
            if (Application == null || Application.ActiveDocument == null)
            {
                return;
            }

            // The table's context menu item carries the table it is for.
            Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton button = ExecuteContext as Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton;
            // When invoked from a ribbon button, the table comes from the button's Tag; otherwise
            // the context itself is cast. Any other context gives null and the command does
            // nothing.
            TableAnnotation tableAnnotation = (button != null ? button.Tag : ExecuteContext) as TableAnnotation;
            if (tableAnnotation == null)
            {
                return;
            }

            TableView tableView = tableAnnotation.TableView;

            // Collect the visible columns with their visibility index
            Dictionary<ViewColumn, int> visibleColumns = new Dictionary<ViewColumn, int>();
            Dictionary<int, int> columnsVisibilityIndex = tableAnnotation.ColumnsVisibilityIndex;
            foreach (ViewColumn column in tableView.Columns)
            {
                // A column whose ID is missing from the visibility map counts as hidden and is
                // left out of the export.
                if (columnsVisibilityIndex.ContainsKey(column.ColumnID))
                {
                    int visibilityIndex = columnsVisibilityIndex[column.ColumnID];
                    // The column's visibility index goes to SaveCurrentView along with the column.
                    visibleColumns.Add(column, visibilityIndex);
                }
            }

            // Collect the visible rows
            List<ViewRow> visibleRows = new List<ViewRow>();
            Dictionary<int, int> rowsVisibilityIndex = tableAnnotation.RowsVisibilityIndex;
            foreach (ViewRow row in tableView.Rows)
            {
                // Rows keep the TableView order; only the presence of the ID in the map matters,
                // not its index value.
                if (rowsVisibilityIndex.ContainsKey(row.RowID))
                {
                    visibleRows.Add(row);
                }
            }

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.InitialDirectory = Application.ApplicationInstance.GeneralAppSettings.mFileSaveDialogState.strLastUsedFolder;
            saveDialog.AutoUpgradeEnabled = false;
            saveDialog.Filter = Properties.Resources.ExportSaveDialogFilterText + "|*.csv";
            saveDialog.AddExtension = true;
            saveDialog.DefaultExt = ".csv";
            saveDialog.Title = Properties.Resources.ExportSaveDialogTitle;
            // Colons are replaced because Windows file names cannot contain them, so "Table:1" is
            // offered as "Table 1".
            saveDialog.FileName = tableAnnotation.DisplayName.Replace(":", " ");

            OutcomeManager outcomeManager = OutcomeManager.Instance;
            // Clearing outcomes here means the HasErrorOutcomes check at the end sees only errors
            // from this export.
            outcomeManager.ClearOutcomes();

            OutcomeDialog outcomeDialog = new OutcomeDialog();
            outcomeDialog.HelpTopic = "LINK_ID_PARTSLIST.htm";

            bool retry = false;
            FileInfo fileInfo = null;
            // Cancelling the dialog ends the command with nothing written. A problem path shows a
            // message and reopens the dialog. A usable path, whether new or an existing writable
            // file, leaves the loop.
            do
            {
                retry = false;
                if (saveDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                bool pathTooLong = false;
                try
                {
                    fileInfo = new FileInfo(saveDialog.FileName);
                }
                catch (PathTooLongException)
                {
                    // Constructing FileInfo can throw for an overlong path. In that case fileInfo
                    // is not assigned, and the short-circuit below keeps it from being used.
                    pathTooLong = true;
                }

                if (pathTooLong || FileUtility.IsPathTooLong(fileInfo))
                {
                    Outcome pathOutcome = new PathTooLongOutcome();
                    outcomeDialog.ShowDialog(pathOutcome);
                    // After an overlong path the suggested name resets to the view's Name, not the
                    // annotation's DisplayName.
                    saveDialog.FileName = tableView.Name.Replace(":", " ");
                    retry = true;
                }
                else if (File.Exists(fileInfo.FullName))
                {
                    if (fileInfo.IsReadOnly)
                    {
                        Outcome readOnlyOutcome = new FileReadOnlyOutcome(saveDialog.FileName);
                        outcomeDialog.ShowDialog(readOnlyOutcome);
                        retry = true;
                    }
                    else if (FileUtility.IsFileInUse(fileInfo))
                    {
                        Outcome inUseOutcome = new FileInUsedOutcome(saveDialog.FileName);
                        outcomeDialog.ShowDialog(inUseOutcome);
                        retry = true;
                    }
                }
            } while (retry);

            OutcomeManager.Instance.ClearOutcomes();

            FileStream fileStream = null;
            StreamWriter writer = null;
            bool saved = false;
            try
            {
                string fileName = saveDialog.FileName;
                // FileMode.Create overwrites an existing file, which the loop above has already
                // checked is neither read-only nor in use.
                fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                writer = new StreamWriter(fileStream, Encoding.UTF8);
                saved = tableView.SaveCurrentView(writer, visibleRows, visibleColumns);
                // The last used folder is stored even when SaveCurrentView returns false; it is
                // skipped only if an exception is thrown earlier.
                Application.ApplicationInstance.GeneralAppSettings.mFileSaveDialogState.strLastUsedFolder = Path.GetDirectoryName(fileName);
            }
            catch (Exception ex)
            {
                // Exceptions are recorded rather than rethrown, so saved stays false and the
                // failure dialog below appears.
                OutcomeManager.Instance.AddExceptioin(ex);
            }
            finally
            {
                // The writer is closed before the stream so its buffered text is flushed into the
                // file.
                if (writer != null)
                {
                    writer.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            // Failure is reported when the writer returned false or any error outcome was
            // recorded, such as an exception caught above.
            if (!saved || OutcomeManager.Instance.HasErrorOutcomes())
            {
                Outcome failedOutcome = new Outcome(Properties.Resources.FailedExportTableAnnotationMessage, OutcomeSeverity.Error);
                OutcomeManager.Instance.PushOutcome(failedOutcome);
                outcomeDialog.ShowDialog(failedOutcome);
            }
        }
    }
}
