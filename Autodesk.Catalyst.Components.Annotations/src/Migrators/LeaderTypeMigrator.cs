namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Storage;

    /// <summary>
    /// Older files kept a leader type on each leader; now the callout holds it. Once a leader of
    /// such a file is loaded, its callout takes the type that leader had.
    /// </summary>
    public class LeaderTypeMigrator : Migrator
    {
        public static LeaderTypeMigrator Instance = new LeaderTypeMigrator();

        private Dictionary<Leader, LeaderType> mLeaderTypes = new Dictionary<Leader, LeaderType>();

        public void AddLeaderType(Leader leader, LeaderType leaderType)
        {
            mLeaderTypes[leader] = leaderType;
        }

        public override void Migrate(IStorageObject storageObject)
        {
            Leader leader = storageObject as Leader;
            LeaderType leaderType;
            if (leader == null || !mLeaderTypes.TryGetValue(leader, out leaderType))
                return;
            mLeaderTypes.Remove(leader);
            if (leader.Callout != null)
                leader.Callout.LeaderType = leaderType;
        }
    }

    /// <summary>
    /// Circular arrows of the first version kept no major radius: it is taken as half the width of
    /// the arrow's box, and the outline is built again from it.
    /// </summary>
    public class CircularArrowMigrator : Migrator
    {
        public static CircularArrowMigrator Instance = new CircularArrowMigrator();

        public override void Migrate(IStorageObject storageObject)
        {
            CircularArrow arrow = storageObject as CircularArrow;
            if (arrow == null)
                return;
            arrow.MajorRadius = arrow.BoundingBox.Width / 2;
            arrow.OnBoundingBoxChanged();
        }
    }
}
