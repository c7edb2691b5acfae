/*
 * Dialog that lists the given update paths one row per entry, in list order, so a row index is
 * also the index into the list. Rows for unsupported paths show a not-supported text and a
 * disabled Change button. Supported rows show the original path, in red when its file is invalid.
 * Clicking Change opens ModifyUpdatePath on that row's UpdatePath; on OK, the path is added to or
 * removed from ChangedUpdatePaths according to whether it now differs from the original, and the
 * OK button stays enabled only while that map has entries. The caller reads ChangedUpdatePaths
 * after the dialog returns OK.
 */
#region Using Directives

using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Novastar.UI.Update.Properties;
using Autodesk.Catalyst.Novastar.UI.Update.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using CommonDialog = Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog;

#endregion

namespace Autodesk.Catalyst.Novastar.UI.Update.UI
{
    public partial class ShowAllUpdatePaths : CommonDialog
    {
        private List<UpdatePath> mUpdatePaths;

        /// <summary>
        /// Keyed by OriginalPath, so repeated edits of one file keep a single entry holding the
        /// same UpdatePath object.
        /// </summary>
        private Dictionary<string, UpdatePath> mchangedupdatepaths = new Dictionary<string, UpdatePath>();

        public Dictionary<string, UpdatePath> ChangedUpdatePaths
        {
            get { return mchangedupdatepaths; }
        }
         
        public ShowAllUpdatePaths(List<UpdatePath> updatePaths)
        {
            mUpdatePaths = updatePaths;

            InitializeComponent();

            FillShowAllUpdatePathsGrid();
        }

        #region Helper methods

        private  void FillShowAllUpdatePathsGrid()
        {
            // Clearing first keeps row indexes aligned with mUpdatePaths, which the click handler
            // relies on.
            dataGridView_ShowAllPaths.Rows.Clear();
            foreach (UpdatePath updataPath in mUpdatePaths)
            {
                if (!updataPath.IsUpdateSupport)
                {
                    // Only two cells are given; the Operation cell is then swapped for a disabled
                    // button cell so the row cannot be edited.
                    int rowIndex = dataGridView_ShowAllPaths.Rows.Add(new string[] 
                        { 
                            updataPath.ComponentName,                        
                            Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.PathTypeNotSupport                        
                        }
                    );

                    DataGridViewDisableButtonCell cell = new DataGridViewDisableButtonCell();
                    cell.Value = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.ChangeButtonText;
                    dataGridView_ShowAllPaths.Rows[rowIndex].Cells["Operation"] = cell;

                    // A disabled cell paints a greyed button, and the click handler ignores it.
                    cell.Enabled = false;

                    continue;
                }            

                string componentName = updataPath.ComponentName;
                string originalPath = updataPath.OriginalPath;                

                int index = dataGridView_ShowAllPaths.Rows.Add(new string[] 
                {
                    componentName,                    
                    originalPath
                });


                DataGridViewDisableButtonCell cell2 = new DataGridViewDisableButtonCell();
                cell2.Value = Autodesk.Catalyst.Novastar.UI.Update.Properties.Resources.ChangeButtonText;
                dataGridView_ShowAllPaths.Rows[index].Cells["Operation"] = cell2;
                cell2.Enabled = true;

                // Red marks an invalid file; the colour is reset after a successful edit.
                DataGridViewTextBoxCell pathCell = (DataGridViewTextBoxCell)(dataGridView_ShowAllPaths.Rows[index].Cells["UpdatePath"]);
                if (!updataPath.IsFilePathValid)
                {
                    pathCell.Style.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    pathCell.Style.ForeColor = this.ForeColor;
                }
            }            
        }
        #endregion

        private void dataGridView_ShowAllPaths_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridView_ShowAllPaths.Columns[e.ColumnIndex].Name != "Operation")
            {
                return;
            }

            // Header clicks arrive with a row index of -1.
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridViewCell cell = dataGridView_ShowAllPaths.Rows[e.RowIndex].Cells["Operation"];
            // Every filled row gets a DataGridViewDisableButtonCell in its Operation column, so
            // this cast finds one.
            DataGridViewDisableButtonCell butcell = cell as DataGridViewDisableButtonCell;
            
            if (!butcell.Enabled)
            {
                return;
            }

            // Valid because rows are added in list order and the grid forbids adding or deleting
            // rows.
            UpdatePath updatePath = mUpdatePaths[e.RowIndex];
            ModifyUpdatePath dlg = new ModifyUpdatePath(updatePath);
            
            DataGridViewTextBoxCell pathCell = (DataGridViewTextBoxCell)(dataGridView_ShowAllPaths.Rows[e.RowIndex].Cells["UpdatePath"]);

            if (DialogResult.OK == dlg.ShowDialog())
            {
                // The cell is refreshed from the same UpdatePath object the modify dialog was
                // given.
                pathCell.Value = updatePath.CurrentPath;
                pathCell.Style.ForeColor = this.ForeColor;          
                if (updatePath.IsUpdatePathChanged)
                {
                    mchangedupdatepaths[updatePath.OriginalPath] = updatePath;

                }
                else
                {
                    // Editing a path back to its original drops it from the changed set, e.g.
                    // A→B→A leaves no entry for A.
                    if (mchangedupdatepaths.ContainsKey(updatePath.OriginalPath))
                    {
                        mchangedupdatepaths.Remove(updatePath.OriginalPath);
                    }
                }
            }
            else
            {
                // On cancel, an invalid file keeps its red colour.
                if (updatePath.IsFilePathValid)
                {
                    pathCell.Style.ForeColor = this.ForeColor;
                }
            }

            // Recomputed after each click, so OK is disabled once every change has been reverted.
            button_Ok.Enabled = mchangedupdatepaths.Count > 0;
        }

        private void button_Ok_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult is what ShowDialog returns to CommandSetUpdatePaths.
            DialogResult=System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void button_Cancel_Click(object sender, System.EventArgs e)
        {
            DialogResult=System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
