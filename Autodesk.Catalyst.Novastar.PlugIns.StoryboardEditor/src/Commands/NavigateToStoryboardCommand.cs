/*
 * Makes the storyboard entry passed as the execute context the active entry on the illustration
 * sheet. It redraws the active document only when the active entry actually changes. It then
 * clears the storyboard selection set and resets the execute context; any other kind of context is
 * ignored.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    public class NavigateToStoryboardCommand : CommandForStoryboardEditor
    {
        public NavigateToStoryboardCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.NaviageToStoryboardCommand; }
        }

        protected override void OnExecute()
        {
            if (ExecuteContext is StoryboardSequenceEntry)
            {
                StoryboardSequenceEntry storyboard = (ExecuteContext as StoryboardSequenceEntry);

                // Comparing first skips the redraw when the entry is already the active one.
                if (IllustrationSheet.ActiveStoryboardSequenceEntry != storyboard)
                {
                    IllustrationSheet.ActiveStoryboardSequenceEntry = storyboard;
                    Application.ActiveDocument.Draw();
                }

                StoryboardSelectionSet activeSelection =
                    (StoryboardSelectionSet)Application.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"];

                // Clearing is skipped when the looked-up set, after the cast, is null.
                if (activeSelection != null)
                    activeSelection.Clear();

                 // After a handled run the context is null, so a later execution without a new
                 // context fails the type check above and does nothing.
                 ExecuteContext = null;
            }
        }
    }
}
