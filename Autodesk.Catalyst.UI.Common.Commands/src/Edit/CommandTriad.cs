/*
 * Starts an interactive session on the active model document. Executing the command builds a
 * CommandTriadInteractor from the application, the model document and this command, then begins
 * it. The command reports itself enabled whenever any document is active, and declares itself
 * exclusive, selection-using and repeatable.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
    {
    /// <summary>
    /// Move Command
    /// </summary>
    public class CommandTriad : CommandForModel
        {
        /// <summary>
        /// Invalid is pinned to -1 so the remaining members count up from zero: Move is 0, Copy 1
        /// and Array 2.
        /// </summary>
        public enum Operation
            {
            Invalid = -1,
            Move,
            Copy,
            Array
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandTriad" /> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandTriad(Application application) : base(application)
            {
            }

        public override string UniqueIdentifier
            {
            get { return Components.Interfaces.Names.Commands.CommandTriad; }
            }

        /// <summary>
        /// The command can (and should) be repeated by a single right click.
        /// </summary>
        public override bool Repeatable
            {
            get
                {
                return true;
                }
            }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        protected override void OnExecute()
            {
            // A new interactor is built on every execution, so each run starts with its own
            // interactor state.
            CommandTriadInteractor interactor = new CommandTriadInteractor(this.Application, this.ModelDocument, this);
            interactor.Begin();
            }

        public override bool Enabled
            {
            get
                {
                // Only the presence of an active document is checked here; its kind is not tested.
                if (null == this.Application.ActiveDocument)
                    {
                    return false;
                    }

                return true;
                }
            }

        public override bool IsExclusive()
            {
            return true;
            }

        public override bool IsSelectionUsed()
            {
            return true;
            }

        }
    }
