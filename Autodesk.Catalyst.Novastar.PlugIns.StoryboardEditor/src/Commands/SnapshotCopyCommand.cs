/*
 * A storyboard-editor command registered under PlugInGlobals.SnapshotCopyCommand. Its Enabled
 * property returns false unconditionally, and OnExecute has an empty body, so executing it changes
 * nothing.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

using PlugInGlobals = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Globals;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    public class SnapshotCopyCommand : CommandForStoryboardEditor
    {
        #region Constructors

        /// <summary>
        /// Passes the application straight to CommandForStoryboardEditor and keeps no state of its
        /// own.
        /// </summary>
        public SnapshotCopyCommand(Application application)
            : base(application)
        {
        }

        #endregion Constructors

        public override string UniqueIdentifier
        {
            get { return PlugInGlobals.SnapshotCopyCommand; }
        }

        public override bool Enabled
        {
            get
            {
                return false;
            }
        }

        protected override void OnExecute()
        {
        }
    }
}
