using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

using Font = System.Drawing.Font;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

using Autodesk.Catalyst.Novastar.PlugIns.Browser.Commands;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties;
using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Core;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// This represent a hudwindow object which is similar with headsupdisplaywindow.
    /// Browser hud will have a browser tree item in it.
    /// </summary>
    public class BrowserHUD : Autodesk.Catalyst.Components.OverlayControls.Windows.Window
    {
        #region properties

        /// <summary>
        /// Xoffset for the border
        /// </summary>
        static readonly int X_OFFSETFOR_BORDER = 2;

        /// <summary>
        /// Browsertree winthin the browser hud
        /// </summary>
        private BrowserTree mBrowserTree;

        /// <summary>
        /// The frame for browserhud behavior
        /// </summary>
        private Frame mFrame;

        /// <summary>
        /// Hud browser behavior adding for browser hud
        /// </summary>
        private BrowserHUDBehavior mBrowserHUDBehavior;

        /// <summary>
        /// Indicate the visablity of browserhud
        /// </summary>
        private bool mIsShowing;

        private Point mOriginalLocation;

        /// <summary>
        /// The displaylist which will be draw
        /// </summary>
        private DisplayList mDisplayList = null;
        #endregion


        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public BrowserHUD(Autodesk.Catalyst.Components.Framework.Objects.Application application, Autodesk.Catalyst.Components.Framework.Objects.Document document)
            : base(application)
        {
            mDocument = document as IllustrationDocument;
            Document = document;
            Document.Application.ControlManager.Ribbon.PopSelectedPage();

            mWindow = mDocument.DefaultWindow;
            Window = mWindow;

            #region GUI

            mBrowserHUDBehavior = new BrowserHUDBehavior(this);
            HeadsUpDisplayCompositeBehavior mComBehavior = new HeadsUpDisplayCompositeBehavior(this);
            HeadsUpDisplayFadeBehavior mFadeBehavior = new HeadsUpDisplayFadeBehavior(this);
            mComBehavior.AddBehavior(mBrowserHUDBehavior);
            mComBehavior.AddBehavior(mFadeBehavior);

            #region tree
            // The tree's constructor assigns Behavior on this HUD. The composite behavior is
            // assigned after it, so the composite is the final value. Moving that assignment above
            // this line would let the tree's behavior replace it.
            mBrowserTree = new BrowserTree(this);

            // For the HUD base behavior
            Behavior = mComBehavior;


            #endregion

            #region Frame
            mFrame = new Frame(this, true);
            FrameBannerBreadCrumb bch
                = new FrameBannerBreadCrumb(mFrame);

            // We will always have atleast this number of breadcrumbs
            BreadCrumb brc = new BreadCrumb(this, BreadCrumbLocation.AlignedLeft);
            brc.Text = Resource.DefaultBrowserBreadcrumbName;
            bch.BreadCrumbs.Push(brc);

            mFrame.Banner = bch;
            #endregion

            // Starts with zero size. The first draw keeps the frame's own height and then grows
            // Bounds to fit the frame and the tree.
            Bounds = new Rectangle(0, 0, 0, 0);

            #endregion

            // Listens to close document event in order to unadvise the behavior
            application.EventManager.DocumentEvents.OnDocumentEventClosed += DocumentEvents_OnDocumentEventClosed;

            UniqueIdentifier = "Novastar-HUD-Browser";
        }
        #endregion

        #region properties

        public BrowserHUDBehavior BrowserBehavior
        {
            get
            {
                return mBrowserHUDBehavior;
            }
        }

        public BrowserTree BrowserTree
        {
            get
            {
                return mBrowserTree;
            }
            set
            {
                mBrowserTree = value;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Called when the location of the HUD has changed
        /// </summary>
        public void OnResize()
        {
            Point originalMousePoint = Bounds.Location;
        }

        /// <summary>
        /// Can be used to change the behavior of close button
        /// </summary>
        public Command CloseHandler
        {
            get
            {
                FrameBannerBreadCrumb breadcrumb = mFrame.Banner as FrameBannerBreadCrumb;
                if (breadcrumb == null) return null;
                return breadcrumb.CloseHandler;
            }
            set
            {
                FrameBannerBreadCrumb breadcrumb = mFrame.Banner as FrameBannerBreadCrumb;
                if (breadcrumb == null) return;
                breadcrumb.CloseHandler = value;
            }
        }

        public void ClearCache()
        {
            // The next Draw rebuilds the display list instead of replaying the cached one.
            mDisplayList = null;
        }


        /// <summary>
        /// For the hudwindow, clear the cache everytime when hit test.
        /// </summary>
        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            // Every hit test discards the cached display list, so the draw that follows always
            // rebuilds it.
            Invalidate();
            return base.HitTest(point);
        }

        /// <summary>
        /// Draw the browserhud.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;

            if (modelContext != null)
            {
                // The nodes show the document's selection set as it is: one whose object left it
                // is unselected, which clears the cache.
                BrowserTree.UnSelectNodesLeftOut();

                // After a cache clear, this draw renders straight into the context and keeps the
                // recorded list. Later draws replay that list until something clears it.
                if (mDisplayList == null)
                {
                    //This the the builded displaylist to draw
                    mDisplayList = GetDrawDisplayList(context);
                }
                else
                {
                    modelContext.Draw(mDisplayList);
                }
            }
        }

        /// <summary>
        /// When the browserhud invaildate, clear the cache.
        /// </summary>
        public override void Invalidate()
        {
            ClearCache();
            base.Invalidate();
        }

        /// <summary>
        /// Get the visiblity of the browserhud.
        /// </summary>
        public override bool IsShowing()
        {
            return mIsShowing;
        }

        /// <summary>
        /// Show the browserhud
        /// </summary>
        public override void Show()
        {
            // A second Show must not add this HUD to the window's list again or restart its
            // behaviors.
            if (IsShowing())
            {
                return;
            }

            // Add ourselves to the window
            mWindow.HeadsUpDisplays.Add(this);

            // Start all the behavior
            Behavior.Begin();
            mIsShowing = true;

            bool forceToReBuild = false;

            // A full rebuild happens only while a group root is still missing, as on the first
            // show. Later shows only refresh check states.
            if (BrowserTree.ModelRootNode == null || BrowserTree.AnnotationRootNode == null)
                forceToReBuild = true;

            this.BrowserTree.Begin();
            this.BrowserTree.PopulateTreeView(forceToReBuild);

            // Invalidate so we update our visual state
            Invalidate();

            // Redraw the window so we update are visual state
            Document.Draw();
        }

        /// <summary>
        /// Hide the browserhud.
        /// </summary>
        public override void Hide()
        {
            if (!IsShowing())
            {
                return;
            }

            // The reverse of Show: it ends the behaviors and the tree, removes the HUD from the
            // window and clears the flag that IsShowing reports.
            Behavior.End();
            BrowserTree.End();

            // Remove ourselves from the window
            Window.HeadsUpDisplays.Remove(this);

            // We are no longer visible
            mIsShowing = false;

            // Redraw the window so we update are visual state
            Document.Draw();
        }


        ///<summary>
        /// Get or set the opacity of the browserhud.
        ///</summary>
        public override float Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                // The cached list was built at the old opacity, so a change discards it. Setting
                // the same value keeps the cache.
                if (value != base.Opacity)
                {
                    // Cache invalid if not equal
                    base.Opacity = value;
                    mDisplayList = null;
                }
            }
        }

        /// <summary>
        /// The state has been changed.
        /// </summary>
        protected override void OnStateChanged()
        {
            // Update the banner offset so it aligns correctly
            FrameBannerBreadCrumb bch
                = mFrame.Banner as FrameBannerBreadCrumb;
            bch.AdjustLayout(State);  // It will help you remove the button from banner

            // Set the size
            if (State == HeadsUpDisplayState.Minimized)
            {
                // When minimized, the HUD shrinks to exactly the banner's size. Other states leave
                // Bounds to be recomputed by the next draw.
                Bounds = new Rectangle(Bounds.Left, Bounds.Top, mFrame.Banner.Extents.Width, mFrame.Banner.Extents.Height);
            }
            base.OnStateChanged();
        }
        #endregion



        #region private methods
        /// <summary>
        /// Draw the browserhud.
        /// </summary>
        private DisplayList GetDrawDisplayList(HeadsUpDisplayDrawContext context)
        {
            DisplayList displaylist = null;

            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;

            if (modelContext != null)
            {
                // Push the default attributes before we draw
                PushDefaultAttributes(context);

                // This is the current draw-context that we need to fill
                if (mBrowserTree != null)
                {
                    if (mOriginalLocation != this.Bounds.Location)
                    {
                        OnResize();
                        mOriginalLocation = this.Bounds.Location;
                    }

                    // A height of 0 means the HUD has not been sized yet, so the frame keeps its
                    // own height instead of collapsing to 0.
                    if (Bounds.Height == 0)
                    {
                        mFrame.Extents = new Rectangle(Bounds.X, Bounds.Y, mFrame.Extents.Width, mFrame.Extents.Height);
                    }
                    else
                    {
                        mFrame.Extents = new Rectangle(Bounds.X, Bounds.Y, mFrame.Extents.Width, Bounds.Height);
                    }

                    mFrame.Draw(context);

                    // The tree is drawn and sized only in the Normal state. In any other state,
                    // only the frame is drawn.
                    if (State == HeadsUpDisplayState.Normal)
                    {
                        // The tree sits below the banner, inset by the border on the left only.
                        // Example: Bounds (100, 50, 300, 400) with a banner height of 24 gives
                        // tree bounds (102, 74, 298, 376).
                        Rectangle treeBounds = new Rectangle(Bounds.X + X_OFFSETFOR_BORDER,
                          Bounds.Y + mFrame.Banner.Extents.Height, Bounds.Width - X_OFFSETFOR_BORDER, Bounds.Height - mFrame.Banner.Extents.Height);
                        mBrowserTree.SetLocation(treeBounds.Location);
                        mBrowserTree.MaximumBounds = treeBounds;
                        mBrowserTree.BannerTitleWidth = mFrame.Extents.Width;
                        // The push and pop bracket the tree's draw so that hits inside its area
                        // resolve to the tree.
                        modelContext.PushHitTestItem(mBrowserTree);
                        mBrowserTree.Draw(context);
                        modelContext.PopHitTestItem();

                        // Width follows whichever is wider, the tree or the frame. Height never
                        // drops below its current value, so content can only make the HUD taller
                        // here.
                        Bounds = new Rectangle(Bounds.X, Bounds.Y,
                            Math.Max(mBrowserTree.Extents.Width, mFrame.Extents.Width),
                            Math.Max(mFrame.Extents.Height, Bounds.Height));
                    }
                }

                // Pop the default attributes after we are done drawing
                PopDefaultAttributes(context);

                // Create display-list from cache
                displaylist = modelContext.DisplayList;
            }

            return displaylist;
        }


        /// <summary>
        /// A Document Closes Event listened when we advise the behavior,
        /// When the event raise, we need to unadvise the behavior used by hud.
        /// </summary>
        private void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            // Reacts only before this HUD's own document closes. The event fires both before
            // and after the close.
            if (context.Document == Document &&
                context.Timing == EventContextTiming.Before)
            {
                // Don't need to listen to this anymore
                Application.EventManager.DocumentEvents.OnDocumentEventClosed -= DocumentEvents_OnDocumentEventClosed;
                // need to unadvise while the document container is still there.
                mBrowserHUDBehavior.UnAdvise();
            }
        }

        #endregion
    }
}
