using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// Where the rows of a table come from and how they are arranged.
    /// </summary>
    public enum TableType
    {
        Illustration,
        InventorList,
        InventorStructured,
        InventorStructuredFirstLevelOnly,
        DWFPartsOnly,
        DWFStructured,
        PartsStructuredStandard,
        PartsStructuredSimplified,
        PartsStructuredAugmented
    }

    /// <summary>
    /// The names of the columns that tables read from translated models.
    /// </summary>
    public static class TableColumnNames
    {
        /// <summary>
        /// The bill of materials properties a translator owns; a table view keeps its own values
        /// of these as overrides.
        /// </summary>
        public static List<string> InventorBOMProperties
        {
            get { return new List<string> { "Item", "Quantity", "Part Number", "BOM Structure", "Unit Quantity" }; }
        }

        /// <summary>
        /// The columns a new parts list shows, in order.
        /// </summary>
        public static List<string> InventorPartsListDefaultColumns
        {
            get { return new List<string> { "Preview", "Item", "Quantity", "Part Number", "Description" }; }
        }
    }

    /// <summary>
    /// A column of a table master: a property, found by its key in the property sets of the rows'
    /// components.
    /// </summary>
    public class DataColumn : StorageObject
    {
        private int mColumnID;
        private string mName = string.Empty;
        private string mDisplayName = string.Empty;

        public DataColumn(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public DataColumn(IStorageProvider provider, int columnID, string name, string displayName)
            : base(provider)
        {
            mColumnID = columnID;
            mName = name;
            mDisplayName = displayName;
        }

        public int ColumnID
        {
            get { return mColumnID; }
        }

        /// <summary>
        /// The key of the property the column shows.
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveInt32("ColumnID", mColumnID);
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveString("DisplayName", mDisplayName);
        }

        public override void Load(IStorageContext context)
        {
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadInt32("ColumnID", out mColumnID);
                context.CurrentStream.LoadString("Name", out mName);
                context.CurrentStream.LoadString("DisplayName", out mDisplayName);
            }
        }
    }

    /// <summary>
    /// A row of a table master: the components it lists, found by their reference keys, the
    /// values of its columns as read from the source and as changed since, and the rows below it.
    /// </summary>
    public class DataRow : StorageObject
    {
        private int mRowID;
        private StorageObjectHandle<TableMaster> mTableMaster;
        private StorageObjectHandle<DataRow> mParent;
        private List<DataRow> mRows = new List<DataRow>();
        private List<string> mReferenceKeys = new List<string>();
        private List<StorageObjectHandle<ComponentDefinition>> mDefinitions = new List<StorageObjectHandle<ComponentDefinition>>();
        private List<StorageObjectHandle<ComponentInstance>> mInstances = new List<StorageObjectHandle<ComponentInstance>>();
        private Dictionary<string, string> mOriginalValues = new Dictionary<string, string>();
        private Dictionary<string, string> mValues = new Dictionary<string, string>();

        public DataRow(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public DataRow(TableMaster tableMaster, int rowID, DataRow parent)
            : base(tableMaster._StorageProvider)
        {
            mTableMaster = tableMaster;
            mRowID = rowID;
            mParent = parent;
        }

        public int RowID
        {
            get { return mRowID; }
        }

        public TableMaster TableMaster
        {
            get { return mTableMaster; }
        }

        public DataRow Parent
        {
            get { return mParent; }
        }

        public List<DataRow> Rows
        {
            get { return mRows; }
        }

        public bool HasChildren()
        {
            return mRows.Count > 0;
        }

        /// <summary>
        /// The keys by which the row's components are found again when the model is updated.
        /// </summary>
        public List<string> ReferenceKeys
        {
            get { return mReferenceKeys; }
            set { mReferenceKeys = value ?? new List<string>(); }
        }

        public void AddReference(ComponentDefinition definition, ComponentInstance instance)
        {
            if (definition != null && !mDefinitions.Exists(h => h.Target == definition))
                mDefinitions.Add(definition);
            if (instance != null && !mInstances.Exists(h => h.Target == instance))
                mInstances.Add(instance);
        }

        public List<ComponentDefinition> GetReferencedComponentDefinitions()
        {
            List<ComponentDefinition> definitions = new List<ComponentDefinition>();
            foreach (StorageObjectHandle<ComponentDefinition> handle in mDefinitions)
            {
                if (handle.Target != null)
                    definitions.Add(handle.Target);
            }
            return definitions;
        }

        public List<ComponentInstance> GetReferencedComponentInstances()
        {
            List<ComponentInstance> instances = new List<ComponentInstance>();
            foreach (StorageObjectHandle<ComponentInstance> handle in mInstances)
            {
                if (handle.Target != null)
                    instances.Add(handle.Target);
            }
            return instances;
        }

        /// <summary>
        /// The value of the column with the given key, as read from the source when original is
        /// set, else as it is now.
        /// </summary>
        public string GetValue(string columnKey, bool original)
        {
            string value;
            if (!original && mValues.TryGetValue(columnKey, out value))
                return value;
            return mOriginalValues.TryGetValue(columnKey, out value) ? value : null;
        }

        /// <summary>
        /// Sets the value read from the source.
        /// </summary>
        public void SetOriginalValue(string columnKey, string value)
        {
            mOriginalValues[columnKey] = value;
        }

        /// <summary>
        /// Changes the value; a value equal to the original removes the change.
        /// </summary>
        public void SetValue(string columnKey, string value)
        {
            if (GetValue(columnKey, true) == value)
                mValues.Remove(columnKey);
            else
                mValues[columnKey] = value;
        }

        public bool HasOverride(string columnKey)
        {
            return mValues.ContainsKey(columnKey);
        }

        public void RemoveOverride(string columnKey)
        {
            mValues.Remove(columnKey);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveInt32("RowID", mRowID);
            context.CurrentStream.SaveHandle("TableMaster", mTableMaster);
            context.CurrentStream.SaveHandle("Parent", mParent);
            context.CurrentStream.SaveList("Rows", mRows);
            context.CurrentStream.SaveListHandles("Definitions", mDefinitions);
            context.CurrentStream.SaveListHandles("Instances", mInstances);
            context.CurrentStream.SaveDictionary("OriginalValues", mOriginalValues);
            context.CurrentStream.SaveDictionary("Values", mValues);
        }

        public override void Load(IStorageContext context)
        {
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadInt32("RowID", out mRowID);
                context.CurrentStream.LoadHandle("TableMaster", out mTableMaster);
                context.CurrentStream.LoadHandle("Parent", out mParent);
                context.CurrentStream.LoadList("Rows", out mRows);
                context.CurrentStream.LoadListHandles("Definitions", out mDefinitions);
                context.CurrentStream.LoadListHandles("Instances", out mInstances);
                context.CurrentStream.LoadDictionary("OriginalValues", out mOriginalValues);
                context.CurrentStream.LoadDictionary("Values", out mValues);
            }
        }
    }

    /// <summary>
    /// The data of a table: its columns and its rows, filled from a model by a translator. Table
    /// views show a table master, each with its own choice and order of columns.
    /// </summary>
    public class TableMaster : StorageObjectIdentified
    {
        private StorageObjectHandle<Document> mDocument;
        private int mTableID;
        private TableType mTableType;
        private StorageObjectHandle<ComponentDefinition> mAssemblyComponentDefinition;
        private List<DataColumn> mColumns = new List<DataColumn>();
        private List<DataRow> mRows = new List<DataRow>();
        private int mRowIDCounter;

        public TableMaster(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public TableMaster(Document owner, int tableID, TableType tableType)
            : base(owner._StorageProvider)
        {
            mDocument = owner;
            mTableID = tableID;
            mTableType = tableType;
            ModelDocument modelDocument = owner as ModelDocument;
            if (modelDocument != null)
            {
                mAssemblyComponentDefinition = modelDocument.GetTopLevelComponentDefinition();
            }
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public int TableID
        {
            get { return mTableID; }
        }

        public TableType TableType
        {
            get { return mTableType; }
        }

        /// <summary>
        /// The assembly whose parts the table lists.
        /// </summary>
        public ComponentDefinition AssemblyComponentDefinition
        {
            get { return mAssemblyComponentDefinition; }
            set { mAssemblyComponentDefinition = value; }
        }

        public List<DataColumn> Columns
        {
            get { return mColumns; }
        }

        /// <summary>
        /// The rows of the first level; each may hold rows below it.
        /// </summary>
        public List<DataRow> Rows
        {
            get { return mRows; }
        }

        public int ColumnCount
        {
            get { return mColumns.Count; }
        }

        public int RowCount
        {
            get { return mRows.Count; }
        }

        public DataColumn AddColumn(string name, string displayName)
        {
            DataColumn column = new DataColumn(_StorageProvider, mColumns.Count, name, displayName);
            mColumns.Add(column);
            return column;
        }

        /// <summary>
        /// Adds a row, at the first level or below the given row.
        /// </summary>
        public DataRow AddRow(DataRow parent)
        {
            DataRow row = new DataRow(this, mRowIDCounter++, parent);
            if (parent != null)
                parent.Rows.Add(row);
            else
                mRows.Add(row);
            return row;
        }

        public DataColumn GetColumn(int columnID)
        {
            return mColumns.Find(column => column.ColumnID == columnID);
        }

        /// <summary>
        /// The property key of the column, or null for a column the table does not have.
        /// </summary>
        public string GetColumnKey(int columnID)
        {
            DataColumn column = GetColumn(columnID);
            return column != null ? column.Name : null;
        }

        public DataRow GetRow(int rowID)
        {
            return FindRow(mRows, row => row.RowID == rowID);
        }

        /// <summary>
        /// The row that lists the definition.
        /// </summary>
        public DataRow GetRow(ComponentDefinition definition)
        {
            return FindRow(mRows, row => row.GetReferencedComponentDefinitions().Contains(definition));
        }

        private static DataRow FindRow(List<DataRow> rows, Predicate<DataRow> match)
        {
            foreach (DataRow row in rows)
            {
                if (match(row))
                    return row;
                DataRow found = FindRow(row.Rows, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The value of a cell: as read from the source when original is set, else as it is now.
        /// </summary>
        public string this[int columnID, int rowID, bool original]
        {
            get
            {
                string key = GetColumnKey(columnID);
                DataRow row = GetRow(rowID);
                if (key == null || row == null)
                    return null;
                return row.GetValue(key, original);
            }
            set
            {
                string key = GetColumnKey(columnID);
                DataRow row = GetRow(rowID);
                if (key == null || row == null)
                    return;
                if (original)
                    row.SetOriginalValue(key, value);
                else
                    row.SetValue(key, value);
            }
        }

        /// <summary>
        /// Puts a cell back to the value read from the source.
        /// </summary>
        public void RemoveOverride(int rowID, int columnID)
        {
            string key = GetColumnKey(columnID);
            DataRow row = GetRow(rowID);
            if (key != null && row != null)
                row.RemoveOverride(key);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveInt32("TableID", mTableID);
            context.CurrentStream.SaveInt32("TableType", (int)mTableType);
            context.CurrentStream.SaveHandle("AssemblyComponentDefinition", mAssemblyComponentDefinition);
            context.CurrentStream.SaveList("Columns", mColumns);
            context.CurrentStream.SaveList("Rows", mRows);
            context.CurrentStream.SaveInt32("RowIDCounter", mRowIDCounter);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            if (version == 0)
            {
                int tableType;
                context.CurrentStream.LoadHandle("Document", out mDocument);
                context.CurrentStream.LoadInt32("TableID", out mTableID);
                context.CurrentStream.LoadInt32("TableType", out tableType);
                mTableType = (TableType)tableType;
                context.CurrentStream.LoadHandle("AssemblyComponentDefinition", out mAssemblyComponentDefinition);
                context.CurrentStream.LoadList("Columns", out mColumns);
                context.CurrentStream.LoadList("Rows", out mRows);
                context.CurrentStream.LoadInt32("RowIDCounter", out mRowIDCounter);
            }
        }
    }
}
