/*
 * Shows a migration's message, a progress bar and a stop button in a fixed dialog without a close
 * box. The stop button does not close the form; it sets Interrupted on the shared controller.
 * UpdateValue moves the bar and clamps the value to the bar's range.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.PlugIns.LandeLia.UI
{
    /// <summary>
    /// The progress of a migration: its message, a bar up to the given maximum and a button that
    /// stops it.
    /// </summary>
    public class ProgressDialog : Form, IProgressDialog
    {
        private readonly ProgressBar mProgressBar = new ProgressBar();

        public ProgressDialog(string message, string buttonText, int maximum)
        {
            Label label = new Label();
            Button stop = new Button();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 100);
            label.SetBounds(10, 10, 340, 20);
            label.Text = message;
            mProgressBar.SetBounds(10, 36, 340, 20);
            // A maximum of 0 or less becomes 1, so the bar keeps a range above its default minimum
            // of 0.
            mProgressBar.Maximum = Math.Max(maximum, 1);
            stop.SetBounds(275, 66, 75, 24);
            stop.Text = buttonText;
            stop.Click += (sender, e) => ProgressDialogControler.Singleton().Interrupted = true;
            Controls.AddRange(new Control[] { label, mProgressBar, stop });
        }

        public void UpdateValue(int value)
        {
            // Setting Value outside the range throws, so the value is clamped first: with a
            // maximum of 10, a value of 15 shows as 10 and -3 shows as 0.
            mProgressBar.Value = Math.Min(Math.Max(value, mProgressBar.Minimum), mProgressBar.Maximum);
        }
    }
}
