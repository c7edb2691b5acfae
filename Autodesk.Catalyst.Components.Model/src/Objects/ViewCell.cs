namespace Autodesk.Catalyst.Components.Model.Objects
{
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    /// <summary>
    /// Defines the way component properties are summarized in a table view.
    /// </summary>
    public class ViewCell : StorageObjectIdentified
    {
        /// <summary>
        /// The cell keeps only its coordinates. Every value is read live from the parent table, so
        /// a cell has no content of its own.
        /// </summary>
        private StorageObjectHandle<TableView> mParentTableView;
        private int mColID = 0;
        private int mRowID = 0;

        /// <summary>
        /// Constructs a <see cref="ViewCell" /> given a valid table view, row and column ids.
        /// </summary>
        /// <param name="provider">The storage provider.</param>
        /// <param name="parent">A parent identified object. </param>
        /// <param name="columnID">The column index. </param>
        /// <param name="rowID">The row index. </param>
        public ViewCell(IStorageProvider provider, TableView parent, int columnID, int rowID) 
            : base(provider)
        {
            // The parent is held by a handle and is saved as a reference, not as a copy.
            mParentTableView = parent;
            mColID = columnID;
            mRowID = rowID;
        }

        /// <summary>
        /// Registers this object for serialization.
        /// </summary>
        /// <param name="context">The context with which this instance is registered.</param>
        public ViewCell(IRegisteredTypeActivationContext context)
            : base(context) 
        {
        }

        /// <summary>
        /// Gets the column index of this cell.
        /// </summary>
        public int ColumnID
        {
            get
            {
                return mColID;
            }
        }

        /// <summary>
        /// Gets the row index for this cell.
        /// </summary>
        public int RowID
        {
            get
            {
                return mRowID;
            }
        }

        /// <summary>
        /// Gets the table value of this cell. 
        /// </summary>
        /// <returns>A string representation of a value at the given row and column. If the value is null then an empty string is returned.</returns>
        public string Value
        {
            get
            {
                // The arguments go in row-then-column order, while the fields and the constructor
                // use column-then-row.
                return mParentTableView.Target.GetCellValue(mRowID,mColID);
            }
        }

        /// <summary>
        /// Gets the original value of this cell. 
        /// </summary>
        /// <returns>A string representation of the original value at the given row and column. If the value is null then an empty string is returned.</returns>
        public string OriginalValue
        {
            get
            {
                return mParentTableView.Target.GetCellOriginalValue(mRowID, mColID);
            }
        }

        /// <summary>
        /// Gets whether the value in this cell is overriden by the user
        /// </summary>
        /// <returns>true if override exists otherwise false.</returns>
        public bool HasOverride
        {
            get
            {
                return mParentTableView.Target.HasOverride(mRowID, mColID);
            }
        }

        /// <summary>
        /// Gets whether this cell column is denoted as a thumbnail.
        /// </summary>
        /// <returns>true if thumbnail otherwise false.</returns>
        public bool IsThumbnail
        {
            get
            {
                // Thumbnail status belongs to the whole column, not to the single cell.
                return mParentTableView.Target.GetColumn(mColID).IsThumbnail;
            }
        }

        /// <summary>
        /// Gets the TypeViewRow this cell belongs to
        /// </summary>
        public ViewRow ViewRow
        {
            get
            {
                // The row is looked up with a second argument of true, whose effect depends on
                // TableView.GetRow.
                return mParentTableView.Target.GetRow(mRowID,true);
            }
        }

        #region IStorableObject Members

        /// <summary>
        /// Saves this component to a stream.
        /// </summary>
        /// <param name="context">The storage context to save in.</param>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle<TableView>("TableView",mParentTableView);
            context.CurrentStream.SaveInt32("ViewColumnID", mColID);
            context.CurrentStream.SaveInt32("ViewRowID", mRowID);
        }

        /// <summary>
        /// Loads this component from a stream.
        /// </summary>
        /// <param name="context">Contextual information to use when loading this object.</param>
        public override void Load(IStorageContext context)
        {
            // This version is read but never used, so every version loads the same fields.
            ulong version = context.CurrentObject.StorageObjectVersion;

            // Base data is read under the "StorageObjectIdentified" scope before the handle and
            // the IDs, matching the order in Save.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadHandle<TableView>("TableView",out mParentTableView);
            context.CurrentStream.LoadInt32("ViewColumnID", out mColID);
            context.CurrentStream.LoadInt32("ViewRowID", out mRowID);
        }
        #endregion

    }
}
