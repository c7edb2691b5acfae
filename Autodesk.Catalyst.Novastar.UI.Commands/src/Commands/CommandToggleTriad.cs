/*
 * Toggles whether the active move interactor aligns to global space, and shows that state as the
 * command's pressed state. OnExecute and OnUpdateUI act only when the model document's active
 * interactor is a CommandMoveInteractor. With any other interactor, or with a null document,
 * interactor set or active interactor, they change nothing.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    class CommandToggleTriad : CommandForModel
    {
        public CommandToggleTriad(Application application) : base(application) { }

        public override bool IsExclusive()
        {
            return true;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandToggleTriad;
            }
        }

        #region 执行/刷新

        protected override void OnExecute()
        {
            if (null == ModelDocument || null == ModelDocument.Interactors || null == ModelDocument.Interactors.ActiveInteractor)
            {
                return;
            }

            CommandMoveInteractor commandMoveInteractor = ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;

            if (null != commandMoveInteractor)
            {
                // Each execution flips the flag; for example, false becomes true, and the next
                // OnUpdateUI then sets Pressed to true.
                commandMoveInteractor.AlignGlobalSpace = !commandMoveInteractor.AlignGlobalSpace;
            }
        }

        public override void OnUpdateUI()
        {
            // This early return also skips base.OnUpdateUI.
            if (null == ModelDocument || null == ModelDocument.Interactors || null == ModelDocument.Interactors.ActiveInteractor)
            {
                return;
            }

            CommandMoveInteractor commandMoveInteractor = ModelDocument.Interactors.ActiveInteractor as CommandMoveInteractor;

            if (null != commandMoveInteractor)
            {
                Pressed = commandMoveInteractor.AlignGlobalSpace;
            }

            base.OnUpdateUI();
        }

        #endregion
    }
}
