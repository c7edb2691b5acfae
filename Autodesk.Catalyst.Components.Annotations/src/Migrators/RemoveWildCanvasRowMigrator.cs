using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    /// <summary>
    /// This migrator checks the CanvasRow for being wild. Wild CanvasRow 
    /// objects are not part of TableAnnotation and therefore shouldn't 
    /// get reduced along with their owning StorageObjects. By finding and
    /// deleting them beforehand, we can guarantee their inclusion in the 
    /// undo stack.
    /// </summary>
    public class RemoveWildCanvasRowMigrator : Migrator
    {
        /// <summary>
        /// Performs the migration
        /// </summary>
        public override void Migrate(IStorageObject storageObject)
        {
            CanvasRow t = storageObject as CanvasRow;

            if (t != null)
            {
                // Found a wild one? Change its state.
                if (t.TableAnnotation != null 
                    && t.TableAnnotation.CanvasRows != null
                    && t.TableAnnotation.CanvasRows.GetRow(t.RowID) != t)
                {
                    t._StorageChangeState(StorageObjectStates.Deleted);
                }
            }
        }

        /// <summary>
        /// That one instance of this migrator
        /// </summary>
        public static RemoveWildCanvasRowMigrator Instance = new RemoveWildCanvasRowMigrator();
    }
}
