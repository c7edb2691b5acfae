/*
 * Adds a column named "Preview" to a table view read from storage when none of its columns is a
 * thumbnail column. Objects that are not table views, views with no column list, and views that
 * already have a thumbnail column are left unchanged.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using IStorageObject = Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject;

namespace Autodesk.Catalyst.Components.Model.Migrators
{
    /// <summary>
    /// Table views saved before the picture column existed get it when they are read.
    /// </summary>
    public class TableViewMigratorAddThumbnailColumn : Migrator
    {
        /// <summary>
        /// One shared instance, so callers need not create a new migrator for each object.
        /// </summary>
        public static TableViewMigratorAddThumbnailColumn Instance = new TableViewMigratorAddThumbnailColumn();

        public TableViewMigratorAddThumbnailColumn() { }

        public override void Migrate(IStorageObject storageObject)
        {
            TableView tableView = storageObject as TableView;
            if (tableView == null || tableView.Columns == null)
                return;
            foreach (ViewColumn column in tableView.Columns)
            {
                // One thumbnail column is enough to leave the view as it is.
                if (column.IsThumbnail)
                    return;
            }
            // The new column takes the view's next free column id and is created as a user column.
            ViewColumn previewColumn = new ViewColumn(tableView._StorageProvider, tableView.NextColID(), -1, tableView, 0,
                ViewColumn.ViewColumnType.UserCreated)
            {
                Name = "Preview"
            };
            tableView.AddColumn(previewColumn);
        }
    }
}
