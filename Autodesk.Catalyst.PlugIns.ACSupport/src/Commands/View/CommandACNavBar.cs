/*
 * Toggles the AutoCam navigation bar for the active model document and, on each UI update, mirrors
 * the bar's visibility and the active viewing command onto the bar's item highlights. Execute and
 * update reach the bar the same way: they cast the active document to ModelDocument, take its
 * active sheet's active camera window, get the view manager from
 * AbstractAutoCamCommandInteractor.getViewManager, then read AcNavBar. When the document is not a
 * model document, or the view manager or bar is null, they leave the bar alone. The command is
 * enabled only for model documents.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Commands.View
{
    using Commands = Autodesk.Catalyst.Components.Interfaces.Names.Commands;

    /// <summary>
    /// AutoCam Navigation Bar command class. This command enables/disables AutoCam navigation bar.
    /// </summary>
    public class CommandACNavBar : CommandForViewing
    {
        public CommandACNavBar(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Commands.CommandACNavigationBar; }
        }

        /// <summary>
        /// Flips the bar's visibility and saves the new state in the settings, so the choice
        /// persists.
        /// </summary>
        protected override void OnExecute()
        {
            // The as-cast yields null both for no document and for a non-model document, so either
            // case skips the toggle.
            if (Application.ActiveDocument as ModelDocument != null)
            {
                // Assumes the model document has an active sheet with an active camera; neither is
                // checked here.
                ModelWindow window = (Application.ActiveDocument as ModelDocument).ActiveModelSheet.ActiveCamera.Window;
                ViewManagerInteractor view = AbstractAutoCamCommandInteractor.getViewManager(window);
                if (view != null)
                {
                    NavigationBar navBar = view.AcNavBar;                    
                    if (navBar != null)
                    {   
                        navBar.Visible = !navBar.Visible;                        
                        view.AutoCamAppSettings.NavBarSettings.IsNavBarVisible = navBar.Visible;
                    }
                }
            }
        }

        public override bool Enabled
        {
            get
            {
                // True exactly when the active document is a ModelDocument; a null document also
                // fails the as-cast.
                return Application.ActiveDocument != null && Application.ActiveDocument as ModelDocument != null;
            }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        public override void OnUpdateUI()
        {
            if (Application.ActiveDocument as ModelDocument != null)
            {
                ModelWindow window = (Application.ActiveDocument as ModelDocument).ActiveModelSheet.ActiveCamera.Window;
                ViewManagerInteractor view = AbstractAutoCamCommandInteractor.getViewManager(window);
                if (view != null)
                {
                    NavigationBar navBar = view.AcNavBar;
                    // When the bar is null, Pressed keeps its previous value.
                    if (navBar != null)
                    {
                        // Keeps the command's pressed state in step with whether the bar is
                        // visible.
                        this.Pressed = navBar.Visible;
                    }
                }

                // Runs only for model documents, after Pressed has been taken from the bar and
                // before the highlights below are synced.
                base.OnUpdateUI();

                // Highlights are synced only on 3D sheets, whose OrbitType decides which orbit
                // item is tracked.
                if ((Application.ActiveDocument as ModelDocument).ActiveModelSheet as ModelSheet3D != null)
                {
                    // Assumes an active interactor exists; its command is the one the highlights
                    // follow.
                    Command command = Application.ActiveDocument.Interactors.ActiveInteractor.Command;

                    // view is tested again because the earlier null check guarded only the Pressed
                    // update.
                    if (command != null && view != null && view.AcNavBar != null)
                    {
                        ModelSheet3D sheet3d = (Application.ActiveDocument as ModelDocument).ActiveModelSheet as ModelSheet3D;

                        // The orbit item is selected first and then cleared unless the matching
                        // orbit command is the pressed active one. The end result is selected only
                        // while that command runs.
                        if (sheet3d.OrbitType == Commands.CommandConstrainedOrbit)
                        {
                            view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_FREE_ORBIT, true);
                            // For example, with OrbitType constrained orbit and a pressed zoom
                            // command, NAV_FREE_ORBIT is set and then cleared. An OrbitType
                            // matching neither branch leaves both orbit items as they were.
                            if (!(command.UniqueIdentifier == Commands.CommandConstrainedOrbit && command.Pressed))
                            {
                                view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_FREE_ORBIT, false);
                            }
                        }
                        else if (sheet3d.OrbitType == Commands.CommandOrientOrbit)
                        {
                            view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_ORIENT_ORBIT, true);
                            if (!(command.Pressed && command.UniqueIdentifier == Commands.CommandOrientOrbit))
                            {
                                view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_ORIENT_ORBIT, false);
                            }
                        }

                        // All these highlights are cleared first, so that at most one of them is
                        // lit, matching the active pressed command.
                        view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_DEFINE_INTEREST_POINT, false);
                        // The clearing runs on every update, so a highlight left from a command
                        // that is no longer active is removed.
                        view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_PAN_ZOOM, false);
                        view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_ZOOM, false);
                        view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_ZOOM_SELECTED, false);
                        view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_ZOOM_WINDOW, false);

                        // An unpressed command, or a pressed one not listed here, leaves all five
                        // items cleared. A pressed CommandZoomWindow lights only NAV_ZOOM_WINDOW.
                        if (command.Pressed == true)
                        {
                            if (command.UniqueIdentifier == Commands.CommandLookAt)
                            {
                                view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_DEFINE_INTEREST_POINT, true);
                            }
                            else if (command.UniqueIdentifier == Commands.CommandZoomPan)
                            {
                                view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_PAN_ZOOM, true);
                            }
                            else if (command.UniqueIdentifier == Commands.CommandZoom)
                            {
                                view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_ZOOM, true);
                            }
                            else if (command.UniqueIdentifier == Commands.CommandZoomSelected)
                            {
                                view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_ZOOM_SELECTED, true);
                            }
                            else if (command.UniqueIdentifier == Commands.CommandZoomWindow)
                            {
                                view.AcNavBar.SetItemSelected(NavigationBar.eNavBarItems_t.NAV_ZOOM_WINDOW, true);
                            }
                        }
                    }
                }
            }
        }
    }
}
