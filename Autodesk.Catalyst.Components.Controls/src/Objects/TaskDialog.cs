using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// A message with buttons shown by the host; Show returns the id of the button chosen.
    /// </summary>
    public class TaskDialog : Control, ITaskDialog
    {
        /// <summary>
        /// The ids of the common buttons, for DefaultButton.
        /// </summary>
        public static class Button
        {
            public const int Ok = (int)TaskDialogResult.Ok;
        }

        private List<TaskDialogButton> mButtons = new List<TaskDialogButton>();

        public TaskDialog(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public string WindowTitle { get; set; }

        public string MainInstruction { get; set; }

        public string ContentText { get; set; }

        public string FooterText { get; set; }

        public string HelpTopic { get; set; }

        public TaskDialogIcon MainIcon { get; set; }

        /// <summary>
        /// An icon of the caller's, shown instead of MainIcon.
        /// </summary>
        public Icon CustomMainIcon { get; set; }

        public TaskDialogCommonButtons CommonButtons { get; set; }

        /// <summary>
        /// The buttons of the caller's, with their own ids.
        /// </summary>
        public List<TaskDialogButton> Buttons
        {
            get { return mButtons; }
        }

        /// <summary>
        /// The id of the button chosen when the user just confirms.
        /// </summary>
        public int DefaultButton { get; set; }

        public bool AllowDialogCancellation { get; set; }

        public bool EnableHyperlinks { get; set; }

        public bool UseCommandLinks { get; set; }

        public bool PositionRelativeToWindow { get; set; }

        /// <summary>
        /// Shows the dialog owned by the window and returns the id of the button chosen. Without
        /// a host window (headless runs) nothing can be shown and the default button is taken.
        /// </summary>
        public int Show(IntPtr window)
        {
            ISupportForTaskDiaglog support = Support as ISupportForTaskDiaglog;
            return (support == null) ? DefaultButton : support.Show(this, window);
        }

        public int Show(IWin32Window owner)
        {
            ISupportForTaskDiaglog support = Support as ISupportForTaskDiaglog;
            return (support == null) ? DefaultButton : support.Show(this, owner);
        }
    }

    /// <summary>
    /// A button of the caller's on a task dialog.
    /// </summary>
    public class TaskDialogButton
    {
        public TaskDialogButton(int buttonId, string text)
        {
            ButtonId = buttonId;
            Text = text;
        }

        public int ButtonId { get; private set; }

        public string Text { get; private set; }
    }
}
