/*
 * Switches the unit used by the move tool's measurement editors and keeps the unit menu's check
 * marks in step. OnExecute reads the LengthUnit or AngleUnit stored in the Tag of the clicked
 * ribbon menu item. It saves that unit as a byte in the static unit fields of
 * Controls.FieldEditorsForm and then asks the triad HUD decorator to refresh its editor form.
 * Enabled is true only while a move interactor is active and its editor form is visible.
 * OnUpdateUI then walks the menu items and checks the one whose tagged unit matches the stored
 * byte.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandMeasureChangeUnit : CommandForModel
    {
        public CommandMeasureChangeUnit(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandMeasureChangeUnit; }
        }

        protected override void OnExecute()
        {
            // If any link in the chain from document to active interactor is missing, the command
            // does nothing rather than throw.
            if (ModelDocument == null || ModelDocument.Interactors == null
                || ModelDocument.Interactors.ActiveInteractor == null)
                return;

            // The as cast yields null for any other kind of interactor, so the unit changes only
            // while the move tool is running.
            var moveCmdInteractor = ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;
            if (moveCmdInteractor != null)
            {
                if (moveCmdInteractor.TriadHUDsDecorator != null)
                {
                    var measureLaunch = ExecuteContext as RibbonControlMenuItem;
                    if (measureLaunch != null)
                    {
                        // Length and angle units are stored in separate fields. A tag of any other
                        // type changes neither field, but the editor form is still refreshed.
                        if (measureLaunch.Tag is LengthUnit)
                        {
                            // The enum is narrowed to byte, so its values must fit in 0 to 255 for
                            // the comparison in OnUpdateUI to match the same item again.
                            Controls.FieldEditorsForm.MeasureLengthUnitType = (byte)((LengthUnit)measureLaunch.Tag);
                        }
                        else if (measureLaunch.Tag is AngleUnit)
                        {
                            Controls.FieldEditorsForm.MeasureAngleUnitType = (byte)((AngleUnit)measureLaunch.Tag);
                        }

                        // The refresh lets the open editor form pick up the unit that was just
                        // stored.
                        moveCmdInteractor.TriadHUDsDecorator.RefreshEditorForm();
                    }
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
                if (ModelDocument == null || ModelDocument.Interactors == null
                    || ModelDocument.Interactors.ActiveInteractor == null)
                    return false;

                var moveCmdInteractor = ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;
                if (moveCmdInteractor != null)
                {
                    // Visibility of the editor form is the gate, so the unit choices are offered
                    // only while the measurement fields are shown.
                    return (moveCmdInteractor.TriadHUDsDecorator != null 
                        && moveCmdInteractor.TriadHUDsDecorator.EditorsForm.Visible);
                }

                return false;
            }
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            if (Enabled)
            {
                var ctrl = Application.ControlManager.LookUpRibbonControlByCommand(this);
                if (ctrl == null)
                    return;

                var menuBtn = ctrl as RibbonControlMenuButton;
                if (menuBtn == null)
                    return;

                // Items are read through the RibbonControlListButton view of the same control, and
                // entries that are not RibbonControlMenuItem are skipped.
                foreach (var menu in (menuBtn as RibbonControlListButton).Items)
                {
                    RibbonControlMenuItem item = menu as RibbonControlMenuItem;
                    if (item != null)
                    {
                        if (item.Tag is LengthUnit)
                        {
                            // Example: if MeasureLengthUnitType holds 2, only the length item
                            // whose tag casts to 2 is checked and every other length item is
                            // cleared. Angle items are compared against the angle field on their
                            // own.
                            if (Controls.FieldEditorsForm.MeasureLengthUnitType == (byte)((LengthUnit)item.Tag))
                            {
                                item.IsChecked = true;
                            }
                            else
                                item.IsChecked = false;
                        }
                        else if (item.Tag is AngleUnit)
                        {
                            if (Controls.FieldEditorsForm.MeasureAngleUnitType == (byte)((AngleUnit)item.Tag))
                            {
                                item.IsChecked = true;
                            }
                            else
                                item.IsChecked = false;
                        }
                    }
                }
            }
        }
    }
}
