using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Selections
{
    /// <summary>
    /// The selection mode while a storyboard is presented: only the presenter's own controls can
    /// be picked, so the model cannot be selected or edited.
    /// </summary>
    public class PresenterSelectionMode : FilterSelectionMode
    {
        public static PresenterSelectionMode Instance = new PresenterSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            HeadsUpDisplayItem item = pathEntry as HeadsUpDisplayItem;
            return item != null && item.HeadsUpDisplay is HUDs.StoryboardPresenter;
        }
    }
}
