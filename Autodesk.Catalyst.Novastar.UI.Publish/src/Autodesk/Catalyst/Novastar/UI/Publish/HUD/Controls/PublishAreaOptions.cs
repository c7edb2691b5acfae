using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

namespace Autodesk.Catalyst.Novastar.UI.Publish.HUD.Controls
{
    /// <summary>
    /// The panel under a document's publish area frame that tells the area's size and resolution;
    /// it follows the area's size until UnAdvice detaches it.
    /// </summary>
    public class PublishAreaOptions : Window
    {
        private readonly Autodesk.Catalyst.Components.Framework.Objects.PublishArea mPublishArea;
        private string mText;

        public PublishAreaOptions(Application application, Document document, Autodesk.Catalyst.Components.Framework.Objects.PublishArea publishArea)
            : base(application)
        {
            Document = document;
            Window = document.DefaultWindow;
            mPublishArea = publishArea;
            UpdateText();
            application.EventManager.PublishAreaEvents.OnPublishAreaSizeChanged += PublishAreaEvents_OnPublishAreaSizeChanged;
        }

        /// <summary>
        /// The size as the panel shows it, e.g. "640 x 480 px, 72 ppi".
        /// </summary>
        public string Text
        {
            get { return mText; }
        }

        public void UnAdvice()
        {
            Application.EventManager.PublishAreaEvents.OnPublishAreaSizeChanged -= PublishAreaEvents_OnPublishAreaSizeChanged;
        }

        private void UpdateText()
        {
            Size size = mPublishArea.Size;
            mText = size.Width + " x " + size.Height + " px, " + mPublishArea.PPI + " ppi";
        }

        private void PublishAreaEvents_OnPublishAreaSizeChanged(PublishAreaEventContext context)
        {
            if (context.PublishArea == mPublishArea)
            {
                UpdateText();
                Invalidate();
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
        }
    }
}
