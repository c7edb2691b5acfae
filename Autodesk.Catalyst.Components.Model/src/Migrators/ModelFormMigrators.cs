using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Model.Migrators
{
    /// <summary>
    /// The migrators of stored forms that the model of this program never holds (acceleration
    /// structures of area selections, numbers kept beside the text of table cells, which hold
    /// only text here, section plane properties of versions before 8.1): an object read is left
    /// as it is.
    /// </summary>
    public abstract class ModelFormMigrator : Migrator
    {
        public override void Migrate(IStorageObject storageObject)
        {
        }
    }

    public class AreaSelectionAcceleratedMigrator : ModelFormMigrator
    {
        public static AreaSelectionAcceleratedMigrator Instance = new AreaSelectionAcceleratedMigrator();
    }

    public class TableMasterMigrator : ModelFormMigrator
    {
        public static TableMasterMigrator Instance = new TableMasterMigrator();
    }

    public class SectionPlaneMigrator : ModelFormMigrator
    {
        public static SectionPlaneMigrator Instance = new SectionPlaneMigrator();
    }
}
