using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Model.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Tools.Diagnostics.UI
{
    /// <summary>
    /// Shows the renderer of the active model window and lets its quality settings be changed;
    /// the window is drawn again as the form closes.
    /// </summary>
    public class RenderingQualityForm : Form
    {
        private readonly ModelWindow mWindow;

        public RenderingQualityForm(Application application)
        {
            mWindow = (ModelWindow)application.ActiveDocument.DefaultWindow;
            Text = "Rendering Quality";
            ClientSize = new Size(360, 320);
            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            grid.SelectedObject = mWindow.Renderer;
            Controls.Add(grid);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            mWindow.Document.Draw();
        }
    }
}
