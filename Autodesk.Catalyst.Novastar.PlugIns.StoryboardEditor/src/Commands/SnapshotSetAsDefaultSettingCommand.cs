/*
 * Makes the snapshot behind a context menu entry the document's default snapshot settings.
 * OnExecute takes the snapshot sequence entry from a ContextMenuSnapshotSource execute context. It
 * then looks up the SnapshotDefaultSettings object in the document's settings by key and hands it
 * that entry's snapshot.
 */
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    public class SnapshotSetAsDefaultSettingCommand : CommandForStoryboardEditor
    {
        public SnapshotSetAsDefaultSettingCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.SnapshotSetAsDefaultSettingCommand;
            }
        }

        /// <summary>
        /// Overrides the inherited check, so the command reports itself enabled even when there is
        /// no active illustration document or sheet.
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
            ContextMenuSnapshotSource contextSource = base.ExecuteContext as ContextMenuSnapshotSource;
            // Any other context type does nothing, and a settings entry that is missing or of
            // another type also leaves the defaults untouched.
            if (contextSource != null)
            {
                SnapshotSequenceEntry snapshotSeq = contextSource.SnapshotSequenceEntry;
                SnapshotDefaultSettings settings = IllustrationDocument.Settings["Catalyst-Settings-SnapshotDefaultSettings"] as SnapshotDefaultSettings;
                if (settings != null) settings.SetAsDefault(snapshotSeq.Snapshot);
            }
        }
    }
}
