/*
 * Lets the user snap the selected arrows onto model geometry by picking it. The command collects
 * the selected arrows and starts an interactor. While a line-and-mesh filter mode is pushed, the
 * interactor listens for selection events. Each accepted pick goes to face or line alignment,
 * which writes new transforms to the arrows inside a document transaction that is closed right
 * after the pick. During the interaction the arrows cannot be unselected and the picked geometry
 * is taken out of the selection, so the arrows stay selected between picks.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using System;
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Selections;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Utility;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Body.Selections;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    /// <summary>
    /// Interactor that runs the pick loop; it keeps the transaction flags and the arrow list it was
    /// given at construction.
    /// </summary>
    public class CommandArrowAlignInteractor : CommandForModelInteractor
    {
        #region Attributes

        //Selection Filter Mode
        SelectionMode mFilterMode;

        //flag for selection mode state
        bool mPushedSelectionModel;

        /// <summary>
        /// Read by OnCancel to decide whether to undo. BeginTransaction and AbortTransaction set it
        /// false; EndTransaction and a successful pick set it true.
        /// </summary>
        bool mAligned;

        /// <summary>
        /// True while a transaction opened by BeginTransaction is neither ended nor aborted. The
        /// select handler checks it before opening one, and OnEnd checks it before closing one.
        /// </summary>
        bool mTransactionStart;

        /// <summary>
        /// Arrows gathered when the command ran; the same list is both what gets aligned and what
        /// is protected from unselection.
        /// </summary>
        List<Arrow> mSelectedArrows;

        #endregion

        #region Constructions

        public CommandArrowAlignInteractor(Application application, ModelDocument document, CommandForModel command, List<Arrow> selectedArrows) : base(application, document, command)
        {
            mSelectedArrows = selectedArrows;
        }
        #endregion  

        #region Public Properties
        public override bool ShowMouseTooltips
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Both Done and Cancel are offered; which of them is enabled follows
        /// UIInteractButtonState.
        /// </summary>
        public override SupportUIInteract UIInteract
        {
            get
            {
                return SupportUIInteract.CancelAndDone;
            }
        }

        #endregion  

        #region Public Methods

        public override void OnDone()
        {
            End();
        }

        /// <summary>
        /// End runs first. Then, if a pick aligned something and the undo stack is not empty, a
        /// single Undo reverts the most recent undo item, and the redo list is cleared so that step
        /// cannot be reapplied.
        /// </summary>
        public override void OnCancel()
        {
            End();
            if (mAligned && Application.TransactionManager.UndoItems.Count > 0)
            {
                Application.TransactionManager.Undo();
                Application.TransactionManager.RedoItems.Clear();
            }
            base.OnCancel();
        }
        #endregion

        #region Intera
        /// <summary>
        /// Handlers and the filter mode go in first; a transaction is then opened up front, so the
        /// first pick needs no new one. Cancel stays disabled until something is aligned.
        /// </summary>
        public override void OnBegin()
        {
            Advise();
            BeginOperation();
            BeginTransaction();
            UIInteractButtonState = UIInteractButtonStates.CancelDisabledAndDoneEnabled;
        }

        /// <summary>
        /// Suspend detaches the handlers and pops the filter; OnResume re-advises, and the pushed
        /// flag keeps the filter from being pushed twice.
        /// </summary>
        public override void OnSuspend()
        {
            UnAdvise();
        }

        public override void OnResume()
        {
            Advise();
        }

        /// <summary>
        /// Closes the operation and detaches handlers, then settles a transaction that is still
        /// open: it is aborted on cancellation and ended otherwise. Because each pick already ends
        /// its transaction, this branch only acts on one that no pick has closed.
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
        {
            EndOperation();
            UnAdvise();

            if (mTransactionStart)
            {
                if (reason == ReasonsForEnding.Cancelled)
                {
                    AbortTransaction();
                }
                else              
                {
                    EndTransaction();
                }
            }
        }

        public override void OnEscapePressed()
        {
            End(ReasonsForEnding.Cancelled);
        }

        public override bool IsTransient()
        {
            return true;
        }

        /// <summary>
        /// Leaves the arrows selected after the interactor ends.
        /// </summary>
        public override bool ClearSelectionOnEnd()
        {
            return false;
        }
        #endregion

        #region Advice
        /// <summary>
        /// Handles each pick. It ignores anything that is not a model selection with a pick item,
        /// aligns inside a transaction, marks the event handled and removes the picked geometry
        /// from the selection set, so only the arrows remain selected.
        /// </summary>
        void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            if (context.Selection == null || context.Selection.PathedObject == null)
            {
                return;
            }

            ModelSelection selection = context.Selection as ModelSelection;
            if (selection == null)
            {
                return;
            }

            PickItem pickItem = selection.PickItem;
            if (pickItem == null)
            {
                return;
            }

            //BeginTransaction first time select
            if (!mTransactionStart)
            {
                BeginTransaction();
            }
            //do align geometry
            bool aligned = AlignToGeometry(pickItem);
            // Each pick is closed as its own transaction; because mTransactionStart is now false,
            // the next pick opens a fresh one.
            EndTransaction();

            context.Handled = true;
            Document.SelectionSet.Remove(context.Selection.PathedObject);

            // Cancel becomes enabled only once a pick has actually moved an arrow.
            if (aligned)
            {
                mAligned = true;
                UIInteractButtonState = UIInteractButtonStates.CancelAndDoneEnabled;
            }
        }

        /// <summary>
        /// Vetoes unselecting any of the arrows being aligned, so they remain the selection while
        /// geometry is picked.
        /// </summary>
        void selectionEvents_OnSelectionEventUnSelectPermitted(UnSelectEventQueryContext context)
        {
            if (context != null && context.Selection != null && context.Selection.PathedObject != null)
            {
                if (mSelectedArrows.Contains(context.Selection.PathedObject.Object as Arrow))
                {
                    context.IsPermitted = false;
                }
            }
        }

        /// <summary>
        /// Paired with UnAdvise, which removes the same handler methods added here.
        /// </summary>
        void Advise()
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
            selectionEvents.OnSelectionEventUnSelectPermitted += new UnSelectEventQueryContextHandler(selectionEvents_OnSelectionEventUnSelectPermitted);
            PushSelectionMode();
        }

        void UnAdvise()
        {
            PopSelectionModel();

            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
            selectionEvents.OnSelectionEventUnSelectPermitted -= new UnSelectEventQueryContextHandler(selectionEvents_OnSelectionEventUnSelectPermitted);
        }

        /// <summary>
        /// Builds the line-and-mesh sibling filter once and reuses it on later resumes; the flag
        /// stops a second push of the same mode.
        /// </summary>
        void PushSelectionMode()
        {
            if (mPushedSelectionModel)
            {
                return;
            }

            if (mFilterMode == null)
            {
                LinkedList<FilterSelectionMode> modeList = new LinkedList<FilterSelectionMode>();
                modeList.AddLast(LineSelectionMode.Instance);
                modeList.AddLast(MeshSelectionMode.Instance);
                mFilterMode = new SiblingFilterSelectionMode(modeList);
            }

            Application.EventManager.SelectionEvents.PushSelectionMode(mFilterMode);
            mPushedSelectionModel = true;
        }

        /// <summary>
        /// The mode is removed by reference, so it must be the instance that PushSelectionMode
        /// pushed.
        /// </summary>
        void PopSelectionModel()
        {
            if (mPushedSelectionModel)
            {
                Application.EventManager.SelectionEvents.RemoveSelectionMode(mFilterMode);
                mPushedSelectionModel = false;
            }
        }

        #endregion

        #region Transaction

        /// <summary>
        /// Only acts on an illustration document; for any other document no transaction opens and
        /// the flags stay as they were. Opening one resets mAligned and disables Cancel again.
        /// </summary>
        void BeginTransaction()
        {
            IllustrationDocument document = ModelDocument as Novastar.Components.Documents.Objects.IllustrationDocument;
            if (document != null)
            {
                document.BeginTransaction(Command, true);
                mTransactionStart = true;
                mAligned = false;
                UIInteractButtonState = UIInteractButtonStates.CancelDisabledAndDoneEnabled;
            }
        }

        void AbortTransaction()
        {
            IllustrationDocument document = ModelDocument as Novastar.Components.Documents.Objects.IllustrationDocument;
            if (document != null)
            {
                document.AbortTransaction();
                mAligned = false;
                mTransactionStart = false;
            }
        }

        void EndTransaction()
        {
            IllustrationDocument document = ModelDocument as Novastar.Components.Documents.Objects.IllustrationDocument;
            if (document != null)
            {
                document.EndTransaction();
                mTransactionStart = false;
                mAligned = true;
            }
        }

        #endregion

        #region Arrows Alignment

        /// <summary>
        /// Dispatches on the full pathed object of the pick: meshes go to face alignment and lines
        /// to line alignment. Anything else aligns nothing and returns false.
        /// </summary>
        bool AlignToGeometry(PickItem pickItem)
        {
            PathedObject pathedObject = pickItem.PathedObjectFull;
            if (pathedObject.Object is Mesh)
            {
                return AlignToFace(pickItem);
            }
            else if (pathedObject.Object is Line)
            {
                return AlignToLine(pickItem);
            }
            return false;
        }

        /// <summary>
        /// Splits the arrows by kind and skips any that are neither linear nor circular. Each
        /// linear arrow gets its own transform from the picked point and line, while all circular
        /// arrows share one transform computed once. Returns true if at least one transform was
        /// applied.
        /// </summary>
        bool AlignToLine(PickItem pickItem)
        {
            List<LinearArrow> linearArrows = new List<LinearArrow>();
            List<CircularArrow> circularArrows = new List<CircularArrow>();
            foreach (Arrow selectedItem in mSelectedArrows)
            {
                LinearArrow linearArrow = selectedItem as LinearArrow;
                if (linearArrow != null)
                {
                    linearArrows.Add(linearArrow);
                    continue;
                }

                CircularArrow circularArrow = selectedItem as CircularArrow;
                if (circularArrow != null)
                {
                    circularArrows.Add(circularArrow);
                }
            }

            bool aligned = false;

            foreach (LinearArrow linearArrow in linearArrows)
            {
                // The last argument is half the arrow's bounding box width, so a width of 10
                // passes 5. A null result leaves that arrow untouched.
                Matrix3d? transform = LinearArrowUtility.AlignToLine(pickItem.PointWorld, pickItem.PathedObjectFull, linearArrow.BoundingBox.Width / 2);
                if (transform.HasValue)
                {
                    linearArrow.Transform = transform.Value;
                    aligned = true;
                }
            }

            // Computed only when circular arrows exist; a null result leaves all of them
            // unchanged.
            if (circularArrows.Count != 0)
            {
                Matrix3d? transform = CircularArrowUtility.AlignToLine(pickItem.PointWorld, pickItem.PathedObjectFull);
                if (transform.HasValue)
                {
                    aligned = true;
                    foreach (CircularArrow circularArrow in circularArrows)
                    {
                        circularArrow.Transform = transform.Value;
                    }
                }
            }

            return aligned;
        }

        /// <summary>
        /// Works like AlignToLine, but also passes the surface normal at the pick, so the transform
        /// can follow the face.
        /// </summary>
        bool AlignToFace(PickItem pickItem)
        {
            List<LinearArrow> linearArrows = new List<LinearArrow>();
            List<CircularArrow> circularArrows = new List<CircularArrow>();
            foreach (Arrow selectedItem in mSelectedArrows)
            {
                LinearArrow linearArrow = selectedItem as LinearArrow;
                if (linearArrow != null)
                {
                    linearArrows.Add(linearArrow);
                    continue;
                }

                CircularArrow circularArrow = selectedItem as CircularArrow;
                if (circularArrow != null)
                {
                    circularArrows.Add(circularArrow);
                }
            }

            bool aligned = false;

            foreach (LinearArrow linearArrow in linearArrows)
            {
                // Half the bounding box width again, as in line alignment.
                Matrix3d? transform = LinearArrowUtility.AlignToFace(pickItem.PathedObjectFull, pickItem.PointWorld, pickItem.NormalWorld, linearArrow.BoundingBox.Width / 2);
                if (transform.HasValue)
                {
                    aligned = true;
                    linearArrow.Transform = transform.Value;
                }
            }

            if (circularArrows.Count != 0)
            {
                Matrix3d? transform = CircularArrowUtility.AlignToFace(pickItem.PathedObjectFull, pickItem.PointWorld, pickItem.NormalWorld);
                if (transform.HasValue)
                {
                    aligned = true;
                    foreach (CircularArrow circularArrow in circularArrows)
                    {
                        circularArrow.Transform = transform.Value;
                    }
                }
            }

            return aligned;
        }
        #endregion

    }

    /// <summary>
    /// Command entry point that gathers the arrows from the selection and hands them to a new
    /// interactor.
    /// </summary>
    internal class CommandArrowAlign : CommandForModel
    {
        public CommandArrowAlign(Application application)
            : base(application)
        {
            UserName = Properties.Resources.CommandArrowAlignUserName;
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandArrowAlign;
            }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
        }

        /// <summary>
        /// Enabled when the selection holds at least one arrow; other selected objects do not
        /// disable it.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
                {
                    return false;
                }

                foreach (PathedObject pathedObject in ModelDocument.SelectionSet)
                {
                    if (pathedObject.Object is Arrow)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Builds the arrow list from the current selection and drops non-arrow objects; if no
        /// arrow remains, no interactor starts.
        /// </summary>
        protected override void OnExecute()
        {
            List<Arrow> selectedArrows = new List<Arrow>();
            foreach (PathedObject pathedObject in ModelDocument.SelectionSet)
            {
                Arrow arrow = pathedObject.Object as Arrow;
                if (arrow != null)
                {
                    selectedArrows.Add(arrow);
                }
            }

            if (selectedArrows.Count != 0)
            {
                CommandArrowAlignInteractor interactor = new CommandArrowAlignInteractor(Application, ModelDocument, this, selectedArrows);
                interactor.Begin();
            }
        }

        public override string Description
        {
            get
            {
                return Properties.Resources.CommandArrowAlignDescription;
            }
        }
    }
}
