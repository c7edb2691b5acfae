using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Novastar.UI.Explode.Modifiers;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    /// <summary>
    /// The mode of the pull interactor in which the pull direction is set: the direction is shown
    /// at the start of the pull, and a face picked on the model gives the new direction, its
    /// normal there. Picking a face or pressing Escape goes back to pulling.
    /// </summary>
    internal class SetDirectionMode : InteractorMode
    {
        private readonly CommandPullInteractor mInteractor;
        private readonly ExplodeContext mContext;
        private PullSetDirectionModifier mModifier;

        public SetDirectionMode(CommandPullInteractor interactor, ExplodeContext context)
        {
            mInteractor = interactor;
            mContext = context;
        }

        public override void Begin()
        {
            Resume();
        }

        public override void Suspend()
        {
            End();
        }

        public override void Resume()
        {
            Advise();
            if (mModifier == null && mContext.TargetObjects.Count > 0)
            {
                mModifier = new PullSetDirectionModifier(mInteractor.ModelDocument, mInteractor.Command.UniqueIdentifier, mContext);
                mInteractor.Document.Modifiers.Add(mModifier);
                mModifier.UpdateGraphics();
            }
        }

        public override void End()
        {
            UnAdvise();
            if (mModifier != null)
            {
                mInteractor.Document.Modifiers.Remove(mModifier);
                mModifier = null;
            }
        }

        public override void OnInteractorSuspend()
        {
            UnAdvise();
        }

        public override void OnInteractorResume()
        {
            Advise();
        }

        /// <summary>
        /// Back to pulling, in the way the pull went before.
        /// </summary>
        public override void OnEscapePressed()
        {
            mInteractor.ExplodeType = mContext.ExplodeType;
        }

        public override ExplodeType ExplodeType
        {
            set { }
        }

        private void Advise()
        {
            mInteractor.Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted += selectionEvents_OnSelectionEventSelectPermitted;
        }

        private void UnAdvise()
        {
            mInteractor.Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted -= selectionEvents_OnSelectionEventSelectPermitted;
        }

        /// <summary>
        /// A pick on the model sets the direction and is not selected itself.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            ModelSelection selection = context.Selection as ModelSelection;
            if (selection == null || selection.Empty || selection.PathedObject.Object is PullModifierComponent)
            {
                return;
            }
            context.IsPermitted = false;

            Point3d position;
            Vector3d direction;
            PositionUtility.GetPositionAndDirectionFromSelection(selection, 0.0, false, out position, out direction);
            if (direction.isZeroLength())
            {
                return;
            }
            mContext.Direction = direction.normal();
            mInteractor.ExplodeType = mContext.ExplodeType;
        }
    }
}
