using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.Controls.SnapShot
{
    /// <summary>
    /// Context-menu source of an action of the action view: the snapshot entry the action leads to
    /// and the action.
    /// </summary>
    public class ContextMenuActionSource : ContextMenuSnapshotSource
    {
        private Autodesk.Catalyst.Components.Interfaces.Actions.Action mAction;

        public ContextMenuActionSource(SnapshotSequenceEntry snapshotSequenceEntry, Autodesk.Catalyst.Components.Interfaces.Actions.Action action)
            : base(snapshotSequenceEntry)
        {
            mAction = action;
        }

        public Autodesk.Catalyst.Components.Interfaces.Actions.Action Action
        {
            get { return mAction; }
        }
    }
}
