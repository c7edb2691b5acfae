/*
 * Serves as a context-menu source that keeps the option button it was created with, so menu
 * handling can reach that button through the read-only property.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Contexts
{
    using Autodesk.Catalyst.Components.Framework.Contexts;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations.HUDs;

    public class ContextMenuArrowCreationSource : ContextMenuSource
    {
        public ContextMenuArrowCreationSource( OptionButton optionButton )
        {
            mOptionButton = optionButton;
        }

        public OptionButton OptionButton
        {
            get { return mOptionButton; }
        }

        private OptionButton mOptionButton;
    }
}
