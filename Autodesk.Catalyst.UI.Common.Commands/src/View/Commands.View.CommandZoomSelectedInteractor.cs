/*
 * Waits for the user to pick something when zoom-selected runs with an empty selection, then fits
 * to it and ends. While active it listens for mouse-up events and keeps its own selection mode
 * pushed on the selection events. Advise sets both up and UnAdvise tears them down. OnBegin and
 * OnResume advise, while OnSuspend and OnEnd unadvise, so the handler and the mode exist only
 * while the interactor runs unsuspended.
 */
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandZoomSelectedInteractor
    
    internal class CommandZoomSelectedInteractor : CommandForViewingInteractor
    {
        public CommandZoomSelectedInteractor( Application application,
                                              ModelDocument document,
                                              CommandForViewing command ) : base( application, document, command)
        {
        }

        void Advise()
        {
            Application.EventManager.MouseEvents.OnMouseEventUp += new MouseEventContextHandler(MouseEvents_OnMouseEventUp);

            // The pushed mode combines child components, lines, edges, meshes, faces, work planes,
            // work axes and work points in one SiblingFilterSelectionMode.
            SiblingFilterSelectionMode selectionMode = new SiblingFilterSelectionMode();
            selectionMode.Add(Autodesk.Catalyst.Components.Model.Selections.ChildComponentSelectionMode.Instance);
            selectionMode.Add(LineSelectionMode.Instance);
            selectionMode.Add(EdgeSelectionMode.Instance);
            selectionMode.Add(MeshSelectionMode.Instance);
            selectionMode.Add(FaceSelectionMode.Instance);
            selectionMode.Add(WorkplaneSelectionMode.Instance);
            selectionMode.Add(WorkAxisSelectionMode.Instance);
            selectionMode.Add(WorkPointSelectionMode.Instance);

            // A mode this interactor pushed earlier is popped first, so at most one of its modes
            // is pushed at a time.
            if (mSelectionModeSet)
                Application.EventManager.SelectionEvents.PopSelectionMode();
            Application.EventManager.SelectionEvents.PushSelectionMode(selectionMode);
            mSelectionModeSet = true;
        }

        void UnAdvise()
        {
            // A newly built delegate still unsubscribes the handler, because delegates compare
            // equal by target and method.
            Application.EventManager.MouseEvents.OnMouseEventUp -= new MouseEventContextHandler(MouseEvents_OnMouseEventUp);
            
            var selectionEvents = Application.EventManager.SelectionEvents;

            if (mSelectionModeSet)
            {
                selectionEvents.PopSelectionMode();
                mSelectionModeSet = false;
            }
        }

        public override void OnBegin()
        {
            SetDefaultCursor(Resources.CursorZoomSelection);

            Advise();
        }

        public override void OnSuspend()
        {
            UnAdvise();
        }

        public override void OnResume()
        {
            ActiveCursor = DefaultCursor;

            Advise();
        }

        public override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Interactor.ReasonsForEnding reason)
        {
            // While suspended, OnSuspend has already unadvised, so doing it again is skipped.
            if (!this.IsSuspended)
                UnAdvise();
        }

        public override bool IsTransient()
        {
            return true;
        }

        void MouseEvents_OnMouseEventUp(MouseEventContext context)
        {
            if (Document.SelectionSet == null || Document.SelectionSet.Count == 0)
                return;

            // The interactor ends only when the fit succeeds; a pick where nothing resolves to a
            // tree node leaves it waiting for another.
            if (this.Command is CommandZoomSelected && (this.Command as CommandZoomSelected).FitToSelection(Document.SelectionSet))
            {
                this.End();
            }
        }

        private bool mSelectionModeSet = false;
    }

    #endregion
}
