using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;
using DisplayText = Autodesk.Catalyst.Components.Display.Geometry.Text;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Where a bread crumb sits in its banner.
    /// </summary>
    public enum BreadCrumbLocation
    {
        /// <summary>
        /// In the trail, after the crumbs pushed before it.
        /// </summary>
        Off,

        /// <summary>
        /// At the left end of the banner.
        /// </summary>
        Left,

        /// <summary>
        /// At the left end of the trail, after the Left crumbs.
        /// </summary>
        AlignedLeft,

        /// <summary>
        /// At the right end of the banner.
        /// </summary>
        Right
    }

    /// <summary>
    /// A crumb of a banner's trail: an icon and a text; a click runs its handler.
    /// </summary>
    public class BreadCrumb : Control
    {
        private const int PADDING = 4;
        private const int TEXT_SIZE = 13;
        private const string TEXT_TYPEFACE = "Segoe UI";

        private BreadCrumbLocation mLocation;
        private string mText = string.Empty;
        private Bitmap mIcon;
        private Command mHandler;
        private bool mIsNavigable;
        private DisplayText mCaption;
        private Size mTextSize = Size.Empty;

        public BreadCrumb(HeadsUpDisplay headsUpDisplay, BreadCrumbLocation location)
            : base(headsUpDisplay)
        {
            mLocation = location;
            SetImages(Statics.BreadCrumbHighlight, Statics.BreadCrumbNormal);
        }

        public BreadCrumbLocation Location
        {
            get { return mLocation; }
        }

        public string Text
        {
            get { return mText; }
            set
            {
                mText = value ?? string.Empty;
                mCaption = null;
                PerformLayout();
            }
        }

        public Bitmap Icon
        {
            get { return mIcon; }
            set
            {
                mIcon = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// The command a click on the crumb runs.
        /// </summary>
        public Command Handler
        {
            get { return mHandler; }
            set { mHandler = value; }
        }

        /// <summary>
        /// Whether the crumb leads back to what it stands for.
        /// </summary>
        public bool IsNavigable
        {
            get { return mIsNavigable; }
            set { mIsNavigable = value; }
        }

        /// <summary>
        /// Sizes the crumb to its icon and text with the padding around them.
        /// </summary>
        public virtual void PerformLayout()
        {
            int width = PADDING;
            int height = ImageDefault != null ? ImageDefault.Height : 0;
            if (mIcon != null)
            {
                width += mIcon.Width + PADDING;
                height = Math.Max(height, mIcon.Height);
            }
            if (mText.Length > 0)
            {
                mTextSize = Caption.ComputeSize();
                width += mTextSize.Width + PADDING;
                height = Math.Max(height, mTextSize.Height);
            }
            Extents = new Rectangle(Extents.Location, new Size(width, height));
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            base.Draw(context);
            int x = Extents.X + PADDING;
            if (mIcon != null)
            {
                ImageSprite icon = new ImageSprite(GlobalStorageProvider.Instance, mIcon);
                icon.Extents = new Rectangle(new Point(x, Extents.Y + (Extents.Height - mIcon.Height) / 2), mIcon.Size);
                modelContext.Draw(icon);
                x += mIcon.Width + PADDING;
            }
            if (mText.Length > 0)
            {
                Caption.Position = new Point3d(x, Extents.Y + (Extents.Height - mTextSize.Height) / 2, 0);
                modelContext.Draw(Caption);
            }
        }

        /// <summary>
        /// A click runs the handler.
        /// </summary>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            base.OnMouseEventClick(context);
            if (mHandler != null)
            {
                mHandler.Execute();
            }
        }

        private DisplayText Caption
        {
            get
            {
                if (mCaption == null)
                {
                    mCaption = new DisplayText(GlobalStorageProvider.Instance, mText);
                    mCaption.FontSize = TEXT_SIZE;
                    mCaption.Typeface = TEXT_TYPEFACE;
                    mCaption.Color = Color.White;
                    mCaption.Alignment = DisplayText.TextAlignment.Near;
                    mCaption.VerticalAlignment = DisplayText.VerticalTextAlignment.Near;
                }
                return mCaption;
            }
        }
    }

    /// <summary>
    /// The crumb that closes its display: its handler, or else a click hides the display.
    /// </summary>
    public class CloseBreadCrumb : BreadCrumb
    {
        public CloseBreadCrumb(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay, BreadCrumbLocation.Right)
        {
            Icon = Statics.Close;
        }

        public override void OnMouseEventClick(MouseEventContext context)
        {
            if (Handler != null)
            {
                base.OnMouseEventClick(context);
            }
            else
            {
                HeadsUpDisplay.Hide();
            }
        }
    }

    /// <summary>
    /// A crumb that switches what its display shows; its handler does the switch.
    /// </summary>
    public class SelectorBreadCrumb : BreadCrumb
    {
        public SelectorBreadCrumb(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay, BreadCrumbLocation.Left)
        {
            Icon = Statics.Selector;
        }
    }

    /// <summary>
    /// The trail of a banner: a stack of crumbs laid out in a row, the Left ones first and the
    /// Right ones at the far end.
    /// </summary>
    public class BreadCrumbs : Control, IEnumerable<BreadCrumb>
    {
        private List<BreadCrumb> mBreadCrumbs = new List<BreadCrumb>();

        public BreadCrumbs(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        public int NumberOfBreadCrumbs
        {
            get { return mBreadCrumbs.Count; }
        }

        public void Push(BreadCrumb breadCrumb)
        {
            mBreadCrumbs.Add(breadCrumb);
        }

        public BreadCrumb Pop()
        {
            BreadCrumb top = Peek();
            if (top != null)
            {
                mBreadCrumbs.RemoveAt(mBreadCrumbs.Count - 1);
            }
            return top;
        }

        /// <summary>
        /// The crumb pushed last, or null.
        /// </summary>
        public BreadCrumb Peek()
        {
            return mBreadCrumbs.Count > 0 ? mBreadCrumbs[mBreadCrumbs.Count - 1] : null;
        }

        public void Initialize()
        {
            foreach (BreadCrumb breadCrumb in mBreadCrumbs)
            {
                breadCrumb.PerformLayout();
            }
        }

        public void PerformInitialLayout()
        {
            Initialize();
            PerformLayout();
        }

        /// <summary>
        /// Places the crumbs in a row from the trail's location; the trail is at least as wide as
        /// its crumbs and as tall as the tallest.
        /// </summary>
        public void PerformLayout()
        {
            int x = Extents.X;
            int width = 0;
            int height = 0;
            foreach (BreadCrumb breadCrumb in Ordered(false))
            {
                breadCrumb.PerformLayout();
                breadCrumb.SetLocation(new Point(x, Extents.Y));
                x += breadCrumb.Extents.Width;
                width += breadCrumb.Extents.Width;
                height = Math.Max(height, breadCrumb.Extents.Height);
            }
            foreach (BreadCrumb breadCrumb in Ordered(true))
            {
                breadCrumb.PerformLayout();
                width += breadCrumb.Extents.Width;
                height = Math.Max(height, breadCrumb.Extents.Height);
            }
            Extents = new Rectangle(Extents.Location, new Size(Math.Max(Extents.Width, width), height));
            int right = Extents.Right;
            foreach (BreadCrumb breadCrumb in Ordered(true))
            {
                right -= breadCrumb.Extents.Width;
                breadCrumb.SetLocation(new Point(right, Extents.Y));
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }
            foreach (BreadCrumb breadCrumb in mBreadCrumbs)
            {
                modelContext.PushHitTestItem(breadCrumb);
                breadCrumb.Draw(context);
                modelContext.PopHitTestItem();
            }
        }

        public IEnumerator<BreadCrumb> GetEnumerator()
        {
            return mBreadCrumbs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The crumbs of the row's left part (Left, then AlignedLeft, then the trail) or of its
        /// right end.
        /// </summary>
        private IEnumerable<BreadCrumb> Ordered(bool right)
        {
            if (right)
            {
                return mBreadCrumbs.FindAll(b => b.Location == BreadCrumbLocation.Right);
            }
            List<BreadCrumb> ordered = mBreadCrumbs.FindAll(b => b.Location == BreadCrumbLocation.Left);
            ordered.AddRange(mBreadCrumbs.FindAll(b => b.Location == BreadCrumbLocation.AlignedLeft));
            ordered.AddRange(mBreadCrumbs.FindAll(b => b.Location == BreadCrumbLocation.Off));
            return ordered;
        }
    }
}
