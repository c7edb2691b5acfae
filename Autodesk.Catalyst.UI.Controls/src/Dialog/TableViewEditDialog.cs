using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Model.Objects;
using System.IO;
using Autodesk.Catalyst.UI.Controls.Utility;
using Autodesk.Catalyst.Components.Interfaces;
using FullToolTip = Autodesk.Catalyst.Components.Controls.Objects.FullToolTip;
using Autodesk.Catalyst.Components.Interfaces.PartsList;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.UI.Controls.Dialog;

namespace Autodesk.Catalyst.UI.Controls.Dialog
{
    public partial class TableViewEditDialog : CommonDialog
    {
        /// <summary>
        /// The mode field defaults to EditPartsListData, and only the second constructor switches
        /// to CreatePartsList. AllowEditData tests for the first value, while ShowVisibilityColumn
        /// and ShowPreivewColumn test for the second, so exactly one of those two groups is true.
        /// </summary>
        internal enum DialogMode
        {
            EditPartsListData = 1,
            CreatePartsList = 2
        }

        /// <summary>
        /// The two entries of the level combo box. FirstLevelOnly makes select-all check only
        /// top-level rows, and AllLevels makes it act on every row.
        /// </summary>
        internal enum StructuredBOMLevelType
        {
            FirstLevelOnly = 1,
            AllLevels = 2
        }

        /// <summary>
        /// Edit-mode constructor. Passing null to InitData starts every row with Visible false, and
        /// passing null to InitGridView takes column order from each ViewColumn.VisibilityIndex.
        /// The call order matters: row building reads the status map that InitData creates, and
        /// PostInit walks the columns and rows that InitGridView has already inserted.
        /// </summary>
        public TableViewEditDialog(TableView view, IPreviewImageProvider previewImageProvider = null)
        {
            InitializeComponent();

            mTableView = view;
            mPreviewImageProvider = previewImageProvider;

            InitData(null);
            InitGridView(null);
            PostInit();
        }

        /// <summary>
        /// Create-mode constructor. From rowsVisibility only the keys are used: a row starts
        /// checked when its RowID is a key, and the int values are never read.
        /// columnToDisplayIndexMaps gives each column its position among the data columns, and a
        /// negative value means hidden. mMode is set before the Init calls because
        /// ShowVisibilityColumn, ShowPreivewColumn and AllowEditData read it while the grid is
        /// built.
        /// </summary>
        public TableViewEditDialog(TableView view, Dictionary<int, int> rowsVisibility, Dictionary<ViewColumn, int> columnToDisplayIndexMaps, IThumbnailProperties thumbnailProperties, int displayRowCount, IPreviewImageProvider previewImageProvider = null)
        {
            InitializeComponent();

            mMode = DialogMode.CreatePartsList;
            mTableView = view;
            mPreviewImageProvider = previewImageProvider;

            InitData(rowsVisibility);
            InitGridView(columnToDisplayIndexMaps);
            PostInit();

            // PostInit has already run SetButtonStatus while ValidDisplayRowCount was still false,
            // so OK starts disabled. Writing the text here raises TextChanged, which validates the
            // count and re-enables OK when it lies within 1–50.
            DisplayRowCount = displayRowCount;
            this.ThumbnailProperties = thumbnailProperties;
        }

        /// <summary>
        /// With a Select column (create mode), returns the ViewRows whose status is Visible, in the
        /// order mRowIDToUIRowMap enumerates them. Without one, it returns mTableView.Rows itself,
        /// meaning every row. The export button uses this.
        /// </summary>
        public List<ViewRow> GetVisibleRows()
        {
            if (mDataGridView.Columns.Contains(VISIBILITY_HEADER))
            {
                List<int> rowIDs = GetVisibleRowIDs();
                List<ViewRow> rows = new List<ViewRow>();

                ViewRow vr;
                foreach (int rowID in rowIDs)
                {
                    vr = mTableView.GetRow(rowID, true);
                    rows.Add(vr);
                }
                return rows;
            }
            return mTableView.Rows;
        }

        /// <summary>
        /// Reads the Visible flags rather than the grid checkboxes. A checked row that is currently
        /// collapsed out of the grid still counts.
        /// </summary>
        public List<int> GetVisibleRowIDs()
        {
            List<int> rows = new List<int>();
            foreach (KeyValuePair<int, PartsListUIRowStatus> p in mRowIDToUIRowMap)
            {
                PartsListUIRowStatus status = p.Value;
                if (status.Visible)
                {
                    rows.Add(status.RowID);
                }
            }
            return rows;
        }

        /// <summary>
        /// Maps each visible data column's ViewColumn to its position among the data columns, which
        /// is the grid DisplayIndex minus mDisplayIndexOffset. For example, with Select and Expand
        /// present (offset 2), a column at DisplayIndex 5 maps to 3. Hidden columns are left out
        /// rather than given a negative index, and the two helper columns are skipped by name.
        /// </summary>
        public Dictionary<ViewColumn, int> GetVisibleColumns()
        {
            Dictionary<ViewColumn, int> columns = new Dictionary<ViewColumn, int>();
            foreach (DataGridViewColumn col in mDataGridView.Columns)
            {
                if (!col.Name.Equals(VISIBILITY_HEADER) && !col.Name.Equals(EXPAND_NAME)
                        && col.Visible)
                {
                    columns.Add(col.Tag as ViewColumn, col.DisplayIndex - mDisplayIndexOffset);
                }
            }
            return columns;            
        }

        /// <summary>
        /// Reads and writes the checkbox directly. The designer starts it checked.
        /// </summary>
        public Boolean CreateAutoBalloon
        {
            get { return checkBoxAutoBalloon.Checked; }
            set { checkBoxAutoBalloon.Checked = value; }
        }

        /// <summary>
        /// The getter returns the stored flag, not the checkbox's current Visible state. Only the
        /// setter touches the control.
        /// </summary>
        public Boolean ShowCreateAutoBalloonCheckBox
        {
            get { return mShowCreateAutoBalloon; }
            set 
            { 
                mShowCreateAutoBalloon = value;
                checkBoxAutoBalloon.Visible = mShowCreateAutoBalloon;
            }
        }

        public bool SaveChangesToTableView
        {
            set { mSaveChangesToTableView = value; }
        }

        /// <summary>
        /// mOKBtn_Click sets this whenever it adds a row or changes a cell, a column name, or the
        /// row or column set. removeOverride also sets the field directly, before OK is pressed.
        /// </summary>
        public bool TableViewEditted
        {
            get { return mTableViewEditted; }
            private set { mTableViewEditted = value; }
        }

        /// <summary>
        /// May be null when the constructor argument is omitted. Preview images for thumbnail
        /// columns, which are built only in create mode, are fetched through it.
        /// </summary>
        public IPreviewImageProvider PreviewImageProvider { get { return mPreviewImageProvider; } }


        #region Private members
         
#region Member variables

        TableView mTableView = null;
        /// <summary>
        /// The grid and the OK and Cancel buttons are declared here and created by
        /// InitializeComponent in the designer part. Field initializers run before the constructor
        /// body, so the null values are replaced before any use.
        /// </summary>
        System.Windows.Forms.DataGridView mDataGridView = null;
        Button mOKBtn = null;
        Button mCancelBtn = null;
        /// <summary>
        /// The number of helper columns (Select and Expand) in front of the data columns, from 0 to
        /// 2. It is counted once in InitGridView. A grid DisplayIndex minus this value gives the
        /// view's visibility index.
        /// </summary>
        private int mDisplayIndexOffset = 0;
        private bool mSaveChangesToTableView = true;
        // Show/hide CheckBox "Create AutoBallooon". true - Show; false - Hide. Default is false.
        private bool mShowCreateAutoBalloon = false;
        // If table has been editted, it will set to true
        private bool mTableViewEditted = false;
        private DialogMode mMode = DialogMode.EditPartsListData;
        /// <summary>
        /// These names are the keys for looking up the helper columns and their cells. The headers
        /// users see come from resources or images, not from these names.
        /// </summary>
        static private readonly String VISIBILITY_HEADER = "Select";
        static private readonly String EXPAND_NAME = "Expand";
        /// <summary>
        /// Holds one status per RowID in mTableView.Rows. InitData builds it once, so rows the user
        /// adds in edit mode never get an entry.
        /// </summary>
        private Dictionary<int, PartsListUIRowStatus> mRowIDToUIRowMap;
        /// <summary>
        /// Remembers the grid row first built for each ViewRow. ExpandRow can then put back the
        /// same DataGridViewRow object after a collapse removed it, keeping its checkbox and cell
        /// values.
        /// </summary>
        private Dictionary<ViewRow, DataGridViewRow> mViewRowToGridRowMap;
        /// <summary>
        /// Both lists are created only in edit mode, by PostInit. Deletions are queued here and
        /// applied to mTableView on OK, so Cancel leaves the view as it was.
        /// </summary>
        private List<ViewRow> mRowsToRemove;
        private List<ViewColumn> mColsToRemove;
        /// <summary>
        /// KeyDown sets this and the KeyPress that follows reads it, to decide whether the typed
        /// character is rejected.
        /// </summary>
        private bool mNumberEnteredForDisplayRowCount = false;
        private IPreviewImageProvider mPreviewImageProvider;

        #endregion

        #region Member Function
        
        #region Init Method

        /// <summary>
        /// Inserts Select at position 0 and Expand after it, then the visible data columns in
        /// ascending display-index order, then the hidden data columns, then the rows. For example,
        /// the map {A:1, B:0, C:-1} with both helper columns gives Select, Expand, B, A, then C
        /// hidden. mDisplayIndexOffset is incremented rather than reset, which holds because each
        /// constructor calls this once.
        /// </summary>
        private void InitGridView(Dictionary<ViewColumn, int> columnToDisplayIndexMaps)
        {
            //Clear existing columns and rows cells for the currentlevel view
            mDataGridView.Columns.Clear();
            if (ShowExpandColumn())
            {
                mDisplayIndexOffset++;
            }
            if (ShowVisibilityColumn())
            {
                mDisplayIndexOffset++;
            }
            
            int nInsertIndex = 0;
            if (ShowVisibilityColumn())
            {
                // The checkbox column is frozen so it stays in view while scrolling. In create
                // mode the grid switches to full-row selection.
                DataGridViewCheckBoxColumn visibilityColumn = new DataGridViewCheckBoxColumn();
                visibilityColumn.Name = VISIBILITY_HEADER;
                visibilityColumn.HeaderText = Properties.Resources.TableEditDialogSelectRowsColumnText;
                visibilityColumn.Frozen = true;
                visibilityColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                visibilityColumn.Resizable = DataGridViewTriState.False;

                mDataGridView.Columns.Insert(0, visibilityColumn);
                nInsertIndex++;

                mDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }

            if (ShowExpandColumn())
            {
                // A 26-pixel frozen image column with an image header. The per-row glyphs are
                // supplied by InsertExpandCellOnNeed.
                DataGridViewImageColumn expandButtonColumn = new DataGridViewImageColumn();
                expandButtonColumn.Name = EXPAND_NAME;
                DataGridViewImageColumnHeaderCell colHeader = new DataGridViewImageColumnHeaderCell();
                colHeader.Value = Properties.Resources.ExpandCollapse;
                expandButtonColumn.HeaderCell = colHeader;

                expandButtonColumn.Frozen = true;
                expandButtonColumn.ValuesAreIcons = true;
                expandButtonColumn.Width = 26;
                expandButtonColumn.Resizable = DataGridViewTriState.False;
                mDataGridView.Columns.Insert(nInsertIndex, expandButtonColumn);
                nInsertIndex++;
            }

            // Visible columns are keyed by display index, so two columns sharing a non-negative
            // index would make Add throw. The indexes must be distinct.
            Dictionary<int, DataGridViewColumn> viewColumns = new Dictionary<int, DataGridViewColumn>();
            List<DataGridViewColumn> hiddenColumns = new List<DataGridViewColumn>();
            //Create the columns based on the current level of the tableView.
            if (columnToDisplayIndexMaps != null)
            {
                int displayIndex;
                DataGridViewColumn uiColumn;
                foreach (ViewColumn key in columnToDisplayIndexMaps.Keys)
                {
                    displayIndex = columnToDisplayIndexMaps[key];
                    // GetUIColumn returns null for a thumbnail column outside create mode, and
                    // such a column is then left out of the grid entirely.
                    uiColumn = GetUIColumn(key, displayIndex);
                    if (uiColumn != null)
                    {
                        if (displayIndex >= 0)
                        {
                            viewColumns.Add(displayIndex, uiColumn);
                        }
                        else
                        {
                            hiddenColumns.Add(uiColumn);
                        }
                    }
                }
            }
            else
            {
                foreach (ViewColumn col in mTableView.Columns)
                {
                    DataGridViewColumn uiColumn = GetUIColumn(col, col.VisibilityIndex);
                    if (uiColumn != null)
                    {
                        if (col.VisibilityIndex >= 0)
                        {
                            viewColumns.Add(col.VisibilityIndex, uiColumn);
                        }
                        else
                        {
                            hiddenColumns.Add(uiColumn);
                        }
                    }
                }
            }
            // Sorting by key gives insertion order only, so gaps such as 0, 2, 5 still give three
            // adjacent columns.
            IEnumerable<DataGridViewColumn> sortedVisibleViewColumns = from k in viewColumns.Keys
                                                                       orderby k
                                                                       select viewColumns[k];

            foreach (var col in sortedVisibleViewColumns)
            {
                // In create mode every data column is read-only. The only things the user can
                // change there are the Select checkboxes and the Expand glyph clicks.
                if (!AllowEditData()) 
                {
                    col.ReadOnly = true;
                }
                mDataGridView.Columns.Insert(nInsertIndex, col);
                nInsertIndex++;
            }

            // Hidden columns are appended after the visible ones with Visible false. They stay in
            // the grid so Customize View can show them again without rebuilding them.
            foreach (var col in hiddenColumns)
            {
                if (!AllowEditData()) 
                {
                    col.ReadOnly = true;
                }
                mDataGridView.Columns.Insert(nInsertIndex, col);
                nInsertIndex++;
            }

            int rowInsertIndex = 0;
            // forceExpand false opens only the branches that contain a visible descendant, and the
            // rest stay collapsed.
            AddViewRowHierarchy(mTableView.FirstLevelRows, ref rowInsertIndex, false);
        }

        /// <summary>
        /// Runs after the grid is built. ColumnDisplayIndexChanged is attached only here, so
        /// inserting columns in InitGridView never shifts VisibilityIndex values.
        /// </summary>
        private void PostInit()
        {
            mDataGridView.ColumnDisplayIndexChanged += mDataGridView_ColumnDisplayIndexChanged;
            mOKBtn.Click += new System.EventHandler(this.mOKBtn_Click);

            // A single Customize View menu is shared by every column that gets no delete entry.
            ToolStripMenuItem customizeMenuItem = new ToolStripMenuItem(Properties.Resources.CtxMenuItemCustomizeView);
            customizeMenuItem.Image = Properties.Resources.CustomizeView;
            ContextMenuStrip customizeMenu = new ContextMenuStrip();
            customizeMenu.Items.Add(customizeMenuItem);
            customizeMenuItem.Click += new EventHandler(this.customizeView_Click);

            // Starts at mDisplayIndexOffset because the helper columns occupy the first collection
            // positions. Every column from there on carries a ViewColumn Tag.
            for (int i = mDisplayIndexOffset; i < mDataGridView.Columns.Count; i++)
            {
                DataGridViewColumn col = mDataGridView.Columns[i];
                ViewColumn vCol = col.Tag as ViewColumn;
                // Deletable columns in edit mode get their own menu, holding Customize View and
                // Delete Column. The delete item's Tag points at its grid column so
                // deleteCol_Click knows which one to remove.
                if (vCol.Deletable && AllowEditData())
                {
                    //Add Delete column menu item
                    ToolStripMenuItem deleteColMenuItem = new ToolStripMenuItem(Properties.Resources.DeleteColumn);
                    deleteColMenuItem.Tag = col;
                    ContextMenuStrip deleteColMenu = new ContextMenuStrip();
                    ToolStripMenuItem colCustomizeMenuItem = new ToolStripMenuItem(Properties.Resources.CtxMenuItemCustomizeView);
                    colCustomizeMenuItem.Image = Properties.Resources.CustomizeView;
                    colCustomizeMenuItem.Click += new EventHandler(this.customizeView_Click);
                    deleteColMenu.Items.Add(colCustomizeMenuItem);
                    deleteColMenu.Items.Add(deleteColMenuItem);
                    deleteColMenuItem.Click += new EventHandler(this.deleteCol_Click);
                    col.HeaderCell.ContextMenuStrip = deleteColMenu;
                }
                else
                {
                    //Add Customize view menu item
                    col.HeaderCell.ContextMenuStrip = customizeMenu;
                }
            }

            // Create mode keeps the grid fixed. Edit mode hides the row-count controls, creates
            // the pending removal lists, adds the new-row placeholder, and shows row headers to
            // carry row context menus.
            if (!AllowEditData())
            {
                mDataGridView.AllowUserToAddRows = false;
                mDataGridView.AllowUserToDeleteRows = false;
                mDataGridView.RowHeadersVisible = false;
            }
            else
            {
                mLblDisplayRowCount.Visible = false;
                textBoxDisplayRowCount.Visible = false;

                mRowsToRemove = new List<ViewRow>();
                mColsToRemove = new List<ViewColumn>();

                mDataGridView.AllowUserToAddRows = true;
                mDataGridView.AllowUserToDeleteRows = true;
                mDataGridView.RowHeadersVisible = true;
                foreach (DataGridViewRow row in mDataGridView.Rows)
                {
                    // The new-row placeholder is skipped because it has no ViewRow Tag. Only
                    // Manual rows get a Delete Row menu.
                    if (!row.IsNewRow)
                    {
                        ViewRow viewRow = row.Tag as ViewRow;
                        if (viewRow.RowType == ViewRow.ViewRowType.Manual)
                        {
                            //Add delete row menu item
                            ToolStripMenuItem deleteRowMenuItem = new ToolStripMenuItem(Properties.Resources.DeleteRow);
                            deleteRowMenuItem.Tag = row;
                            ContextMenuStrip deleteRowMenu = new ContextMenuStrip();
                            deleteRowMenu.Items.Add(deleteRowMenuItem);
                            deleteRowMenuItem.Click += new EventHandler(this.deleteRow_Click);
                            row.HeaderCell.ContextMenuStrip = deleteRowMenu;
                        }
                    }
                }
            }

            buttonHelp.Image = Properties.Resources.Help.ToBitmap();

            // The selection panel is only useful when there is a Select column, which means create
            // mode.
            if (!mDataGridView.Columns.Contains(VISIBILITY_HEADER))
            {
                panelSelection.Visible = false;
            }
            else
            {
                // The level combo box appears only when ShowExpandColumn is true, that is for a
                // structured table with nested rows.
                if (ShowExpandColumn())
                {
                    mComboBoxLevel.Visible = true;
                    // Modifty the items of combobox which show the item choice according to the display mode
                    mComboBoxLevel.Items.Clear();
                    mComboBoxLevel.Items.Add(new StructuredBOMLevel(StructuredBOMLevelType.FirstLevelOnly, Properties.Resources.StructuredLevelFirstLevelOnly));
                    mComboBoxLevel.Items.Add(new StructuredBOMLevel(StructuredBOMLevelType.AllLevels, Properties.Resources.StructuredLevelAllLevels));

                    // Sets the select item of the combo item according to whether all the items are visible
                    mComboBoxLevel.SelectedIndexChanged -= this.mComboBoxLevel_SelectedIndexChanged;
                    if(mRowIDToUIRowMap.Values.All(vr => vr.Visible))
                    {
                        mComboBoxLevel.SelectedItem = mComboBoxLevel.Items[1];
                    }
                    else
                    {
                        // Select "First Level Only" item
                        mComboBoxLevel.SelectedItem = mComboBoxLevel.Items[0];
                    }               
                    mComboBoxLevel.SelectedIndexChanged += this.mComboBoxLevel_SelectedIndexChanged;
                }
                else
                {
                    mComboBoxLevel.Visible = false;
                }
                // Brings the select-all checkbox, Export, OK and auto-balloon into line with the
                // initial statuses.
                SetButtonStatus();
            }

            // The thumbnail button is enabled only while a thumbnail column is visible.
            buttonThumbnailProperty.Enabled = VisualPartsList;

            FullToolTip exportToolTip = new FullToolTip();
            exportToolTip.Title = Properties.Resources.ExportToCSVToolTip;
            exportToolTip.SetToolTip(buttonExport);

            FullToolTip customizeToolTip = new FullToolTip();
            customizeToolTip.Title = Properties.Resources.CtxMenuItemCustomizeView;
            customizeToolTip.SetToolTip(buttonCustomizeView);

            FullToolTip thumbnailPropertiesToolTip = new FullToolTip();
            thumbnailPropertiesToolTip.Title = Properties.Resources.ThumbnailPropertiesTooltip;
            thumbnailPropertiesToolTip.SetToolTip(buttonThumbnailProperty);

            // In edit mode no thumbnail column exists, so the button is hidden.
            if (!ShowPreivewColumn())
            {
                buttonThumbnailProperty.Visible = false;
            }

            //Request Focus on OK so that when user press Enter key, dialog close.
            mOKBtn.Select();
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Numbers the data columns 0, 1, 2… in Columns collection order and hands visible and
        /// hidden wrappers to TableColumnSelectDialog. After OK it removes deleted columns, adds
        /// new ones, applies order, visibility and names, then resizes rows for thumbnails. Rename
        /// and Add Field are allowed only in edit mode.
        /// </summary>
        private void customizeView_Click(object sender, EventArgs e)
        {
            Dictionary<int, ViewColumnWrapper> visibleColumns = new Dictionary<int, ViewColumnWrapper>();
            List<ViewColumnWrapper> hiddenColumns = new List<ViewColumnWrapper>();
            int displayIndex = 0;
            foreach (DataGridViewColumn col in mDataGridView.Columns)
            {
                ViewColumn viewCol = col.Tag as ViewColumn;
                if (viewCol != null)
                {
                    ViewColumnWrapper wrapper = new ViewColumnWrapper(viewCol, 
                        col.HeaderText, viewCol.OriginalDisplayName);
                    if (col.Visible)
                    {
                        visibleColumns.Add(displayIndex++, wrapper);
                    }
                    else
                    {
                        hiddenColumns.Add(wrapper);
                    }
                }
            }

            TableColumnSelectDialog dialog = new TableColumnSelectDialog(mTableView, visibleColumns, hiddenColumns);
            dialog.EnableRename = AllowEditData();
            dialog.EnableAddField = AllowEditData();
            DialogResult result = dialog.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                // Detached so the bulk DisplayIndex assignments below don't shift other columns'
                // VisibilityIndex one move at a time. It is reattached at the end of the OK
                // branch.
                mDataGridView.ColumnDisplayIndexChanged -= mDataGridView_ColumnDisplayIndexChanged;
                //Remove the deleted columns
                List<ViewColumn> deletedColumns = dialog.GetDeletedColumns();
                List<DataGridViewColumn> removedUIColumns = new List<DataGridViewColumn>();
                // Matching grid columns are collected first and removed afterwards, because
                // removing from the collection while enumerating it is not allowed. The count
                // check stops the scan once every deleted column is found; with no deletions it
                // stops at the first column (0 equals 0).
                foreach (DataGridViewColumn uiColumn in mDataGridView.Columns)
                {
                    if (deletedColumns.Contains(uiColumn.Tag as ViewColumn))
                    {
                        removedUIColumns.Add(uiColumn);
                    }
                    if (removedUIColumns.Count == deletedColumns.Count) break;
                }

                foreach (DataGridViewColumn uiColumn in removedUIColumns)
                {
                    mDataGridView.Columns.Remove(uiColumn);
                }

                if (deletedColumns.Count > 0)
                {
                    // Queued so the TableView itself loses the columns only when OK is clicked.
                    mColsToRemove.AddRange(deletedColumns);
                }

                //Add new Columns
                List<ViewColumn> addedCols = dialog.GetAddedColumns();
                foreach (ViewColumn col in addedCols)
                {
                    // An index of -1 makes each new column start hidden. The visibility loop below
                    // shows it if the dialog listed it as visible. Every added column gets
                    // Customize and Delete menu items.
                    DataGridViewColumn uiColumn = GetUIColumn(col, -1);
                    mDataGridView.Columns.Add(uiColumn);

                    //Add Customize view menu item
                    ToolStripMenuItem customizeMenuItem = new ToolStripMenuItem(Properties.Resources.CtxMenuItemCustomizeView);
                    customizeMenuItem.Image = Properties.Resources.CustomizeView;
                    customizeMenuItem.Click += new EventHandler(this.customizeView_Click);

                    //Add Delete column menu item
                    ToolStripMenuItem deleteColMenuItem = new ToolStripMenuItem(Properties.Resources.DeleteColumn);
                    deleteColMenuItem.Tag = uiColumn;

                    ContextMenuStrip deleteColMenu = new ContextMenuStrip();
                    deleteColMenu.Items.Add(customizeMenuItem);
                    deleteColMenu.Items.Add(deleteColMenuItem);
                    deleteColMenuItem.Click += new EventHandler(this.deleteCol_Click);
                    uiColumn.HeaderCell.ContextMenuStrip = deleteColMenu;
                }

                //Update column visibility
                List<ViewColumn> visible = dialog.GetVisibleColumns();
                Dictionary<ViewColumn, string> customNamesMap = dialog.GetCustomDisplayNames();
                foreach (DataGridViewColumn col in mDataGridView.Columns)
                {
                    ViewColumn viewCol = col.Tag as ViewColumn;
                    if (viewCol != null)
                    {
                        // A column's position in the returned visible list plus the offset becomes
                        // its DisplayIndex. For example, visible [X, Y] with offset 1 puts X at 1
                        // and Y at 2. Columns not in the list are hidden.
                        int idx = visible.IndexOf(viewCol);
                        if (idx >= 0)
                        {
                            col.DisplayIndex = idx + mDisplayIndexOffset;
                            col.Visible = true;
                        }
                        else
                        {
                            col.Visible = false;
                        }

                        // Custom header names are applied only in edit mode. OK later copies them
                        // into ViewColumn.DisplayName.
                        if (AllowEditData() && customNamesMap.ContainsKey(viewCol))
                        {
                            col.HeaderText = customNamesMap[viewCol];
                        }
                    }
                }

                // Reset row height if preview column does not show
                // This check works only for PartsList creation, for edit/show PartsList data, preview column are not editable.
                foreach (DataGridViewRow uiRow in mDataGridView.Rows)
                {
                    ViewRow viewRow = uiRow.Tag as ViewRow;
                    if (viewRow != null)
                    {
                        if (VisualPartsList && viewRow.HasThumbnail())
                        {
                            foreach (DataGridViewCell vc in uiRow.Cells)
                            {
                                DataGridViewImageCell dc = vc as DataGridViewImageCell;
                                if (dc != null)
                                {
                                    Bitmap bm = dc.Value as Bitmap;
                                    // Only the first image cell of a row is checked, whether or
                                    // not it holds a bitmap.
                                    if (bm == null) break;

                                    uiRow.Height = PreivewImageWidth + ImagePadding;
                                    vc.OwningColumn.Width = PreviewImageHeight + ImagePadding;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            uiRow.Height = mDataGridView.RowTemplate.Height;
                        }
                    }
                }

                buttonThumbnailProperty.Enabled = VisualPartsList;

                mDataGridView.ColumnDisplayIndexChanged += mDataGridView_ColumnDisplayIndexChanged;
                // With no visible columns there is nothing to export.
                buttonExport.Enabled = visible.Count == 0? false:true;
            }
            // The column dialog is disposed whether or not the user pressed OK.
            dialog.Dispose();
            dialog = null;
        }

        /// <summary>
        /// The menu item's Tag holds the grid row. Its ViewRow is queued for removal on OK and the
        /// grid row disappears at once. Only Manual rows get this menu.
        /// </summary>
        private void deleteRow_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem deleteRowMenuItem = sender as ToolStripMenuItem;
            DataGridViewRow uiRow = deleteRowMenuItem.Tag as DataGridViewRow;
            //Delete the view row
            mRowsToRemove.Add(uiRow.Tag as ViewRow);
            //Remove the ui row
            mDataGridView.Rows.Remove(uiRow);
        }
        
        /// <summary>
        /// The menu item's Tag holds the grid column. The ViewColumn is queued and removed from the
        /// TableView on OK, while the grid column goes immediately.
        /// </summary>
        private void deleteCol_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem deleteColMenuItem = sender as ToolStripMenuItem;
            DataGridViewColumn uiColumn = deleteColMenuItem.Tag as DataGridViewColumn;
            
            //Mark deleted columns and they wll be removed on OK pressed.
            mColsToRemove.Add(uiColumn.Tag as ViewColumn);
            mDataGridView.Columns.Remove(uiColumn);  
        }
        
        private void mOKBtn_Click(object sender, EventArgs e)
        {
            // If any step throws, control reaches the empty catch, so DialogResult is not set to
            // OK and the dialog stays open.
            try
            {
                // In create mode nothing is written back. The dialog just closes with OK, and
                // callers read the selection through the public getters.
                if (AllowEditData())
                {
                    mTableView.BeginUpdate();
                    Dictionary<int, ViewColumn> visibleColumns = new Dictionary<int, ViewColumn>();
                    //Update view column visibilities
                    foreach (DataGridViewColumn uiColumn in mDataGridView.Columns)
                    {
                        ViewColumn viewColumn = uiColumn.Tag as ViewColumn;
                        if (viewColumn != null)
                        {
                            // Columns of Manual type that are still in the grid are handed to
                            // AddColumn, then visible columns are collected by DisplayIndex.
                            if (viewColumn.ColumnType == ViewColumn.ViewColumnType.Manual)
                            {
                                mTableView.AddColumn(viewColumn);
                            }
                            if (uiColumn.Visible)
                            {
                                visibleColumns.Add(uiColumn.DisplayIndex, viewColumn);
                            }
                        }
                    }
                    // Ascending DisplayIndex gives left-to-right order. For example, with offset
                    // 2, columns at DisplayIndex 4 and 2 become the list [column at 2, column at
                    // 4].
                    IEnumerable<ViewColumn> sortedVisibleColumn = from k in visibleColumns.Keys
                                                                  orderby k
                                                                  select visibleColumns[k];
                    List<ViewColumn> cols = new List<ViewColumn>();
                    foreach (ViewColumn c in sortedVisibleColumn)
                    {
                        cols.Add(c);
                    }
                    mTableView.SetVisibleColumns(cols);

                    //Update view cells values.
                    foreach (DataGridViewRow uiRow in mDataGridView.Rows)
                    {
                        // The new-row placeholder is skipped. A grid row without a ViewRow Tag was
                        // typed by the user, so a ViewRow is created for it before its cells are
                        // written.
                        if (!uiRow.IsNewRow)
                        {
                            ViewRow viewRow = uiRow.Tag as ViewRow;
                            if (viewRow == null)
                            {
                                viewRow = mTableView.AddRow();
                                TableViewEditted = true;
                            }
                            foreach (DataGridViewColumn uiCol in mDataGridView.Columns)
                            {
                                ViewColumn viewCol = uiCol.Tag as ViewColumn;
                                // Only columns whose ViewColumn has a non-negative VisibilityIndex
                                // are written. Cells are found by column name, and a null value
                                // counts as an empty string.
                                if (viewCol != null && viewCol.VisibilityIndex >= 0)
                                {
                                    Object val = uiRow.Cells[uiCol.Name].Value;
                                    if (val == null)
                                    {
                                        val = String.Empty;
                                    }

                                    string vrNow = mTableView.GetCellValue(viewRow.RowID, viewCol.ColumnID);
                                    if (vrNow == null)
                                    {
                                        vrNow = String.Empty;
                                    }

                                    // Unchanged values are skipped. A value equal to the original
                                    // drops the override instead of storing a copy; any other
                                    // value becomes an override. For example, original "Bolt",
                                    // current "Nut" and grid "Bolt" leads to RemoveOverride.
                                    if (vrNow.CompareTo(val) != 0)
                                    {
                                        string vrOriginal = mTableView.GetCellOriginalValue(viewRow.RowID, viewCol.ColumnID);
                                        if (vrOriginal == null)
                                        {
                                            vrOriginal = String.Empty;
                                        }

                                        if (vrOriginal.CompareTo(val) == 0)
                                        {
                                            mTableView.RemoveOverride(viewRow.RowID, viewCol.ColumnID);
                                            TableViewEditted = true;
                                        }
                                        else
                                        {
                                            mTableView.SetCellValue(viewRow.RowID, viewCol.ColumnID, val);
                                            TableViewEditted = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Update column name from UI
                    foreach (DataGridViewColumn uiCol in mDataGridView.Columns)
                    {
                        ViewColumn viewCol = uiCol.Tag as ViewColumn;
                        if (viewCol != null)
                        {
                            // Header text that differs from DisplayName comes from a rename in
                            // Customize View and is copied back into the view.
                            if (String.Compare(viewCol.DisplayName, uiCol.HeaderText) != 0)
                            {
                                viewCol.DisplayName = uiCol.HeaderText;
                                TableViewEditted = true;
                            }

                        }
                    }

                    //Remove rows and columns;
                    if (mRowsToRemove.Count > 0)
                    {
                        // The queued deletions are applied last, after the remaining rows and
                        // columns have been written.
                        TableViewEditted = true;
                        foreach(ViewRow vr in mRowsToRemove)
                        {
                            mTableView.RemoveRow(vr);
                        }
                    }
                    if (mColsToRemove.Count > 0)
                    {
                        TableViewEditted = true;
                        foreach(ViewColumn vc in mColsToRemove)
                        {
                            mTableView.RemoveColumn(vc);
                        }
                    }

                    mTableView.EndUpdate();
                }

                // Update the status of DialogResult.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception)
            {
            }
        }

        //This event handler update ViewColumn.visibilityIndex if DataGridViewColumn.DisplayIndex Changed
        private void mDataGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Helper columns have no ViewColumn Tag and are ignored. A column that is not visible
            // gets index -1.
            ViewColumn viewCol = e.Column.Tag as ViewColumn;
            if (viewCol == null) return;

            if (!e.Column.Visible)
            {
                viewCol.VisibilityIndex = -1;
                return;
            }

            int oldVisibilityIndex = viewCol.VisibilityIndex;
            // The moved column takes its new index, and every other column between the old and new
            // positions shifts one place toward the gap. For example, with A0 B1 C2 D3 and D
            // dragged to 1: D becomes 1, B and C become 2 and 3, and A stays 0.
            int newVisibilityIndex = e.Column.DisplayIndex - mDisplayIndexOffset;

            bool shiftLeft = newVisibilityIndex < oldVisibilityIndex;
            int minVisibilityIndex = shiftLeft ? newVisibilityIndex : oldVisibilityIndex;
            int maxVisibilityIndex = shiftLeft ? oldVisibilityIndex : newVisibilityIndex;

            viewCol.VisibilityIndex = newVisibilityIndex;

            foreach (var col in mTableView.SortedVisibleColumns)
            {
                if (col.VisibilityIndex >= minVisibilityIndex && col.VisibilityIndex <= maxVisibilityIndex && col != viewCol)
                {
                    if (shiftLeft)
                    {
                        col.VisibilityIndex += 1;
                    }
                    else
                    {
                        col.VisibilityIndex -= 1;
                    }
                }
            }
        }

        /// <summary>
        /// The menu item's Tag holds the grid cell whose override is cleared.
        /// </summary>
        private void removeOverride_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem removeOverrideMenuItem = sender as ToolStripMenuItem;
            DataGridViewCell c = removeOverrideMenuItem.Tag as DataGridViewCell;
            removeOverride(c);
        }

        /// <summary>
        /// Changes only the grid: the cell shows its ViewCell's original value in a regular font
        /// and loses its menu. OK then finds the grid value equal to the original and calls
        /// RemoveOverride on the TableView.
        /// </summary>
        private void removeOverride(DataGridViewCell cell)
        {
            ViewCell viewCell = cell.Tag as ViewCell;

            cell.Value = viewCell.OriginalValue;

            cell.Style.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Regular);
            if (cell.ContextMenuStrip != null)
            {
                cell.ContextMenuStrip.Click -= new System.EventHandler(this.removeOverride_Click);
                cell.ContextMenuStrip = null;
            }
            mTableViewEditted = true;
        }

        
        /// <summary>
        /// CellValueChanged is detached so each checkbox write skips the per-row handler.
        /// SetRowChecked updates both the checkbox and the status, and SetButtonStatus runs once at
        /// the end. Checking with FirstLevelOnly checks first-level rows and unchecks deeper ones;
        /// unchecking with it clears first-level rows only. AllLevels first expands the whole tree
        /// so every row has a grid row, then sets them all.
        /// </summary>
        private void SelectAll(bool value)
        {
            mDataGridView.CellValueChanged -= this.mDataGridView_CellValueChanged;

            mDataGridView.SuspendLayout();
            if (ShowExpandColumn())
            {
                StructuredBOMLevel level = mComboBoxLevel.SelectedItem as StructuredBOMLevel;
                if (level != null && level.Type == StructuredBOMLevelType.FirstLevelOnly)
                {
                    if (value)
                    {
                        foreach (ViewRow vr in mTableView.Rows)
                        {
                            bool firstLevel = mTableView.FirstLevelRows.Contains(vr);
                            SetRowChecked(vr, firstLevel);
                        }
                    }
                    else
                    {
                        foreach (ViewRow vr in mTableView.FirstLevelRows)
                        {
                            SetRowChecked(vr, false);
                        }
                    }
                }
                else if (level.Type == StructuredBOMLevelType.AllLevels)
                {
                    if (value)
                    {
                        int rowInsertIndex = 0;
                        AddViewRowHierarchy(mTableView.FirstLevelRows, ref rowInsertIndex, true);
                    }
                    foreach (ViewRow vr in mTableView.Rows)
                    {
                        SetRowChecked(vr, value);
                    }
                }
            }
            else
            {
                foreach (ViewRow vr in mTableView.Rows)
                {
                    SetRowChecked(vr, value);
                }
            }
            mDataGridView.ResumeLayout();

            mDataGridView.CellValueChanged += this.mDataGridView_CellValueChanged;
            SetButtonStatus();
        }
        
        #region UIRow UICell methods

        /// <summary>
        /// Builds one cell per data column in the current Columns order. InsertGridRow adds the
        /// helper cells afterwards. Overridden cells of non-manual rows are shown bold with the
        /// original value as a tooltip, and in edit mode also get a Remove Override menu.
        /// </summary>
        private DataGridViewRow GetUIRow(ViewRow row)
        {
            DataGridViewRow uiRow = new DataGridViewRow();
            try
            {
                foreach (DataGridViewColumn uiCol in mDataGridView.Columns)
                {
                    ViewColumn viewCol = uiCol.Tag as ViewColumn;

                    if (viewCol != null)
                    {
                        ViewCell viewCell = row.GetViewCell(viewCol.ColumnID);
                        DataGridViewCell uiCell = GetUICell(viewCell);
                        if (viewCell.HasOverride && row.RowType != ViewRow.ViewRowType.Manual)
                        {
                            uiCell.Style.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
                            string originalValue = viewCell.OriginalValue;
                            uiCell.ToolTipText = Properties.Resources.ToolTipOriginalValue + " " + originalValue;
                            
                            if (AllowEditData())
                            {
                                ToolStripMenuItem removeOverrideMenuItem = new ToolStripMenuItem(Properties.Resources.RemoveOverride);
                                removeOverrideMenuItem.Tag = uiCell;
                                ContextMenuStrip removeOverrideMenu = new ContextMenuStrip();
                                removeOverrideMenu.Items.Add(removeOverrideMenuItem);
                                removeOverrideMenuItem.Click += new EventHandler(this.removeOverride_Click);
                                uiCell.ContextMenuStrip = removeOverrideMenu;
                            }
                        }
                        uiRow.Cells.Add(uiCell);
                    }
                }

                // Adjust height in case of visualPartsList and preview column enabled 
                // This check is only useful for PartsList creation.
                if (VisualPartsList && row.HasThumbnail())
                {
                    foreach (DataGridViewCell vc in uiRow.Cells)
                    {
                        DataGridViewImageCell dc = vc as DataGridViewImageCell;
                        if (dc != null)
                        {
                            Bitmap bm = dc.Value as Bitmap;
                            if (bm == null) break;

                            // Rows with a preview bitmap are 54 pixels tall. The first image cell
                            // decides it.
                            uiRow.Height = PreivewImageWidth + ImagePadding;
                            break;
                        }
                    }
                }

            }
            catch (Exception)
            {
            }

            // If building a cell throws, the row keeps the cells made so far and is still tagged
            // with its ViewRow.
            uiRow.Tag = row;
            return uiRow;
        }

        private DataGridViewColumn FindUIColoumn(ViewColumn column)
        {
            foreach (DataGridViewColumn uiCol in mDataGridView.Columns)
            {
                if (uiCol.Tag == column)
                {
                    return uiCol;
                }
            }
            return null;
        }

        /// <summary>
        /// Thumbnail columns exist only in create mode; otherwise null is returned. Visibility
        /// follows the sign of displayIndex, and the grid index adds mDisplayIndexOffset, which
        /// InitGridView has already counted. For example, displayIndex 2 with offset 1 gives
        /// DisplayIndex 3.
        /// </summary>
        private DataGridViewColumn GetUIColumn(ViewColumn col, int displayIndex)
        {
            if(col.IsThumbnail)
            {
                if (!ShowPreivewColumn())
                {
                    return null;
                }

                DataGridViewImageColumn uiColumn = new DataGridViewImageColumn();
                uiColumn.Name = col.Name;
                uiColumn.HeaderText = col.DisplayName;
                // Only insert into UI while col.VisibilityIndex >= 0
                if (displayIndex >= 0)
                {
                    uiColumn.DisplayIndex = displayIndex + mDisplayIndexOffset;
                }
                uiColumn.Visible = (displayIndex < 0) ? false : true;
                uiColumn.Resizable = DataGridViewTriState.True;
                uiColumn.Tag = col;
                
                // The provider is asked row by row until the first non-null image, and that image
                // sets the column width to 54.
                foreach (ViewRow row in col.TableView.Rows)
                {
                    Bitmap viewThumb = PreviewImageProvider.GetPreviewImage(row.RowID);
                    if (viewThumb != null)
                    {
                        uiColumn.Width = PreviewImageHeight + ImagePadding;
                        break;
                    }
                }

                uiColumn.ReadOnly = true;
                return uiColumn;
            }
            else
            {
                DataGridViewColumn uiColumn = new DataGridViewColumn();
                uiColumn.Name = col.Name;
                uiColumn.HeaderText = col.DisplayName;
                // Only insert into UI while col.VisibilityIndex >= 0
                if (displayIndex >= 0)
                {
                    uiColumn.DisplayIndex = displayIndex + mDisplayIndexOffset;
                }
                uiColumn.Visible = (displayIndex < 0) ? false : true;
                // Text data columns hold strings. That is why mOKBtn_Click and CellValueChanged
                // can compare cell values as text.
                uiColumn.ValueType = typeof(System.String);
                uiColumn.Tag = col;
                uiColumn.CellTemplate = new DataGridViewTextBoxCell();

                return uiColumn;
            }
        }

        /// <summary>
        /// A thumbnail cell gets a 50×50 scaled copy of the preview image, or a 4×4 blank bitmap
        /// when there is none. A text cell takes its value from mTableView.GetCellValue and carries
        /// its ViewCell in Tag; override handling reads that Tag, and cells without it are ignored
        /// there.
        /// </summary>
        private DataGridViewCell GetUICell(ViewCell vc)
        {
            if (vc.IsThumbnail)
            {
                ViewRow vr = vc.ViewRow;
                DataGridViewImageCell dc = new DataGridViewImageCell();
                if (vr != null && vr.HasThumbnail())
                {
                    Bitmap viewThumb = PreviewImageProvider.GetPreviewImage(vr.RowID);
                    if (viewThumb != null)
                    {
                        dc.Value = new Bitmap(viewThumb, PreivewImageWidth, PreviewImageHeight);
                        return dc;
                    }
                }
                dc.Value = new Bitmap(4, 4);
                return dc;
            }
            else
            {
                return new DataGridViewTextBoxCell() { Value = mTableView.GetCellValue(vc.RowID, vc.ColumnID), Tag = vc, };
            }
        }
        #endregion

        /// <summary>
        /// Asks for a CSV path, starting in the last-used folder, and keeps asking while the path
        /// is too long or the existing file is read-only or in use, showing an outcome each time.
        /// Cancelling returns with nothing written. The current selection is then written as UTF-8
        /// through SaveCurrentView.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.GeneralAppSettings.mFileSaveDialogState.strLastUsedFolder;
            dialog.AutoUpgradeEnabled = false;
            dialog.Filter = Properties.Resources.ExportToCSVFilterText + "|*.csv";
            dialog.AddExtension = true;
            dialog.DefaultExt = ".csv";
            dialog.Title = Properties.Resources.ExportToCSVSaveFileDialogTitle;
            // Colons are replaced with spaces because Windows file names cannot contain them.
            dialog.FileName = mTableView.Name.Replace(":", " ");

            // Outcomes are cleared first so error checks reflect only this export. One outcome
            // dialog serves every message.
            OutcomeManager outcomeManager = OutcomeManager.Instance;
            outcomeManager.ClearOutcomes();
            OutcomeDialog outcomeDialog = new OutcomeDialog();
            outcomeDialog.HelpTopic = "LINK_ID_PARTSLIST.htm";

            bool retry = false;
            FileInfo fileInfo = null;
            do
            {
                //Prompt when file is read only
                retry = false;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                //Show invalid path dialog
                bool pathTooLongFlag = false;
                try
                {
                    // The FileInfo constructor can throw PathTooLongException. When it does, the
                    // flag is set and the short-circuit below keeps the null FileInfo away from
                    // IsPathTooLong.
                    fileInfo = new FileInfo(dialog.FileName);
                }
                catch (System.IO.PathTooLongException)
                {
                    pathTooLongFlag = true;
                }
                if (pathTooLongFlag || FileUtility.IsPathTooLong(fileInfo))
                {
                    PathTooLongOutcome outcome = new PathTooLongOutcome();
                    outcomeDialog.ShowDialog(outcome);
                    // After a path that is too long the suggested name goes back to the default.
                    // After a read-only or in-use file the chosen name is kept for the next
                    // prompt.
                    dialog.FileName = mTableView.Name.Replace(":", " ");
                    retry = true;
                    continue;
                }


                // Only an existing file is checked; a new path goes straight to writing.
                if (File.Exists(fileInfo.FullName))
                {
                    if (fileInfo.IsReadOnly)
                    {
                        FileReadOnlyOutcome outcome = new FileReadOnlyOutcome(dialog.FileName);
                        outcomeDialog.ShowDialog(outcome);
                        retry = true;
                        continue;
                    }
                    else if (FileUtility.IsFileInUse(fileInfo))
                    {
                        FileInUsedOutcome outcome = new FileInUsedOutcome(dialog.FileName);
                        outcomeDialog.ShowDialog(outcome);
                        retry = true;
                        continue;
                    }
                }            
                
            } while (retry);

            // Prompt-loop outcomes are cleared before writing, so HasErrorOutcomes reports only
            // write failures.
            OutcomeManager.Instance.ClearOutcomes();

            FileStream stream = null;
            StreamWriter writer = null;
            bool exportSuccess = false;
            try
            {
                string csvFile = fileInfo.FullName;

                // FileMode.Create overwrites and truncates an existing file.
                stream = new FileStream(csvFile, FileMode.Create, FileAccess.Write);

                writer = new StreamWriter(stream, System.Text.Encoding.UTF8);

                // The last-used folder is saved whenever the write doesn't throw, even if
                // SaveCurrentView returns false.
                exportSuccess = mTableView.SaveCurrentView(writer, GetVisibleRows(), GetVisibleColumns());
                // Save the new open directory in setting file if open dialog was successful
                Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.GeneralAppSettings.mFileSaveDialogState.strLastUsedFolder = Path.GetDirectoryName(csvFile);
            }
            catch (System.Exception ex)
            {      
                OutcomeManager.Instance.AddExceptioin(ex);
            }
            finally
            {
                // The writer is closed before the stream, so buffered text is flushed into the
                // file first.
                if (writer != null)
                    writer.Close();
                if (stream != null)
                    stream.Close();
            }

            // An error is reported if SaveCurrentView returned false or an exception was recorded
            // as an outcome.
            if (!exportSuccess || OutcomeManager.Instance.HasErrorOutcomes())
            {
                Outcome outcome = new Outcome(Properties.Resources.FailedExportPartsListDataMessage, OutcomeSeverity.Error);               
                OutcomeManager.Instance.PushOutcome(outcome);
                outcomeDialog.ShowDialog(outcome);
            }

           
        }

        private void checkBoxSelectAll_CheckStateChanged(object sender, EventArgs e)
        {
            // Indeterminate counts as unchecked. SetButtonStatus detaches this handler while it
            // sets the state itself, so only user clicks arrive here.
            bool value = (checkBoxSelectAll.CheckState == CheckState.Checked) ? true : false;
            SelectAll(value);
        }

        /// <summary>
        /// Header-row events are ignored. A Select checkbox copies into its status and the buttons
        /// are refreshed, and the Expand column is ignored. A data cell whose text matches the
        /// ViewCell's current value goes through removeOverride. Otherwise it is marked as an
        /// override (bold, tooltip, and a menu added once).
        /// </summary>
        private void mDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // e.RowIndex can be -1 if the header is clicked.
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridViewColumn col = mDataGridView.Columns[e.ColumnIndex];
            if (col != null && col.Name == VISIBILITY_HEADER)
            {
                DataGridViewRow row = mDataGridView.Rows[e.RowIndex];
                UpdateRowStatus(row, e.ColumnIndex);
                SetButtonStatus();
            }
            else if (col.Name == EXPAND_NAME)
            {
                return;
            }
            else
            {
                DataGridViewCell currentChangedCell = mDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                ViewCell viewCell = currentChangedCell.Tag as ViewCell;
                
                if (viewCell == null)
                {
                    return;
                }
                string currentValue = currentChangedCell.Value != null ? currentChangedCell.Value.ToString() : String.Empty;
                if (currentValue.CompareTo(viewCell.Value) == 0)
                {
                    removeOverride(currentChangedCell);
                }
                else
                {
                    currentChangedCell.Style.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
                    string originalValue = viewCell.OriginalValue;
                    currentChangedCell.ToolTipText = Properties.Resources.ToolTipOriginalValue + " " + originalValue;
                    if (currentChangedCell.ContextMenuStrip == null)
                    {
                        ToolStripMenuItem removeOverrideMenuItem = new ToolStripMenuItem(Properties.Resources.RemoveOverride);
                        removeOverrideMenuItem.Tag = currentChangedCell;
                        ContextMenuStrip removeOverrideMenu = new ContextMenuStrip();
                        removeOverrideMenu.Items.Add(removeOverrideMenuItem);
                        removeOverrideMenuItem.Click += new EventHandler(this.removeOverride_Click);
                        currentChangedCell.ContextMenuStrip = removeOverrideMenu;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the checkbox value into the row's Visible flag. Rows with no status, such as
        /// user-added ones, are skipped.
        /// </summary>
        private void UpdateRowStatus(DataGridViewRow gridRow, int nCheckCellUpdated)
        {
            if (gridRow == null) return;
            DataGridViewCheckBoxCell checkCell = gridRow.Cells[nCheckCellUpdated] as DataGridViewCheckBoxCell;
            PartsListUIRowStatus status = FindRowsStatusByViewRow(gridRow.Tag as ViewRow);
            if (status == null || checkCell == null) return;

            if (checkCell.OwningColumn.Name == VISIBILITY_HEADER)
            {
                status.Visible = ((bool)checkCell.Value) ? true : false;
            }
        }

        /// <summary>
        /// Commits whenever the current cell turns dirty. A checkbox toggle therefore raises
        /// CellValueChanged at once instead of when focus leaves the cell.
        /// </summary>
        private void mDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (mDataGridView.IsCurrentCellDirty)
            {
                mDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Turning auto-balloon on resets each Select checkbox from its row's stored status.
        /// Turning it off changes nothing.
        /// </summary>
        private void checkBoxAutoBalloon_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxAutoBalloon.Checked)
            {
                foreach (DataGridViewRow gridRow in mDataGridView.Rows)
                {
                    DataGridViewCheckBoxCell checkCell = gridRow.Cells[VISIBILITY_HEADER] as DataGridViewCheckBoxCell;
                    if (checkCell != null)
                    {
                        ViewRow viewRow = gridRow.Tag as ViewRow;
                        checkCell.Value = GetRowVisibility(viewRow.RowID);
                    }
                }
            }
        }

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            // Help is handled by the CommonDialog base.
            OnShowHelpContext(sender, e);
        }

        public override string ContextID
        {
            get { return "LINK_ID_PARTSLIST"; }
        }

        /// <summary>
        /// Acts only on Expand-column clicks for rows that have children and a status, toggling
        /// between collapse and expand. Exceptions are ignored.
        /// </summary>
        private void mDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // If an (possibly existing) expand glyph was clicked, then toggle it
            if (e.RowIndex < 0)
            {
                return;
            }

            try
            {
                DataGridViewColumn col = mDataGridView.Columns[e.ColumnIndex];
                if (String.Compare(col.Name, EXPAND_NAME) != 0)
                {
                    return;
                }
                DataGridViewRow uiRow = mDataGridView.Rows[e.RowIndex];
                ViewRow vRow = uiRow.Tag as ViewRow;
                if (vRow == null)
                    return;

                if (!vRow.HasChildren())
                {
                    return;
                }

                PartsListUIRowStatus status = FindRowsStatusByViewRow(vRow);
                if (status == null)
                    return;

                if (status.IsExpanded)
                {
                    CollapseRow(uiRow, vRow, status);
                }
                else
                {
                    ExpandRow(uiRow, vRow, status);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A mixed (Indeterminate) selection is left alone when the level changes. Otherwise
        /// select-all is applied again under the new level.
        /// </summary>
        private void mComboBoxLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mComboBoxLevel.SelectedIndex < 0)
            {
                return;
            }
            if (checkBoxSelectAll.CheckState == CheckState.Indeterminate)
            {
                return;
            }

            bool value = (checkBoxSelectAll.CheckState == CheckState.Checked) ? true : false;
            SelectAll(value);
        }
        
        /// <summary>
        /// The handler is detached so setting CheckState here can't re-enter SelectAll. With
        /// FirstLevelOnly, the box is Checked when every first-level row is visible and no deeper
        /// row is, Unchecked when no first-level row is visible, and Indeterminate otherwise. For
        /// example, two checked first-level rows plus one checked child gives Indeterminate.
        /// Without FirstLevelOnly it simply reflects all, none or some.
        /// </summary>
        private void SetButtonStatus()
        {
            checkBoxSelectAll.CheckStateChanged -= this.checkBoxSelectAll_CheckStateChanged;
            bool displayFirstLevelOnly = false;
            if (ShowExpandColumn())
            {
                StructuredBOMLevel level = mComboBoxLevel.SelectedItem as StructuredBOMLevel;
                if (level != null && level.Type == StructuredBOMLevelType.FirstLevelOnly)
                {
                    displayFirstLevelOnly = true;
                }
            }

            if (displayFirstLevelOnly)
            {
                List<PartsListUIRowStatus> firstLevelStatuses = new List<PartsListUIRowStatus>();
                List<PartsListUIRowStatus> nonFirstLevelStatuses = new List<PartsListUIRowStatus>();

                foreach (PartsListUIRowStatus rowStatus in mRowIDToUIRowMap.Values)
                {
                    if (mTableView.FirstLevelRows.Exists(vr => vr.RowID == rowStatus.RowID))
                    {
                        firstLevelStatuses.Add(rowStatus);
                    }
                    else
                    {
                        nonFirstLevelStatuses.Add(rowStatus);
                    }
                }

                if (firstLevelStatuses.All(row => row.Visible) && nonFirstLevelStatuses.All(row => row.Visible == false))
                {
                    checkBoxSelectAll.CheckState = CheckState.Checked;
                }
                else if (firstLevelStatuses.All(row => row.Visible == false))
                {
                    checkBoxSelectAll.CheckState = CheckState.Unchecked;
                }
                else
                {
                    checkBoxSelectAll.CheckState = CheckState.Indeterminate;
                }
            }
            else
            {
                if (mRowIDToUIRowMap.All(pair => pair.Value.Visible))
                {
                    checkBoxSelectAll.CheckState = CheckState.Checked;
                }
                else if (mRowIDToUIRowMap.All(pair => pair.Value.Visible == false))
                {
                    checkBoxSelectAll.CheckState = CheckState.Unchecked;
                }
                else
                {
                    checkBoxSelectAll.CheckState = CheckState.Indeterminate;
                }
            }

            // Export and OK need at least one visible row. An empty map disables both.
            if (mRowIDToUIRowMap.Any(pair => pair.Value.Visible))
            {
                buttonExport.Enabled = true;
                ValidRows = true;
            }
            else
            {
                buttonExport.Enabled = false;
                ValidRows = false;
            }
            SetOkButtonStatus();

            // Auto-balloon is enabled only when some row without children is visible.
            bool hasChildVisibleRow = false;
            foreach (ViewRow row in mTableView.Rows)
            {
                if (!row.HasChildren())
                {
                    PartsListUIRowStatus status = FindRowsStatusByViewRow(row);
                    if (status != null && status.Visible == true)
                    {
                        hasChildVisibleRow = true;
                        break;
                    }
                }
            }
            if (hasChildVisibleRow)
            {
                checkBoxAutoBalloon.Enabled = true;
            }
            else
            {
                checkBoxAutoBalloon.Enabled = false;
            }
            checkBoxSelectAll.CheckStateChanged += new System.EventHandler(this.checkBoxSelectAll_CheckStateChanged);
        }

        /// <summary>
        /// OK needs both at least one selected row and a valid display row count.
        /// </summary>
        private void SetOkButtonStatus()
        {
            mOKBtn.Enabled = ValidRows && ValidDisplayRowCount;
        }

        private bool ValidRows { get; set; }

        

        /// <summary>
        /// A linear scan by reference over the current grid rows. It returns null for rows that
        /// were collapsed away or never inserted.
        /// </summary>
        private DataGridViewRow FindGridRowByViewRow(ViewRow viewRow)
        {
            if (viewRow == null) return null;
            foreach (DataGridViewRow uiRow in mDataGridView.Rows)
            {
                if (uiRow != null && 
                    uiRow.Tag != null && 
                    uiRow.Tag == viewRow)
                {
                    return uiRow;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the map is not built yet or the row has no entry, as with rows the
        /// user added.
        /// </summary>
        private PartsListUIRowStatus FindRowsStatusByViewRow(ViewRow viewRow)
        {
            if (viewRow == null) return null;
            if (mRowIDToUIRowMap == null) return null;
            PartsListUIRowStatus status = null;
            mRowIDToUIRowMap.TryGetValue(viewRow.RowID, out status);
            return status;
        }

        private bool ShowVisibilityColumn()
        {
            return mMode == DialogMode.CreatePartsList;
        }

        /// <summary>
        /// True only for the three structured table types, and only when the total row count
        /// exceeds the first-level count, meaning some row is nested. For example, 5 rows with 3 at
        /// first level gives true.
        /// </summary>
        private bool ShowExpandColumn()
        {
            if (mTableView == null)
            {
                return false;
            }
            TableType type = mTableView.TableMaster.TableType;
            switch (type)
            {
                case TableType.PartsStructuredSimplified:
                case TableType.PartsStructuredStandard:
                case TableType.PartsStructuredAugmented:
                    {
                        if (mTableView.Rows.Count > mTableView.FirstLevelRows.Count)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                default:
                    return false;
            }
        }

        private bool AllowEditData()
        {
            return mMode == DialogMode.EditPartsListData;
        }

        /// <summary>
        /// A row with no entry reads as not visible.
        /// </summary>
        private bool GetRowVisibility(int rowID)
        {
            bool visible = false;
            PartsListUIRowStatus status = null;
            if (mRowIDToUIRowMap.TryGetValue(rowID, out status))
            {
                visible = status.Visible;
            }
            return visible;
        }

        /// <summary>
        /// The checkbox goes at position 0, matching the Select column that InitGridView puts
        /// first.
        /// </summary>
        private void InsertVisibilityCellOnNeed(DataGridViewRow gridRow, ViewRow row)
        {
            if (gridRow == null || row == null)
            {
                return;
            }

            if (ShowVisibilityColumn())
            {
                DataGridViewCheckBoxCell checkBoxCell = new DataGridViewCheckBoxCell();
                checkBoxCell.Tag = row;
                checkBoxCell.Value = GetRowVisibility(row.RowID);
                gridRow.Cells.Insert(0, checkBoxCell);
            }
        }

        /// <summary>
        /// The glyph is Collapse when the row is expanded, Expand when collapsed, and Blank for
        /// leaf rows. It goes at position 1 when a Select cell precedes it, otherwise at 0,
        /// matching the column order.
        /// </summary>
        private void InsertExpandCellOnNeed(DataGridViewRow gridRow, ViewRow row)
        {
            if (gridRow == null || row == null)
            {
                return;
            }

            if (!ShowExpandColumn())
            {
                return;
            }

            DataGridViewImageCell cell = new DataGridViewImageCell();
            if (row.HasChildren())
            {
                PartsListUIRowStatus status = FindRowsStatusByViewRow(row);
                cell.Value = (status != null && status.IsExpanded) ? Properties.Resources.Collapse : Properties.Resources.Expand;
            }
            else
            {
                cell.Value = global::Autodesk.Catalyst.UI.Controls.Properties.Resources.Blank;
            }
            int index = 0;
            if (ShowVisibilityColumn())
            {
                index++;
            }
            gridRow.Cells.Insert(index, cell);
        }
        
        /// <summary>
        /// Depth-first: each row, then its expanded children directly under it. insertIndex is
        /// passed by ref so the next sibling lands after all descendants. For example, A (children
        /// A1, A2, with A1 visible) and B give A, A1, A2, B at positions 0–3. A row already in the
        /// grid is not duplicated; the index just moves past it, which lets SelectAll call this
        /// again to fill in missing rows. Edit mode never descends into children.
        /// </summary>
        private void AddViewRowHierarchy(List<ViewRow> viewRows, ref int insertIndex, bool forceExpand)
        {
            if (viewRows == null) return;
            foreach (ViewRow vRow in viewRows)
            {
                DataGridViewRow uiRow;
                uiRow = FindGridRowByViewRow(vRow);
                if (uiRow == null)
                {
                    uiRow = InsertGridRow(insertIndex, vRow);
                    insertIndex++;
                }
                else
                {
                    insertIndex = uiRow.Index + 1;
                }

                // Part list data edit dailog does not support expand and collapse functions
                if (vRow.HasChildren() && mMode != DialogMode.EditPartsListData)
                {
                    PartsListUIRowStatus rowStatus = FindRowsStatusByViewRow(vRow);
                    if (forceExpand || HasChildVisible(vRow))
                    {
                        rowStatus.IsExpanded = true;
                        DataGridViewImageCell expandCell = uiRow.Cells[EXPAND_NAME] as DataGridViewImageCell;
                        expandCell.Value = Properties.Resources.Collapse;
                        AddViewRowHierarchy(vRow.Rows, ref insertIndex, forceExpand);
                    }
                }
            }
        }
        
        /// <summary>
        /// Data cells come first, then Select at 0, then Expand, whose position assumes Select is
        /// already present. Only the first grid row built for a ViewRow is remembered.
        /// </summary>
        private DataGridViewRow InsertGridRow(int insertIndex, ViewRow row)
        {
            DataGridViewRow uiRow = GetUIRow(row);
            InsertVisibilityCellOnNeed(uiRow, row);
            InsertExpandCellOnNeed(uiRow, row);
            mDataGridView.Rows.Insert(insertIndex, uiRow);

            if (!mViewRowToGridRowMap.ContainsKey(row))
            {
                mViewRowToGridRowMap.Add(row, uiRow);
            }
            return uiRow;
        }
        
        /// <summary>
        /// Marks the row collapsed, swaps the glyph, and removes every descendant grid row. Those
        /// rows remain in mViewRowToGridRowMap for reuse.
        /// </summary>
        private void CollapseRow(DataGridViewRow gridRow, ViewRow viewRow, PartsListUIRowStatus rowStatus)
        {
            if (gridRow == null || viewRow == null || rowStatus == null)
            {
                return;
            }
            rowStatus.IsExpanded = false;
            DataGridViewCell c = gridRow.Cells[EXPAND_NAME];
            c.Value = Properties.Resources.Expand;

            CollapseChildRows(viewRow);
        }

        /// <summary>
        /// Removes descendants at every depth, whatever their own IsExpanded flag says. Their
        /// statuses are not changed.
        /// </summary>
        private void CollapseChildRows(ViewRow viewRow)
        {
            if (viewRow == null) return;
            DataGridViewRow gridRow;
            foreach (ViewRow subRow in viewRow.Rows)
            {
                gridRow = FindGridRowByViewRow(subRow);
                if (gridRow != null)
                {
                    mDataGridView.Rows.Remove(gridRow);
                }
                if (subRow.HasChildren())
                {
                    CollapseChildRows(subRow);
                }
            }
        }

        /// <summary>
        /// Inserts only the direct children right below the row, reusing their earlier grid rows
        /// when present.
        /// </summary>
        private void ExpandRow(DataGridViewRow gridRow, ViewRow viewRow, PartsListUIRowStatus rowStatus)
        {
            if (gridRow == null || viewRow == null || rowStatus == null)
            {
                return;
            }
            rowStatus.IsExpanded = true;
            DataGridViewImageCell c = gridRow.Cells[EXPAND_NAME] as DataGridViewImageCell;
            c.Value = Properties.Resources.Collapse;
            int insertIndex = gridRow.Index + 1;
            DataGridViewRow uiRow;
            foreach (ViewRow subRow in viewRow.Rows)
            {
                if (mViewRowToGridRowMap.ContainsKey(subRow))
                {
                    uiRow = mViewRowToGridRowMap[subRow];
                    mDataGridView.Rows.Insert(insertIndex, uiRow);
                }
                else
                {
                    InsertGridRow(insertIndex, subRow);
                }
                insertIndex++;
            }
        }

        /// <summary>
        /// Creates one status per distinct RowID, skipping repeats. A row is visible when its RowID
        /// is a key of rowsVisibility, and a null dictionary makes every row hidden.
        /// </summary>
        private void InitData(Dictionary<int, int> rowsVisibility)
        {
            mViewRowToGridRowMap = new Dictionary<ViewRow, DataGridViewRow>();
            mRowIDToUIRowMap = new Dictionary<int, PartsListUIRowStatus>();
            bool visibility;
            PartsListUIRowStatus status;
            foreach (ViewRow vr in mTableView.Rows)
            {
                if (!mRowIDToUIRowMap.ContainsKey(vr.RowID))
                {
                    visibility = rowsVisibility != null && rowsVisibility.ContainsKey(vr.RowID);
                    status = new PartsListUIRowStatus(vr.RowID, visibility);
                    mRowIDToUIRowMap.Add(vr.RowID, status);
                }
            }
        }

        /// <summary>
        /// The checkbox changes only if the row is in the grid now, but the status always changes.
        /// Collapsed rows are therefore selected too.
        /// </summary>
        private void SetRowChecked(ViewRow vr, bool value)
        {
            DataGridViewRow uiRow = FindGridRowByViewRow(vr);
            if (uiRow != null && ShowVisibilityColumn())
            {
                DataGridViewCheckBoxCell cb = uiRow.Cells[VISIBILITY_HEADER] as DataGridViewCheckBoxCell;
                cb.Value = value;
            }
            PartsListUIRowStatus status = FindRowsStatusByViewRow(vr);
            if (status != null)
            {
                status.Visible = value;
            }
        }

        /// <summary>
        /// True if any descendant at any depth is visible. It recurses through each child.
        /// </summary>
        private bool HasChildVisible(ViewRow viewRow)
        {
            if (viewRow == null) return false;
            foreach (ViewRow childRow in viewRow.Rows)
            {
                if (mRowIDToUIRowMap.ContainsKey(childRow.RowID))
                {
                    PartsListUIRowStatus status = null;
                    if (mRowIDToUIRowMap.TryGetValue(childRow.RowID, out status))
                    {
                        if (status.Visible)
                        {
                            return true;
                        }
                    }
                }
                if (HasChildVisible(childRow))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Thumbnail related functions
        
        /// <summary>
        /// True when any visible column is a thumbnail column. Helper columns have a null Tag and
        /// are skipped.
        /// </summary>
        public bool VisualPartsList
        {
            get
            {
                foreach (var col in mDataGridView.Columns)
                {
                    DataGridViewColumn c = col as DataGridViewColumn;
                    if (c.Visible && c.Tag != null && (c.Tag as ViewColumn).IsThumbnail)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same test as ShowVisibilityColumn: preview columns exist only in create mode.
        /// </summary>
        private Boolean ShowPreivewColumn()
        {
            return mMode == DialogMode.CreatePartsList;
        }

        /// <summary>
        /// Centres the thumbnail properties dialog on the owner window if there is one, else on the
        /// screen. Its result is not read here.
        /// </summary>
        private void buttonThumbnailProperty_Click(object sender, EventArgs e)
        {
            ThumbnailPropertiesDialog dialog = new ThumbnailPropertiesDialog(ThumbnailProperties);
            // If there is no owner window, just show it as an independent dialog ...
            if (this.Owner == null)
            {
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.ShowDialog();
            }
            // ... Otherwise, show it centered around the owner
            else
            {
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ShowDialog(this.Owner);
            }
        }

        public IThumbnailProperties ThumbnailProperties { get; private set; }

        static private readonly int PreivewImageWidth = 50;
        static private readonly int PreviewImageHeight = 50;
        /// <summary>
        /// Previews are scaled to 50×50, and 4 pixels of padding give 54-pixel rows and columns.
        /// </summary>
        static private readonly int ImagePadding = 4;
        #endregion

        #region DisplayRowCount setting

        /// <summary>
        /// Reading parses the trimmed text, so an empty or non-numeric value throws. OK is enabled
        /// only when the text parses to a number from 1 to 50. Writing raises TextChanged, which
        /// validates the new text.
        /// </summary>
        public int DisplayRowCount
        {
            get
            {
                return Convert.ToInt32(textBoxDisplayRowCount.Text.Trim());
            }
            private set
            {
                textBoxDisplayRowCount.Text = value.ToString();
            }
        }

        //The two constants show maximum and minimum value constrints of Display Row Count.
        static private readonly int Max_Display_Row_Count = 50;
        /// <summary>
        /// Limits for the display row count, both ends included. The error text is formatted once
        /// from the resource using these two values.
        /// </summary>
        static private readonly int Min_Display_Row_Count = 1;
        //This string will be shown when user type invalid Display Row Count. It must contains two format placeholder '{0}' for min value and '{1}' for max value of Display Row Count.
        static private readonly string DisplayRowCountErrorText = string.Format(Properties.Resources.DisplayRowCountErrorText, Min_Display_Row_Count, Max_Display_Row_Count);
        /// <summary>
        /// False until TextChanged accepts a value.
        /// </summary>
        private bool ValidDisplayRowCount { get; set; }

        /// <summary>
        /// Runs before KeyPress and records whether the key may go through: top-row or numpad
        /// digits, Backspace and Delete. With any modifier, only Ctrl+Z is allowed. For example,
        /// Shift+5 is flagged, so the KeyPress for '%' is rejected.
        /// </summary>
        private void textBoxDisplayRowCount_KeyDown(object sender, KeyEventArgs e)
        {
            mNumberEnteredForDisplayRowCount = false;
            // Alt, Ctrl or Shift can not bu used to entered numbers
            if (e.Alt || e.Control || e.Shift)
            {
                // Only Z key will available
                if (e.Control && e.KeyCode == Keys.Z)
                {
                    mNumberEnteredForDisplayRowCount = true;
                }
                else
                {
                    mNumberEnteredForDisplayRowCount = false;
                }
                return;
            }

            if ((Keys.D0 <= e.KeyCode && e.KeyCode <= Keys.D9) ||
                (Keys.NumPad0 <= e.KeyCode && e.KeyCode <= Keys.NumPad9) || 
                Keys.Back == e.KeyCode || Keys.Delete == e.KeyCode)
            {
                mNumberEnteredForDisplayRowCount = true;
            }
        }

        /// <summary>
        /// A digit character is always accepted. Anything KeyDown did not allow is swallowed, shows
        /// the error icon, and starts the 5-second timer that clears it.
        /// </summary>
        private void textBoxDisplayRowCount_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsDigit(e.KeyChar))
            {
                mNumberEnteredForDisplayRowCount = true;
            }

            if (!mNumberEnteredForDisplayRowCount)
            {
                e.Handled = true;
                errorProvider1.SetError(textBoxDisplayRowCount, DisplayRowCountErrorText);
                this.timer1.Start();
            }
            else
            {
                errorProvider1.Clear();
            }
        }

        /// <summary>
        /// Trimmed text from 1 to 50 is valid. Empty, non-numeric or overflowing text throws inside
        /// Convert and counts as invalid. For example, " 12 " is valid, while "0" and "51" are not.
        /// OK is refreshed either way.
        /// </summary>
        private void textBoxDisplayRowCount_TextChanged(object sender, EventArgs e)
        {
            string value = textBoxDisplayRowCount.Text.Trim();
            try
            {
                int n = Convert.ToInt32(value);
                if (Min_Display_Row_Count <= n && n <= Max_Display_Row_Count)
                {
                    ValidDisplayRowCount = true;
                }
                else
                {
                    ValidDisplayRowCount = false;
                }
            }
            catch (Exception)
            {
                ValidDisplayRowCount = false;
            }

            if (!ValidDisplayRowCount)
            {
                errorProvider1.SetError(textBoxDisplayRowCount, DisplayRowCountErrorText);
                this.timer1.Start();
            }
            else
            {
                errorProvider1.SetError(textBoxDisplayRowCount, "");
            }

            SetOkButtonStatus();
        }

        /// <summary>
        /// Fires once, 5 seconds after the error appeared. It hides the icon even if the value is
        /// still invalid, and OK stays disabled.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.timer1.Stop();
            errorProvider1.SetError(textBoxDisplayRowCount, "");
        }        
        #endregion

        #endregion

        #endregion

        /// <summary>
        /// An entry of the level combo box that pairs a level type with its display text. The combo
        /// box shows ToString, and null text shows as empty.
        /// </summary>
        internal class StructuredBOMLevel
        {
            internal StructuredBOMLevel(TableViewEditDialog.StructuredBOMLevelType type, string text)
            {
                mType = type;
                mText = text;
            }

            internal TableViewEditDialog.StructuredBOMLevelType Type
            {
                get { return mType; }
            }

            public override string ToString()
            {
                if (mText == null)
                {
                    return String.Empty;
                }
                return mText;
            }

            private TableViewEditDialog.StructuredBOMLevelType mType;
            private string mText = String.Empty;
        }
    }
}
