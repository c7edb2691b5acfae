/*
 * Lets the user choose, order, rename, create and delete the columns a table view shows. The
 * constructor copies the caller's visible columns (keyed by position) and hidden columns into
 * private collections and builds the controls. SetupUI then fills two list boxes and wires the
 * button handlers: an ordered list of shown columns and a sorted list of available ones. The
 * handlers move wrappers between the two lists, reorder the shown list, and record created and
 * deleted columns in two lists. After the dialog closes, the caller reads the outcome through
 * GetVisibleColumns, GetCustomDisplayNames, GetAddedColumns and GetDeletedColumns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.UI.Controls.Properties;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    public class TableColumnSelectDialog : CommonDialog
    {
        /// <summary>
        /// The steps run in this order because SetupUI reads both the copied collections and the
        /// controls that InitializeComponent creates. Only the dictionary and the list are copied.
        /// The wrapper objects are shared with the caller, so a rename that sets NewName is also
        /// seen through the caller's own collections, even if the dialog is then cancelled.
        /// </summary>
        public TableColumnSelectDialog(TableView tableView,
                                        Dictionary<int, ViewColumnWrapper> visibleColumns, 
                                        List<ViewColumnWrapper> hiddenColumns)
        {
            CopyDictionary<int, ViewColumnWrapper>(visibleColumns, mVisibleColumns);
            CopyList<ViewColumnWrapper>(hiddenColumns, mHiddenColumns);
            mTableView = tableView;
            InitializeComponent();
            SetupUI();
            // Delays are in milliseconds: a tip appears after 1 s, stays 5 s, and switching
            // between items waits 0.5 s. ShowAlways shows tips even when the form is not active.
            mTooltip.AutoPopDelay = 5000;
            mTooltip.InitialDelay = 1000;
            mTooltip.ReshowDelay = 500;
            mTooltip.ShowAlways = true;
        }

        /// <summary>
        /// Returns the columns in the order they now stand in the shown list, which reflects every
        /// Add, Remove, Up and Down. Each item is expected to be a ViewColumnWrapper, since the as
        /// cast gives null for anything else.
        /// </summary>
        public List<ViewColumn> GetVisibleColumns()
        {
            List<ViewColumn> viewColumns = new List<ViewColumn>();
            foreach(Object obj in mSelectedListBox.Items)
            {
                ViewColumnWrapper column = obj as ViewColumnWrapper;
                viewColumns.Add(column.ViewColumn);
            }
            return viewColumns;
        }

        /// <summary>
        /// Returns the live internal list, not a copy. It holds the columns created with the
        /// new-column button and not deleted since, whether or not the user moved them into the
        /// shown list.
        /// </summary>
        public List<ViewColumn> GetAddedColumns()
        {
            return mAddedColumns;
        }

        /// <summary>
        /// Also the live list. It holds every column deleted from the available list, including
        /// ones created and deleted in this same session, which are dropped from the added list at
        /// the same time.
        /// </summary>
        public List<ViewColumn> GetDeletedColumns()
        {
            return mRemovedColumns;
        }

        /// <summary>
        /// Maps each shown column to its NewName, which equals the original name when nothing was
        /// renamed; hidden columns are left out. Dictionary.Add throws if two wrappers in the list
        /// share one ViewColumn.
        /// </summary>
        public Dictionary<ViewColumn, string> GetCustomDisplayNames()
        {
            Dictionary<ViewColumn, string> viewColumnNameMap = new Dictionary<ViewColumn, string>();
            foreach (Object obj in mSelectedListBox.Items)
            {
                ViewColumnWrapper column = obj as ViewColumnWrapper;
                viewColumnNameMap.Add(column.ViewColumn, column.NewName);
            }

            return viewColumnNameMap;
        }

        #region Private member functions

        /// <summary>
        /// Copies entries one by one. Add cannot meet a duplicate key because the source is itself
        /// a dictionary and the target starts empty from its field initializer.
        /// </summary>
        private void CopyDictionary<TKey, TValue>(Dictionary<TKey, TValue> fromDict,
                                                    Dictionary<TKey, TValue> toDict)
        {
            foreach (TKey key in fromDict.Keys)
            {
                toDict.Add(key, fromDict[key]);
            }
        }

        private void CopyList<T>(List<T> fromList, List<T> toList)
        {
            toList.AddRange(fromList);
        }

        private void SetupUI()
        {
            // The integer keys are display positions, so ordering by key gives the column order,
            // and gaps in the keys do no harm. Example: keys 5, 0 and 2 are listed as 0, 2, 5.
            IEnumerable<ViewColumnWrapper> selectedColumns = from k in mVisibleColumns.Keys
                                                             orderby k
                                                             select mVisibleColumns[k];

            // The shown list must stay unsorted so that insertion order, and with it the Up and
            // Down moves, carries the column order. The available list below is sorted instead, so
            // its order means nothing.
            mSelectedListBox.Sorted = false;
            foreach (ViewColumnWrapper column in selectedColumns)
            {
                mSelectedListBox.Items.Add(column);
            }
            mSelectedListBox.DisplayMember = "DisplayName";
            mSelectedListBox.SelectedIndexChanged += new EventHandler(mSelectedListBox_SelectedIndexChanged);

            mAvailableListBox.Sorted = true;
            foreach (ViewColumnWrapper column in mHiddenColumns)
            {
                mAvailableListBox.Items.Add(column);
            }
            mAvailableListBox.DisplayMember = "DisplayName";
            mAvailableListBox.SelectedIndexChanged += new EventHandler(mAvailableListBox_SelectedIndexChanged);

            // Every action button starts disabled, and the SelectedIndexChanged handlers turn them
            // on once something is selected. OK and Cancel are left enabled.
            mBtnAdd.Enabled = false;
            mBtnAdd.Click += new EventHandler(mBtnAdd_Click);

            mBtnRemove.Enabled = false;
            mBtnRemove.Click += new EventHandler(mBtnRemove_Click);

            mBtnUp.Enabled = false;
            mBtnUp.Click += new EventHandler(mBtnUp_Click);

            mBtnDown.Enabled = false;
            mBtnDown.Click += new EventHandler(mBtnDown_Click);

            mBtnDeleteCol.Enabled = false;

            mBtnOK.Click += new EventHandler(mBtnOK_Click);

            mNewColumnBtn.Enabled = false;
        }

        /// <summary>
        /// Setting DialogResult before Close makes ShowDialog return OK. Cancel needs no handler
        /// because the designer gives mBtnCancel DialogResult.Cancel.
        /// </summary>
        private void mBtnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void mBtnRemove_Click(object sender, EventArgs e)
        {
            // Selected items are copied out first because removing from Items while enumerating
            // SelectedItems would change the collection under the loop.
            List<Object> removeList = new List<Object>();
            foreach (Object obj in mSelectedListBox.SelectedItems)
            {
                removeList.Add(obj);
            }

            foreach (Object obj in removeList)
            {
                mSelectedListBox.Items.Remove(obj);
                // Removed columns go to the sorted available list, where they take their sorted
                // place rather than any former position.
                mAvailableListBox.Items.Add(obj);
            }
            // Remove is switched off here; the next selection change decides its state again.
            mBtnRemove.Enabled = false;
        }

        private void mBtnAdd_Click(object sender, EventArgs e)
        {
            List<Object> addList = new List<Object>();
            foreach (Object obj in mAvailableListBox.SelectedItems)
            {
                addList.Add(obj);
            }

            foreach (Object obj in addList)
            {
                mAvailableListBox.Items.Remove(obj);
                // Added columns are appended to the end of the shown list.
                mSelectedListBox.Items.Add(obj);
            }
            mBtnAdd.Enabled = false;
            // Appending can leave a still-selected row that is no longer last, so Down is turned
            // back on. Example: with 3 items and index 2 selected, adding one leaves index 2 below
            // the new last index 3.
            if (mSelectedListBox.SelectedIndex >= 0 && (mSelectedListBox.SelectedIndex < mSelectedListBox.Items.Count - 1))
            {
                mBtnDown.Enabled = true;
            }
        }

        /// <summary>
        /// The selection handler enables Down for one selected item that is not last, so
        /// currentIndex + 1 is at most the count left after the removal, a valid insert position.
        /// Example: with 4 items and index 1 selected, the item is removed and reinserted at 2.
        /// </summary>
        private void mBtnDown_Click(object sender, EventArgs e)
        {
            Object currentMember = mSelectedListBox.SelectedItem;
            int currentIndex = mSelectedListBox.Items.IndexOf(currentMember);
            mSelectedListBox.Items.Remove(currentMember);
            mSelectedListBox.Items.Insert(currentIndex + 1, currentMember);
            // Reselecting keeps the moved item highlighted and raises SelectedIndexChanged, which
            // recomputes Up and Down for its new position.
            mSelectedListBox.SelectedItem = currentMember;
        }

        /// <summary>
        /// Mirrors the Down move. The selection handler disables Up at index 0, so currentIndex - 1
        /// is not negative when the button is used while enabled.
        /// </summary>
        private void mBtnUp_Click(object sender, EventArgs e)
        {
            Object currentMember = mSelectedListBox.SelectedItem;
            int currentIndex = mSelectedListBox.Items.IndexOf(currentMember);
            mSelectedListBox.Items.Remove(currentMember);
            mSelectedListBox.Items.Insert(currentIndex - 1, currentMember);
            mSelectedListBox.SelectedItem = currentMember;
        }

        private void mAvailableListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            mBtnAdd.Enabled = true;

            // Delete is enabled only when the selection is non-empty and every selected column
            // reports Deletable; one non-deletable column in the selection disables it.
            bool atLeastOneDeletable = true;
            if (mAvailableListBox.SelectedItems.Count == 0)
            {
                atLeastOneDeletable = false;
            }
            else
            {
                foreach (ViewColumnWrapper column in mAvailableListBox.SelectedItems)
                {
                    if (!(column.ViewColumn.Deletable))
                    {
                        atLeastOneDeletable = false;
                        break;
                    }
                }
            }
            mBtnDeleteCol.Enabled = atLeastOneDeletable;
        }

        private void mSelectedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With exactly one item selected, each button follows its position. Remove is off when
            // it is the only item, so the shown list cannot be emptied this way; Up is off at
            // index 0 and Down at the last index. Example: 3 items with index 2 selected gives
            // Remove on, Up on, Down off.
            if (mSelectedListBox.SelectedItems.Count == 1)
            {
                if (mSelectedListBox.Items.Count == 1)
                {
                    mBtnRemove.Enabled = false;
                }
                else
                {
                    mBtnRemove.Enabled = true;
                }

                if (mSelectedListBox.SelectedIndex == 0)
                {
                    mBtnUp.Enabled = false;
                }
                else
                {
                    mBtnUp.Enabled = true;
                }

                if (mSelectedListBox.SelectedIndex == (mSelectedListBox.Items.Count - 1))
                {
                    mBtnDown.Enabled = false;
                }
                else
                {
                    mBtnDown.Enabled = true;
                }

                // Rename is enabled only if EnableRename was set true; otherwise the button is
                // left as it is.
                if (mEnableRename)
                    buttonRename.Enabled = true;
            }
            else        // when there're more than one selected items or no any item
            {
                // Remove is off when every item is selected, which keeps at least one column
                // shown. Up and Down are off because they move a single item. Example: 3 items
                // with 2 selected enables Remove.
                if (mSelectedListBox.SelectedItems.Count == mSelectedListBox.Items.Count)
                {
                    mBtnRemove.Enabled = false;
                }
                else
                {
                    mBtnRemove.Enabled = true;
                }

                mBtnDown.Enabled = false;
                mBtnUp.Enabled = false;
                buttonRename.Enabled = false;
            }
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            // Renames the single selected shown column through RenameDialog, starting from its
            // current NewName. RenameDialog trims the result, so "  Width " becomes "Width".
            ViewColumnWrapper selectedItem = mSelectedListBox.SelectedItem as ViewColumnWrapper;
            if (selectedItem == null)
                return;

            RenameDialog renameDialog = new RenameDialog(selectedItem.NewName);
            if (renameDialog.ShowDialog() == DialogResult.OK)
            {
                // The ListBox does not redraw an item's text when a property of that item changes.
                // Removing the wrapper and reinserting it at the same index makes the box read
                // DisplayName again, and SetSelected restores the selection that the removal
                // cleared.
                selectedItem.NewName = renameDialog.DisplayName;
                int selectedIdx = mSelectedListBox.Items.IndexOf(selectedItem);
                mSelectedListBox.Items.Remove(selectedItem);
                mSelectedListBox.Items.Insert(selectedIdx, selectedItem);
                mSelectedListBox.SetSelected(selectedIdx, true);
            }
        }

        private void mNewColumnBtn_Click(object sender, EventArgs e)
        {
            // Creates a new column from the text box, rejecting any name already listed in either
            // list box.
            String colName = mColNameTextBox.Text;
            if (colName == null || colName == "")
                return;

            // Trim Customer column names
            colName = colName.Trim();

            //check duplicates
            bool isDuplicate = false;
            // Duplicates are found by exact, case-sensitive comparison with DisplayName. For a
            // renamed column that is the text formatted from both names, not the new name alone.
            foreach (ViewColumnWrapper colWrapper in mAvailableListBox.Items)
            {
                if (colWrapper.DisplayName == colName)
                {
                    isDuplicate = true;
                    break;
                }
            }

            if(!isDuplicate)
            {
                foreach(ViewColumnWrapper colWrapper in mSelectedListBox.Items)
                {
                    if(colWrapper.DisplayName == colName)
                    {
                        isDuplicate = true;
                        break;
                    }
                }
            }

            if(isDuplicate)
            {
                MessageBox.Show(this, Resources.ErrorDuplicateColumn);
            }
            else
            {
                // The new column is built for mTableView and goes to the available list with equal
                // new and original names, so DisplayName shows the plain name. It is recorded in
                // mAddedColumns whether or not the user later shows it.
                ViewColumn newAddedColumn = new ViewColumn(mTableView, colName);
                mAddedColumns.Add(newAddedColumn);
                ViewColumnWrapper colWrapper = new ViewColumnWrapper(newAddedColumn, colName, colName); 
                mAvailableListBox.Items.Add(colWrapper);
            }

            // The box is cleared after both success and rejection, and the TextChanged handler
            // then disables the new-column button again.
            mColNameTextBox.Clear();
        }

        private void mBtnDeleteCol_Click(object sender, EventArgs e)
        {
            //delete the items from the available columns list
            List< ViewColumnWrapper > toberemoved = new List< ViewColumnWrapper >();
            // Each selected column is recorded as deleted and collected here. The second loop
            // removes them, since the list cannot change while SelectedItems is being enumerated.
            foreach(ViewColumnWrapper colWrapper in mAvailableListBox.SelectedItems)
            {
                mRemovedColumns.Add(colWrapper.ViewColumn);
                toberemoved.Add(colWrapper);
            }
            foreach(ViewColumnWrapper colWrapper in toberemoved)
            {
                mAvailableListBox.Items.Remove(colWrapper);
                // List.Remove changes nothing for columns that were not newly added, so a column
                // created and deleted in one session ends up only in the deleted list.
                mAddedColumns.Remove(colWrapper.ViewColumn); //remove it if it is newly added
            }
            mBtnDeleteCol.Enabled = false;
        }

        // Write as a tooltip any item that is too wide for the list box.
        private void DisplayLongItemAsTooltip(object sender, MouseEventArgs e)
        {
            // Both list boxes call this from their MouseMove handlers; sender is the box under the
            // pointer.
            ListBox theListBox = (ListBox)sender;

            Point p = new Point(e.X, e.Y);
            // IndexFromPoint gives -1 when the pointer is not over an item, which leaves tip empty
            // and so clears the tooltip.
            int index = theListBox.IndexFromPoint(p);
            string tip = string.Empty;
            if (index >= 0)
            {
                Graphics g = theListBox.CreateGraphics();
                ViewColumnWrapper item = theListBox.Items[index] as ViewColumnWrapper;
                // The item's text is measured in the box's font and compared with the box's
                // display width; only text wider than the box gets a tip.
                int itemWidth = (int)g.MeasureString(item.DisplayName, theListBox.Font).Width;
                if (itemWidth > theListBox.DisplayRectangle.Width)
                    tip = item.DisplayName;
            }

            // SetToolTip is called only when the text changes, so moving within one item does not
            // reset the tooltip on every mouse event.
            if (!mTooltip.GetToolTip(theListBox).Equals(tip))
                mTooltip.SetToolTip(theListBox, tip);
        }

        private void mAvailableListBox_MouseMove(object sender, MouseEventArgs e)
        {
            DisplayLongItemAsTooltip(sender, e);
        }

        private void mSelectedListBox_MouseMove(object sender, MouseEventArgs e)
        {
            DisplayLongItemAsTooltip(sender, e);
        }

        private void mColNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if(mColNameTextBox.Text.Length > 0)
            {
                mNewColumnBtn.Enabled = true;
            }
            else
            {
                mNewColumnBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Setting true enables Rename while exactly one shown item is selected and disables it
        /// otherwise. Setting false hides the button, and a later true does not make it visible
        /// again. The selection handler reads the same flag.
        /// </summary>
        public bool EnableRename
        {
            get { return mEnableRename; }
            set
            {
                mEnableRename = value;
                if (mEnableRename && mSelectedListBox.SelectedItems.Count == 1)
                    buttonRename.Enabled = true;
                else if(mEnableRename)
                {
                    buttonRename.Enabled = false;
                }
                else
                    buttonRename.Visible = false;
            }
        }

        /// <summary>
        /// Write-only. False hides the name box, its label, the new-column button and the delete
        /// button; true changes nothing, so those controls keep their default state.
        /// </summary>
        public bool EnableAddField
        {
            set 
            {
                if (!value)
                {
                    this.mColNameTextBox.Visible = false;
                    this.mNewColumnBtn.Visible = false;
                    this.mNewColLabel.Visible = false;
                    this.mBtnDeleteCol.Visible = false;
                }
            }
        }
        #endregion

        #region Windows.Forms Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and applies layout and text from the form's resources. Both list
        /// boxes use MultiExtended selection, which the multi-select button logic relies on. Enter
        /// triggers mBtnOK_Click through AcceptButton, and Escape closes with Cancel through
        /// CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableColumnSelectDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.mAvailableListBox = new System.Windows.Forms.ListBox();
            this.mBtnCancel = new System.Windows.Forms.Button();
            this.mBtnOK = new System.Windows.Forms.Button();
            this.mBtnAdd = new System.Windows.Forms.Button();
            this.mBtnRemove = new System.Windows.Forms.Button();
            this.mBtnUp = new System.Windows.Forms.Button();
            this.mBtnDown = new System.Windows.Forms.Button();
            this.mSelectedListBox = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonRename = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mNewColumnBtn = new System.Windows.Forms.Button();
            this.mColNameTextBox = new System.Windows.Forms.TextBox();
            this.mNewColLabel = new System.Windows.Forms.Label();
            this.mBtnDeleteCol = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // mAvailableListBox
            // 
            this.mAvailableListBox.FormattingEnabled = true;
            resources.ApplyResources(this.mAvailableListBox, "mAvailableListBox");
            this.mAvailableListBox.Name = "mAvailableListBox";
            this.mAvailableListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.mAvailableListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mAvailableListBox_MouseMove);
            // 
            // mBtnCancel
            // 
            this.mBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mBtnCancel, "mBtnCancel");
            this.mBtnCancel.Name = "mBtnCancel";
            this.mBtnCancel.UseVisualStyleBackColor = true;
            // 
            // mBtnOK
            // 
            resources.ApplyResources(this.mBtnOK, "mBtnOK");
            this.mBtnOK.Name = "mBtnOK";
            this.mBtnOK.UseVisualStyleBackColor = true;
            // 
            // mBtnAdd
            // 
            resources.ApplyResources(this.mBtnAdd, "mBtnAdd");
            this.mBtnAdd.Name = "mBtnAdd";
            this.mBtnAdd.UseVisualStyleBackColor = true;
            // 
            // mBtnRemove
            // 
            resources.ApplyResources(this.mBtnRemove, "mBtnRemove");
            this.mBtnRemove.Name = "mBtnRemove";
            this.mBtnRemove.UseVisualStyleBackColor = true;
            // 
            // mBtnUp
            // 
            resources.ApplyResources(this.mBtnUp, "mBtnUp");
            this.mBtnUp.Name = "mBtnUp";
            this.mBtnUp.UseVisualStyleBackColor = true;
            // 
            // mBtnDown
            // 
            resources.ApplyResources(this.mBtnDown, "mBtnDown");
            this.mBtnDown.Name = "mBtnDown";
            this.mBtnDown.UseVisualStyleBackColor = true;
            // 
            // mSelectedListBox
            // 
            resources.ApplyResources(this.mSelectedListBox, "mSelectedListBox");
            this.mSelectedListBox.FormattingEnabled = true;
            this.mSelectedListBox.Name = "mSelectedListBox";
            this.mSelectedListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.mSelectedListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mSelectedListBox_MouseMove);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonRename
            // 
            resources.ApplyResources(this.buttonRename, "buttonRename");
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.UseVisualStyleBackColor = true;
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.mSelectedListBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonRename, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // mNewColumnBtn
            // 
            resources.ApplyResources(this.mNewColumnBtn, "mNewColumnBtn");
            this.mNewColumnBtn.Name = "mNewColumnBtn";
            this.mNewColumnBtn.UseVisualStyleBackColor = true;
            this.mNewColumnBtn.Click += new System.EventHandler(this.mNewColumnBtn_Click);
            // 
            // mColNameTextBox
            // 
            resources.ApplyResources(this.mColNameTextBox, "mColNameTextBox");
            this.mColNameTextBox.Name = "mColNameTextBox";
            this.mColNameTextBox.TextChanged += new System.EventHandler(this.mColNameTextBox_TextChanged);
            // 
            // mNewColLabel
            // 
            resources.ApplyResources(this.mNewColLabel, "mNewColLabel");
            this.mNewColLabel.Name = "mNewColLabel";
            // 
            // mBtnDeleteCol
            // 
            resources.ApplyResources(this.mBtnDeleteCol, "mBtnDeleteCol");
            this.mBtnDeleteCol.Name = "mBtnDeleteCol";
            this.mBtnDeleteCol.UseVisualStyleBackColor = true;
            this.mBtnDeleteCol.Click += new System.EventHandler(this.mBtnDeleteCol_Click);
            // 
            // TableColumnSelectDialog
            // 
            this.AcceptButton = this.mBtnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mBtnCancel;
            this.Controls.Add(this.mBtnDeleteCol);
            this.Controls.Add(this.mNewColLabel);
            this.Controls.Add(this.mColNameTextBox);
            this.Controls.Add(this.mNewColumnBtn);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mBtnDown);
            this.Controls.Add(this.mBtnUp);
            this.Controls.Add(this.mBtnRemove);
            this.Controls.Add(this.mBtnAdd);
            this.Controls.Add(this.mBtnOK);
            this.Controls.Add(this.mBtnCancel);
            this.Controls.Add(this.mAvailableListBox);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TableColumnSelectDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Windows.Forms Designer Variables
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox mAvailableListBox;
        private System.Windows.Forms.Button mBtnCancel;
        private System.Windows.Forms.Button mBtnOK;
        private System.Windows.Forms.Button mBtnAdd;
        private System.Windows.Forms.Button mBtnRemove;
        private System.Windows.Forms.Button mBtnUp;
        private System.Windows.Forms.Button mBtnDown;
        private System.Windows.Forms.ListBox mSelectedListBox;
        private System.Windows.Forms.Label label2;
        private bool mEnableRename = false;
        private Button buttonRename;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Position-keyed copy of the caller's shown columns; SetupUI reads it once.
        /// </summary>
        private Dictionary<int, ViewColumnWrapper> mVisibleColumns = new Dictionary<int, ViewColumnWrapper>();
        /// <summary>
        /// Copy of the caller's hidden columns; SetupUI reads it once to fill the available list.
        /// </summary>
        private List<ViewColumnWrapper> mHiddenColumns = new List<ViewColumnWrapper>();

        /// <summary>
        /// Columns created in this dialog and not deleted since; GetAddedColumns returns this list.
        /// </summary>
        private List<ViewColumn> mAddedColumns = new List<ViewColumn>();
        /// <summary>
        /// Columns deleted from the available list; GetDeletedColumns returns this list.
        /// </summary>
        private List<ViewColumn> mRemovedColumns = new List<ViewColumn>();

        /// <summary>
        /// One tooltip serves both list boxes, and its text is swapped as the pointer moves.
        /// </summary>
        private ToolTip mTooltip = new ToolTip();

        /// <summary>
        /// Table view that new columns are created for.
        /// </summary>
        private TableView mTableView;

        private TableLayoutPanel tableLayoutPanel1;
        private Button mNewColumnBtn;
        private TextBox mColNameTextBox;
        private Label mNewColLabel;
        private Button mBtnDeleteCol;
        #endregion
    }

    /// <summary>
    /// Pairs a ViewColumn with an edited name and an original name. The list boxes show it through
    /// DisplayName, and NewName is what GetCustomDisplayNames hands back.
    /// </summary>
    public class ViewColumnWrapper
    {
        internal ViewColumnWrapper(ViewColumn column, string newName, string originalName)
        {
            mColumn = column;
            mNewDisplayName = newName;
            mOriginalDisplayName = originalName;
        }

        public ViewColumn ViewColumn
        {
            get { return mColumn; }
        }

        public string DisplayName
        {
            get 
            {
                // If both names are non-empty and differ case-sensitively, the result is the
                // TableCustomizeFieldItemName format filled with the new name first and the
                // original second. Otherwise it is the new name if set, else the original.
                // Example: new "Len" with original "Length" gives the formatted pair; an empty new
                // name falls back to "Length".
                if (!string.IsNullOrEmpty(NewName) &&
                    !string.IsNullOrEmpty(OriginalName) &&
                    string.Compare(NewName, OriginalName, false) != 0)
                {
                    return string.Format(Properties.Resources.TableCustomizeFieldItemName, mNewDisplayName, mOriginalDisplayName);
                }
                else if(!string.IsNullOrEmpty(NewName))
                {
                    return mNewDisplayName;
                }

                return mOriginalDisplayName;
            }
        }

        public string NewName
        {
            get { return mNewDisplayName; }
            set { mNewDisplayName = value; }
        }

        public string OriginalName
        {
            get { return mOriginalDisplayName; }
        }

        private ViewColumn mColumn;
        private string mNewDisplayName;
        private string mOriginalDisplayName;
    }

    /// <summary>
    /// Small modal box for editing one name. OK and Cancel close it through their DialogResult
    /// values, and DisplayName returns the typed text with surrounding white space trimmed.
    /// </summary>
    public class RenameDialog : CommonDialog
    {
        #region Windows Forms Designer
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenameDialog));
            this.labelDisplayName = new System.Windows.Forms.Label();
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDisplayName
            // 
            resources.ApplyResources(this.labelDisplayName, "labelDisplayName");
            this.labelDisplayName.Name = "labelDisplayName";
            // 
            // textBoxValue
            // 
            resources.ApplyResources(this.textBoxValue, "textBoxValue");
            this.textBoxValue.Name = "textBoxValue";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // RenameDialog
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textBoxValue);
            this.Controls.Add(this.labelDisplayName);
            this.Name = "RenameDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Windows Forms Designer Variables
        private System.Windows.Forms.Label labelDisplayName;
        private System.Windows.Forms.TextBox textBoxValue;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        public RenameDialog(string originalName)
        {
            InitializeComponent();
            // A null or empty name starts the text box empty.
            textBoxValue.Text = string.IsNullOrEmpty(originalName) ? string.Empty : originalName;
        }

        public string DisplayName
        {
            get { return textBoxValue.Text.Trim(); }
        }
    }
}
