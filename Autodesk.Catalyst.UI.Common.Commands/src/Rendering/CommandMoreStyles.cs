/*
 * Opens the full rendering-style gallery. It looks up the gallery-items command and presses its
 * controls, and does nothing when that command is not registered.
 */
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    public class CommandMoreStyles : CommandForModel
    {
        public CommandMoreStyles(Application app)
            : base(app)
        {
        }

        protected override void OnExecute()
        {
            // Looked up by name at each execution, so a missing registration only skips the press.
            Command command = Application.CommandManager.Commands[Names.Commands.CommandRenderingStyleForGalleryItems];
            if (command != null)
            {
                command.PressControls(true);
            }
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandRenderingStylesMoreStyles; }
        }
    }
}
