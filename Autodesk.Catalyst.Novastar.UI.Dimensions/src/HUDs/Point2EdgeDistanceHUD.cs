/*
 * A heads-up window holding one AnchorPointButton for one anchor point. PerformLayout projects the
 * point to device coordinates and puts the window 8 pixels right of and below it. The Bounds
 * setter drags the button along, so the window and the button always share one top-left corner.
 * Show and Hide add the window to, and remove it from, the document's default window HUD list at
 * most once each.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Dimensions
{
    /// <summary>
    /// The button beside an anchor point of a linear dimension that lies on an edge, which
    /// switches the dimension between measuring to the edge and to the point. It sits just right
    /// of and below the point on the screen.
    /// </summary>
    public class Point2EdgeDistanceHUD : Window
    {
        /// <summary>
        /// The gap in pixels, both across and down, between the projected point and the window's
        /// top-left corner.
        /// </summary>
        private const int Offset = 8;

        private AnchorPoint mAnchorPoint;
        private AnchorPointButton mButton;
        private bool mIsShowing;

        public Point2EdgeDistanceHUD(Application application, Document document, AnchorPoint anchorPoint)
            : base(application)
        {
            Document = document;
            Window = document.DefaultWindow;
            mAnchorPoint = anchorPoint;
            mButton = new AnchorPointButton(this);
            // The window takes the button's size; from then on only its location changes.
            Bounds = new Rectangle(0, 0, mButton.Extents.Width, mButton.Extents.Height);
        }

        public AnchorPoint AnchorPoint
        {
            get { return mAnchorPoint; }
        }

        public override Rectangle Bounds
        {
            get { return base.Bounds; }
            set
            {
                base.Bounds = value;
                // The null check allows Bounds to be set before the button is created.
                if (mButton != null)
                    mButton.Extents = new Rectangle(value.Location, mButton.Extents.Size);
            }
        }

        /// <summary>
        /// Moves beside the point where it is now, and shows the distance it measures.
        /// </summary>
        public void PerformLayout()
        {
            ModelDocument document = Document as ModelDocument;
            // Without a model window there is no projection, so the window stays where it is.
            if (document == null || document.DefaultModelWindow == null)
                return;
            var screenPoint = document.DefaultModelWindow.WorldToDevice(mAnchorPoint.Position);
            // The projected coordinates are truncated before the offset is added. A point
            // projected to (100.7, 50.2) gives the top-left corner (108, 58).
            Bounds = new Rectangle(new Point((int)screenPoint.x + Offset, (int)screenPoint.y + Offset), Bounds.Size);
            mButton.Update();
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return HitTest(point);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
                return;
            PushDefaultAttributes(context);
            // The button is drawn inside its own hit-test scope, so clicks on it resolve to the
            // button; the scope is closed before the attributes are popped.
            modelContext.PushHitTestItem(mButton);
            mButton.Draw(modelContext);
            modelContext.PopHitTestItem();
            PopDefaultAttributes(context);
        }

        public override bool IsShowing()
        {
            return mIsShowing;
        }

        public override void Show()
        {
            // The flag keeps the window from being added to the HUD list twice, or removed when it
            // is not there.
            if (mIsShowing)
                return;
            Window.HeadsUpDisplays.Add(this);
            mIsShowing = true;
        }

        public override void Hide()
        {
            if (!mIsShowing)
                return;
            Window.HeadsUpDisplays.Remove(this);
            mIsShowing = false;
        }
    }
}
