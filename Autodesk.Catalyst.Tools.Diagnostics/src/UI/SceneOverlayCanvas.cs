/*
 * Declares the callback type that paints overlays from WinForms paint arguments.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Tools.Diagnostics.UI
{
    public delegate void OverlayDrawEvent(PaintEventArgs e);
}
