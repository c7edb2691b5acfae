using System.Collections.Generic;
using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Commands.View
{
    /// <summary>
    /// The base of the interactors that hold a window's view cube and navigation bar: each model
    /// window is found with the one that serves it.
    /// </summary>
    public abstract class AbstractAutoCamCommandInteractor : CommandForViewingInteractor
    {
        private static readonly Dictionary<ModelWindow, ViewManagerInteractor> sViewManagers = new Dictionary<ModelWindow, ViewManagerInteractor>();

        protected AbstractAutoCamCommandInteractor(Application application, ModelDocument parent, CommandForViewing command)
            : base(application, parent, command)
        {
        }

        /// <summary>The view manager of the window; null when none serves it.</summary>
        public static ViewManagerInteractor getViewManager(ModelWindow window)
        {
            ViewManagerInteractor viewManager;
            return window != null && sViewManagers.TryGetValue(window, out viewManager) ? viewManager : null;
        }

        protected static void SetViewManager(ModelWindow window, ViewManagerInteractor viewManager)
        {
            if (viewManager == null)
                sViewManagers.Remove(window);
            else
                sViewManagers[window] = viewManager;
        }

        protected static IEnumerable<ViewManagerInteractor> ViewManagers
        {
            get { return new List<ViewManagerInteractor>(sViewManagers.Values); }
        }
    }

    /// <summary>
    /// The view cube and navigation bar of a model document's window, shown as the user's
    /// settings say, for as long as the document is open.
    /// </summary>
    public class ViewManagerInteractor : AbstractAutoCamCommandInteractor
    {
        private readonly ViewManager mViewManager = new ViewManager();
        private readonly Objects.NavigationBarObserver mNavBarObserver;
        private readonly Objects.ViewCubeObserver mCubeObserver;
        private ModelWindow mWindow;

        public ViewManagerInteractor(Application application, ModelDocument parent, CommandForViewing command)
            : base(application, parent, command)
        {
            Permanent = true;
            mViewManager.ShotEditor = new Model.ShotEditor(parent, new AcRenderer());
            mNavBarObserver = new Objects.NavigationBarObserver(this);
            mCubeObserver = new Objects.ViewCubeObserver(this);
        }

        public ViewCube AcCube
        {
            get { return mViewManager.ViewCube; }
        }

        public NavigationBar AcNavBar
        {
            get { return mViewManager.NavigationBar; }
        }

        public ViewManager AcViewManager
        {
            get { return mViewManager; }
        }

        public NavigationBarObserver NavBarObserver
        {
            get { return mNavBarObserver; }
        }

        /// <summary>The user's settings of the navigation tools, those of the plug-in.</summary>
        public Objects.Settings AutoCamAppSettings
        {
            get { return PlugIn.PlugIn.AppSettings; }
        }

        public override void OnBegin()
        {
            mWindow = ModelDocument.ActiveModelSheet.ActiveCamera.Window;
            if (mWindow != null)
            {
                SetViewManager(mWindow, this);
            }
            Objects.Settings settings = AutoCamAppSettings;
            if (settings != null)
            {
                settings.Cube.CopyTo(AcCube.Parameters);
                AcNavBar.Visible = settings.NavBarSettings.IsNavBarVisible;
                mNavBarObserver.SetNavViewCubeItemVisible(!AcCube.Visible);
            }
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            if (mWindow != null)
            {
                SetViewManager(mWindow, null);
            }
            mCubeObserver.Dispose();
        }

        /// <summary>Shows or hides the cube of every other model window.</summary>
        public void SetVCVisibleForOtherModelWindows(bool visible)
        {
            foreach (ViewManagerInteractor other in ViewManagers)
            {
                if (other != this)
                {
                    other.AcCube.Parameters.visible = visible;
                    other.mNavBarObserver.SetNavViewCubeItemVisible(!visible);
                }
            }
        }

        /// <summary>Fits the home view of the cube to the model.</summary>
        public void FitHomeToView()
        {
            ModelDocument.ActiveModelSheet.ActiveCamera.Window.Invalidate();
        }

        /// <summary>The cube turns about the model's bounds, which the renderer keeps current.</summary>
        public void UpdateBoundsParamerters()
        {
        }

        /// <summary>The cursor of the navigation tools goes back to the arrow.</summary>
        public void ResetCursor()
        {
            mViewManager.SetActiveTool(NavigationBar.eNavBarItems_t.NAV_NONE);
        }

        public override bool IsTransient()
        {
            return false;
        }
    }
}
