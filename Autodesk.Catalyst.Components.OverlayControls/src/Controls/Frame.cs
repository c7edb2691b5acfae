using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Where a frame puts its banner, or how a display is placed.
    /// </summary>
    public enum FrameLayout
    {
        BannerTopLeft,
        BannerTopRight,
        BannerBottomLeft,
        BannerBottomRight,
        CenterNormalized,
        Horizontal,
        List2d,
        Auto,
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// The frame of a heads-up display: a background with margins and a banner.
    /// </summary>
    public class Frame : Control
    {
        private FrameLayout mLayout = FrameLayout.BannerTopLeft;
        private FrameBanner mBanner;
        private FrameBackground mBackground;
        private bool mKnockOut;

        public Frame(HeadsUpDisplay headsUpDisplay)
            : this(headsUpDisplay, false)
        {
        }

        /// <summary>
        /// knockOut tells whether the frame hides the scene behind it. The frame starts with a
        /// plain background and no banner.
        /// </summary>
        public Frame(HeadsUpDisplay headsUpDisplay, bool knockOut)
            : base(headsUpDisplay)
        {
            mKnockOut = knockOut;
            mBackground = new FrameBackground(this);
            Banner = new FrameBannerNone(this);
        }

        public FrameLayout Layout
        {
            get { return mLayout; }
            set { mLayout = value; }
        }

        public bool KnockOut
        {
            get { return mKnockOut; }
            set { mKnockOut = value; }
        }

        /// <summary>
        /// A new banner is initialized and laid out in the frame at once.
        /// </summary>
        public FrameBanner Banner
        {
            get { return mBanner; }
            set
            {
                mBanner = value;
                mBanner.Initialize();
                mBanner.PerformInitialLayout();
            }
        }

        public FrameBackground Background
        {
            get { return mBackground; }
            set
            {
                mBackground = value;
                mBanner.PerformLayout();
            }
        }

        /// <summary>
        /// Moves the frame and lays its banner and background out again.
        /// </summary>
        public override void SetLocation(Point location)
        {
            base.SetLocation(location);
            mBanner.PerformLayout();
        }

        /// <summary>
        /// Sizes the frame to hold content of the size given with the padding around it; returns
        /// where the content goes.
        /// </summary>
        public Point Accomodate(Size requestedSize, int requestedPadding)
        {
            Point location = mBanner.Accomodate(requestedSize, requestedPadding);
            mBanner.PerformLayout();
            return location;
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            mBackground.Draw(context);
            modelContext.PushHitTestItem(mBanner);
            mBanner.Draw(context);
            modelContext.PopHitTestItem();
        }
    }

    /// <summary>
    /// The area of a frame that holds its content, inside the margins.
    /// </summary>
    public class FrameBackground : Control
    {
        private static readonly Margins DEFAULT_MARGINS = new Margins(4, 4, 4, 4);

        private Frame mFrame;

        public FrameBackground(Frame frame)
            : base(frame.HeadsUpDisplay)
        {
            mFrame = frame;
            SetImages(Statics.FrameBackground, Statics.FrameBackground, true);
        }

        public Frame Frame
        {
            get { return mFrame; }
        }

        /// <summary>
        /// The space between the background's edge and the content.
        /// </summary>
        public virtual Margins Margins
        {
            get { return DEFAULT_MARGINS; }
        }

        public override bool IsSelectable
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The background of a context menu: the rows reach its edges.
    /// </summary>
    public class FrameBackgroundContextMenu : FrameBackground
    {
        /// <summary>
        /// The width of a menu that keeps the default width.
        /// </summary>
        public const int DEFAULT_WIDTH = 160;

        private bool mUseDefaultWidth = true;

        public FrameBackgroundContextMenu(Frame frame)
            : base(frame)
        {
        }

        /// <summary>
        /// Whether the menu is at least DEFAULT_WIDTH wide.
        /// </summary>
        public bool UseDefaultWidth
        {
            get { return mUseDefaultWidth; }
            set { mUseDefaultWidth = value; }
        }

        public override Margins Margins
        {
            get { return new Margins(0, 0, 0, 0); }
        }

        public override Rectangle Extents
        {
            get { return base.Extents; }
            set
            {
                if (mUseDefaultWidth)
                {
                    value.Width = Math.Max(value.Width, DEFAULT_WIDTH);
                }
                base.Extents = value;
            }
        }
    }

    /// <summary>
    /// The banner of a frame: it lays the frame's background out around itself.
    /// </summary>
    public abstract class FrameBanner : Control
    {
        private Frame mFrame;

        protected FrameBanner(Frame frame)
            : base(frame.HeadsUpDisplay)
        {
            mFrame = frame;
        }

        public Frame Frame
        {
            get { return mFrame; }
        }

        public override bool IsSelectable
        {
            get { return false; }
        }

        /// <summary>
        /// Sets the banner up when it joins the frame.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Sizes the frame the first time.
        /// </summary>
        public abstract void PerformInitialLayout();

        /// <summary>
        /// Places the banner and the background in the frame.
        /// </summary>
        public abstract void PerformLayout();

        /// <summary>
        /// Sizes the frame to hold content of the size given; returns where the content goes.
        /// </summary>
        public abstract Point Accomodate(Size requestedSize, int requestedPadding);
    }
}
