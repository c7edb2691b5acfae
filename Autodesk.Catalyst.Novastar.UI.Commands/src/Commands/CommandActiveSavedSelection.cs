/*
 * Activates a saved selection picked from the ribbon. The clicked RibbonControl arrives as the
 * execute context, and its Tag holds the SavedSelection. A single event context is fired through
 * the saved-selection events twice: first with Before timing, then, after its Timing is switched,
 * with After. Listeners therefore see both phases on the same object. The command does not use the
 * current selection and is not exclusive.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandActiveSavedSelection : Command
    {
        public CommandActiveSavedSelection(Application application)
			: base( application )
		{
		}

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return false;
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandActiveSavedSelection; }
        }

        protected override void OnExecute()
        {
            RibbonControl ribbonControl = ExecuteContext as RibbonControl;
            // Any other execute context, or a Tag that is not a SavedSelection, makes the command
            // a silent no-op, and no events fire.
            if (ribbonControl == null)
            {
                return;
            }

            SavedSelection savedSelection = ribbonControl.Tag as SavedSelection;
            if (savedSelection != null)
            {
                // Notify listeners that the state is changing.
                SavedSelectionSetEventContext eventContext = new SavedSelectionSetEventContext(Application.ActiveDocument, this, savedSelection, EventContextTiming.Before);
                Application.EventManager.SavedSelectionEvents.FireSavedSelectionActivated(eventContext);

                // Notify a second time that the state has changed.
                eventContext.Timing = EventContextTiming.After;
                Application.EventManager.SavedSelectionEvents.FireSavedSelectionActivated(eventContext);
            }
        }
    }
}
