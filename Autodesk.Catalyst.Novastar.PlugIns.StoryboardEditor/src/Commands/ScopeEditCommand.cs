/*
 * Sets the snapshot edit scope on the shared ScopeEditManager singleton, depending on which ribbon
 * button ran the command. A single command serves eight buttons. OnExecute reads the button from
 * the execute context and maps its unique identifier to one ScopeEditType. The scopes cover the
 * snapshot alone, the selected snapshots, and all, preceding or following snapshots, either within
 * the storyboard or within the whole document.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    public class ScopeEditCommand : Command
    {
        public ScopeEditCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {

        }

        public override string UniqueIdentifier
        {
            get { return Globals.SnapshotSetScopeEditCommand; }
        }
        
        /// <summary>
        /// Returns true whatever the document state; unlike the storyboard commands, this class
        /// derives directly from Command and has no document or sheet check.
        /// </summary>
        public override bool Enabled
        {
            get
            { 
                    return true;
            }
        }

        protected override void OnExecute()
        {
            // The execute context carries the ribbon button that triggered the command; any other
            // context, or none, makes the command do nothing.
            RibbonControlButton ribbonControlButton = this.ExecuteContext as RibbonControlButton;

            if (ribbonControlButton == null)
                return;

            // Identifiers are compared with == in order, and one that matches none of the eight
            // leaves the current scope unchanged. For example, a button whose identifier equals
            // Globals.UniqueIdWithinDocumentPreceding passes the first six tests, matches the
            // seventh and sets PrecedingSnapshotsWithinDocument.
            if (ribbonControlButton.UniqueIdentifier == Globals.UniqueIdScopeEditSnapshotOnly)
            {
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditType.SnapshotOnly);
            }
            else if (ribbonControlButton.UniqueIdentifier == Globals.UniqueIdScopeEditSelected)
            {
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditType.SelectedSnapshots);
            }
            else if (ribbonControlButton.UniqueIdentifier == Globals.UniqueIdWithinStoryboardAll)
            {
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditType.AllSnapshotsWithinStoryboard);
            }
            else if (ribbonControlButton.UniqueIdentifier == Globals.UniqueIdWithinStoryboardPreceding)
            {
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditType.PrecedingSnapshotsWithinStoryboard);
            }
            else if (ribbonControlButton.UniqueIdentifier == Globals.UniqueIdWithinStoryboardFollowing)
            {
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditType.FollowingSnapshotsWithinStoryboard);
            }
            else if (ribbonControlButton.UniqueIdentifier == Globals.UniqueIdWithinDocumentAll)
            {
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditType.AllSnapshotsWithinDocument);
            }
            else if (ribbonControlButton.UniqueIdentifier == Globals.UniqueIdWithinDocumentPreceding)
            {
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditType.PrecedingSnapshotsWithinDocument);
            }
            else if (ribbonControlButton.UniqueIdentifier == Globals.UniqueIdWithinDocumentFollowing)
            {
                ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(ScopeEditType.FollowingSnapshotsWithinDocument);
            }
        }
    }
}
