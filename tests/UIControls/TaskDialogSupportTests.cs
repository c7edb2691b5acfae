/*
 * Drives a task dialog through the UI support layer's real form and checks the integer result that
 * Show returns for each way a user can end it. Answer subscribes a one-shot Application.Idle
 * handler before the blocking Show call. When the modal form whose title equals the dialog's
 * WindowTitle is open, the handler unsubscribes itself and runs the given action, which ends the
 * form so that Show returns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.UI.Controls.Support;
using Xunit;

namespace Tests.UIControls
{
    public class TaskDialogSupportTests
    {
        /// <summary>
        /// Shows the dialog through the main window's support and answers it as the user does.
        /// </summary>
        static int Answer(TaskDialog dialog, Action<Form> answer)
        {
            // The support object is fetched for this one dialog and cast to the task-dialog
            // interface. Its Show does not return until the form closes, so the answer must
            // already be hooked to Idle.
            ISupportForTaskDiaglog support = (ISupportForTaskDiaglog)new Support(null, null, null).GetSupport(dialog);
            EventHandler shown = null;
            // The lambda refers to itself in order to unsubscribe, so the variable is declared
            // null first and assigned afterwards.
            shown = (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.Modal && open.Text == dialog.WindowTitle);
                // Idle can fire before the form exists or has its title, so returning keeps the
                // handler for a later pass.
                if (form == null)
                    return;
                // Unsubscribing before answering stops a later idle pass from acting on the same
                // form twice.
                Application.Idle -= shown;
                answer(form);
            };
            Application.Idle += shown;
            return support.Show(dialog);
        }

        static void Click(Form form, string text)
        {
            // Single throws when no button, or more than one, carries the text, so a renamed or
            // duplicated button fails the test here.
            form.Controls.OfType<Button>().Single(button => button.Text == text).PerformClick();
        }

        [Fact]
        public void ATaskDialogGivesTheIdOfTheButtonChosenItsDefaultOnEnterAndCancelWhenClosed()
        {
            TaskDialog dialog = new TaskDialog("Prompt")
            {
                WindowTitle = "Low memory", MainInstruction = "Go on?", ContentText = "The command may fail.",
                MainIcon = TaskDialogIcon.Warning, CommonButtons = TaskDialogCommonButtons.Ok, AllowDialogCancellation = true,
            };
            dialog.Buttons.Add(new TaskDialogButton(1001, "Proceed"));
            dialog.Buttons.Add(new TaskDialogButton(1002, "Stop"));
            // With 1002 as the default, pressing the form's AcceptButton must give Stop's id, not
            // Proceed's.
            dialog.DefaultButton = 1002;

            Assert.Equal(1001, Answer(dialog, form => Click(form, "Proceed")));
            // A common button reports its TaskDialogResult value rather than a custom id.
            Assert.Equal((int)TaskDialogResult.Ok, Answer(dialog, form => Click(form, "OK")));
            Assert.Equal(1002, Answer(dialog, form => ((Button)form.AcceptButton).PerformClick()));
            // With AllowDialogCancellation set, closing the form with no button click is expected
            // to give Cancel.
            Assert.Equal((int)TaskDialogResult.Cancel, Answer(dialog, form => form.Close()));
        }
    }
}
