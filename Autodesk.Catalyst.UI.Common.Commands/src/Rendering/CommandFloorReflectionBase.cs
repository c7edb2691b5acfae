/*
 * Toggles floor reflection on the active 3D model sheet and keeps the ribbon split button in step
 * with it. OnExecute reads the current setting and decides from UniqueIdentifier whether to switch
 * it. When it switches, it also changes render culling, between the OnBeginTransaction and
 * OnEndTransaction hooks that subclasses can fill. OnUpdateUI moves the split button to the entry
 * that matches the current setting. The command neither interrupts nor excludes other commands.
 */
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    //@CAT,Task-51443: Floor reflection ribbon button
    public class CommandFloorReflectionBase : CommandForModel
    {
        public CommandFloorReflectionBase(Application app)
            : base(app)
        {
        }

        #region Override

        public override bool IsInterrupting()
        {
            return false;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override string UniqueIdentifier
        {
            // The toggle in OnExecute acts only when UniqueIdentifier equals one of three specific
            // command names. Overriding this property therefore decides what the command does.
            get { return Names.Commands.CommandEmptyForModel; }
        }

        #endregion

        #region Public

        /// <summary>
        /// False when there is no document, no active model sheet, or when that sheet is not a 3D
        /// sheet.
        /// </summary>
        public bool IsFloorReflectionSet
        {
            get
            {
                if (ModelDocument != null && ModelDocument.ActiveModelSheet != null)
                {
                    ModelSheet3D activeModel = ModelDocument.ActiveModelSheet as ModelSheet3D;
                    return activeModel != null && activeModel.ShowFloorReflection;
                }

                return false;
            }
        }

        #endregion


        #region Protected

        protected override void OnExecute()
        {
            if (ModelDocument != null && ModelDocument.ActiveModelSheet != null)
            {
                ModelSheet3D activeModel = ModelDocument.ActiveModelSheet as ModelSheet3D;
                if (activeModel == null) return;

                bool bIsFloorReflectionSet = activeModel.ShowFloorReflection;

                // When run from a ribbon control, the command takes that control's text as its
                // user-visible name.
                RibbonControl ribbonControl = ExecuteContext as RibbonControl;
                if (ribbonControl != null)
                {
                    UserName = ribbonControl.Text;
                }

                // "No reflection" only turns reflection off when it is on, and "reflection" only
                // turns it on when it is off. The context-menu variant always toggles. Example:
                // pressing "reflection" while it is already on changes nothing.
                if ((UniqueIdentifier == Names.Commands.CommandNoFloorReflectionForRibbon && bIsFloorReflectionSet == true ||
                    UniqueIdentifier == Names.Commands.CommandFloorReflectionForRibbon && bIsFloorReflectionSet == false ||
                    UniqueIdentifier == Names.Commands.CommandFloorReflectionForContext))

                {
                    OnBeginTransaction();

                    activeModel.ShowFloorReflection = !bIsFloorReflectionSet;
                    // Culling takes the old setting. Turning reflection on disables render
                    // culling, and turning it off enables it.
                    activeModel.Scene.RenderCulling = bIsFloorReflectionSet;

                    OnEndTransaction();
                }
            }
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            if (Suspended)
                return;

            // The context and the split button are looked up by fixed string keys. If the control
            // is not a split button, the cast gives null and nothing is updated.
            ControlContext controlContext = Application.ControlManager.ControlContexts["Autodesk.Catalyst.Novastar.UI.Commands"];                  
            var splitButton = controlContext.ControlDefinitions.RibbonControls[Names.Commands.CommandFloorReflectionForRibbonSplitButton] as RibbonControlSplitButton;
            if (splitButton != null)
            {
                // Entry 1 shows the reflection-on state and entry 0 the off state.
                splitButton.CurrentIndex = IsFloorReflectionSet ? 1 : 0;
            }
        }

        protected virtual void OnBeginTransaction()
        {
        }

        protected virtual void OnEndTransaction()
        {
        }

        #endregion
    }
}
