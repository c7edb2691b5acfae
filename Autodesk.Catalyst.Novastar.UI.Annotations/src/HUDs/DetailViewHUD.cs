/*
 * A heads-up window that draws a single return button over a document's default window and keeps
 * the button placed as that window is resized. Show adds the window to the view's heads-up
 * displays, places the button and subscribes to size changes; Hide undoes these steps in reverse
 * order. Because of the mIsShowing flag, repeated Show or Hide calls do nothing, so the size
 * handler is never subscribed twice. Draw renders only into model draw contexts, and marks the
 * button as the current hit-test item while it draws.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.HUDs
{
    /// <summary>
    /// The return button shown at the bottom right of the view while a detail view is edited; it
    /// keeps its corner when the view is resized.
    /// </summary>
    internal class DetailViewHUD : Window
    {
        private readonly ReturnButton mReturnButton;
        private bool mIsShowing;

        public DetailViewHUD(Application application, Document document)
            : base(application)
        {
            Document = document;
            Window = document.DefaultWindow;
            mReturnButton = new ReturnButton(this);
            // The window's bounds are taken from the button's extents, so the window covers just
            // the button.
            Bounds = mReturnButton.Extents;
        }

        public ReturnButton ReturnButton
        {
            get { return mReturnButton; }
        }

        /// <summary>
        /// There is nothing to compose, because all content is drawn directly in Draw.
        /// </summary>
        protected override void Compose()
        {
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return HitTest(point);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                PushDefaultAttributes(context);
                // The hit-test push and pop must stay balanced around the button's drawing, and so
                // must the attribute push and pop around them.
                modelContext.PushHitTestItem(mReturnButton);
                mReturnButton.Draw(modelContext);
                modelContext.PopHitTestItem();
                PopDefaultAttributes(context);
            }
        }

        public override bool IsShowing()
        {
            return mIsShowing;
        }

        public override void Show()
        {
            if (mIsShowing)
            {
                return;
            }
            Window.HeadsUpDisplays.Add(this);
            // The button is repositioned at once, because size events are not received while the
            // window is hidden and the view may have been resized in the meantime.
            mReturnButton.UpdateLocation();
            mIsShowing = true;
            Application.EventManager.WindowEvents.OnWindowEventSizeChanged += windowEvents_OnWindowEventSizeChanged;
        }

        public override void Hide()
        {
            if (!mIsShowing)
            {
                return;
            }
            Application.EventManager.WindowEvents.OnWindowEventSizeChanged -= windowEvents_OnWindowEventSizeChanged;
            Window.HeadsUpDisplays.Remove(this);
            mIsShowing = false;
        }

        private void windowEvents_OnWindowEventSizeChanged(WindowEventContext context)
        {
            mReturnButton.UpdateLocation();
        }
    }
}
