using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.UI.Controls.Support.Internal
{
    /// <summary>
    /// Shows a task dialog as a modal Windows Forms dialog: its title, icon, main instruction,
    /// content and footer, the caller's buttons then the common ones. The button chosen closes
    /// the dialog with its id (a common button's is its TaskDialogResult); the default button takes
    /// Enter. Escape and the close box give Cancel; they are there only where the dialog may be
    /// cancelled (it allows cancellation or has a Cancel button).
    /// </summary>
    class SupportForTaskDialog : ISupportForTaskDiaglog
    {
        private static readonly TaskDialogCommonButtons[] sCommonButtons =
        {
            TaskDialogCommonButtons.Ok, TaskDialogCommonButtons.Yes, TaskDialogCommonButtons.No,
            TaskDialogCommonButtons.Retry, TaskDialogCommonButtons.Cancel, TaskDialogCommonButtons.Close,
        };

        private static readonly TaskDialogResult[] sCommonResults =
        {
            TaskDialogResult.Ok, TaskDialogResult.Yes, TaskDialogResult.No,
            TaskDialogResult.Retry, TaskDialogResult.Cancel, TaskDialogResult.Close,
        };

        private static readonly string[] sCommonTexts = { "OK", "Yes", "No", "Retry", "Cancel", "Close" };

        private const int TextWidth = 360;

        #region ISupportForTaskDiaglog Members

        public int Show(ITaskDialog taskDialog)
        {
            return Show(taskDialog, (IWin32Window)null);
        }

        /// <summary>
        /// The window is the handle of a form of this process (the main window); another handle
        /// leaves the dialog without owner.
        /// </summary>
        public int Show(ITaskDialog taskDialog, IntPtr window)
        {
            return Show(taskDialog, System.Windows.Forms.Control.FromHandle(window));
        }

        /// <summary>
        /// The dialog has no verification check box nor radio buttons: neither is chosen.
        /// </summary>
        public int Show(ITaskDialog taskDialog, IntPtr window, out bool verificationMarkChecked, out int radioButtonResult)
        {
            verificationMarkChecked = false;
            radioButtonResult = 0;
            return Show(taskDialog, window);
        }

        public int Show(ITaskDialog taskDialog, IWin32Window owner)
        {
            TaskDialog dialog = (TaskDialog)taskDialog;
            List<TaskDialogButton> buttons = new List<TaskDialogButton>(dialog.Buttons);
            for (int common = 0; common < sCommonButtons.Length; common++)
            {
                if ((dialog.CommonButtons & sCommonButtons[common]) != 0)
                {
                    buttons.Add(new TaskDialogButton((int)sCommonResults[common], sCommonTexts[common]));
                }
            }
            // A dialog without buttons is given OK, so that it can be closed.
            if (buttons.Count == 0)
            {
                buttons.Add(new TaskDialogButton((int)TaskDialogResult.Ok, sCommonTexts[0]));
            }
            bool cancellable = dialog.AllowDialogCancellation || (dialog.CommonButtons & TaskDialogCommonButtons.Cancel) != 0;

            int result = (int)TaskDialogResult.Cancel;
            using (Form form = new Form())
            {
                form.Text = dialog.WindowTitle;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ControlBox = cancellable;
                form.ShowInTaskbar = false;
                form.StartPosition = (owner == null) ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;

                int left = 12;
                Icon icon = dialog.CustomMainIcon ?? GetIcon(dialog.MainIcon);
                if (icon != null)
                {
                    form.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom });
                    left = 56;
                }

                int top = 12;
                top = AddText(form, dialog.MainInstruction, new Font(form.Font.FontFamily, form.Font.Size * 1.25f, FontStyle.Bold), left, top);
                top = AddText(form, dialog.ContentText, form.Font, left, top);
                top = Math.Max(top, (icon != null) ? 56 : 0);

                // The buttons in a row, right-aligned under the text.
                int right = left + TextWidth;
                Button defaultButton = null;
                for (int index = buttons.Count - 1; index >= 0; index--)
                {
                    TaskDialogButton taskButton = buttons[index];
                    Button button = new Button { Text = taskButton.Text, AutoSize = true, MinimumSize = new Size(75, 23), TabIndex = index };
                    Size size = button.GetPreferredSize(Size.Empty);
                    right -= Math.Max(75, size.Width);
                    button.Location = new Point(right, top);
                    right -= 6;
                    button.Click += (sender, e) =>
                    {
                        result = taskButton.ButtonId;
                        form.DialogResult = DialogResult.OK;
                    };
                    form.Controls.Add(button);
                    if (taskButton.ButtonId == (int)TaskDialogResult.Cancel)
                    {
                        form.CancelButton = button;
                    }
                    if (taskButton.ButtonId == dialog.DefaultButton || (defaultButton == null && index == 0))
                    {
                        defaultButton = button;
                    }
                }
                form.AcceptButton = defaultButton;
                form.ActiveControl = defaultButton;
                top += 23 + 12;

                top = AddText(form, dialog.FooterText, form.Font, 12, top);
                form.ClientSize = new Size(left + TextWidth + 12, top);

                if (cancellable && form.CancelButton == null)
                {
                    form.KeyPreview = true;
                    form.KeyDown += (sender, e) =>
                    {
                        if (e.KeyCode == Keys.Escape)
                        {
                            form.DialogResult = DialogResult.Cancel;
                        }
                    };
                }
                form.ShowDialog(owner);
            }
            return result;
        }

        #endregion

        #region ISupportForControl Members

        /// <summary>
        /// The dialog is made from the task dialog's values when it is shown; nothing is kept
        /// between showings.
        /// </summary>
        public bool GetEnabled(IControl control)
        {
            return control.Enabled;
        }

        public void SetEnabled(IControl control, bool bEnabled)
        {
        }

        public bool GetVisible(IControl control)
        {
            return control.Visible;
        }

        public void SetVisible(IControl control, bool bVisibled)
        {
        }

        public string GetText(IControl control)
        {
            return control.Text;
        }

        public void SetText(IControl control, string text)
        {
        }

        public void SetIcon(IControl control, Icon icon)
        {
        }

        #endregion

        #region Private Methods

        private static Icon GetIcon(TaskDialogIcon icon)
        {
            switch (icon)
            {
                case TaskDialogIcon.Warning: return SystemIcons.Warning;
                case TaskDialogIcon.Error: return SystemIcons.Error;
                case TaskDialogIcon.Information: return SystemIcons.Information;
                case TaskDialogIcon.Shield: return SystemIcons.Shield;
                default: return null;
            }
        }

        /// <summary>
        /// A label of the text wrapped to the text's width at the top; returns the top of what
        /// follows. No text adds nothing.
        /// </summary>
        private static int AddText(Form form, string text, Font font, int left, int top)
        {
            if (string.IsNullOrEmpty(text))
            {
                return top;
            }
            Size size = TextRenderer.MeasureText(text, font, new Size(TextWidth, int.MaxValue), TextFormatFlags.WordBreak);
            form.Controls.Add(new Label { Text = text, Font = font, Location = new Point(left, top), Size = new Size(TextWidth, size.Height + 4) });
            return top + size.Height + 12;
        }

        #endregion
    }
}
