/*
 * Does nothing while running and acts only when it ends. At that point it reads the AutoCam
 * navigation bar through the view manager interactor passed to the constructor, clears the active
 * tool and cursor depending on the bar's continuous motion items, and resets the bar observer. It
 * reports itself as transient.
 */
using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Commands.View
{
    /// <summary>
    /// Transient interactor whose end resets the navigation bar's state.
    /// </summary>
    internal class ACNavBarLifetimeInteractor : CommandForViewingInteractor
    {
        /// <summary>
        /// Set once by the constructor and read only in OnEnd, which uses it without a null check,
        /// so it must not be null.
        /// </summary>
        private ViewManagerInteractor _viewManager;

        public ACNavBarLifetimeInteractor(Application app, ModelDocument parent, CommandForViewing command, ViewManagerInteractor interactor)
            : base(app, parent, command)
        {
            _viewManager = interactor;
        }

        /// <summary>
        /// Begin, suspend and resume do nothing; all work happens in OnEnd.
        /// </summary>
        public override void OnBegin()
        {
        }

        public override void OnSuspend()
        {
        }

        public override void OnResume()
        {
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            // The active tool and cursor are cleared only when none of these motion items is still
            // selected. The observer is reset in every case.
            if (!_viewManager.AcNavBar.IsItemSelected(NavigationBar.eNavBarItems_t.NAV_LOOK_LEFT_RIGHT) &&
                !_viewManager.AcNavBar.IsItemSelected(NavigationBar.eNavBarItems_t.NAV_PAN) &&
                !_viewManager.AcNavBar.IsItemSelected(NavigationBar.eNavBarItems_t.NAV_LOOK_UP_DOWN) &&
                !_viewManager.AcNavBar.IsItemSelected(NavigationBar.eNavBarItems_t.NAV_ROLL) &&
                !_viewManager.AcNavBar.IsItemSelected(NavigationBar.eNavBarItems_t.NAV_WALK_FORWARD) &&
                !_viewManager.AcNavBar.IsItemSelected(NavigationBar.eNavBarItems_t.NAV_WALK_BACKWARD) &&
                !_viewManager.AcNavBar.IsItemSelected(NavigationBar.eNavBarItems_t.NAV_TILT))
            {
                // NAV_NONE leaves no navigation tool active, and the cursor is reset to match.
                _viewManager.AcViewManager.SetActiveTool(NavigationBar.eNavBarItems_t.NAV_NONE);
                _viewManager.ResetCursor();
            }
            _viewManager.NavBarObserver.Reset();
        }

        public override bool IsTransient()
        {
            return true;
        }
    }
}
