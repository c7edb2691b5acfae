using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Utils;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// A row of a table view: a row of the table master it shows, or a row the user made, with
    /// its cells and the rows below it.
    /// </summary>
    public class ViewRow : StorageObject
    {
        public enum ViewRowType
        {
            Parts,
            UserCreated,
            /// <summary>
            /// UI.Controls's name of the rows the user made.
            /// </summary>
            Manual = UserCreated,
            /// <summary>
            /// A row standing for a whole document, with no part of the model to show.
            /// </summary>
            Document,
            /// <summary>
            /// A heading row, holding no part.
            /// </summary>
            Header
        }

        private int mRowID;
        private int mDataRowID;
        private int mIndex;
        private ViewRowType mRowType;
        private StorageObjectHandle<TableView> mTableView;
        private StorageObjectHandle<ViewRow> mParent;
        private List<ViewRow> mRows = new List<ViewRow>();
        private List<ViewCell> mCells = new List<ViewCell>();

        public ViewRow(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A row with the given id, showing the master row with the given id (-1 for none), with a
        /// cell for each column of the view.
        /// </summary>
        public ViewRow(IStorageProvider provider, int rowID, int dataRowID, TableView tableView, int index, ViewRowType rowType)
            : base(provider)
        {
            mRowID = rowID;
            mDataRowID = dataRowID;
            mTableView = tableView;
            mIndex = index;
            mRowType = rowType;
            if (tableView.Columns != null)
            {
                foreach (ViewColumn column in tableView.Columns)
                {
                    AddViewCellForColumnID(column.ColumnID);
                }
            }
        }

        public int RowID
        {
            get { return mRowID; }
        }

        public int DataRowID
        {
            get { return mDataRowID; }
        }

        public int Index
        {
            get { return mIndex; }
        }

        public ViewRowType RowType
        {
            get { return mRowType; }
        }

        public TableView TableView
        {
            get { return mTableView; }
        }

        /// <summary>
        /// The master row shown, or null for a user row or a master row that is gone.
        /// </summary>
        public DataRow DataRow
        {
            get
            {
                if (mDataRowID < 0 || TableView == null || TableView.TableMaster == null)
                    return null;
                return TableView.TableMaster.GetRow(mDataRowID);
            }
        }

        public ViewRow Parent
        {
            get { return mParent; }
        }

        public List<ViewRow> Rows
        {
            get { return mRows; }
        }

        public bool HasChildren()
        {
            return mRows.Count > 0;
        }

        public void AddChildRow(ViewRow row)
        {
            row.mParent = this;
            mRows.Add(row);
        }

        public void RemoveChildRow(ViewRow row)
        {
            if (mRows.Remove(row))
                row.mParent = null;
        }

        /// <summary>
        /// The row below this one, at any depth, that lists the definition.
        /// </summary>
        public ViewRow GetChildRow(ComponentDefinition definition)
        {
            return Find(row => row.DataRow != null && row.DataRow.GetReferencedComponentDefinitions().Contains(definition), true);
        }

        public ViewRow GetChildRow(ComponentInstance instance)
        {
            return Find(row => row.DataRow != null && row.DataRow.GetReferencedComponentInstances().Contains(instance), true);
        }

        public ViewRow GetChildRow(DataRow dataRow, bool searchDescendant)
        {
            return Find(row => row.DataRow == dataRow, searchDescendant);
        }

        public ViewRow GetChildRow(int rowID, bool searchDescendant)
        {
            return Find(row => row.RowID == rowID, searchDescendant);
        }

        private ViewRow Find(Predicate<ViewRow> match, bool searchDescendant)
        {
            foreach (ViewRow row in mRows)
            {
                if (match(row))
                    return row;
                if (searchDescendant)
                {
                    ViewRow found = row.Find(match, true);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        public ViewCell GetViewCell(int columnID)
        {
            return mCells.Find(cell => cell.ColumnID == columnID);
        }

        public void AddViewCellForColumnID(int columnID)
        {
            if (GetViewCell(columnID) == null)
                mCells.Add(new ViewCell(_StorageProvider, TableView, columnID, mRowID));
        }

        public void RemoveViewCellForColumnID(int columnID)
        {
            mCells.RemoveAll(cell => cell.ColumnID == columnID);
        }

        /// <summary>
        /// True when the row lists a component, whose picture it can show.
        /// </summary>
        public bool HasThumbnail()
        {
            DataRow dataRow = DataRow;
            return dataRow != null && dataRow.GetReferencedComponentDefinitions().Count > 0;
        }

        /// <summary>
        /// A picture of the first component the row lists, drawn in its document's window.
        /// </summary>
        public Bitmap GetThumbnail()
        {
            DataRow dataRow = DataRow;
            if (dataRow == null)
                return null;
            List<ComponentDefinition> definitions = dataRow.GetReferencedComponentDefinitions();
            if (definitions.Count == 0 || definitions[0].Document == null)
                return null;
            ModelWindow window = definitions[0].Document.DefaultModelWindow;
            return window != null ? window.DrawImage(new Size(64, 64)) : null;
        }

        /// <summary>
        /// The scene nodes that show the first instance the row lists.
        /// </summary>
        public NodePath GetNodePathFromFirstReferencedComponentInstance()
        {
            DataRow dataRow = DataRow;
            if (dataRow == null)
                return null;
            List<ComponentInstance> instances = dataRow.GetReferencedComponentInstances();
            if (instances.Count == 0)
                return null;
            PathedObject occurrencePath = new PathedObject(instances[0]);
            return ComponentInstanceOccurrence.ConvertScenePathToRelativeNodePath(
                ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(occurrencePath));
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveInt32("RowID", mRowID);
            context.CurrentStream.SaveInt32("DataRowID", mDataRowID);
            context.CurrentStream.SaveInt32("Index", mIndex);
            context.CurrentStream.SaveInt32("RowType", (int)mRowType);
            context.CurrentStream.SaveHandle("TableView", mTableView);
            context.CurrentStream.SaveHandle("Parent", mParent);
            context.CurrentStream.SaveList("Rows", mRows);
            context.CurrentStream.SaveList("Cells", mCells);
        }

        public override void Load(IStorageContext context)
        {
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                int rowType;
                context.CurrentStream.LoadInt32("RowID", out mRowID);
                context.CurrentStream.LoadInt32("DataRowID", out mDataRowID);
                context.CurrentStream.LoadInt32("Index", out mIndex);
                context.CurrentStream.LoadInt32("RowType", out rowType);
                mRowType = (ViewRowType)rowType;
                context.CurrentStream.LoadHandle("TableView", out mTableView);
                context.CurrentStream.LoadHandle("Parent", out mParent);
                context.CurrentStream.LoadList("Rows", out mRows);
                context.CurrentStream.LoadList("Cells", out mCells);
            }
        }
    }

    /// <summary>
    /// A column of a table view: a column of the table master, the picture column, or a column the
    /// user added. Its visibility index is its place among the shown columns, -1 when hidden.
    /// </summary>
    public class ViewColumn : StorageObject
    {
        public enum ViewColumnType
        {
            Parts,
            UserCreated,
            TemporaryForUI,
            /// <summary>
            /// UI.Controls's name of the columns the user made.
            /// </summary>
            Manual = UserCreated
        }

        private int mColumnID;
        private int mDataColumnID = -1;
        private int mVisibilityIndex = -1;
        private ViewColumnType mColumnType;
        private StorageObjectHandle<TableView> mTableView;
        private string mName;
        private string mDisplayName;

        public ViewColumn(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ViewColumn(IStorageProvider provider, int columnID, int dataColumnID, TableView tableView, int visibilityIndex, ViewColumnType columnType)
            : base(provider)
        {
            mColumnID = columnID;
            mDataColumnID = dataColumnID;
            mTableView = tableView;
            mVisibilityIndex = visibilityIndex;
            mColumnType = columnType;
        }

        /// <summary>
        /// A column the user is adding; it gets its id when the view takes it.
        /// </summary>
        public ViewColumn(TableView tableView, string name)
            : this(tableView._StorageProvider, -1, -1, tableView, -1, ViewColumnType.TemporaryForUI)
        {
            mName = name;
            mDisplayName = name;
        }

        public int ColumnID
        {
            get { return mColumnID; }
            set { mColumnID = value; }
        }

        /// <summary>
        /// The id of the master column shown, -1 for a column of the view's own.
        /// </summary>
        public int DataColumnID
        {
            get { return mDataColumnID; }
        }

        public ViewColumnType ColumnType
        {
            get { return mColumnType; }
            set { mColumnType = value; }
        }

        public TableView TableView
        {
            get { return mTableView; }
        }

        private DataColumn DataColumn
        {
            get
            {
                if (mDataColumnID < 0 || TableView == null || TableView.TableMaster == null)
                    return null;
                return TableView.TableMaster.GetColumn(mDataColumnID);
            }
        }

        /// <summary>
        /// The property key of the column: that of the master column, or the view's own name.
        /// </summary>
        public string Name
        {
            get
            {
                if (mName != null)
                    return mName;
                DataColumn column = DataColumn;
                return column != null ? column.Name : string.Empty;
            }
            set { mName = value; }
        }

        public string DisplayName
        {
            get { return mDisplayName ?? OriginalDisplayName; }
            set
            {
                string oldValue = DisplayName;
                mDisplayName = value;
                if (TableView != null && TableView.Columns != null && TableView.Columns.Contains(this) && oldValue != value)
                    TableView.OnPostSetColumnDisplayName(mColumnID, value, oldValue);
            }
        }

        /// <summary>
        /// The display name before the user renamed the column.
        /// </summary>
        public string OriginalDisplayName
        {
            get
            {
                DataColumn column = DataColumn;
                if (column != null)
                    return column.DisplayName;
                return PropertyLocalization.GetPropertyDisplayName(Name);
            }
        }

        public int VisibilityIndex
        {
            get { return mVisibilityIndex; }
            set { mVisibilityIndex = value; }
        }

        public bool Visible
        {
            get { return mVisibilityIndex >= 0; }
        }

        public bool IsThumbnail
        {
            get { return mDataColumnID < 0 && Name == "Preview"; }
        }

        /// <summary>
        /// Only columns the user added can be deleted.
        /// </summary>
        public bool Deletable
        {
            get { return mColumnType != ViewColumnType.Parts && !IsThumbnail; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveInt32("ColumnID", mColumnID);
            context.CurrentStream.SaveInt32("DataColumnID", mDataColumnID);
            context.CurrentStream.SaveInt32("VisibilityIndex", mVisibilityIndex);
            context.CurrentStream.SaveInt32("ColumnType", (int)mColumnType);
            context.CurrentStream.SaveHandle("TableView", mTableView);
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveString("DisplayName", mDisplayName);
        }

        public override void Load(IStorageContext context)
        {
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                int columnType;
                context.CurrentStream.LoadInt32("ColumnID", out mColumnID);
                context.CurrentStream.LoadInt32("DataColumnID", out mDataColumnID);
                context.CurrentStream.LoadInt32("VisibilityIndex", out mVisibilityIndex);
                context.CurrentStream.LoadInt32("ColumnType", out columnType);
                mColumnType = (ViewColumnType)columnType;
                context.CurrentStream.LoadHandle("TableView", out mTableView);
                context.CurrentStream.LoadString("Name", out mName);
                context.CurrentStream.LoadString("DisplayName", out mDisplayName);
            }
        }
    }

    /// <summary>
    /// A change of a cell's value, kept until the view reports its changes.
    /// </summary>
    public class PropertyChangeData
    {
        public PropertyChangeData(TableView tableView, int rowID, int columnID, ComponentDefinition componentDefinition,
            ComponentInstance componentInstance, string propertyName, object newValue, object oldValue)
        {
            TableView = tableView;
            RowID = rowID;
            ColumnID = columnID;
            ComponentDefinition = componentDefinition;
            ComponentInstance = componentInstance;
            PropertyName = propertyName;
            NewValue = newValue;
            OldValue = oldValue;
        }

        public TableView TableView { get; private set; }
        public int RowID { get; private set; }
        public int ColumnID { get; private set; }
        public ComponentDefinition ComponentDefinition { get; private set; }
        public ComponentInstance ComponentInstance { get; private set; }
        public string PropertyName { get; private set; }
        public object NewValue { get; private set; }
        public object OldValue { get; private set; }
    }

    /// <summary>
    /// A change of a column's display name.
    /// </summary>
    public class ColumnChangeData
    {
        public ColumnChangeData(int columnID, string displayName, string oldValue)
        {
            ColumnID = columnID;
            DisplayName = displayName;
            OldValue = oldValue;
        }

        public int ColumnID { get; private set; }
        public string DisplayName { get; private set; }
        public string OldValue { get; private set; }
    }

    /// <summary>
    /// The table views of a document.
    /// </summary>
    public class TableViews : StorageObject, IEnumerable<TableView>
    {
        private StorageObjectHandle<ModelDocument> mDocument;
        private List<StorageObjectHandle<TableView>> mViews = new List<StorageObjectHandle<TableView>>();

        public TableViews(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public TableViews(ModelDocument document)
            : base(document._StorageProvider)
        {
            mDocument = document;
        }

        public int Count
        {
            get { return mViews.Count; }
        }

        public void Add(TableView tableView)
        {
            if (!mViews.Exists(handle => handle.Target == tableView))
                mViews.Add(tableView);
        }

        public bool Remove(TableView tableView)
        {
            return mViews.RemoveAll(handle => handle.Target == tableView) > 0;
        }

        /// <summary>
        /// The view whose table lists the given assembly.
        /// </summary>
        public TableView GetTableMasterViewForAssociatedDefinition(ComponentDefinition definition)
        {
            foreach (TableView view in this)
            {
                if (view.TableMaster != null && view.AssociatedAssemblyDefinition == definition)
                    return view;
            }
            return null;
        }

        public IEnumerator<TableView> GetEnumerator()
        {
            // A copy, so a view may be removed while the views are walked.
            List<StorageObjectHandle<TableView>> copy = new List<StorageObjectHandle<TableView>>(mViews);
            return new StorageObjectHandleEnumerator<TableView>(copy.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveListHandles("Views", mViews);
        }

        public override void Load(IStorageContext context)
        {
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadHandle("Document", out mDocument);
                context.CurrentStream.LoadListHandles("Views", out mViews);
            }
        }
    }
}
