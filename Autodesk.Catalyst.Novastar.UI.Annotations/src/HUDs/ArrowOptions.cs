/*
 * Shows a floating option button next to an arrow in the model window as a heads-up display. Show
 * adds the window to the document window's display list and positions it with PerformLayout. It
 * also subscribes the context menu manager and handlers for window-size, camera and
 * arrow-transform events, each of which re-runs PerformLayout. Hide undoes each of those steps,
 * and mIsShowing guards both methods so the handlers are not subscribed twice. The button is drawn
 * only while the arrow is selected and the selection holds nothing but arrows and triad
 * components.
 */
using System;
using Autodesk.Catalyst.Components.Core.Utility;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Events;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.UI.Annotations.HUDs;
using Autodesk.Catalyst.Novastar.UI.Annotations.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Window=Autodesk.Catalyst.Components.OverlayControls.Windows.Window;


namespace Autodesk.Catalyst.Novastar.UI.Annotations.HUDs
{
    public class ArrowOptions : Window
    {
        /// <summary>
        /// World-space distance used as the button's offset from the arrow, converted to a device
        /// size in PerformLayout.
        /// </summary>
        private static int CONTEXT_MENU_OFFSET = 50;
        private OptionButton mOptionButton;
        private Arrow mArrow;
        private bool mIsShowing;
        private ArrowCreationContextMenuManager mContextMenuManager;

        public ArrowOptions(Application application, Document document, Arrow arrow) : base(application)
        {
            Document = document;
            Window = document.DefaultWindow;
            mArrow = arrow;
            mContextMenuManager = new ArrowCreationContextMenuManager(application);
            InitializeComponents();
        }

        public ModelDocument ModelDocument
        {
            get { return Document as ModelDocument; }
        }

        public Arrow Arrow
        {
            get { return mArrow; }
        }

        public void PerformLayout()
        {
            // Depth is the distance from the arrow position to the point on the returned ray, and
            // that depth sets how large the world offset appears on screen.
            Ray3d worldRay = ModelDocument.DefaultModelWindow.GetRayFromWorld(mArrow.Position, CONTEXT_MENU_OFFSET);
            double depth = mArrow.Position.distanceTo(worldRay.pointOnLine);
            double relativeOffset = ModelDocument.DefaultModelWindow.GetDeviceSizeForWorldSize(CONTEXT_MENU_OFFSET,
                                                                                               depth);
            Point3d localPt = Point3d.kOrigin;
            // For a linear arrow, half the bounding-box width is added to or subtracted from the
            // offset depending on the sign of the shaft transition point's x. With an offset of 30
            // and a width of 20, x is 40 when the transition point lies at negative x and 20
            // otherwise. Other arrows use the local origin.
            if (mArrow is LinearArrow)
            {
                LinearArrow la = mArrow as LinearArrow;
                if (la.ShaftTransitionPoint.x < 0)
                {
                    localPt = new Point3d(relativeOffset + mArrow.BoundingBox.Width / 2, 0, 0);
                }
                else
                {
                    localPt = new Point3d(relativeOffset - mArrow.BoundingBox.Width / 2, 0, 0);
                }
            }
            // The local point goes through the arrow's transform to world space, then to device
            // pixels truncated to integers; only the window's position changes, and its size is
            // kept.
            Point3d globalPt = mArrow.Transform * localPt;
            Point2d pt2d = ModelDocument.DefaultModelWindow.WorldToDevice(globalPt);
            Point screenPt = new Point((int) pt2d.x, (int) pt2d.y);
            var rect = Bounds;
            var newRect = new Rectangle(screenPt,
                                        new Size(rect.Width, rect.Height));
            Bounds = newRect;
        }

        public bool OptionsButtonVisible
        {
            get
            {
                // The arrow must be in the selection, and every selected object must be a triad
                // component or an arrow; any other object hides the button.
                if (!Document.SelectionSet.Contains(new PathedObject(mArrow)))
                    return false;

                foreach (var element in Document.SelectionSet)
                {
                    if (!(element.Object is TriadComponent) && !(element.Object is Arrow))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public override Rectangle Bounds
        {
            get { return base.Bounds; }
            set
            {
                // The option button follows the window's top-left corner and keeps its own size;
                // the null check skips this move while no button exists.
                base.Bounds = value;
                if (mOptionButton != null)
                {
                    mOptionButton.Extents = new Rectangle(value.X, value.Y, mOptionButton.Extents.Width,
                                                          mOptionButton.Extents.Height);
                }
            }
        }

        protected override void Compose()
        {
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            // Hit testing is delegated to the window's own HitTest.
            return this.HitTest(point);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            // Only model draw contexts get drawn; any other context draws nothing.
            if (modelContext != null)
            {
                PushDefaultAttributes(context);

                if (mOptionButton != null && OptionsButtonVisible)
                {
                    // The button is pushed as the current hit-test item while it draws, so hits on
                    // what it draws resolve to the button.
                    modelContext.PushHitTestItem(mOptionButton);
                    mOptionButton.Draw(modelContext);
                    modelContext.PopHitTestItem();
                }

                PopDefaultAttributes(context);
            }
        }

        public override bool IsShowing()
        {
            return mIsShowing;
        }

        public override void Show()
        {
            if (IsShowing())
                return;

            // A button that would not be visible is never added to the display list.
            if (!OptionsButtonVisible)
                return;

            Window.HeadsUpDisplays.Add(this);
            PerformLayout();
            mIsShowing = true;
            mContextMenuManager.Advice();
            Advice();
        }

        public override void Hide()
        {
            if (!IsShowing())
                return;

            Window.HeadsUpDisplays.Remove(this);
            mIsShowing = false;
            mContextMenuManager.UnAdvice();
            UnAdvice();
        }

        private void InitializeComponents()
        {
            mOptionButton = new OptionButton(this);
            Bounds = new Rectangle(mOptionButton.Extents.X, mOptionButton.Extents.Y,
                                   mOptionButton.Extents.Width, mOptionButton.Extents.Height);
        }

        private void Advice()
        {
            WindowEvents windowEvents = Application.EventManager.WindowEvents;
            windowEvents.OnWindowEventSizeChanged += windowEvents_OnWindowEventSizeChanged;

            // Camera events are looked up by name and may be absent, in which case camera changes
            // do not trigger a relayout.
            CameraEvents cameraEvents = Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            if (cameraEvents != null)
			{
				cameraEvents.OnCameraEventChange += cameraEvents_OnCameraEventChange;
			}

            // The arrow's own transform updates move the button along with the arrow.
            mArrow.ArrowEvents.OnTransformUpdated += ArrowEvents_OnTransformUpdated;
        }

        private void UnAdvice()
        {
            WindowEvents windowEvents = Application.EventManager.WindowEvents;
            windowEvents.OnWindowEventSizeChanged -= windowEvents_OnWindowEventSizeChanged;
            CameraEvents cameraEvents = Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            if (cameraEvents != null)
            {
                cameraEvents.OnCameraEventChange -= cameraEvents_OnCameraEventChange;
            }

            mArrow.ArrowEvents.OnTransformUpdated -= ArrowEvents_OnTransformUpdated;
        }

        private void cameraEvents_OnCameraEventChange(CameraEventContext context)
		{
			if (context.Document == null || context.Document.ActiveSheet == null)
			{
				return;
			}
			ModelSheet3D activeSheet = context.Document.ActiveSheet as ModelSheet3D;
			// Only changes to the active camera of the active 3D model sheet trigger a relayout;
			// other cameras and sheets are ignored.
			if (activeSheet != null && activeSheet.ActiveCamera == context.Camera)
            {
                PerformLayout();
            }
        }

        private void windowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            PerformLayout();
        }

        private void ArrowEvents_OnTransformUpdated(ArrowEventContext context)
        {
            PerformLayout();
        }
    }
}
