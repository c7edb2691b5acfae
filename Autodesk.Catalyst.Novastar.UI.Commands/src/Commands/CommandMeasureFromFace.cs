/*
 * Acts on the move triad while it is active. Both commands read the document's active interactor
 * and do nothing unless it is a CommandMoveInteractor with a TriadHUDsDecorator.
 * CommandMeasureFromFace switches the decorator's measurement to face mode.
 * CommandMeasureChangePrecision stores the precision in the static
 * FieldEditorsForm.MeasurePrecision, refreshes the editor form, and in OnUpdateUI checks the menu
 * item that matches that precision.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using TriadHUDsDecorator = Autodesk.Catalyst.Novastar.UI.Commands.Objects.TriadHUDsDecorator;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// Makes the fields of the move triad measure from a face picked next.
    /// </summary>
    public class CommandMeasureFromFace : CommandForModel
    {
        public CommandMeasureFromFace(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandMeasureFromFace; }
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

        protected override void OnExecute()
        {
            // A null at any step (document, interactors, or an interactor of another type) yields
            // null, so running the command outside a move does nothing.
            CommandMoveInteractor interactor = ModelDocument == null || ModelDocument.Interactors == null
                ? null : ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;
            if (interactor != null && interactor.TriadHUDsDecorator != null)
            {
                // Only MeasureType changes here; the command takes no face from its context.
                interactor.TriadHUDsDecorator.MeasureType = TriadHUDsDecorator.MeasureFromType.Face;
            }
        }
    }

    /// <summary>
    /// Sets how many decimals the fields of the move triad show: the precision picked is the Tag
    /// of the menu item.
    /// </summary>
    public class CommandMeasureChangePrecision : CommandForModel
    {
        public CommandMeasureChangePrecision(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandMeasureChangePrecision; }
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
                CommandMoveInteractor interactor = ModelDocument == null || ModelDocument.Interactors == null
                    ? null : ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;
                // Enabled also requires the editors form to be visible, so the precision items are
                // disabled while the triad fields are hidden.
                return interactor != null && interactor.TriadHUDsDecorator != null && interactor.TriadHUDsDecorator.EditorsForm.Visible;
            }
        }

        protected override void OnExecute()
        {
            CommandMoveInteractor interactor = ModelDocument == null || ModelDocument.Interactors == null
                ? null : ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;
            RibbonControlMenuItem item = ExecuteContext as RibbonControlMenuItem;
            // The Tag must be a boxed int. A tag of another numeric type, such as a boxed byte,
            // fails the is-int test and the command returns.
            if (interactor == null || interactor.TriadHUDsDecorator == null || item == null || !(item.Tag is int))
            {
                return;
            }
            // The int is unboxed and then narrowed to byte, so only tags from 0 to 255 keep their
            // value; for example, Tag 3 stores 3. The value is static, so it applies to every
            // FieldEditorsForm, and RefreshEditorForm is called to show it.
            Controls.FieldEditorsForm.MeasurePrecision = (byte)(int)item.Tag;
            interactor.TriadHUDsDecorator.RefreshEditorForm();
        }

        /// <summary>
        /// The item of the precision in use is checked.
        /// </summary>
        public override void OnUpdateUI()
        {
            // The ribbon control bound to this command is looked up on every update. If it is not
            // a list button, only the base update runs.
            base.OnUpdateUI();
            RibbonControlListButton button = Application.ControlManager.LookUpRibbonControlByCommand(this) as RibbonControlListButton;
            if (button == null)
            {
                return;
            }
            foreach (RibbonControl control in button.Items)
            {
                RibbonControlMenuItem item = control as RibbonControlMenuItem;
                if (item != null && item.Tag is int)
                {
                    // Items whose int Tag equals the stored precision are checked and the others
                    // are unchecked; items without an int Tag are not touched.
                    item.IsChecked = (int)item.Tag == Controls.FieldEditorsForm.MeasurePrecision;
                }
            }
        }
    }
}
