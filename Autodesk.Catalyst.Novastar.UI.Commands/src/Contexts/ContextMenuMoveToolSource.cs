using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.HUDs;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Contexts
{
    /// <summary>
    /// This is the Context Object for Context Menu of Move Tool HUD.
    /// </summary>
    public class ContextMenuMoveToolSource : Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuSource
    {
        private MoveOptionsButton mMoveOptionsButton;

        /// <summary>
        /// Constructor of this class.
        /// </summary>
        public ContextMenuMoveToolSource(MoveOptionsButton moveOptionsButton)
        {
            // Stored as given, with no null check.
            mMoveOptionsButton = moveOptionsButton;
        }

        /// <summary>
        /// The associated Move Tool HUD Options Button.
        /// </summary>
        public MoveOptionsButton MoveOptionsButton
        {
            get { return mMoveOptionsButton; }
        }
    }
}
