using xF = Autodesk.Catalyst.Components.Framework;

namespace Autodesk.Catalyst.Components.OverlayControls.MarkingMenu
{
    /// <summary>
    /// The marking menu of a command ("Command" in the structure configuration), named by the
    /// command's identifier: shown while that command runs, its items run as any marking menu's.
    /// </summary>
    public class CmdMarkingMenu : CircularMarkingMenu
    {
        public CmdMarkingMenu(xF.Objects.Application application, string id, MarkingMenuIterator menuItr)
            : base(application, id, menuItr)
        {
        }
    }
}
