using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    /// <summary>
    /// Base of the section interactors that place planes on faces of the model: a pick on a face
    /// gives the point and the face's normal there; the status bar prompts for the face.
    /// </summary>
    abstract class CommandPickFacesInteractor : CommandForModelInteractor
    {
        protected CommandPickFacesInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
        }

        /// <summary>
        /// The prompt for the next face.
        /// </summary>
        protected abstract string Prompt { get; }

        /// <summary>
        /// Takes the face picked at the point, whose outward normal is given.
        /// </summary>
        protected abstract void OnFacePicked(Point3d position, Vector3d normal);

        public override bool IsTransient()
        {
            return false;
        }

        public override void OnBegin()
        {
            Advise();
        }

        public override void OnSuspend()
        {
            UnAdvise();
        }

        public override void OnResume()
        {
            Advise();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            UnAdvise();
        }

        public override void OnEscapePressed()
        {
            End(ReasonsForEnding.Cancel);
        }

        public void ShowPromptMessage()
        {
            Application.StatusBarText = Prompt;
        }

        private void Advise()
        {
            Application.EventManager.SelectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
            ShowPromptMessage();
        }

        private void UnAdvise()
        {
            Application.EventManager.SelectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            Application.StatusBarText = PlugIn.Statics.Ready;
        }

        protected virtual void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            ModelSelection selection = context.Selection as ModelSelection;
            // Handles and discs of the modifiers are not faces.
            if (null == selection || selection.Empty || selection.PathedObject.Object is ModifierComponent)
                return;

            Point3d position;
            Vector3d normal;
            PositionUtility.GetPositionAndDirectionFromSelection(selection, 0.0, false, out position, out normal);
            if (normal.isZeroLength())
                return;

            if (null != context.SelectionSet)
                context.SelectionSet.Clear();
            OnFacePicked(position, normal.normal());
            ShowPromptMessage();
        }
    }
}
