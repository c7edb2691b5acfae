namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Migrators
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;

    /// <summary>
    /// Removes a dimension that no dimension collection holds: such dimensions came into
    /// documents from a faulty import.
    /// </summary>
    public class RemoveWildAnnotativeDimensionMigrator : Migrator
    {
        public static RemoveWildAnnotativeDimensionMigrator Instance = new RemoveWildAnnotativeDimensionMigrator();

        public override void Migrate(IStorageObject storageObject)
        {
            AnnotativeDimension dimension = storageObject as AnnotativeDimension;
            if (dimension != null && dimension.Parent != null && !dimension.Parent.Contains(dimension))
                dimension._StorageChangeState(StorageObjectStates.PersistentFlag);
        }
    }

    /// <summary>
    /// Takes the angle of an angular dimension again from its dimension line: the two arcs run
    /// from the lines to the text, so the angle is the sum of their sweeps.
    /// </summary>
    public class CalculateInitAngularDimensionMigrator : Migrator
    {
        public static CalculateInitAngularDimensionMigrator Instance = new CalculateInitAngularDimensionMigrator();

        public override void Migrate(IStorageObject storageObject)
        {
            AngularDimension dimension = storageObject as AngularDimension;
            if (dimension == null || dimension.DimensionLine == null)
                return;
            CircArc3d first = dimension.DimensionLine.StartCurve as CircArc3d;
            CircArc3d second = dimension.DimensionLine.EndCurve as CircArc3d;
            if (first == null || second == null)
                return;
            dimension.SetInitialValue((first.endAng - first.startAng) + (second.endAng - second.startAng));
            dimension.UpdateText();
        }
    }
}
