/*
 * Holds the user-interface control objects for one application, all created in the constructor and
 * exposed read-only: toolbox panels, ribbon, control contexts, status bar, progress bar and help
 * buttons. Lookup methods walk every control context's ribbon controls in order and return the
 * first match, by command handler or by unique identifier. The identifier lookup can optionally
 * descend into list buttons and menu items. Three boolean flags record drop-down and tooltip
 * state; other code sets and reads them, and changing them raises no notification.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;


namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public class ControlManager
    {
        internal ControlManager(Application application)
        {
            mApplication = application;
            // Static tooltip setup runs before any control objects are built, and again for every
            // ControlManager constructed.
            Controls.Objects.ToolTips.Initialize();
            mToolboxPanels = new Controls.Objects.ToolboxPanels(application);
            mRibbon = new Controls.Objects.Ribbon(application);
            mControlContexts = new ControlContexts();
            // Status and progress bars start with empty text; callers update them later.
            mStatuBar = new StatusBar("");
            mProgressBar = new ProgressBar("");
            // Starts as an empty collection that callers fill through the HelpButtons property.
            mHelpButtons = new RibbonControls();

        }

        public ControlContexts ControlContexts
        {
            get { return mControlContexts; }
        }

        public Controls.Objects.ToolboxPanels ToolboxPanels
        {
            get { return mToolboxPanels; }
        }

        public Controls.Objects.Ribbon Ribbon
        {
            get { return mRibbon; }
        }

        public StatusBar StatusBar
        {
            get { return mStatuBar; }
        }

        public ProgressBar ProgressBar
        {
            get { return mProgressBar; }
        }

        public RibbonControls HelpButtons
        {
            get { return mHelpButtons; }
        }

        /// <summary>
        /// Only buttons, combo boxes and sliders are compared. Handlers are compared by reference,
        /// and the first match in context order, then control order, wins; null means no match. A
        /// null command matches the first such control whose Handler is null.
        /// </summary>
        public RibbonControl LookUpRibbonControlByCommand(Command command)
        {
            foreach (ControlContext controlContext in ControlContexts)
            {
                ControlDefinitions definitions = controlContext.ControlDefinitions;
                RibbonControls buttons = definitions.RibbonControls;
                foreach (RibbonControl control in buttons)
                {
                    if (control is RibbonControlButton && ((RibbonControlButton)control).Handler == command)
                    {
                        return control;
                    }
                    else if (control is RibbonControlComboBox && ((RibbonControlComboBox)control).Handler == command)
                    {
                        return control;
                    }
                    else if (control is RibbonControlSlider && ((RibbonControlSlider)control).Handler == command)
                    {
                        return control;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks only top-level RibbonControlButton entries, using case-sensitive string equality,
        /// so sub-controls and other control types are never found by this overload.
        /// </summary>
        public RibbonControl LookUpRibbonControlById(string id)
        {
            foreach (ControlContext controlContext in ControlContexts)
            {
                ControlDefinitions definitions = controlContext.ControlDefinitions;
                RibbonControls buttons = definitions.RibbonControls;
                foreach (RibbonControl control in buttons)
                {
                    if (control is RibbonControlButton && ((RibbonControlButton)control).UniqueIdentifier == id)
                    {
                        return control;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the single-argument overload, this one matches any control type by
        /// UniqueIdentifier. When searchSubControl is true, it also searches the items of list
        /// buttons and menu items. The first context containing a match wins.
        /// </summary>
        public RibbonControl LookUpRibbonControlById(string id, bool searchSubControl)
        {
            RibbonControl found = null;
            foreach (ControlContext controlContext in ControlContexts)
            {
                ControlDefinitions definitions = controlContext.ControlDefinitions;
                RibbonControls buttons = definitions.RibbonControls;

                // Empty collections are skipped without calling the helper, which would just
                // return false for them.
                if (buttons.Count == 0)
                    continue;
                
                if (LookUpRibbonControlByIdHelper(id, buttons, searchSubControl, out found))
                    return found;
            }

            return null;
        }

        /// <summary>
        /// Plain stored state with no side effects; whoever opens or closes a drop-down must keep
        /// it current.
        /// </summary>
        public bool IsDropDownControlOpened
        {
            get { return mIsDropDownControlOpened; }
            set { mIsDropDownControlOpened = value; }
        }

        public bool IsTooltipShowing
        {
            get { return mIsTooltipShowing; }
            set { mIsTooltipShowing = value; }
        }

        public bool IsTooltipHelpEnabled
        {
            get { return mIsTooltipHelpEnabled; }
            set { mIsTooltipHelpEnabled = value; }
        }

        #region Private methods
        /// <summary>
        /// Depth-first search in which a list button's or menu item's children are searched before
        /// the control itself is compared. For example, if a menu item with id "A" contains a child
        /// also with id "A", the child is returned.
        /// </summary>
        private bool LookUpRibbonControlByIdHelper(string id, RibbonControls controls, bool seachChild, out RibbonControl foundControl)
        {
            foreach (RibbonControl control in controls)
            {
                if (seachChild)
                {
                    // Items may be a RibbonControls or a List<RibbonControl>; overload resolution
                    // routes the recursion to whichever helper matches. If the recursion fails,
                    // the same control still gets its own id check below.
                    if (control is RibbonControlListButton &&
                        LookUpRibbonControlByIdHelper(id,
                                                      (control as RibbonControlListButton).Items,
                                                      seachChild,
                                                      out foundControl))
                    {
                        return true;
                    }
                    else if (control is RibbonControlMenuItem &&
                             LookUpRibbonControlByIdHelper(id,
                                                           (control as RibbonControlMenuItem).Items,
                                                           seachChild,
                                                           out foundControl))
                    {
                        return true;
                    }
                }

                // handle the current control
                if (control is RibbonControl && control.UniqueIdentifier == id)
                {
                    foundControl = control;
                    return true;
                }
            }

            // The out parameter must be assigned on every path; a miss reports null together with
            // false.
            foundControl = null;
            return false;
        }

        /// <summary>
        /// Same search as the RibbonControls overload, for nested item lists typed as
        /// List&lt;RibbonControl&gt;.
        /// </summary>
        private bool LookUpRibbonControlByIdHelper(string id, List<RibbonControl> controls, bool seachChild, out RibbonControl foundControl)
        {
            foreach (RibbonControl control in controls)
            {
                if (seachChild)
                {
                    if (control is RibbonControlListButton &&
                        LookUpRibbonControlByIdHelper(id,
                                                      (control as RibbonControlListButton).Items,
                                                      seachChild,
                                                      out foundControl))
                    {
                        return true;
                    }
                    else if (control is RibbonControlMenuItem &&
                             LookUpRibbonControlByIdHelper(id,
                                                           (control as RibbonControlMenuItem).Items,
                                                           seachChild,
                                                           out foundControl))
                    {
                        return true;
                    }
                }

                // handle the current control
                if (control is RibbonControl && control.UniqueIdentifier == id)
                {
                    foundControl = control;
                    return true;
                }
            }

            foundControl = null;
            return false;
        }
        #endregion

        #region Private properties
        private Application mApplication;

        private Controls.Objects.ToolboxPanels mToolboxPanels = null;
        private Controls.Objects.Ribbon mRibbon = null;
        private ControlContexts mControlContexts = null;
        private StatusBar mStatuBar = null;
        private ProgressBar mProgressBar = null;
        private RibbonControls mHelpButtons = null;

        private bool mIsDropDownControlOpened = false;
        private bool mIsTooltipShowing = false;
        private bool mIsTooltipHelpEnabled = false;
        #endregion
    }
}
