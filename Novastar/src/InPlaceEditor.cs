using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Novastar
{
    /// <summary>
    /// The in-place text editor of a document window: a text box that the in-place edit events show
    /// over the window at the place given, with the text and style given. It tells what is typed,
    /// and closes with its text on Enter, or refused with the text it was shown with on Escape.
    /// </summary>
    public class InPlaceEditor : TextBox
    {
        private Window mWindow;
        private string mLastText;
        private InPlaceEditShowEventContext mShown;

        public InPlaceEditor(Window window)
        {
            mWindow = window;
            Visible = false;
            EditEvents.OnInPlaceEditShow += OnShow;
            EditEvents.OnInPlaceEditHide += OnHide;
            EditEvents.OnInPlaceEditChangeStyle += OnChangeStyle;
        }

        private InPlaceEditEvents EditEvents
        {
            get { return mWindow.Application.EventManager.InPlaceEditEvents; }
        }

        /// <summary>
        /// The callers place the editor in their document's first window.
        /// </summary>
        private bool Mine(InPlaceEditEventContexts context)
        {
            return context.Document != null && context.Document.DefaultWindow == mWindow;
        }

        /// <summary>
        /// Shown again while open, the editor only moves and keeps what is typed.
        /// </summary>
        private void OnShow(InPlaceEditShowEventContext context)
        {
            if (!Mine(context))
                return;
            mShown = context;
            Bounds = context.ShowPlace;
            Multiline = context.MultiLines;
            BorderStyle = context.Border ? BorderStyle.FixedSingle : BorderStyle.None;
            MaxLength = context.SetMaxInputCount ? context.MaxInputCount : 32767;
            if (Visible)
                return;
            // The caret goes back to the start before the text is replaced: left where the last
            // text was typed (at the end of the new text's first line), Mono's box would select
            // none of the new text.
            Select(0, 0);
            Text = mLastText = context.Text;
            Select(context.SelectAll ? 0 : TextLength, context.SelectAll ? TextLength : 0);
            FitText();
            Visible = true;
            BringToFront();
            Focus();
            EditEvents.FireInPlaceEditOpened(new InPlaceEditOpenedEventContext(context.Application, context.Document));
        }

        private void OnHide(InPlaceEditHideEventContext context)
        {
            if (!Mine(context))
                return;
            context.Text = Text;
            Visible = false;
        }

        private void OnChangeStyle(InPlaceEditChangeStyleEventContext context)
        {
            if (!Mine(context))
                return;
            Font = new Font(string.IsNullOrEmpty(context.FontName) ? Font.Name : context.FontName, context.FontSize > 0 ? context.FontSize : Font.Size, context.FontStyle);
            ForeColor = context.FontColor;
            BackColor = context.BackGroundColor;
            FitText();
        }

        /// <summary>
        /// An editor shown to size itself grows from its place to hold its text.
        /// </summary>
        private void FitText()
        {
            if (mShown == null || !mShown.AutoSize)
                return;
            Size text = TextRenderer.MeasureText(Text + "_", Font) + new Size(6, 6);
            Size = new Size(Math.Max(mShown.ShowPlace.Width, text.Width), Math.Max(mShown.ShowPlace.Height, text.Height));
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Visible)
            {
                string oldText = mLastText;
                mLastText = Text;
                EditEvents.FireInPlaceEditTextChanged(new InPlaceEditTextChangedEventContext(mWindow.Application, mWindow.Document, oldText, Text));
                FitText();
            }
        }

        /// <summary>
        /// Enter closes with the text (Ctrl+Enter is left to the box: a new line of a multi-line
        /// text); Escape puts the shown text back and closes refused.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                Text = mShown.Text;
            if (e.KeyCode == Keys.Escape || (e.KeyCode == Keys.Enter && !e.Control))
            {
                e.SuppressKeyPress = true;
                Visible = false;
                EditEvents.FireInPlaceEditClosed(new InPlaceEditClosedEventContext(mWindow.Application, mWindow.Document, Text) { Permited = e.KeyCode == Keys.Enter });
            }
        }

        protected override void Dispose(bool disposing)
        {
            EditEvents.OnInPlaceEditShow -= OnShow;
            EditEvents.OnInPlaceEditHide -= OnHide;
            EditEvents.OnInPlaceEditChangeStyle -= OnChangeStyle;
            base.Dispose(disposing);
        }
    }
}
