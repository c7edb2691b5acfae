/*
 * Runs a registered command on the application's idle event and blocks the calling thread until
 * that command has run. Run attaches an idle handler, then polls the private Complete flag every
 * 50 ms, and detaches the handler in a finally block. The handler looks up the command by ID,
 * executes it with the stored context, and then clears the command's ExecuteContext. It sets
 * Complete in a finally block, so a failed lookup or a failed execution still lets the polling
 * loop exit.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Threading;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Objects {
    /// <summary>
    /// When command executed from an external use this class to invoke SA command.
    /// The command is added to ApplicationEventIdleContextHandler.
    /// For exampl: 
    /// CommandRunner execHandler = new CommandRunner(node, "ScreenLabel.RecomputeEvent");
    /// execHandler.Run(Application); // Recompute LabelCommand
    /// </summary>
    public class CommandRunner {
        public CommandRunner(object executeContext, string id) {
            SData = executeContext;
            ID = id;
            Complete = false;
        }

        /// <summary>
        /// Leaves the context null, so the command is executed with a null argument.
        /// </summary>
        public CommandRunner(string id) {
            SData = null;
            ID = id;
            Complete = false;
        }

        /// <summary>
        /// The idle handler writes this flag and Run's polling loop reads it; it is the only signal
        /// that ends the wait.
        /// </summary>
        private bool Complete { get; set; }

        private object SData { get; set; }

        private string ID { get; set; }

        public void Run(Application application) {
            ApplicationEventIdleContextHandler handler = ((ApplicationEventContext args) => {
                ExecuteCommand(this, application);
            });

            try {
                application.ApplicationEvents.OnApplicationIdle += handler;

                // Run returns only after ExecuteCommand's outer finally has set Complete, and it
                // checks the flag at most every 50 ms.
                while (!Complete) {
                    System.Threading.Thread.Sleep(50);
                }
            } catch {
            } finally {
                // Detaching in finally means the handler stays attached only while this Run call
                // is waiting, whether the wait ends normally or by an exception.
                application.ApplicationEvents.OnApplicationIdle -= handler;
            }
        }

        private static void ExecuteCommand(CommandRunner state, Application app) {
            try {
                Command cmd = app.CommandManager.Commands[state.ID];
                try {
                    cmd.Execute(state.SData);
                } finally {
                    // Resets ExecuteContext even when Execute throws, so the command keeps no
                    // reference to this call's context afterwards.
                    cmd.ExecuteContext = null;
                }
            } finally {
                // Sits in the outer finally so that a failed Commands lookup still sets the flag
                // and the waiting loop ends.
                state.Complete = true;
            }
        }
    }
}
