/*
 * A text box that raises ChangeCommit when it loses focus holding different text from what it had
 * when focus arrived. GotFocus stores the current text, LostFocus compares against it, and the
 * Text setter refreshes that stored copy while the box is focused, so only user typing counts as a
 * change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.UI.Controls.Edit
{
    public class Edit : TextBox
    {
        private IContainer                      components;

        public Edit()
        {
            GotFocus += new EventHandler(Edit_GotFocus);
            LostFocus += new EventHandler(Edit_LostFocus);
        }
        public event EventHandler               ChangeCommit;
        private string                          mOriginalText = "";

        private void Edit_GotFocus(object sender, EventArgs e)
        {
            mOriginalText = Text;
        }

        private void Edit_LostFocus(object sender, EventArgs e)
        {
            // The stored text is compared with an ordinary string comparison, so retyping the same
            // text raises nothing.
            if (mOriginalText != this.Text)
            {
                System.EventArgs eventArgs = new System.EventArgs();
                if (ChangeCommit != null)
                {
                    ChangeCommit(this, eventArgs);
                }
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                // Notes whether the whole old text was selected before replacing it, e.g. all 3
                // characters of "abc"; an empty box gives 0 == 0 and also counts.
                bool selected = (SelectionLength == Text.Length);
                base.Text = value;
                if (selected)
                {
                    SelectionStart = 0;
                    SelectionLength = Text.Length;
                }
                if (Focused)
                {
                    // Setting text from code while focused moves the baseline, so the next focus
                    // loss does not report that change.
                    mOriginalText = Text;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
