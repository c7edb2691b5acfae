/*
 * Makes the move tool measure from the current location. When a move interactor is active and has
 * a triad HUD decorator, OnExecute sets the decorator's MeasureType to MeasureFromType.Here;
 * otherwise it does nothing.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandMeasureFromHere : CommandForModel
    {
        public CommandMeasureFromHere(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandMeasureFromHere; }
        }

        protected override void OnExecute()
        {
            if (ModelDocument == null || ModelDocument.Interactors == null
                || ModelDocument.Interactors.ActiveInteractor == null)
                return;

            // Only the move interactor carries the decorator whose measure origin is changed, so
            // any other active interactor leaves the command without effect.
            var moveCmdInteractor = ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;
            if (moveCmdInteractor != null)
            {
                if (moveCmdInteractor.TriadHUDsDecorator != null)
                {
                    moveCmdInteractor.TriadHUDsDecorator.MeasureType = TriadHUDsDecorator.MeasureFromType.Here;
                }
            }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        public override bool Enabled
        {
            get
            {                
                // Unlike the unit command, availability is not tied to the move tool. The base
                // rule decides, so the command can be enabled even when OnExecute would change
                // nothing.
                return base.Enabled;
            }
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
        }
    }
}
