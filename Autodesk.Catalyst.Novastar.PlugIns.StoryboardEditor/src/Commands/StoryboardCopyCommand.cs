/*
 * Registers a storyboard copy command under its identifier, but Enabled is always false and
 * OnExecute has an empty body, so invoking it changes nothing.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

    public class StoryboardCopyCommand : CommandForStoryboardEditor
    {
        public StoryboardCopyCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {

        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.StoryboardCopyCommand;
            }
        }

        public override bool Enabled
        {
            get
            {
                // Returns false whatever the document or selection.
                return false;
            }
        }

        protected override void OnExecute()
        {
        }
    }
}
