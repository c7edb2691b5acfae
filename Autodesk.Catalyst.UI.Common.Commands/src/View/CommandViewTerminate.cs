using Autodesk.Catalyst.UI.Common.Commands.Base;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    /// <summary>
    /// Terminate view command.
    /// </summary>
    public class CommandViewTerminate : CommandForModel
    {
        public CommandViewTerminate(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Gets the command's unique identifier.
        /// </summary>
        /// <value>
        /// The command's unique identifier.
        /// </value>
        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandViewTerminate;
            }
        }

        /// <summary>
        /// Executes the command when the user invokes the command.
        /// </summary>
        protected override void OnExecute()
        {
            // Ends the active interactor only when it is a viewing interactor. Any other
            // interactor is left running.
            var interactor = this.Application.ActiveDocument.Interactors.ActiveInteractor as CommandForViewingInteractor;
            if (null != interactor)
            {
                interactor.End();
            }
        }

        /// <summary>
        /// Whether the command is the only command in the manager when
        /// the manager is executing commands.
        /// </summary>
        /// <returns>
        /// True if this command is the only command in the manager when
        /// the manager is executing commands; otherwise false.
        /// </returns>
        public override bool IsExclusive()
        {
            // Not exclusive, so it can run while another command, such as the viewing command it
            // ends, is still in the manager.
            return false;
        }
    }
}
