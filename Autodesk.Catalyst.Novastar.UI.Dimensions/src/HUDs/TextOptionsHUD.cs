/*
 * Shows a small heads-up menu of text option buttons beside an annotative dimension's text, in the
 * document's default window. Show registers the HUD with that window, lays it out from the
 * dimension's text position, and subscribes to window resize and camera change events. Hide undoes
 * each of those steps. Layout goes through the Bounds setter, which places the buttons in a row,
 * so every relayout also moves them. Drawing and hit testing walk the same button list, and each
 * button is pushed as the current hit-test item while it draws.
 */
using System.Drawing;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Components.OverlayControls.Events;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Objects;


namespace Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs
{
    public class TextOptionsHUD : Window
    {
        #region Member Variables
        /// <summary>
        /// Pixels added to both X and Y of the projected text point, so the menu sits below and to
        /// the right of it.
        /// </summary>
        private static int CONTEXT_MENU_OFFSET = 20;
        private static int CONTEXT_MENU_BUTTON_PADDING = 10;
        /// <summary>
        /// Buttons in left-to-right order, filled once by InitializeComponents and shared by
        /// layout, drawing and hit testing.
        /// </summary>
        private List<Button> mButtons = new List<Button>();
        private Point mMousePosition = Point.Empty;
        private TextEditGlyphMenuManager mContextMenuManager = null;
        private AnnotativeDimension mDimension = null;
        private bool mIsShowing = false;

        #endregion Member Variables

        /// <summary>
        /// Binds the HUD to the document's default window, which Show and Hide use to add and
        /// remove it. The dimension can later be swapped through Dimension.
        /// </summary>
        public TextOptionsHUD(Autodesk.Catalyst.Components.Framework.Objects.Application application, Autodesk.Catalyst.Components.Framework.Objects.Document document, AnnotativeDimension dimension) : base(application)
        {

            this.Document = document;
            this.Window = document.DefaultWindow;
            mDimension = dimension;

            // A sucky little manager for making this text menu work.
            mContextMenuManager = new TextEditGlyphMenuManager(application);

            // Button setup
            InitializeComponents();
        }

        public AnnotativeDimension Dimension
        {
            get
            {
                return mDimension;
            }
            set
            {
                mDimension = value;
            }
        }

        public ModelDocument ModelDocument
        {
            get
            {
                return this.Document as ModelDocument;
            }
        }

        /// <summary>
        /// Projects the dimension's text position to device pixels, truncates it to integers,
        /// offsets it and sizes the menu from the buttons. For example, two 24-pixel buttons give a
        /// total of (24+10)+(24+10)=68, and a text point at (100,50) yields bounds at (120,70), 68
        /// by 68. This needs the document to be a ModelDocument to reach the model window.
        /// </summary>
        public void PerformLayout()
        {
            // Get the screen location of the text
            Point2d screenPnt = this.ModelDocument.DefaultModelWindow.WorldToDevice(this.mDimension.DimensionProperties.TextPosition);
            Point pnt = new Point((int)screenPnt.x, (int)screenPnt.y);
            pnt.Offset(CONTEXT_MENU_OFFSET, CONTEXT_MENU_OFFSET); // make it match the mouse cursor.

            // Create the bounds for the context menu
            int totalWidth = 0;

            foreach (Button button in mButtons)
            {
                totalWidth += button.Extents.Width + CONTEXT_MENU_BUTTON_PADDING;
            }

            Rectangle bounds = new Rectangle(pnt, new Size(totalWidth, totalWidth));
            this.Bounds = bounds;
        }

        /// <summary>
        /// Setting the bounds lays the buttons out along the top edge, each starting where the
        /// previous one ended plus the padding. Widths 24 and 24 from X=120 land at 120 and 154.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                return base.Bounds;
            }
            set
            {
                base.Bounds = value;

                // Try to Line setting up the button positions
                int currentX = value.X;
                foreach (Button button in mButtons)
                {
                    button.Extents = new Rectangle(currentX, value.Y, button.Extents.Width, button.Extents.Height);
                    currentX += button.Extents.Width + CONTEXT_MENU_BUTTON_PADDING;
                }
            }
        }

        public override HeadsUpDisplayItem GetHitItem(Point point)
        {
            return (this.HitTest(point));
        }

        /// <summary>
        /// Draws nothing unless the context is a model draw context. Default attributes are pushed
        /// before the buttons and popped after them, so they frame every button.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;

            if (modelContext != null)
            {
                this.PushDefaultAttributes(context);
                foreach (Button button in mButtons)
                {
                    // Each button is the hit-test item only for its own draw, so picks on that
                    // geometry map back to that button.
                    modelContext.PushHitTestItem(button);
                    button.Draw(modelContext);
                    modelContext.PopHitTestItem();
                }
                this.PopDefaultAttributes(context);
            }
        }

        public override bool IsShowing()
        {
            return mIsShowing;
        }

        /// <summary>
        /// Marks the HUD as showing first, then attaches it to the window, positions it and
        /// subscribes both this HUD and the menu manager. A second call while showing does nothing.
        /// </summary>
        public override void Show()
        {
            if (mIsShowing == true)
            {
                return;
            }

            mIsShowing = true;
            this.Window.HeadsUpDisplays.Add(this);
            PerformLayout();
            mContextMenuManager.Advice();
            Advice();
        }

        /// <summary>
        /// Reverses Show by detaching from the window and unsubscribing both event sets. The flag
        /// is cleared last so a later Show runs in full.
        /// </summary>
        public override void Hide()
        {
            if (this.IsShowing() == false)
            {
                return;
            }

            this.Window.HeadsUpDisplays.Remove(this);
            mContextMenuManager.UnAdvice();
            UnAdvice();
            mIsShowing = false;
        }

        // Setup the edit and precision buttons
        private void InitializeComponents()
        {
            EditTextButton editTextButton = new EditTextButton(this);
            mButtons.Add(editTextButton);

            PrecisionButton precButton = new PrecisionButton(this);
            mButtons.Add(precButton);
        }

        /// <summary>
        /// Subscribes to window resize events, and to camera change events only when the event
        /// manager returns a CameraEvents object for that key.
        /// </summary>
        private void Advice()
        {
            WindowEvents windowEvents = this.Application.EventManager.WindowEvents;
            windowEvents.OnWindowEventSizeChanged += new WindowEventContextHandler(windowEvents_OnWindowEventSizeChanged);

            // If the camera changes, we might have to reposition the context menu.
            CameraEvents cameraEvents = this.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            if (cameraEvents != null)
            {
                cameraEvents.OnCameraEventChange += new CameraEventContextHandler(cameraEvents_OnCameraEventChange);
            }
        }

        /// <summary>
        /// Removing with a new delegate works because C# delegates compare equal when they wrap the
        /// same method on the same instance.
        /// </summary>
        private void UnAdvice()
        {
            WindowEvents windowEvents = this.Application.EventManager.WindowEvents;
            windowEvents.OnWindowEventSizeChanged -= new WindowEventContextHandler(windowEvents_OnWindowEventSizeChanged);
            CameraEvents cameraEvents = this.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;

            if (cameraEvents != null)
            {
                cameraEvents.OnCameraEventChange -= new CameraEventContextHandler(cameraEvents_OnCameraEventChange);
            }
        }

        /// <summary>
        /// A camera change moves the text's projected position, so the menu is laid out again.
        /// </summary>
        private void cameraEvents_OnCameraEventChange(CameraEventContext context)
        {
            PerformLayout();
        }

        private void windowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            PerformLayout();
        }

    }
}
