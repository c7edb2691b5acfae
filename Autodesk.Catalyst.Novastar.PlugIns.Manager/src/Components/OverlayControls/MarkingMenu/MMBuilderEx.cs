/*
 * Chooses a marking menu for the node the iterator is on: a node whose type is "Command" gets a
 * CmdMarkingMenu, and any other node gets a CircularMMEx with a default overflow menu added.
 */
using xF = Autodesk.Catalyst.Components.Framework;

namespace Autodesk.Catalyst.Components.OverlayControls.MarkingMenu
{
    public class MMBuilderEx : MarkingMenuBuilder
    {
        public MMBuilderEx(xF.Objects.Application application, string structConfig) : base(application, structConfig)
        {
        }

        protected override CircularMarkingMenu CreateMarkingMenu(xF.Objects.Application application,
            string id, MarkingMenuIterator menuItr)
        {
            // The string == check is case-sensitive, so any type that is not exactly "Command"
            // goes on to the circular menu below.
            if (menuItr.CurrentType() == "Command")
                return new CmdMarkingMenu(application, menuItr.CurrentName(), menuItr);

            CircularMMEx customMarkingMenu = new CircularMMEx(application, menuItr.CurrentName(), menuItr, menuItr.HasDefaultOFMenu());
            customMarkingMenu.AddDefaultOverFlowMenu();
            return customMarkingMenu;
        }
    }
}
