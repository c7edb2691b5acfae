/*
 * Defines eight scopes for a snapshot edit: a single snapshot, the selection, or the snapshots
 * that are all, preceding or following within a storyboard or a document.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects;

using Autodesk.Catalyst.Novastar.Components.Dimensions;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager
{
	public enum ScopeEditType
	{
		/// <summary>
		/// Numbering starts at 1, so the members run from 1 to 8, and the default value 0 matches
		/// no member.
		/// </summary>
		SnapshotOnly = 1,
		SelectedSnapshots,
		AllSnapshotsWithinStoryboard,
		PrecedingSnapshotsWithinStoryboard,
		FollowingSnapshotsWithinStoryboard,
		AllSnapshotsWithinDocument,
		PrecedingSnapshotsWithinDocument,
		FollowingSnapshotsWithinDocument
	}
}
