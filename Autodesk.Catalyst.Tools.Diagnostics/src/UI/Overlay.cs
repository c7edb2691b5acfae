using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Tools.Diagnostics.UI
{
    /// <summary>
    /// A see-through window laid over the document's window; whoever draws on it does so in
    /// OnDraw, in the window's client coordinates.
    /// </summary>
    public class Overlay : Form
    {
        public event OverlayDrawEvent OnDraw;

        public Overlay(Document document)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.Magenta;
            TransparencyKey = Color.Magenta;
            Control window = document.DefaultWindow.ClientWindow as Control;
            Bounds = window != null ? window.RectangleToScreen(window.ClientRectangle) : new Rectangle(Point.Empty, document.DefaultWindow.Size);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (OnDraw != null)
            {
                OnDraw(e);
            }
        }
    }
}
