using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.Publish.HUD
{
    /// <summary>
    /// The frame over a document's window that shows what a publish takes in: the sheet's publish
    /// area fitted into the window, centred, at its own proportions.
    /// </summary>
    public class PublishArea : Window
    {
        private bool mVisible = true;

        public PublishArea(Application application, Document document)
            : base(application)
        {
            Document = document;
            Window = document.DefaultWindow;
            UpdateFrame();
        }

        /// <summary>
        /// The user's choice from the visibility toggle; a frame the user hid stays hidden.
        /// </summary>
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        /// <summary>
        /// The largest rectangle of the area's proportions that fits the client size, centred in it.
        /// </summary>
        public static Rectangle FitFrame(Size client, Size area)
        {
            if (area.Width <= 0 || area.Height <= 0 || client.Width <= 0 || client.Height <= 0)
            {
                return Rectangle.Empty;
            }
            double scale = Math.Min((double)client.Width / area.Width, (double)client.Height / area.Height);
            int width = (int)Math.Round(area.Width * scale);
            int height = (int)Math.Round(area.Height * scale);
            return new Rectangle((client.Width - width) / 2, (client.Height - height) / 2, width, height);
        }

        /// <summary>
        /// Fits the frame to the sheet's publish area and the window's present size.
        /// </summary>
        public void UpdateFrame()
        {
            IllustrationSheet sheet = Document.ActiveSheet as IllustrationSheet;
            if (sheet != null && sheet.PublishArea != null)
            {
                Bounds = FitFrame(Window.ClientWindowSize, sheet.PublishArea.Size);
            }
        }

        public override void Show()
        {
            if (IsShowing())
            {
                return;
            }
            UpdateFrame();
            base.Show();
            Application.EventManager.PublishAreaEvents.OnPublishAreaSizeChanged += PublishAreaEvents_OnPublishAreaSizeChanged;
        }

        public override void Hide()
        {
            if (!IsShowing())
            {
                return;
            }
            Application.EventManager.PublishAreaEvents.OnPublishAreaSizeChanged -= PublishAreaEvents_OnPublishAreaSizeChanged;
            base.Hide();
        }

        private void PublishAreaEvents_OnPublishAreaSizeChanged(PublishAreaEventContext context)
        {
            if (context.PublishArea.Document == Document)
            {
                UpdateFrame();
                Invalidate();
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
        }
    }
}
