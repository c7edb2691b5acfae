/*
 * A heads-up display window that hosts the storyboard editor on a document's default window. The
 * constructor builds a frame with a bread-crumb banner and takes the thumbnail view from a view
 * factory owned by this editor. It also sets up the scope-edit manager singleton for the document
 * and creates a drag-drop manager. Show registers the display with the window, activates the view
 * and hooks drag-drop, and Hide undoes most of that. Every Draw lays out first. The frame follows
 * the bounds, and when the display is expanded the active view is placed under the banner and the
 * bounds grow to fit it. Collapsing shrinks the bounds to the banner.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs
{
    public class StoryboardEditor : Autodesk.Catalyst.Components.OverlayControls.Windows.Window
    {
        /// <summary>
        /// The name of the document's selection set that holds the selected sequence entries.
        /// </summary>
        public const string STORYBOARD_SELECTION_SET_NAME = "Catalyst-SelectionSet-Storyboard";

        /// <summary>
        /// The banner is the bread-crumb banner set up in InitialFrame. CloseHandler and
        /// OnStateChanged cast it back and skip their work if the cast fails.
        /// </summary>
        private Frame mFrame;
        /// <summary>
        /// Set by Show, cleared by Hide, and returned by IsShowing.
        /// </summary>
        private bool mbIsShowing;
        private StoryboardViewFactory mStoryboardViewFactory;
        private StoryboardView mStoryboardView;
        private NavigationManager mNavigationManager;
        private DragDropManager mDragDropManager;
        private bool mNeedRestoreScope;
        private bool mShowTiming;
        private bool mShowCaption;
        /// <summary>
        /// Defaults to SnapshotOnly. This class only stores the value, through the ScopeEditType
        /// property.
        /// </summary>
        private ScopeEditManager.ScopeEditType mScopeEditType = ScopeEditManager.ScopeEditType.SnapshotOnly;

        public StoryboardEditor(Application application, Document document)
            : base(application)
        {
            base.Document = document;
            mWindow = document.DefaultWindow;
            mStoryboardViewFactory = new StoryboardViewFactory(this);
            HeadsUpDisplayCompositeBehavior compositeBehavior = new HeadsUpDisplayCompositeBehavior(this);
            HeadsUpDisplayFadeBehavior fadeBehavior = new HeadsUpDisplayFadeBehavior(this);
            compositeBehavior.AddBehavior(fadeBehavior);
            base.Behavior = compositeBehavior;
            // InitialFrame creates mFrame and mNavigationManager. Draw, CloseHandler,
            // OnStateChanged and CollapseBreadCrumbs all dereference these.
            InitialFrame();
            // GetView also records ThumbnailView as the factory's current type, so the editor
            // starts in thumbnail view.
            mStoryboardView = mStoryboardViewFactory.GetView(StoryboardViewFactory.StoryboardViewType.ThumbnailView);
            // The manager is created for the application and then bound to this document, so
            // Instance is usable from here on.
            ScopeEditManager.ScopeEditManager.CreateScopeEditManager(application);
            ScopeEditManager.ScopeEditManager.Instance.Initialize(document);
            mDragDropManager = new DragDropManager(application);
            this.UniqueIdentifier = "Novastar-HUD-StoryboardEditor";
        }

        internal ScopeEditManager.ScopeEditType ScopeEditType
        {
            get
            {
                return mScopeEditType;
            }
            set
            {
                mScopeEditType = value;
            }
        }

        public bool NeedRestoreScope
        {
            get
            {
                return mNeedRestoreScope;
            }
            set
            {
                mNeedRestoreScope = value;
            }
        }

        public bool ShowTiming
        {
            get
            {
                return mShowTiming;
            }
            set
            {
                mShowTiming = value;
            }
        }

        public bool ShowCaption
        {
            get
            {
                return mShowCaption;
            }
            set
            {
                mShowCaption = value;
            }
        }

        public Command CloseHandler
        {
            get
            {
                FrameBannerBreadCrumb banner = mFrame.Banner as FrameBannerBreadCrumb;
                if (banner == null)
                {
                    return null;
                }
                return banner.CloseHandler;
            }
            set
            {
                FrameBannerBreadCrumb banner = mFrame.Banner as FrameBannerBreadCrumb;
                if (banner == null)
                {
                    return;
                }
                banner.CloseHandler = value;
            }
        }

        public StoryboardViewFactory StoryboardViewFactory
        {
            get
            {
                return mStoryboardViewFactory;
            }
        }

        public StoryboardView ActiveView
        {
            get
            {
                return mStoryboardView;
            }
            // The new view is activated at once. Assigning null throws when ActivateView is
            // called.
            set
            {
                mStoryboardView = value;
                mStoryboardView.ActivateView();
            }
        }

        public void CollapseBreadCrumbs()
        {
            // While collapsed this does nothing. Otherwise the navigation manager collapses the
            // bread crumbs it shares with the banner.
            if (base.State == HeadsUpDisplayState.Collapsed)
            {
                return;
            }
            mNavigationManager.Collapse();
        }

        /// <summary>
        /// Left empty, because layout happens in PerformLayout on each Draw.
        /// </summary>
        protected override void Compose()
        {
        }

        public override void Show()
        {
            // Order: register with the window, activate the view, start the composite (fade)
            // behavior, hook drag-drop, mark as showing, then redraw so the display appears.
            mWindow.HeadsUpDisplays.Add(this);
            mStoryboardView.ActivateView();
            base.Behavior.Begin();
            mDragDropManager.Advice();
            mbIsShowing = true;
            mDocument.Draw();
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only model draw contexts are painted. Any other context type is ignored.
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                // Layout runs before every paint, so frame and view follow the current bounds and
                // state.
                PerformLayout();
                base.PushDefaultAttributes(context);
                mFrame.Draw(context);
                // When collapsed, only the frame and its banner are painted.
                if (base.State == HeadsUpDisplayState.Expanded)
                {
                    mStoryboardView.Draw(context);
                }
                // Pops the same object that was pushed as context, cast to its model type.
                base.PopDefaultAttributes(modelContext);
            }
        }

        public override float Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                base.Opacity = value;
            }
        }

        public override void Hide()
        {
            mbIsShowing = false;
            // Removes the display from base.Window, unhooks drag-drop and redraws the document.
            base.Window.HeadsUpDisplays.Remove(this);
            mDragDropManager.UnAdvice();
            mDocument.Draw();
        }

        public override bool IsShowing()
        {
            return mbIsShowing;
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return base.HitTest(point);
        }

        protected override void OnStateChanged()
        {
            // The banner rearranges itself for the new state before the bounds are changed.
            FrameBannerBreadCrumb banner = mFrame.Banner as FrameBannerBreadCrumb;
            if (banner != null)
            {
                banner.AdjustLayout(base.State);
            }
            if (base.State == HeadsUpDisplayState.Collapsed)
            {
                // Keeps the top-left corner and takes the banner's size. For example, a banner of
                // 200x24 at (10,10) gives bounds (10,10,200,24).
                this.Bounds = new Rectangle(this.Bounds.Left, this.Bounds.Top, mFrame.Banner.Extents.Width, mFrame.Banner.Extents.Height);
            }
            base.OnStateChanged();
        }

        private void PerformLayout()
        {
            Rectangle bounds = this.Bounds;
            // A zero bounds height means no height has been set yet, so the frame keeps its own
            // height. Otherwise the frame's height follows the bounds. The width is always the
            // frame's own.
            if (bounds.Height == 0)
            {
                mFrame.Extents = new Rectangle(this.Bounds.X, this.Bounds.Y, mFrame.Extents.Width, mFrame.Extents.Height);
            }
            else
            {
                mFrame.Extents = new Rectangle(this.Bounds.X, this.Bounds.Y, mFrame.Extents.Width, this.Bounds.Height);
            }
            if (base.State == HeadsUpDisplayState.Expanded)
            {
                // The view sits inside the frame: x is moved right by the background's left margin
                // and y is moved down by the banner height.
                mStoryboardView.SetLocation(new Point(mFrame.Extents.Location.X + mFrame.Background.Margins.Left, mFrame.Extents.Location.Y + mFrame.Banner.Extents.Height));
                Size maxSize = base.Document.ActiveSheet.Document.DefaultWindow.ClientWindowSize;
                // The view may extend to the right edge of the client window. For example, a
                // client width of 1280 and a view left of 40 allow a width of 1240.
                maxSize.Width = maxSize.Width - mStoryboardView.Extents.Left;
                mStoryboardView.MaxAllowableBounds = new Rectangle(mStoryboardView.Extents.Location, maxSize);
                mStoryboardView.PerformLayout();
                // The frame grows or shrinks to hold the laid-out view's height at its current
                // width.
                mFrame.Accomodate(new Size(mFrame.Extents.Width, mStoryboardView.Extents.Height), 0);
                mFrame.SetLocation(this.Bounds.Location);
                // The bounds take the frame's location and height, and the wider of the frame and
                // view widths.
                this.Bounds = new Rectangle(mFrame.Extents.Location, new Size(Math.Max(mFrame.Extents.Width, mStoryboardView.Extents.Width), mFrame.Extents.Height));
            }
        }

        private void InitialFrame()
        {
            mFrame = new Frame(this, true);
            FrameBannerBreadCrumb banner = new FrameBannerBreadCrumb(mFrame);
            ViewSelectorBreadCrumb viewSelector = new ViewSelectorBreadCrumb(this);
            // The toggle-views command is attached only when the command manager has commands.
            // With none, the view selector has no handler.
            if (base.Application.CommandManager.Commands.Count > 0)
            {
                viewSelector.Handler = base.Application.CommandManager.Commands[Globals.ToggleViewsCommand];
            }
            banner.BreadCrumbs.Push(viewSelector);
            mFrame.Banner = banner;
            // The navigation manager shares the banner's bread-crumb stack, whose first entry is
            // the view selector.
            mNavigationManager = new NavigationManager(this, banner.BreadCrumbs);
        }
    }
}
