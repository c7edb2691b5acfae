/*
 * Lets the auto-annotate command finish with a key press. While the interactor runs, it listens
 * for key-down events, and pressing Enter runs the owning command's auto-annotation and then ends
 * the interactor. Advise subscribes the handler and sets the status-bar prompt, and UnAdvise
 * unsubscribes it. Begin and resume advise, and suspend and end unadvise, so the handler is
 * attached only while the interactor is active.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    internal class CommandForAutoAnnotateInteractor : CommandForModelInteractor
    {
        public CommandForAutoAnnotateInteractor(
            Catalyst.Components.Framework.Objects.Application application,
            ModelDocument document,
            CommandForModel command) :
            base(application, document, command)
        {
        }

        public override void OnBegin()
        {
            Advise();
        }

        public override void OnSuspend()
        {
            UnAdvise();
        }

        public override void OnResume()
        {
            Advise();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            UnAdvise();
        }

        /// <summary>
        /// Returning false leaves the current selection in place when the interactor ends.
        /// </summary>
        public override bool ClearSelectionOnEnd()
        {
            return false;
        }

        private void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            // Only Enter acts here; every other key passes through with no effect.
            if(context.KeyEventArgs.KeyValue == (int)System.Windows.Forms.Keys.Enter)
            {
                CommandAutoAnnotate command = Command as CommandAutoAnnotate;
                // If the owning command is not a CommandAutoAnnotate, Enter does nothing and the
                // interactor stays running.
                if (command == null)
                    return;

                command.DoAutoAnnotate();

                // Ending after annotating triggers OnEnd, which detaches this handler.
                End();
            }
        }

        private void Advise()
        {
            Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += KeyboardEvents_OnKeyboardEventKeyDown;
            // The prompt is set again on every begin and resume, so it returns after a suspension.
            Application.StatusBarText = Resources.AutoAnnotateNeedSelection;
        }

        private void UnAdvise()
        {
            Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= KeyboardEvents_OnKeyboardEventKeyDown;
        }
    }
}
