/*
 * Keeps one document's docked HUDs arranged inside its window: a browser on the left, a storyboard
 * editor or presenter at the bottom, and a parts list at the top left. Begin subscribes to ribbon,
 * window, parts-list and HUD events, then shows the browser and editor; End hides the docked HUDs
 * that are showing and marked visible, then unsubscribes. The HUD-added handler registers each HUD
 * in mDockedHeadsUpDisplays with its dock position. Most events end in PerformLayout, which sizes
 * the left HUD from whatever sits above and below it. mOrigin, the docking corner, moves down by
 * the ribbon height when the window is maximized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PartsList.HUDs;

namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.Objects
{
    internal class Manager
    {
        /// <summary>
        /// Base docking corner before any ribbon offset; only the Y of mOrigin is ever moved away
        /// from it.
        /// </summary>
        static System.Drawing.Point ORIGINAL_ORIGIN = new System.Drawing.Point(4, 4);
        /// <summary>
        /// Gap in pixels between docked HUDs and between HUDs and the window edge; PerformLayout
        /// uses it in multiples.
        /// </summary>
        static int HUD_PADDING = 4;

        /// <summary>
        /// Current docking corner: X stays at the base X, and Y is the base Y plus the ribbon
        /// height while the window is maximized.
        /// </summary>
        System.Drawing.Point mOrigin;
        Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        Autodesk.Catalyst.Components.Framework.Objects.Document mDocument;
        /// <summary>
        /// One entry per HUD registered by hudEvents_OnHeadsUpDisplayAdded; PerformLayout visits
        /// them in list order.
        /// </summary>
        List<DockedHeadsUpDisplay> mDockedHeadsUpDisplays;
        Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.BrowserHUD mBrowser;
        Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor mStoryboardEditor;
        Autodesk.Catalyst.Novastar.PlugIns.PartsList.HUDs.PartsListHUD mPartsList;
        /// <summary>
        /// Re-entry guard for PerformLayout.
        /// </summary>
        bool mPerformingLayout;
        /// <summary>
        /// True between Advise and Unadvise; PerformLayout and the window-state handler do nothing
        /// while it is false.
        /// </summary>
        bool mAdvised;

        #region Constructor
        /// <summary>
        /// Creates the three HUDs but shows none of them; each gets a docked entry only when the
        /// HUD-added event reaches this manager.
        /// </summary>
        public Manager(
            Autodesk.Catalyst.Components.Framework.Objects.Application application,
            Autodesk.Catalyst.Components.Framework.Objects.Document document)
        {
            mDocument = document;
            mApplication = application;
            mDockedHeadsUpDisplays = new List<DockedHeadsUpDisplay>();
            mOrigin = ORIGINAL_ORIGIN;

            mBrowser = new BrowserHUD(application, document);
            mStoryboardEditor = new StoryboardEditor.HUDs.StoryboardEditor(application, document);
            mPartsList = new PartsListHUD(application, document);
        }
        #endregion Constructor

        #region Methods
        #region GetManagerForDocument
        /// <summary>
        /// Looks the manager up in the plug-in's per-document map and returns null when the
        /// document has none, so callers must check the result.
        /// </summary>
        internal static Manager GetManagerForDocument(Document document)
        {
            Manager result = null;
            PlugIn.PlugIn.mDocumentManagers.TryGetValue(document, out result);
            return result;
        }
        #endregion GetManagerForDocument
        #endregion Methods

        #region Properties
        internal List<DockedHeadsUpDisplay> DockedHeadsUpDisplays
        {
            get { return this.mDockedHeadsUpDisplays; }
        }
        #endregion Properties

        #region Public API
        #region Begin
        /// <summary>
        /// Subscribes first, then shows the browser and editor unless the user hid them. A HUD with
        /// no docked entry yet is shown by default; one with an entry is shown only if its Visible
        /// flag is set. The parts list is not shown here.
        /// </summary>
        public void Begin()
        {
            Advise();
            DockedHeadsUpDisplay docked = FindDockedHeadsUpDisplay(mBrowser);
            if (docked != null && docked.Visible)
                mBrowser.Show();
            else if (docked == null) //by default-show
            {
                mBrowser.Show();
            }

            docked = FindDockedHeadsUpDisplay(mStoryboardEditor);
            if (docked != null && docked.Visible)
                mStoryboardEditor.Show();
            else if (docked == null) //by default-show
            {
                mStoryboardEditor.Show();
            }

            // Runs after Advise because PerformLayout returns early while mAdvised is false.
            PerformLayout();
        }
        #endregion Begin

        #region End
        public void End()
        {
            // we need to treat the docked windows as a group 
            // when this tool is active. Hide all windows
            // which are showing but set to visible is true.
            // Note DockedHeadsUpDisplay.Visible records the user state.
            List<HeadsUpDisplay> headsupDisplaysToHide = new List<HeadsUpDisplay>();
            foreach (DockedHeadsUpDisplay dockedHUD in mDockedHeadsUpDisplays)
            {
                if (dockedHUD.HeadsUpDisplay.IsShowing()
                    && dockedHUD.Visible)
                {
                    headsupDisplaysToHide.Add(dockedHUD.HeadsUpDisplay);
                }
            }

            // Visible flags are left unchanged, so the next Begin re-shows exactly these HUDs.
            foreach (HeadsUpDisplay headsUpDisplay in headsupDisplaysToHide)
            {
                headsUpDisplay.Hide();
            }

            // After this, PerformLayout does nothing until Begin advises again.
            if (mAdvised)
            {
                Unadvise();
            }
        }
        #endregion End
        #endregion Public API

        #region Advise/Unadvise
        #region Advise
        private void Advise()
        {
            RibbonEvents ribbonEvents = (RibbonEvents)mApplication.EventManager["Catalyst-Events-Ribbon"];

            // Without a ribbon event source nothing is subscribed and mAdvised stays false, which
            // leaves layout disabled.
            if (ribbonEvents == null) return;

            ribbonEvents.OnRibbonSizeChanged += ribbonEvents_OnRibbonSizeChanged;
            ribbonEvents.OnRibbonTruncatedChanged += ribbonEvents_OnRibbonTruncatedChanged;
            ribbonEvents.OnRibbonActiveTabChanged += ribbonEvents_OnRibbonActiveTabChanged;
            mApplication.EventManager.WindowEvents.OnWindowEventWindowStateChanged += WindowEvents_OnWindowEventWindowStateChanged;

            PartsListEvents partsListEvents = mApplication.EventManager["Catalyst-Events-PartsListEvents"]
                as PartsListEvents;
            // Parts-list additions route to the handler that shows the parts list HUD.
            partsListEvents.OnPartsListEventAdded += partsListEvents_OnPartsListEventAdded;

            HeadsUpDisplayEvents hudEvents = mApplication.EventManager.HeadsUpDisplayEvents;
            hudEvents.OnHeadsUpDisplayAdded += hudEvents_OnHeadsUpDisplayAdded;
            hudEvents.OnHeadsUpDisplayRemoved += hudEvents_OnHeadsUpDisplayRemoved;
            hudEvents.OnHeadsUpDisplayInvalidated += hudEvents_OnHeadsUpDisplayInvalidated;
            mAdvised = true;
        }
        #endregion Advise

        #region Unadvise
        /// <summary>
        /// Detaches the same handlers that Advise attached and clears mAdvised.
        /// </summary>
        private void Unadvise()
        {
            RibbonEvents ribbonEvents = (RibbonEvents)mApplication.EventManager["Catalyst-Events-Ribbon"];
            if (ribbonEvents == null) return;

            ribbonEvents.OnRibbonSizeChanged -= ribbonEvents_OnRibbonSizeChanged;
            ribbonEvents.OnRibbonTruncatedChanged -= ribbonEvents_OnRibbonTruncatedChanged;
            ribbonEvents.OnRibbonActiveTabChanged -= ribbonEvents_OnRibbonActiveTabChanged;
            mApplication.EventManager.WindowEvents.OnWindowEventWindowStateChanged -= WindowEvents_OnWindowEventWindowStateChanged;

            PartsListEvents partsListEvents = mApplication.EventManager["Catalyst-Events-PartsListEvents"]
                as PartsListEvents;
            partsListEvents.OnPartsListEventAdded -= partsListEvents_OnPartsListEventAdded;

            HeadsUpDisplayEvents hudEvents = mApplication.EventManager.HeadsUpDisplayEvents;
            hudEvents.OnHeadsUpDisplayAdded -= hudEvents_OnHeadsUpDisplayAdded;
            hudEvents.OnHeadsUpDisplayRemoved -= hudEvents_OnHeadsUpDisplayRemoved;
            hudEvents.OnHeadsUpDisplayInvalidated -= hudEvents_OnHeadsUpDisplayInvalidated;

            mAdvised = false;
        }
        #endregion Unadvise
        #endregion Advise/Unadvise

        #region Public API
        #region ToggleBrowserVisibility
        /// <summary>
        /// Flips the browser between shown and hidden and records the result in its docked entry's
        /// Visible flag, so Begin and PerformLayout follow the user's choice. It then re-lays out
        /// the left column and returns whether the browser is now showing.
        /// </summary>
        internal bool ToggleBrowserVisibility()
        {
            if (mBrowser.IsShowing())
            {
                mBrowser.Hide();
            }
            else
            {
                mBrowser.Show();
            }

            DockedHeadsUpDisplay docked = FindDockedHeadsUpDisplay(mBrowser);
            // There is no entry until the HUD-added event has registered the browser; until then
            // only the HUD itself is toggled.
            if (docked != null)
            {
                docked.Visible = mBrowser.IsShowing();
            }

            PerformLayout();

            return mBrowser.IsShowing();
        }
        #endregion ToggleBrowserVisibility

        /// <summary>
        /// Only hides the HUD; unlike the toggle methods, it leaves the docked entry's Visible flag
        /// as it was.
        /// </summary>
        internal void ClosePartsList()
        {
            mPartsList.Hide();
        }

        #region ToggleStoryboardEditorVisibility
        /// <summary>
        /// Same steps as ToggleBrowserVisibility for the bottom-docked editor. Clearing its Visible
        /// flag empties the Bottom slot, so the next layout lets the left HUD grow.
        /// </summary>
        internal bool ToggleStoryboardEditorVisibility()
        {
            if (mStoryboardEditor.IsShowing())
            {
                mStoryboardEditor.Hide();
            }
            else
            {
                mStoryboardEditor.Show();
            }

            DockedHeadsUpDisplay docked = FindDockedHeadsUpDisplay(mStoryboardEditor);
            if (docked != null)
            {
                docked.Visible = mStoryboardEditor.IsShowing();
            }

            PerformLayout();

            return mStoryboardEditor.IsShowing();
        }
        #endregion ToggleStoryboardEditorVisibility
        #endregion Public API

        #region Event Handlers
        #region FindDockedHeadsUpDisplay
        /// <summary>
        /// Matches by reference and returns null for any HUD the added handler never registered.
        /// </summary>
        private DockedHeadsUpDisplay FindDockedHeadsUpDisplay(HeadsUpDisplay headsUpDisplay)
        {
            foreach (DockedHeadsUpDisplay dhud in mDockedHeadsUpDisplays)
            {
                if (dhud.HeadsUpDisplay == headsUpDisplay)
                {
                    return dhud;
                }
            }

            return null;
        }
        #endregion FindDockedHeadsUpDisplay

        #region ribbonEvents
        /// <summary>
        /// In a maximized window, moves the docking corner below the ribbon's new tab size; for
        /// example, a tab height of 120 gives Y = 4 + 120 = 124.
        /// </summary>
        void ribbonEvents_OnRibbonActiveTabChanged(RibbonActiveTabChangedEventContext context)
        {
            if (mDocument.DefaultWindow == null || mDocument.DefaultWindow.MDIChild == null)
                return;

            if (mDocument.DefaultWindow.MDIChild.WindowState == System.Windows.Forms.FormWindowState.Maximized)
            {
                // Y is rebuilt from the base rather than added to the current value, so repeated
                // events do not pile up.
                mOrigin = new System.Drawing.Point(mOrigin.X, ORIGINAL_ORIGIN.Y + (int)context.ActualSize.Height);
                PerformLayout();
            }
        }

        /// <summary>
        /// When the ribbon stops being truncated in a maximized window, the corner returns to the
        /// base (4, 4); truncating it again changes nothing here.
        /// </summary>
        void ribbonEvents_OnRibbonTruncatedChanged(RibbonTruncatedChangedEventContext context)
        {
            if (mDocument.DefaultWindow == null || mDocument.DefaultWindow.MDIChild == null)
                return;

            if (mDocument.DefaultWindow.MDIChild.WindowState == System.Windows.Forms.FormWindowState.Maximized)
            {
                if (!context.IsCurrentTruncated)
                {
                    mOrigin = ORIGINAL_ORIGIN;
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Empty, so a ribbon size change on its own neither moves the corner nor triggers layout.
        /// </summary>
        void ribbonEvents_OnRibbonSizeChanged(RibbonSizeChangedEventContext context)
        {
        }

        /// <summary>
        /// Recomputes the corner from the window state and ribbon, then re-lays out; it returns at
        /// once when not advised.
        /// </summary>
        void WindowEvents_OnWindowEventWindowStateChanged(WindowEventContext context)
        {
            if (!mAdvised)
                return;

            if (mDocument.DefaultWindow == null || mDocument.DefaultWindow.MDIChild == null)
                return;

            InitOriginPos();
            PerformLayout();
        }
        #endregion ribbonEvents

        #region HUD Events
        /// <summary>
        /// Every parts-list addition shows the parts list HUD, even if it was closed before.
        /// </summary>
        private void partsListEvents_OnPartsListEventAdded(PartsListEventContext context)
        {
            mPartsList.Show();
        }

        /// <summary>
        /// If the Invalidate calls made during layout raise this event, the mPerformingLayout guard
        /// returns at once.
        /// </summary>
        void hudEvents_OnHeadsUpDisplayInvalidated(HeadsUpDisplayEventContext context)
        {
            PerformLayout();
        }

        /// <summary>
        /// Only a storyboard presenter loses its docked entry on removal. The other HUDs keep
        /// theirs, so their position and Visible flag survive a later re-add.
        /// </summary>
        void hudEvents_OnHeadsUpDisplayRemoved(HeadsUpDisplayEventContext context)
        {
            //if this HUD is being removed from a different document
            //than the manager for this document is linked to, do not process.
            if (mApplication.ActiveDocument != mDocument)
                return;

            DockedHeadsUpDisplay docked = FindDockedHeadsUpDisplay(context.HeadsUpDisplay);
            if (docked != null && context.HeadsUpDisplay is StoryboardPresenter.HUDs.StoryboardPresenter)
            {
                mDockedHeadsUpDisplays.Remove(docked);
            }
            // Layout is redone whenever a registered HUD is removed, whether or not it is a
            // presenter.
            if (docked != null)
                PerformLayout();
        }

        /// <summary>
        /// Registers each of the four known HUD kinds once with its dock position, marks it visible
        /// and wires a close command if it has none. Unknown HUDs are not registered but still
        /// update the corner and trigger layout.
        /// </summary>
        void hudEvents_OnHeadsUpDisplayAdded(HeadsUpDisplayEventContext context)
        {
            //if this HUD is being added to a different document
            //than the manager for this document is linked to, do
            //not process.
            if (mApplication.ActiveDocument != mDocument)
                return;

            DockedHeadsUpDisplay docked = FindDockedHeadsUpDisplay(context.HeadsUpDisplay);
            if (context.HeadsUpDisplay is BrowserHUD)
            {
                if (docked == null)
                {
                    docked = new DockedHeadsUpDisplay(context.HeadsUpDisplay, DockPosition.Left);
                    mDockedHeadsUpDisplays.Add(docked);
                }

                docked.Visible = true;

                // The close command is taken only once the command table is filled; while it stays
                // null, a later add tries again.
                if (mBrowser.CloseHandler == null
                    && mApplication.CommandManager.Commands.Count > 0)
                    mBrowser.CloseHandler = mApplication.CommandManager.Commands[Globals.CommandBrowserVisibility];
            }
            else if (context.HeadsUpDisplay is StoryboardEditor.HUDs.StoryboardEditor)
            {
                if (docked == null)
                {
                    // Editor and presenter both dock at Bottom.
                    docked = new DockedHeadsUpDisplay(context.HeadsUpDisplay, DockPosition.Bottom);
                    mDockedHeadsUpDisplays.Add(docked);
                }

                docked.Visible = true;

                if (mStoryboardEditor.CloseHandler == null
                    && mApplication.CommandManager.Commands.Count > 0)
                    mStoryboardEditor.CloseHandler = mApplication.CommandManager.Commands[Globals.CommandStoryboardEditorVisibility];

            }
            else if (context.HeadsUpDisplay is StoryboardPresenter.HUDs.StoryboardPresenter) 
            {
                if (docked == null)
                {
                    docked = new DockedHeadsUpDisplay(context.HeadsUpDisplay, DockPosition.Bottom);
                    mDockedHeadsUpDisplays.Add(docked);
                }

                docked.Visible = true;
            }
            else if (context.HeadsUpDisplay is PartsListHUD)
            {
                if (docked == null)
                {
                    docked = new DockedHeadsUpDisplay(context.HeadsUpDisplay, DockPosition.TopLeft);
                    mDockedHeadsUpDisplays.Add(docked);
                }

                docked.Visible = true;

                if (mPartsList.CloseHandler == null)
                    mPartsList.CloseHandler = mApplication.CommandManager.Commands[Globals.CommandClosePartsList];
            }

            InitOriginPos();
            PerformLayout();
        }
        #endregion HUD Events

        #region InitOriginPos
        /// <summary>
        /// Sets Y to the base plus the active tab height when the document window is maximized and
        /// the ribbon is not hidden, otherwise back to the base; for example, a tab height of 100
        /// gives Y = 104.
        /// </summary>
        private void InitOriginPos()
        {
            int originOffset = 0;

            if (mDocument != null && mDocument.DefaultWindow != null
                && mDocument.DefaultWindow.MDIChild != null
                && mDocument.DefaultWindow.MDIChild.WindowState == System.Windows.Forms.FormWindowState.Maximized
                && mApplication.ControlManager.Ribbon.AutoHideMode != RibbonAutoHideMode.Hidden)
            {
                originOffset = (int)mApplication.ControlManager.Ribbon.ActiveTabHeight;
            }

            mOrigin = new System.Drawing.Point(mOrigin.X, ORIGINAL_ORIGIN.Y + originOffset);
        }
        #endregion InitOriginPos
        #endregion Event Handlers

        #region PerformLayout
        /// <summary>
        /// Places every visible docked HUD. It first collects, per dock position, the visible HUDs
        /// that are showing or held by the window, then draws each visible HUD and sets its bounds
        /// by position. TopLeft sits at the corner, Bottom is pinned just above the window bottom,
        /// and Left stretches between them, depending on which are present. If any non-Left HUD
        /// changed bounds, the whole pass runs again.
        /// </summary>
        private void PerformLayout()
        {
            // Nothing is laid out before Advise, or without an active sheet whose document has a
            // default window.
            if (!mAdvised || mDocument == null || mDocument.ActiveSheet == null || mDocument.ActiveSheet.Document == null
                || mDocument.ActiveSheet.Document.DefaultWindow == null)
                return;

            //several calls to PerformLayout could re-enter this method as our HUD is drawn
            //and fires events. Be sure to avoid re-running if a layout is already in progress
            //and the setup is favorable (HUD bounds do not change after initially doing an
            //immediate process of layout since nothing changed). 
            //Don't let layout being done cause us to do redundant PerformLayout passes.
            if (mPerformingLayout)
                return;

            mPerformingLayout = true;
            // Set when a TopLeft or Bottom HUD moved or resized, because the Left HUD's size
            // depends on theirs.
            bool layoutChange = false;

            try
            {
                // Keyed by position so the Left case can find the HUDs above and below it.
                Dictionary<DockPosition, DockedHeadsUpDisplay> showingHUDList = new Dictionary<DockPosition, DockedHeadsUpDisplay>();

                bool isShowing;
                foreach (DockedHeadsUpDisplay dockedHUD in mDockedHeadsUpDisplays)
                {
                    // A HUD counts as showing if it says so or if the default window already holds
                    // it.
                    isShowing = dockedHUD.HeadsUpDisplay.IsShowing()
                        || mDocument.DefaultWindow.HeadsUpDisplays.Contains(dockedHUD.HeadsUpDisplay);
                    if (isShowing && dockedHUD.Visible)
                    {
                        try
                        {
                            // Add throws for a second HUD at a position it already holds, such as
                            // editor and presenter both at Bottom; the catch keeps the first one.
                            showingHUDList.Add(dockedHUD.DockPosition, dockedHUD);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                // One draw context serves every HUD drawn in this pass.
                ModelHeadsUpDisplayDrawContext drawContext = new ModelHeadsUpDisplayDrawContext(mDocument.DefaultWindow as ModelWindow);
                foreach (DockedHeadsUpDisplay dockedHUD in mDockedHeadsUpDisplays)
                {
                    if (dockedHUD.Visible)
                    {
                        var oldBounds = dockedHUD.HeadsUpDisplay.Bounds;

                        // Drawing happens before the size is read, so the bounds below use the
                        // width and height the HUD has after drawing.
                        dockedHUD.HeadsUpDisplay.Draw(drawContext);

                        switch (dockedHUD.DockPosition)
                        {
                            case DockPosition.TopLeft:
                                dockedHUD.SetBounds(
                                    new System.Drawing.Rectangle(mOrigin.X, mOrigin.Y,
                                                                 dockedHUD.HeadsUpDisplay.Bounds.Width, dockedHUD.HeadsUpDisplay.Bounds.Height));
                                dockedHUD.HeadsUpDisplay.Invalidate();
                                break;
                            case DockPosition.Left:
                                {
                                    // With TopLeft and Bottom both present, top = corner Y +
                                    // TopLeft height + 4, and height = client height - (ribbon
                                    // offset + Bottom + TopLeft + 20). For client 800, offset 0,
                                    // Bottom 200 and TopLeft 100: top 108, height 480.
                                    if (showingHUDList.ContainsKey(DockPosition.TopLeft) && showingHUDList.ContainsKey(DockPosition.Bottom))
                                    {
                                        // Only a HUD in Normal state is resized; in any other
                                        // state it keeps its bounds but is still invalidated.
                                        if (dockedHUD.HeadsUpDisplay.State == HeadsUpDisplayState.Normal)
                                        {
                                            dockedHUD.SetBounds(new System.Drawing.Rectangle(mOrigin.X, mOrigin.Y + showingHUDList[DockPosition.TopLeft].HeadsUpDisplay.Bounds.Height + HUD_PADDING,
                                                                                             dockedHUD.HeadsUpDisplay.Bounds.Width, mDocument.ActiveSheet.Document.DefaultWindow.ClientWindowSize.Height -
                                                                                             ((mOrigin.Y - ORIGINAL_ORIGIN.Y) + showingHUDList[DockPosition.Bottom].HeadsUpDisplay.Bounds.Height +
                                                                                              showingHUDList[DockPosition.TopLeft].HeadsUpDisplay.Bounds.Height + 5 * HUD_PADDING)));
                                        }

                                        dockedHUD.HeadsUpDisplay.Invalidate();
                                    }
                                    else if (showingHUDList.ContainsKey(DockPosition.Bottom))
                                    {
                                        if (dockedHUD.HeadsUpDisplay.State == HeadsUpDisplayState.Normal)
                                        {
                                            dockedHUD.SetBounds(new System.Drawing.Rectangle(mOrigin.X, mOrigin.Y,
                                                                                             dockedHUD.HeadsUpDisplay.Bounds.Width, mDocument.ActiveSheet.Document.DefaultWindow.ClientWindowSize.Height -
                                                                                             ((mOrigin.Y - ORIGINAL_ORIGIN.Y) + showingHUDList[DockPosition.Bottom].HeadsUpDisplay.Bounds.Height +
                                                                                             3 * HUD_PADDING)));
                                        }

                                        dockedHUD.HeadsUpDisplay.Invalidate();
                                    }
                                    else
                                    {
                                        if (dockedHUD.HeadsUpDisplay.State == HeadsUpDisplayState.Normal)
                                        {
                                            dockedHUD.SetBounds(new System.Drawing.Rectangle(mOrigin.X, mOrigin.Y,
                                                                                             dockedHUD.HeadsUpDisplay.Bounds.Width, mDocument.ActiveSheet.Document.DefaultWindow.ClientWindowSize.Height -
                                                                                             ((mOrigin.Y - ORIGINAL_ORIGIN.Y) + 2 * HUD_PADDING)));
                                        }

                                        dockedHUD.HeadsUpDisplay.Invalidate();
                                    }
                                    break;
                                }
                            case DockPosition.Bottom:
                                // Keeps the HUD's size and pins its lower edge 4 pixels above the
                                // client bottom; client 800 and height 200 give a top of 596.
                                int height = mDocument.ActiveSheet.Document.DefaultWindow.ClientWindowSize.Height;

                                dockedHUD.SetBounds(
                                    new System.Drawing.Rectangle(mOrigin.X, height - HUD_PADDING - dockedHUD.HeadsUpDisplay.Bounds.Height,
                                                                 dockedHUD.HeadsUpDisplay.Bounds.Width, dockedHUD.HeadsUpDisplay.Bounds.Height));
                                dockedHUD.HeadsUpDisplay.Invalidate();
                                break;
                        }

                        // Changes to the Left HUD never force another pass, since no other bounds
                        // depend on it.
                        if (!layoutChange && oldBounds != dockedHUD.HeadsUpDisplay.Bounds && dockedHUD.DockPosition != DockPosition.Left)
                            layoutChange = true;
                    }
                }
            }
            catch (Exception)
            {

            }
            // The catch above swallows any failure, so this reset always runs and layout is never
            // left locked.
            mPerformingLayout = false;

            // The repeat pass runs after the guard is cleared and continues until TopLeft and
            // Bottom bounds stop changing.
            if (layoutChange)
                PerformLayout();
        }
        #endregion PerformLayout
    }
}
