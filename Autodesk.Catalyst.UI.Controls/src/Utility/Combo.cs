/*
 * A combo box that wraps keyboard selection: Up on the first item moves to the last, and Down on
 * the last item moves to the first. The target is recorded on key down and applied on key up.
 */
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    public class Combo : System.Windows.Forms.ComboBox
    {
        protected override void Dispose(bool disposing)
        {
        }

        int mKeyDownIndex = -1;
        public Combo()
        {
            mKeyDownIndex = -1;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            mKeyDownIndex = -1;
            if (e.KeyCode == Keys.Up)
            {
                if (this.SelectedIndex == 0)
                {
                    mKeyDownIndex = this.Items.Count - 1;
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                // The Count check matters for an empty list, where SelectedIndex -1 would
                // otherwise equal Count - 1 and wrap to index 0.
                if (this.Items.Count > 0 && this.SelectedIndex == this.Items.Count - 1)
                {
                    mKeyDownIndex = 0;
                }
            }
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (-1 != mKeyDownIndex)
            {
                this.SelectedIndex = mKeyDownIndex;
                mKeyDownIndex = -1;
            }

        }
    }
}
