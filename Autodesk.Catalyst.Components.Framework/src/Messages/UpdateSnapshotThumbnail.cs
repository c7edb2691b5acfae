/*
 * A queued message that asks one Snapshot to refresh its thumbnail. Duplicate requests for the
 * same snapshot are refused through CanCoexist.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Messages
{
	public class UpdateSnapshotThumbnail : Message
	{
		private Snapshot mSnapshot;

		public Snapshot Snapshot
		{
			get
			{
				return this.mSnapshot;
			}
		}

		public UpdateSnapshotThumbnail(Snapshot snapshot)
		{
			this.mSnapshot = snapshot;
		}

		/// <summary>
		/// Returns false only when the existing message is also a thumbnail update for the very
		/// same Snapshot instance, compared by reference.
		/// </summary>
		public override bool CanCoexist(Message existingMessage)
		{
			UpdateSnapshotThumbnail updateSnapshotThumbnail = existingMessage as UpdateSnapshotThumbnail;
			return updateSnapshotThumbnail == null || (object)updateSnapshotThumbnail.Snapshot != (object)this.Snapshot;
		}

		public override bool Process()
		{
			this.Snapshot.UpdateThumbnail(true);
			return true;
		}
	}
}
