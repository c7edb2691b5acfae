using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;

using DrawingPoint = System.Drawing.Point;
using DrawingSize = System.Drawing.Size;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// A specific implementation of the FrameBanner class, that doesn't have a banner.
    /// </summary>
    public class FrameBannerNone : FrameBanner
    {
        public FrameBannerNone(Frame frame)
            : base(frame)
        {
        }

        public override void Initialize()
        {
            // The location is kept, the width comes from the title, and the height is zero, so
            // this banner takes no vertical space.
            Extents = new Rectangle(Extents.Location, new DrawingSize(Statics.FrameTitleTopLeft.Width, 0));
        }

        public override void PerformInitialLayout()
        {
            // The frame grows to at least the background width but never narrows, and its height
            // becomes the background height. A 200x80 background in a frame 150 wide gives a
            // 200x80 frame.
            int width = Math.Max(Frame.Background.Extents.Width, Frame.Extents.Width);
            int height = Frame.Background.Extents.Height;

            DrawingSize size = new DrawingSize(width, height);
            Rectangle extents = new Rectangle(Frame.Extents.Location, size);
            Frame.Extents = extents;

            // Layout runs after the frame resize, so it works from the new extents.
            PerformLayout();
        }

        public override void PerformLayout()
        {
            switch (Frame.Layout)
            {
                case FrameLayout.BannerTopLeft:
                    {
                        // With no banner, the background fills the whole frame and the banner sits
                        // at the frame origin.
                        DrawingPoint origin = Frame.Extents.Location;
                        DrawingSize size = new DrawingSize(Frame.Extents.Width, Frame.Extents.Height);
                        Rectangle extents = new Rectangle(origin, size);
                        Frame.Background.Extents = extents;

                        SetLocation(origin);
                    }
                    break;
                case FrameLayout.BannerBottomLeft:
                    {
                        DrawingPoint origin = Frame.Extents.Location;
                        DrawingSize size = new DrawingSize(Frame.Extents.Width, Frame.Extents.Height);
                        Rectangle extents = new Rectangle(origin, size);
                        Frame.Background.Extents = extents;

                        SetLocation(origin);
                    }
                    break;
                // Right-aligned layouts leave both the background and the banner where they are.
                case FrameLayout.BannerTopRight:
                case FrameLayout.BannerBottomRight:
                    break;
            }
        }

        public override DrawingPoint Accomodate(DrawingSize requestedSize, int requestedPadding)
        {
            // The frame is resized to hold content of requestedSize, and the content origin is
            // returned.
            Margins margins = Frame.Background.Margins;

            DrawingSize localSize = new DrawingSize(margins.Left + margins.Right + 2 * requestedPadding + requestedSize.Width,
                                     margins.Top + margins.Bottom + 2 * requestedPadding + requestedSize.Height);

            localSize.Width = Math.Max(localSize.Width, Extents.Width);
            // The banner height is added on top of margins, padding and content. Margins of 4,
            // padding 2, content 50 high and a banner of 0 give 4+4+4+50+0 = 62.
            localSize.Height = localSize.Height + Extents.Height;

            Rectangle localExtents = new Rectangle(Frame.Extents.Location, localSize);
            Frame.Extents = localExtents;

            DrawingPoint localLocation = DrawingPoint.Empty;

            switch (Frame.Layout)
            {
                case FrameLayout.BannerTopLeft:
                    localLocation = new DrawingPoint(margins.Left + requestedPadding, margins.Top + requestedPadding);
                    break;
                case FrameLayout.BannerTopRight:
                    localLocation = new DrawingPoint(margins.Left + requestedPadding, margins.Top + requestedPadding);
                    break;
                case FrameLayout.BannerBottomLeft:
                    localLocation = new DrawingPoint(margins.Left + requestedPadding, margins.Top + requestedPadding);
                    break;
                case FrameLayout.BannerBottomRight:
                    localLocation = new DrawingPoint(margins.Left + requestedPadding, margins.Top + requestedPadding);
                    break;
            }

            // The offset is relative to the frame, then moved into frame coordinates. A frame at
            // (10,20) with left and top margins of 4 and padding 2 returns (16,26).
            localLocation.Offset(Frame.Extents.Location);
            return localLocation;
        }
    }

    /// <summary>
    /// A specific implementation of the FrameBanner class, that has breadcrumbs.
    /// </summary>
    public class FrameBannerBreadCrumb : FrameBanner
    {
        private BreadCrumbs mBreadCrumbs;
        protected BreadCrumb mCloseBreadCrumb;
        protected BreadCrumb mStateBreadCrumb;
        private System.Collections.Generic.Stack<BreadCrumb> mTitleBreadCrumbs;

        public FrameBannerBreadCrumb(Frame frame)
            : base(frame)
        {
            // All crumbs are created on the frame's HUD.
            mBreadCrumbs = new BreadCrumbs(frame.HeadsUpDisplay);
            mCloseBreadCrumb = new CloseBreadCrumb(frame.HeadsUpDisplay);
            mStateBreadCrumb = new StateBreadCrumb(frame.HeadsUpDisplay);
            mTitleBreadCrumbs = new System.Collections.Generic.Stack<BreadCrumb>();

            // This virtual call runs a subclass override before the subclass constructor body. The
            // crumb fields above already exist at that point.
            InitialDefaultBreadCrumbs();
        }

        public override void Initialize()
        {
            mBreadCrumbs.Initialize();
        }

        public override void PerformInitialLayout()
        {
            int width = Math.Max(Frame.Background.Extents.Width, Frame.Extents.Width);
            int height = Frame.Background.Extents.Height;

            DrawingSize size = new DrawingSize(width, height);
            Rectangle extents = new Rectangle(Frame.Extents.Location, size);
            Frame.Extents = extents;
            // The crumbs take the full frame extents before their first layout.
            mBreadCrumbs.Extents = extents;
            mBreadCrumbs.PerformInitialLayout();


            PerformLayout();
        }

        public override void PerformLayout()
        {
            switch (Frame.Layout)
            {
                case FrameLayout.BannerTopLeft:
                    {
                        // The banner moves to the frame origin first. The background starts below
                        // it and is shortened by the banner height. A 200x100 frame at (0,0) with
                        // a 20-high banner gives a background at (0,20) sized 200x80.
                        SetLocation(Frame.Extents.Location);
                        DrawingPoint origin = Extents.Location;
                        origin.Offset(0, Extents.Height);
                        DrawingSize size = new DrawingSize(Frame.Extents.Width, Frame.Extents.Height - Extents.Height);
                        Rectangle extents = new Rectangle(origin, size);
                        Frame.Background.Extents = extents;
                        // The crumbs get the full frame width and zero height before laying
                        // themselves out below.
                        mBreadCrumbs.Extents = new Rectangle(Extents.X, Extents.Y, Frame.Extents.Width, 0);
                    }
                    break;
                case FrameLayout.BannerTopRight:
                case FrameLayout.BannerBottomLeft:
                case FrameLayout.BannerBottomRight:
                    break;
            }

            mBreadCrumbs.PerformLayout();
            // The banner copies the crumbs' extents after their layout. The background above was
            // sized from the banner height before this copy, so a change in crumb height reaches
            // the background only on the next layout.
            Extents = new Rectangle(mBreadCrumbs.Extents.X, mBreadCrumbs.Extents.Y, mBreadCrumbs.Extents.Width, mBreadCrumbs.Extents.Height);
        }

        public override DrawingPoint Accomodate(DrawingSize requestedSize, int requestedPadding)
        {
            Margins margins = Frame.Background.Margins;

            DrawingSize localSize = new DrawingSize(margins.Left + margins.Right + 2 * requestedPadding + requestedSize.Width,
                                     margins.Top + margins.Bottom + 2 * requestedPadding + requestedSize.Height);

            // The width is the requested width itself: the storyboard editor asks with its whole
            // frame width on every draw, so adding the margins here would widen it each time.
            localSize.Width = Math.Max(requestedSize.Width, Extents.Width);
            // As in FrameBannerNone, the banner height is added on top of margins, padding and
            // content height.
            localSize.Height = localSize.Height + Extents.Height;

            Rectangle localExtents = new Rectangle(Frame.Extents.Location, localSize);
            Frame.Extents = localExtents;

            DrawingPoint localLocation = DrawingPoint.Empty;

            switch (Frame.Layout)
            {
                case FrameLayout.BannerTopLeft:
                    localLocation = new DrawingPoint(margins.Left + requestedPadding, margins.Top + requestedPadding);
                    break;
                case FrameLayout.BannerTopRight:
                    localLocation = new DrawingPoint(margins.Left + requestedPadding, margins.Top + requestedPadding);
                    break;
                case FrameLayout.BannerBottomLeft:
                    localLocation = new DrawingPoint(margins.Left + requestedPadding, margins.Top + requestedPadding);
                    break;
                case FrameLayout.BannerBottomRight:
                    localLocation = new DrawingPoint(margins.Left + requestedPadding, margins.Top + requestedPadding);
                    break;
            }

            // The frame-relative origin is moved into frame coordinates before it is returned.
            localLocation.Offset(Frame.Extents.Location);
            return localLocation;
        }

        public override void Draw(Framework.Objects.HeadsUpDisplayDrawContext context)
        {
            // ModelHeadsUpDisplayDrawContext doesn't yet support
            // HeadsUpDisplayDrawContext.DrawHudObject...
            // So, for now we'll cast up to the ModelHeadsUpDisplayDrawContext for
            // hit testing...
            Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext modelContext = context as Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                // The crumbs collection is pushed as the hit-test item, so clicks land on the
                // crumbs rather than on this banner.
                modelContext.PushHitTestItem(mBreadCrumbs);
                mBreadCrumbs.Draw(context);
                modelContext.PopHitTestItem();
            }
        }

        /// <summary>
        /// Accessor to breadcrumbs
        /// </summary>
        public BreadCrumbs BreadCrumbs
        {
            get { return mBreadCrumbs; }
        }

        /// <summary>
        /// Close handler
        /// </summary>
        public Framework.Objects.Command CloseHandler
        {
            // The close handler is stored on the close crumb itself, not on the banner.
            get { return mCloseBreadCrumb.Handler; }
            set { mCloseBreadCrumb.Handler = value; }
        }

        public void AdjustLayout(Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplayState hudState)
        {
            // Update the breadcrumbs representation to compensate for
            // the hud state
            switch (hudState)
            {
                case Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplayState.Historical:
                    // In the historical state, crumbs above the state crumb are set aside. In the
                    // live state they are put back.
                    PopToStateBreadCrumb();
                    break;
                case Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplayState.Live:
                    RestoreBreadCrumbs();
                    break;
            }
            // Relayout runs for every state, because moving crumbs changes the banner size.
            PerformLayout();
        }

        /// <summary>
        /// Initial breadcrumbs setup
        /// </summary>
        protected virtual void InitialDefaultBreadCrumbs()
        {
            // The state crumb goes in first, so it sits lowest and marks where
            // PopToStateBreadCrumb stops.
            BreadCrumbs.Push(mStateBreadCrumb);
        }

        /// <summary>
        /// Intent: To pop the non-state bread crumbs out of the active set of
        /// breadcrumbs, saving them off in a secondary stack. This should allow the
        /// breadcrumbs to display historical information within the same space as
        /// current tool bahavior info. This is a useful tool for either supplanting the
        /// current breadcrumbs with appropriate historcial information, or appending it
        /// to the current breadcrumbs as a separate set.
        /// We can't just pop them to nothing/nuke 'em because they hold the tool
        /// information as opposed to current behavior information.
        /// </summary>
        private void PopToStateBreadCrumb()
        {
            // The loop stops at the state crumb or when the stack is empty. If the state crumb is
            // absent, every crumb is set aside.
            while ((mBreadCrumbs.NumberOfBreadCrumbs > 0)
                    && (mBreadCrumbs.Peek() != mStateBreadCrumb))
            {
                // Pushing into a second stack reverses the order, so the top active crumb ends up
                // lowest in the saved stack.
                mTitleBreadCrumbs.Push(BreadCrumbs.Peek());
                mBreadCrumbs.Pop();
            }
        }

        /// <summary>
        /// Intent: To restore the breadcrumbs to a proper "live" state
        /// Side Effect: If PopToStateBreadcrumb was called prior to this, this
        /// undoes that operation via pushing the breadcrumbs back twice such that they
        /// are reordered/re-pushed properly.
        /// </summary>
        private void RestoreBreadCrumbs()
        {
            // Popping back reverses the order again and restores it. Two historical calls without
            // a live call in between restore [S,A,B] plus C as [S,C,A,B].
            while (mTitleBreadCrumbs.Count > 0)
            {
                mBreadCrumbs.Push(mTitleBreadCrumbs.Pop());
            }
        }
    }
}
