using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    /// <summary>
    /// This migrator checks the CanvasCell for being wild. Wild CanvasCell 
    /// objects are not part of TableAnnotation and therefore shouldn't 
    /// get reduced along with their owning StorageObjects. By finding and
    /// deleting them beforehand, we can guarantee their inclusion in the 
    /// undo stack.
    /// </summary>
    public class RemoveWildCanvasCellMigrator : Migrator
    {
        /// <summary>
        /// Performs the migration
        /// </summary>
        public override void Migrate(IStorageObject storageObject)
        {
            CanvasCell t = storageObject as CanvasCell;
            if (t != null)
            {
                // Found a wild one? Change its state.
                if (t.TableAnnotation != null 
                    && t.TableAnnotation.GetCell(t.RowID, t.ColumnID) != t)
                {
                    t._StorageChangeState(StorageObjectStates.Deleted);
                }
            }
        }

        /// <summary>
        /// That one instance of this migrator
        /// </summary>
        public static RemoveWildCanvasCellMigrator Instance = new RemoveWildCanvasCellMigrator();
    }
}
