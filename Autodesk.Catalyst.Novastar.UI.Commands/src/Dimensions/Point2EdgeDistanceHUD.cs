using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Dimensions
{
    /// <summary>
    /// Overlay at an anchor point of a dimension that holds the button switching the dimension
    /// between measuring to the point and to the edge (the dimensions UI makes the button with this
    /// overlay). It follows the anchor point's position and hides with it.
    /// </summary>
    public class Point2EdgeDistanceHUD : Window
    {
        private readonly AnchorPoint mAnchorPoint;
        private readonly List<Control> mItems = new List<Control>();
        private readonly HeadsUpDisplayPositionInWorldBehavior mPositionInWorld;
        private bool mShowing;

        public Point2EdgeDistanceHUD(Application application, AnchorPoint anchorPoint)
            : base(application)
        {
            mAnchorPoint = anchorPoint;
            Document = anchorPoint.Document;
            Window = Document != null ? Document.DefaultWindow : null;

            // Placed right of and above the projected point, clear of the dimension's own grips.
            HeadsUpDisplayCompositeBehavior compositeBehavior = new HeadsUpDisplayCompositeBehavior(this);
            mPositionInWorld = new HeadsUpDisplayPositionInWorldBehavior(this);
            mPositionInWorld.Offset = new Point(8, -24);
            mPositionInWorld.WorldPosition = anchorPoint.Position;
            compositeBehavior.AddBehavior(mPositionInWorld);
            Behavior = compositeBehavior;
            Bounds = new Rectangle(0, 0, 16, 16);
        }

        /// <summary>
        /// The anchor point the overlay stands at.
        /// </summary>
        public AnchorPoint AnchorPoint
        {
            get { return mAnchorPoint; }
        }

        /// <summary>
        /// Adds an item (the switch button) to the overlay; it takes the overlay's extents.
        /// </summary>
        public void AddItem(Control item)
        {
            if (item != null && !mItems.Contains(item))
            {
                mItems.Add(item);
                item.Extents = Bounds;
            }
        }

        /// <summary>
        /// Moves the overlay to where the anchor point is now (after the dimension changed).
        /// </summary>
        public void UpdatePosition()
        {
            mPositionInWorld.WorldPosition = mAnchorPoint.Position;
        }

        public override bool IsShowing()
        {
            return mShowing;
        }

        public override void Show()
        {
            if (mShowing || Window == null)
                return;
            UpdatePosition();
            Window.HeadsUpDisplays.Add(this);
            mShowing = true;
            Behavior.Begin();
        }

        public override void Hide()
        {
            if (!mShowing)
                return;
            Window.HeadsUpDisplays.Remove(this);
            mShowing = false;
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
                return;
            PushDefaultAttributes(context);
            foreach (Control item in mItems)
            {
                modelContext.PushHitTestItem(item);
                item.Draw(modelContext);
                modelContext.PopHitTestItem();
            }
            PopDefaultAttributes(context);
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return HitTest(point);
        }

        public override Rectangle Bounds
        {
            get { return base.Bounds; }
            set
            {
                base.Bounds = value;
                foreach (Control item in mItems)
                    item.Extents = value;
            }
        }
    }
}
