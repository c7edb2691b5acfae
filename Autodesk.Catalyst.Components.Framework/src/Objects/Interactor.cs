using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Transactions;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The interactive part of a command: it takes the user's input in a document from Begin
    /// until End. The document's Interactors hold the running ones, the active one on top.
    /// </summary>
    public abstract class Interactor
    {
        /// <summary>
        /// Why an interactor ends.
        /// </summary>
        public enum ReasonsForEnding
        {
            Unknown = 0,
            Completed = 1,
            Done = Completed,
            Finish = Completed,
            Cancelled = 2,
            Canceled = Cancelled,
            Cancel = Cancelled,
            Escape = 3,
            BeginRootCommand = 4
        }

        /// <summary>
        /// The Done and Cancel buttons an interactor shows while it runs.
        /// </summary>
        [System.Flags]
        public enum SupportUIInteract
        {
            None = 0,
            NONE = None,
            Done = 0x1,
            Cancel = 0x2,
            CancelAndDone = Done | Cancel,
            KeepCurrentCommand = 0x4
        }

        /// <summary>
        /// The state of those buttons.
        /// </summary>
        [System.Flags]
        public enum UIInteractButtonStates
        {
            Hidden = 0,
            IS_DONE_ENABLE = 0x1,
            IS_CANCEL_ENABLE = 0x2,
            CancelDisabledAndDoneEnabled = IS_DONE_ENABLE,
            CancelAndDoneEnabled = IS_DONE_ENABLE | IS_CANCEL_ENABLE,
            Enabled = CancelAndDoneEnabled,
            Pending = 0x4,
            Pressed = 0x8,
            All = IS_DONE_ENABLE | IS_CANCEL_ENABLE | Pending | Pressed
        }

        #region Members

        private UIInteractButtonStates mUIInteractButtonState = UIInteractButtonStates.Enabled;
        private Application mApplication;
        private Document mDocument;
        private Command mCommand;
        private bool mInteracting;
        private bool mSuspended;
        private bool mPermanent;
        private bool mKeepSelectionOnEnd;
        private int mOperations;
        private TransactionForSnapshot mOperationTransaction;
        private Cursor mDefaultCursor;
        private Cursor mActiveCursor;

        #endregion

        #region Constructors

        protected Interactor(Application application)
            : this(application, application.ActiveDocument, null)
        {
        }

        protected Interactor(Application application, Document document, Command command)
        {
            mApplication = application;
            mDocument = document;
            mCommand = command;
        }

        #endregion

        #region Properties

        public Application Application
        {
            get { return mApplication; }
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public Command Command
        {
            get { return mCommand; }
        }

        /// <summary>
        /// Between Begin and End.
        /// </summary>
        public bool IsInteracting
        {
            get { return mInteracting; }
        }

        public bool IsSuspended
        {
            get { return mSuspended; }
        }

        /// <summary>
        /// Inside BeginOperation and EndOperation (a drag or a camera move in progress).
        /// </summary>
        public bool IsOperating
        {
            get { return mOperations > 0; }
        }

        /// <summary>
        /// The cursor shown while no other is asked for.
        /// </summary>
        public Cursor DefaultCursor
        {
            get { return mDefaultCursor; }
            set { SetDefaultCursor(value); }
        }

        public Cursor ActiveCursor
        {
            get { return mActiveCursor; }
            set
            {
                mActiveCursor = value;
                if (mDocument != null && mDocument.DefaultWindow != null && mDocument.DefaultWindow.MDIChild != null)
                {
                    mDocument.DefaultWindow.MDIChild.Cursor = value;
                }
            }
        }

        public void SetDefaultCursor(Cursor cursor)
        {
            mDefaultCursor = cursor;
        }

        /// <summary>
        /// Makes the cursor of a cursor file's contents (a resource) the default cursor.
        /// </summary>
        public void SetDefaultCursor(byte[] cursorFile)
        {
            SetDefaultCursor(cursorFile == null ? null : Autodesk.Catalyst.Components.Core.Utility.ResourceUtilities.LoadCursor(cursorFile));
        }

        /// <summary>
        /// The buttons the interactor offers; none by default.
        /// </summary>
        public virtual SupportUIInteract UIInteract
        {
            get { return SupportUIInteract.None; }
        }

        public UIInteractButtonStates UIInteractButtonState
        {
            get { return mUIInteractButtonState; }
            set { mUIInteractButtonState = value; }
        }

        public virtual bool AllowRibbonCategoryActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Whether the ribbon's context categories may change (with the selection) while the
        /// interactor runs.
        /// </summary>
        public virtual bool AllowRibbonCategoryExchange
        {
            get { return true; }
        }

        #endregion

        #region Life

        /// <summary>
        /// Starts the interactor: it becomes the active one of its document.
        /// </summary>
        public void Begin()
        {
            if (mInteracting)
            {
                return;
            }
            if (mCommand != null && mDocument.Interactors.ActiveInteractor != null && !mCommand.CanCoExist(mDocument.Interactors.ActiveInteractor))
            {
                // An exclusive command ends what runs before it begins.
                mDocument.Interactors.EndAll(ReasonsForEnding.BeginRootCommand);
            }
            else if (mDocument.Interactors.ActiveInteractor != null && !mDocument.Interactors.ActiveInteractor.RequestPermanent())
            {
                mDocument.Interactors.ActiveInteractor.Suspend();
            }
            mInteracting = true;
            mDocument.Interactors.Push(this);
            mApplication.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += keyboardEvents_OnKeyboardEventKeyDown;
            if (mCommand != null)
            {
                mCommand.PressControls(true);
            }
            OnPrepareUIOptions();
            OnBegin();
        }

        public void End()
        {
            End(ReasonsForEnding.Completed);
        }

        /// <summary>
        /// Ends the interactor; the one it interrupted, if any, resumes.
        /// </summary>
        /// <summary>
        /// Ends the interactor as completed; when keepSelection is true the selection stays, so that
        /// what runs next acts on it.
        /// </summary>
        public void End(bool keepSelection)
        {
            mKeepSelectionOnEnd = keepSelection;
            End(ReasonsForEnding.Completed);
            mKeepSelectionOnEnd = false;
        }

        public void End(ReasonsForEnding reason)
        {
            if (!mInteracting)
            {
                return;
            }
            mInteracting = false;
            mApplication.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= keyboardEvents_OnKeyboardEventKeyDown;
            OnEnd(reason);
            OnCleanUIOptions();
            if (mCommand != null)
            {
                mCommand.Pressed = false;
            }
            if (!mKeepSelectionOnEnd && ClearSelectionOnEnd() && mDocument.SelectionSet != null)
            {
                mDocument.SelectionSet.Clear();
            }
            mDocument.Interactors.Remove(this);
            Interactor below = mDocument.Interactors.ActiveInteractor;
            if (below != null && below.IsSuspended && reason != ReasonsForEnding.BeginRootCommand)
            {
                below.Resume();
            }
            else if ((below == null || below.RequestPermanent()) && reason != ReasonsForEnding.BeginRootCommand && !mDocument.IsClosing)
            {
                // The last interactor gone (but permanent ones), the document's default command (selecting) starts again.
                mApplication.EventManager.DocumentEvents.FireDocumentStartDefaultCommand(new DocumentEventContext(mApplication, this, mDocument));
            }
        }

        public void Suspend()
        {
            if (!mSuspended)
            {
                mSuspended = true;
                OnSuspend();
            }
        }

        public void Resume()
        {
            if (mSuspended)
            {
                mSuspended = false;
                OnResume();
            }
        }

        /// <summary>
        /// Asks to stay running while an interrupting command runs; true when granted, and the
        /// interactor is then not suspended.
        /// </summary>
        public bool RequestPermanent()
        {
            return mPermanent;
        }

        protected bool Permanent
        {
            get { return mPermanent; }
            set { mPermanent = value; }
        }

        /// <summary>
        /// The outermost operation is one step of the undo: a multi-transaction, in which the
        /// steps begun inside it nest, with the active snapshot as it was at its beginning.
        /// </summary>
        public void BeginOperation()
        {
            if (mOperations++ == 0)
            {
                mApplication.TransactionManager.StartMultiTransaction(mDocument, mCommand != null ? mCommand.UserName : null);
                Snapshot snapshot = mDocument.ActiveSheet != null ? mDocument.ActiveSheet.TraitSystem.ActiveTraitLayer as Snapshot : null;
                mOperationTransaction = snapshot != null ? new TransactionForSnapshot(mApplication.TransactionManager, snapshot) : null;
            }
        }

        /// <summary>
        /// The snapshot's transaction joins the step at its end (unless the step was aborted).
        /// </summary>
        public void EndOperation()
        {
            if (mOperations > 0 && --mOperations == 0 && mApplication.TransactionManager.IsMultiTransaction())
            {
                if (mOperationTransaction != null)
                {
                    mApplication.TransactionManager.StartTransaction(mDocument, mOperationTransaction);
                    mOperationTransaction.Commit();
                }
                mApplication.TransactionManager.EndMultiTransaction();
            }
        }

        #endregion

        #region Overridables

        public virtual void OnBegin()
        {
        }

        public virtual void OnEnd(ReasonsForEnding reason)
        {
        }

        public virtual void OnSuspend()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnEscapePressed()
        {
            End(ReasonsForEnding.Escape);
        }

        public virtual void OnDone()
        {
            End(ReasonsForEnding.Completed);
        }

        public virtual void OnCancel()
        {
            End(ReasonsForEnding.Cancelled);
        }

        public virtual void OnUpdateUI()
        {
        }

        public virtual void OnPrepareUIOptions()
        {
        }

        public virtual void OnUpdateUIOptions()
        {
        }

        public virtual void OnCleanUIOptions()
        {
        }

        /// <summary>
        /// A transient interactor ends as soon as another command begins.
        /// </summary>
        public virtual bool IsTransient()
        {
            return false;
        }

        public virtual bool IsExclusive()
        {
            return mCommand == null || mCommand.IsExclusive();
        }

        public virtual bool IsSelectionUsed()
        {
            return mCommand != null && mCommand.IsSelectionUsed();
        }

        public virtual bool ClearSelectionOnEnd()
        {
            return false;
        }

        public virtual bool DesireIdleEffects()
        {
            return false;
        }

        /// <summary>
        /// Escape ends the active interactor.
        /// </summary>
        protected virtual void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            if (!mSuspended && context.KeyEventArgs.KeyCode == Keys.Escape && mDocument.Interactors.ActiveInteractor == this)
            {
                OnEscapePressed();
                context.Handled = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// The running interactors of a document, the active one last.
    /// </summary>
    public class Interactors : IEnumerable<Interactor>
    {
        private Document mDocument;
        private List<Interactor> mInteractors = new List<Interactor>();
        private List<Interactor> mSuspendedByAll;

        public Interactors(Document document)
        {
            mDocument = document;
        }

        public Interactor ActiveInteractor
        {
            get { return mInteractors.Count > 0 ? mInteractors[mInteractors.Count - 1] : null; }
        }

        public int Count
        {
            get { return mInteractors.Count; }
        }

        public void Push(Interactor interactor)
        {
            mInteractors.Remove(interactor);
            mInteractors.Add(interactor);
        }

        public Interactor Pop()
        {
            Interactor active = ActiveInteractor;
            if (active != null)
            {
                mInteractors.RemoveAt(mInteractors.Count - 1);
            }
            return active;
        }

        internal void Remove(Interactor interactor)
        {
            mInteractors.Remove(interactor);
        }

        /// <summary>
        /// Brings the running interactor of the command to the top; false when none runs.
        /// </summary>
        public bool FloatUpCommand(string commandId)
        {
            for (int i = mInteractors.Count - 1; i >= 0; i--)
            {
                Interactor interactor = mInteractors[i];
                if (interactor.Command != null && interactor.Command.UniqueIdentifier == commandId)
                {
                    Push(interactor);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Suspends the active interactor (its document is no longer the active one).
        /// </summary>
        public void Suspend()
        {
            if (ActiveInteractor != null)
            {
                ActiveInteractor.Suspend();
            }
        }

        public void Resume()
        {
            if (ActiveInteractor != null)
            {
                ActiveInteractor.Resume();
            }
        }

        /// <summary>
        /// Suspends every running interactor, and ResumeAll resumes just those.
        /// </summary>
        public void SuspendAll()
        {
            mSuspendedByAll = new List<Interactor>();
            foreach (Interactor interactor in mInteractors)
            {
                if (!interactor.IsSuspended)
                {
                    interactor.Suspend();
                    mSuspendedByAll.Add(interactor);
                }
            }
        }

        public void ResumeAll()
        {
            if (mSuspendedByAll == null)
            {
                return;
            }
            foreach (Interactor interactor in mSuspendedByAll)
            {
                if (mInteractors.Contains(interactor))
                {
                    interactor.Resume();
                }
            }
            mSuspendedByAll = null;
        }

        /// <summary>
        /// Ends every running interactor, the active one first; a root command that begins leaves
        /// the permanent ones running (they end with their document).
        /// </summary>
        public void EndAll(Interactor.ReasonsForEnding reason)
        {
            foreach (Interactor active in Enumerable.Reverse(mInteractors.ToArray()))
            {
                if (reason == Interactor.ReasonsForEnding.BeginRootCommand && active.RequestPermanent())
                {
                    continue;
                }
                active.End(reason);
                // An interactor that did not leave the stack (never begun) is taken off.
                mInteractors.Remove(active);
            }
        }

        public IEnumerator<Interactor> GetEnumerator()
        {
            return mInteractors.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mInteractors.GetEnumerator();
        }
    }
}
