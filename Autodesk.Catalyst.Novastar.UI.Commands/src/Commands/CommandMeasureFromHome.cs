namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.Novastar.UI.Commands.Objects;

    using Globals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;

    /// <summary>
    /// Command to toggle the <see cref="CommandMoveInteractor"/> measure from home on and off.
    /// </summary>
    /// <seealso cref="CommandForModel" />
    public class CommandMeasureFromHome : CommandForModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandMeasureFromHome"/> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandMeasureFromHome(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>
        /// Unique identifier that is used to identify the command.
        /// </value>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandMeasureFromHome; }
        }

        /// <summary>
        /// Called when execute is being called.
        /// </summary>
        protected override void OnExecute()
        {
            // Does nothing without a document, an interactor set, or an active interactor.
            if (this.ModelDocument == null ||
                this.ModelDocument.Interactors == null ||
                this.ModelDocument.Interactors.ActiveInteractor == null)
            {
                return;
            }

            var interactor = this.ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;
            // Needs both a CommandMoveInteractor and its triad decorator. Anything else is
            // ignored.
            if (interactor != null && interactor.TriadHUDsDecorator != null)
            {
                // Each run sets Home. Running it again does not switch the measure type back.
                interactor.TriadHUDsDecorator.MeasureType = TriadHUDsDecorator.MeasureFromType.Home;
            }
        }

        /// <summary>
        /// Does this command use the current set selection.
        /// </summary>
        /// <returns>
        /// true, if using current set selection
        /// </returns>
        public override bool IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// Used to determine if interrupting an already executing command
        /// should be allowed or it will be cancelled 
        /// </summary>
        /// <returns>If we are interrupting</returns>
        public override bool IsInterrupting()
        {
            // Returning false means the running command is not cancelled when this command runs.
            return false;
        }

        /// <summary>
        /// Used to determine if we need to update UI  
        /// that this is just a context menu command or 
        /// the actual one to exclude
        /// </summary>
        /// <returns>If the command is exclusive</returns>
        public override bool IsExclusive()
        {
            // Non-exclusive, so it can run alongside the active move command.
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public override bool Enabled
        {
            get { return base.Enabled; }
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        public override void OnUpdateUI()
        {
            // Pressed is not set here, so the button does not track the current measure type.
            base.OnUpdateUI();
        }
    }
}
