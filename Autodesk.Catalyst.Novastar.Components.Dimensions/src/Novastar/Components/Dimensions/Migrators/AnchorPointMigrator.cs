/*
 * Migrates stored objects by resetting the base point of any AnchorPoint passed to Migrate; any
 * other storage object is left untouched. A shared static Instance is exposed, and the public
 * constructor still allows separate instances.
 */
namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Migrators
{
    #region Using Directives
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    #endregion

    public class AnchorPointMigrator : Migrator
    {
        public static AnchorPointMigrator Instance = new AnchorPointMigrator();

        public AnchorPointMigrator() { }

        public override void Migrate(IStorageObject storageObject)
        {
            AnchorPoint anchorPoint = storageObject as AnchorPoint;
            if (anchorPoint == null)
                return;

            anchorPoint.ReSetBasePoint();
        }
    }
}
