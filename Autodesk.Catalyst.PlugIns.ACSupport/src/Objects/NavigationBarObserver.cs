using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.PlugIns.ACSupport.Commands.View;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Objects
{
    /// <summary>
    /// Told of the tools picked on a window's navigation bar; the bar offers the view cube as an
    /// item while the cube itself is hidden.
    /// </summary>
    public class NavigationBarObserver : Components.AutoCamLink.NavigationBarObserver
    {
        private readonly ViewManagerInteractor mInteractor;

        public NavigationBarObserver(ViewManagerInteractor interactor)
            : base(interactor.AcNavBar)
        {
            mInteractor = interactor;
        }

        public void SetNavViewCubeItemVisible(bool visible)
        {
            Bar.SetItemVisible(NavigationBar.eNavBarItems_t.NAV_VIEWCUBE, visible);
        }

        public override void Reset()
        {
            base.Reset();
            mInteractor.AcViewManager.SetActiveTool(NavigationBar.eNavBarItems_t.NAV_NONE);
        }
    }
}
