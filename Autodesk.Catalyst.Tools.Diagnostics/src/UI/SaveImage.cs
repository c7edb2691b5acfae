/*
 * A fixed-size dialog whose progress bar runs from 0 to 100. StartProgress sets the bar back to 0,
 * and CurrentProgress then reports each step.
 */
using System.Windows.Forms;

namespace Autodesk.Catalyst.Tools.Diagnostics.UI
{
    /// <summary>
    /// Shows the progress of saving the realistic image, in percent.
    /// </summary>
    public class SaveImage : Form
    {
        private ProgressBar mProgress = new ProgressBar();

        public SaveImage(IWin32Window owner)
        {
            Text = "Save Image";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(300, 40);
            mProgress.Dock = DockStyle.Fill;
            mProgress.Minimum = 0;
            mProgress.Maximum = 100;
            Controls.Add(mProgress);
        }

        public void StartProgress()
        {
            mProgress.Value = 0;
        }

        public void CurrentProgress(int percent)
        {
            // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // the percent is clamped first: 150 shows as 100 and -5 as 0.
            mProgress.Value = System.Math.Max(0, System.Math.Min(100, percent));
        }
    }
}
