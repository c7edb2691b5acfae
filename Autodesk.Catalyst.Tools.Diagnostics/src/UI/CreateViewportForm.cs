/*
 * Dialog that gathers settings for a new viewport by showing its own properties in a property
 * grid, with OK and Cancel buttons that close it with the matching result. The grid lists only the
 * properties in the Viewport category, and a caller reads them back after ShowDialog returns OK.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Tools.Diagnostics.Nodes;

namespace Autodesk.Catalyst.Tools.Diagnostics.UI
{
    /// <summary>
    /// Asks for the viewport to add to the scene: its clip outline, whether it clips in 2D or 3D,
    /// its position and size, and its background (a colour, plain or graded to white, or an image).
    /// </summary>
    public class CreateViewportForm : Form
    {
        public CreateViewportForm()
        {
            Text = "Create Viewport";
            ClientSize = new Size(320, 400);
            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            grid.SelectedObject = this;
            // Limits the grid to properties marked with the Viewport category, which hides the
            // Form's own inherited properties.
            grid.BrowsableAttributes = new System.ComponentModel.AttributeCollection(new System.ComponentModel.CategoryAttribute("Viewport"));
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 32;
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            // With right-to-left flow, Cancel, added first, sits at the far right and OK sits to
            // its left.
            buttons.Controls.Add(ok);
            Controls.Add(grid);
            Controls.Add(buttons);
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        [System.ComponentModel.Category("Viewport")]
        public ClipShape ClipShap { get; set; }

        [System.ComponentModel.Category("Viewport")]
        public ClipDimension ClipDimension { get; set; }

        [System.ComponentModel.Category("Viewport")]
        public double X { get; set; }

        [System.ComponentModel.Category("Viewport")]
        public double Y { get; set; }

        [System.ComponentModel.Category("Viewport")]
        public double Z { get; set; }

        /// <summary>
        /// Width and height start at 200, so a dialog confirmed unchanged still returns a 200 by
        /// 200 size.
        /// </summary>
        [System.ComponentModel.Category("Viewport")]
        public double W { get; set; } = 200;

        [System.ComponentModel.Category("Viewport")]
        public double H { get; set; } = 200;

        /// <summary>
        /// Color.Empty marks that no colour was chosen, and a caller can tell it apart from any
        /// real colour, black included.
        /// </summary>
        [System.ComponentModel.Category("Viewport")]
        public Color BackgroundColor { get; set; } = Color.Empty;

        [System.ComponentModel.Category("Viewport")]
        public bool UseGradient { get; set; }

        [System.ComponentModel.Category("Viewport")]
        public Bitmap ViewportBackgroundImage { get; set; }

        [System.ComponentModel.Category("Viewport")]
        public bool ShowSelectedModel { get; set; }
    }
}
