using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Places arrows one after the other. A click on empty space or on the model starts an arrow
    /// (OnSelectEmpty, OnSelect); while one is being made each mouse move shapes it (UpdateArrow);
    /// the next click finishes it (EndArrow), which adds it to the document as one undo step and
    /// makes ready for the next. Parts selected when the command starts get an arrow that shows
    /// their motion to the next snapshot (CreateArrowByComponent).
    /// </summary>
    public abstract class CommandArrowInteractor : CommandForModelInteractor
    {
        private bool mNeedSelection = true;

        protected CommandArrowInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
        }

        /// <summary>
        /// Whether a click may start an arrow.
        /// </summary>
        protected bool NeedSelection
        {
            get { return mNeedSelection; }
            set { mNeedSelection = value; }
        }

        /// <summary>
        /// Whether an arrow is being made.
        /// </summary>
        protected bool Creating { get; set; }

        /// <summary>
        /// The arrow being made, already among the model's annotations.
        /// </summary>
        protected Arrow CreatingArrow { get; set; }

        protected virtual bool CanFinishCreate
        {
            get { return Creating && CreatingArrow != null; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override void OnBegin()
        {
            base.OnBegin();
            Advise();
            CreateArrowsForSelectedComponents();
            BeginArrow();
        }

        /// <summary>
        /// An arrow left unfinished is taken out again.
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
        {
            if (CreatingArrow != null)
            {
                ModelSheet3D.Model.ComponentDefinition.Annotations.Remove(CreatingArrow);
                CreatingArrow = null;
                Document.Draw();
            }
            Creating = false;
            UnAdvise();
            base.OnEnd(reason);
        }

        protected virtual void Advise()
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
            selectionEvents.OnSelectionEventSelectEmpty += selectionEvents_OnSelectionEventSelectEmpty;
            Application.EventManager.MouseEvents.OnMouseEventMove += mouseEvents_OnMouseEventMove;
        }

        protected virtual void UnAdvise()
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            selectionEvents.OnSelectionEventSelectEmpty -= selectionEvents_OnSelectionEventSelectEmpty;
            Application.EventManager.MouseEvents.OnMouseEventMove -= mouseEvents_OnMouseEventMove;
        }

        protected virtual void OnSelectEmpty(SelectionEventContext context)
        {
        }

        protected virtual void OnSelect(SelectionEventContext context)
        {
        }

        /// <summary>
        /// Makes ready for a new arrow.
        /// </summary>
        protected virtual void BeginArrow()
        {
            NeedSelection = true;
            Creating = false;
            CreatingArrow = null;
            UpdateStatusBar();
        }

        /// <summary>
        /// Shapes the arrow being made to the point of the model under the mouse.
        /// </summary>
        protected virtual void UpdateArrow(Point3d location)
        {
        }

        /// <summary>
        /// Adds the arrow made to the document as one undo step, then makes ready for the next.
        /// </summary>
        protected virtual void EndArrow()
        {
            Arrow arrow = CreatingArrow;
            CreatingArrow = null;
            if (arrow != null)
            {
                TransactionManager manager = Application.TransactionManager;
                TransactionForCreateAnnotation transaction = new TransactionForCreateAnnotation(manager, ModelSheet3D.Model.ComponentDefinition.Annotations, arrow);
                transaction.UserName = Command.UserName;
                manager.StartTransaction(Document, transaction);
                transaction.Commit();
                Document.Draw();
            }
            BeginArrow();
        }

        /// <summary>
        /// The arrow that shows the motion of a part from the active snapshot to the next, or null.
        /// </summary>
        protected virtual Arrow CreateArrowByComponent(PathedObject pathedObject)
        {
            return null;
        }

        protected virtual void UpdateStatusBar()
        {
        }

        /// <summary>
        /// The part's place in the world as the snapshot holds it.
        /// </summary>
        protected Matrix3d GetComponentInstanceWorldTransform(PathedObject pathedObject, Snapshot snapshot)
        {
            ComponentInstance instance = pathedObject.Object as ComponentInstance;
            TraitSystem traitSystem = Document.ActiveSheet.TraitSystem;
            TraitLayer active = traitSystem.ActiveTraitLayer;
            traitSystem.ActivateTraitLayer(snapshot);
            try
            {
                return (Matrix3d)instance.GetTraitValue(ComponentInstance.WorldTransformTrait, pathedObject);
            }
            finally
            {
                traitSystem.ActivateTraitLayer(active);
            }
        }

        protected void PushWriteToObjectMode()
        {
            AnnotationUtility.PushWriteToObjectMode(ModelDocument);
        }

        protected void PopWriteToObjectMode()
        {
            AnnotationUtility.PopWriteToObjectMode(ModelDocument);
        }

        private void CreateArrowsForSelectedComponents()
        {
            IllustrationSheet sheet = Document.ActiveSheet as IllustrationSheet;
            if (!NeedSelection || Document.SelectionSet == null || sheet == null || sheet.ActiveSnapshotSequenceEntry == null)
            {
                return;
            }
            foreach (PathedObject pathedObject in new System.Collections.Generic.List<PathedObject>(Document.SelectionSet))
            {
                if (pathedObject.Object is ComponentInstance)
                {
                    CreatingArrow = CreateArrowByComponent(pathedObject);
                    if (CreatingArrow != null)
                    {
                        ModelSheet3D.Model.ComponentDefinition.Annotations.Add(CreatingArrow);
                        EndArrow();
                    }
                }
            }
        }

        /// <summary>
        /// A click finishes the arrow being made, or else may start one.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelectEmpty(SelectionEventContext context)
        {
            if (CanFinishCreate)
            {
                EndArrow();
                return;
            }
            OnSelectEmpty(context);
        }

        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            if (CanFinishCreate)
            {
                EndArrow();
                return;
            }
            OnSelect(context);
        }

        private void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            if (!Creating || context.MouseEventArgs == null)
            {
                return;
            }
            Point2d point = new Point2d(context.MouseEventArgs.X, context.MouseEventArgs.Y);
            UpdateArrow(ModelSheet3D.Scene.View.WindowToWorld(point));
        }
    }
}
