/*
 * Shared logic for ground-shadow commands; subclasses supply the identifier and optional
 * transaction hooks. OnExecute changes ShowGroundShadow on the active 3D model sheet according to
 * the identifier and the current value, and OnUpdateUI keeps a ribbon split button's index in step
 * with that value.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    using System;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.UI.Common.Commands.Base;

    public class CommandGroundShadowBase : CommandForModel
    {
        public CommandGroundShadowBase(Application app) : base(app)
        { 
        }

        public override Boolean IsInterrupting()
        {
            return false;
        }

        public override Boolean IsExclusive()
        {
            return false;
        }

        /// <summary>
        /// With this identifier none of the three cases in OnExecute matches, so running the base
        /// class directly changes nothing.
        /// </summary>
        public override string UniqueIdentifier
        {
            //implementions are subclasses
            get { return Names.Commands.CommandEmptyForModel; }
        }

        public Boolean IsGroundShadowSet
        {
            get
            {
                // False when there is no model document or active sheet, or when that sheet is not
                // a ModelSheet3D.
                if (ModelDocument != null && ModelDocument.ActiveModelSheet != null)
                {
                    ModelSheet3D modelSheet = ModelDocument.ActiveModelSheet as ModelSheet3D;
                    return modelSheet != null && modelSheet.ShowGroundShadow;
                }
                else
                {
                    return false;
                }
            }
        }

        protected override void OnExecute()
        {
            if (ModelDocument != null && ModelDocument.ActiveModelSheet != null)
            {
                ModelSheet3D modelSheet = ModelDocument.ActiveModelSheet as ModelSheet3D;
                if (modelSheet == null)
                    return;
                Boolean oldValue = modelSheet.ShowGroundShadow;

                // reset the label
                RibbonControl control = ExecuteContext as RibbonControl;
                // When run from a ribbon control, the command's UserName is set to that control's
                // text.
                if (control != null)
                    UserName = control.Text;

                //only change if the ctx menu is pressed or a ribbon command is pressed that changes the current state.
                if ((UniqueIdentifier == Names.Commands.CommandNoGroundShadowForRibbon && oldValue == true)
                    || (UniqueIdentifier == Names.Commands.CommandGroundShadowForRibbon && oldValue == false)
                    ||(UniqueIdentifier == Names.Commands.CommandGroundShadowForContext))
                {
                    // The hooks are empty here, so by default only the flip happens; subclasses
                    // can wrap it.
                    OnBeginTransaction();
                    modelSheet.ShowGroundShadow = !oldValue;
                   
                    OnEndTransaction();
                }
            }
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            if (Suspended)
            {
                // While suspended the split button is left as it is.
                return;
            }

            // The context and the split button are looked up by fixed names; the index is set only
            // if the control found is a split button.
            ControlContext context = Application.ControlManager.ControlContexts["Autodesk.Catalyst.Novastar.UI.Commands"];
            RibbonControlSplitButton ctl =
                context.ControlDefinitions.RibbonControls[Names.Commands.CommandGroundShadowForRibbonSplitButton]
                as RibbonControlSplitButton;

            if (ctl != null)
            {
                // Index 1 when the ground shadow is shown, 0 otherwise, including when there is no
                // 3D sheet.
                ctl.CurrentIndex = IsGroundShadowSet ? 1 : 0;
            }
        }

        protected virtual void OnBeginTransaction() { }
        protected virtual void OnEndTransaction() { }
    }
}
