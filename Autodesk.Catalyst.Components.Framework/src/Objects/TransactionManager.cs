using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Properties;
using Autodesk.Catalyst.Components.Interfaces;
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    ///<summary>
    /// Manages the undo/redo history of an application. Transactions are collected into
    /// multi-transactions (transacting units), which can be nested and may be started explicitly
    /// or implicitly. Completed units are chained after a wall node; a mark points to the unit
    /// that the next Undo reverts, and the unit following the mark is the one the next Redo restores.
    /// </summary>
    public class TransactionManager
    {
        /// <summary>
        /// Event handler type for registering transaction undo/redo
        /// handlers.
        /// </summary>
        /// <param name="markTransactions"></param>
        public delegate void TransactionUndoRedoEventHandler(Transactions markTransactions);
        /// <summary>
        /// Delegate for OnTransactionUndoRedo events.
        /// </summary>
        internal event TransactionUndoRedoEventHandler OnTransactionUndoRedo;
        TransactingUnit mTransactingUnit;
        Application mApplication;
        /// <summary>
        /// Contains the set of multi-transactions continuation directives.
        /// </summary>
        public enum TransactingUnitLevel
        {
            /// <summary>
            /// The multi-transaction was initiated by the applicaiton library.
            /// </summary>
            ApplicationLevel = 0,
            /// <summary>
            /// The multi-transaction was initiated by the command/tool context.
            /// </summary>
            CommandLevel = 1,
            /// <summary>
            /// The multi-transaction was initiated implicitly in response to
            /// a low level command being called (like Bridge API call or surface edit operation).
            /// </summary>
            CommandStepLevel = 2,
            /// <summary>
            /// No multi-transaction level was specified. Close one at a time implicitly.
            /// </summary>
            Unknown = -1,

            // Names callers end multi-transactions with: RootLevel and UndoRootStart end every
            // open one down to the root; the others end only the innermost, as Unknown does.
            RootLevel = CommandLevel,
            UndoRootStart = CommandLevel,
            NoneSelected = Unknown,
            Max = int.MaxValue,
            _End = Max
        }
        /// <summary>
        /// Transaction manager constructor.
        /// </summary>
        /// <param name="application"></param>
        public TransactionManager(Application application)
        {
            mApplication = application;

            // The root unit has no parent and keeps level ApplicationLevel (0); each nested unit
            // is one level deeper, so a first child is CommandLevel and a grandchild
            // CommandStepLevel.
            mTransactingUnit = new TransactingUnit(application, null);
            TruncateRedoItemsOnAppLevelStartMultiTransaction = false;
        }
        /// <summary>
        /// Commit the transactions
        /// </summary>
        /// <param name="transaction"></param>
        public void CommitTransaction(Transaction transaction)
        {
            // Transactions created while undoing or redoing replay history and must not close the
            // open multi-transaction.
            if (IsUndoingOrRedoing)
            {
                return;
            }
            // Only an implicitly started unit is closed automatically when its transaction
            // commits; explicit units wait for EndMultiTransaction.
            if (!mTransactingUnit.LeafCurrentTransactingUnit.ImplicitlyStarted)
            {
                return;
            }

            Transactions commitTarget = mTransactingUnit.CurrentTransactions;
            // The unit is ended only if the committing transaction is the most recent one, so an
            // older commit inside the same unit leaves it open.
            if (commitTarget.PeekClosest() == transaction)
            {
                EndMultiTransaction();
            }
        }

        /// <summary>
        /// Abort the transactions
        /// </summary>
        /// <param name="transaction"></param>
        public void AbortTransaction(Transaction transaction)
        {
            // Aborts the innermost open unit, undoing its transactions for discard; the
            // transaction argument is not consulted.
            mTransactingUnit.AbortTransacting();
        }

        /// <summary>
        /// Flag for when the manager is undoing/redoing.
        /// </summary>
        public bool IsUndoingOrRedoing
        {
            get;
            set;
        }

        /// <summary>
        /// flag for controlling whether transaction manager trucates the redo transactions in the command stack
        /// when a new application level multi-transaction is called for the beginning of a command. The default
        /// behaviour is not to truncate them.
        /// </summary>
        public bool TruncateRedoItemsOnAppLevelStartMultiTransaction
        {
            get;
            set;
        }

        /// <summary>
        /// get the application.
        /// </summary>
        public Application Application
        {
            get { return mApplication; }
        }

        /// <summary>
        /// Undoes the last completed transaction in the undo
        /// stack (stopping at multi-transact markers).
        /// </summary>
        public void Undo()
        {
            mTransactingUnit.Undo();
            if (OnTransactionUndoRedo != null)
            {
                OnTransactionUndoRedo(mTransactingUnit.MarkTransactions);
            }
        }

        /// <summary>
        /// Removes items in the current multitransaction undo stack
        /// in preparation to being thrown out.
        /// </summary>
        public void UndoForDiscardCurrentTransactions(bool previewOnly = false)
        {
            mTransactingUnit.UndoForDiscardCurrentTransactions(previewOnly);
        }

        /// <summary>
        /// Discards any preview commands in the command stack.
        /// </summary>
        public void UndoPreviewTransactions()
        {
            mTransactingUnit.UndoPreviewTransactions();
        }

        /// <summary>
        /// Unregisters the given handler, if any, and aborts every open multi-transaction,
        /// discarding the transactions they hold. This method gets called when
        /// a multi-step command aborts.
        /// </summary>
        public void UndoAndDiscard(TransactionUndoRedoEventHandler handler = null)
        {
            if (handler != null)
            {
                OnTransactionUndoRedo -= handler;
            }
            // terminate each open multi transaction
            while (mTransactingUnit.LeafCurrentTransactingUnit != this.mTransactingUnit)
            {
                // Each abort clears the parent's current-unit link, so the leaf moves one level up
                // per pass until the root is the leaf again.
                mTransactingUnit.LeafCurrentTransactingUnit.AbortTransacting();
            }
        }

        /// <summary>
        /// Undo the current multitransaction and discard all of the commands on the stack.
        /// </summary>
        public void AbortMultiTransaction()
        {
            TransactingUnit unit = mTransactingUnit.LeafCurrentTransactingUnit;
            // With no open multi-transaction the leaf is the root, and aborting the root would do
            // nothing useful.
            if (unit == mTransactingUnit)
            {
                // this can happen if the transaction level hierarchy is broken because of calls
                // being made to low level methods directly without corresponding start multi
                // transaction calls 
                return;
            }
            unit.AbortTransacting();
        }

        /// <summary>
        /// Redo
        /// </summary>
        public void Redo()
        {
            mTransactingUnit.Redo();
            if (OnTransactionUndoRedo != null)
            {
                OnTransactionUndoRedo(mTransactingUnit.MarkTransactions);
            }
        }

        /// <summary>
        /// Truncate the Undo stack. Ends any open multi-transactions and then removes the
        /// last completed multi-transaction from the undo stack.
        /// </summary>
        public void TruncateUndo()
        {
            // Every open multi-transaction is closed first so that the one removed is a completed
            // unit hanging off the mark.
            if (this.IsMultiTransaction())
            {
                do
                {
                    this.EndMultiTransaction();
                }
                while (this.IsMultiTransaction());
            }
            mTransactingUnit.TruncateUndo();
        }
        /// <summary>
        /// Returns the undo command stack
        /// </summary>
        public Transactions UndoItems
        {
            get { return mTransactingUnit.UndoItems; }
        }
        /// <summary>
        /// Returns the redo command stack
        /// </summary>
        public Transactions RedoItems
        {
            get { return mTransactingUnit.RedoItems; }
        }

        /// <summary>
        /// Returns the current transaction marker
        /// </summary>
        public Transactions CurrentTransactions
        {
            get { return mTransactingUnit.CurrentTransactions; }
        }

        /// <summary>
        /// Starts a new single transaction in the context of an outstanding multi-transaction. If 
        /// no multi-transaction is outstanding a new multi-transaction is started automatically
        /// and the transaction is added to it. The automatically started multi-transaction is
        /// considered as implicitly started.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="transaction"></param>
        public void StartTransaction(Document document, Transaction transaction)
        {
            // compute name here for consistency before potentially stating a new transaction group.

            TransactingUnit currTransUnit = mTransactingUnit.CurrentTransUnit;
            string name = transaction.UserName;
            // A transaction without its own user name falls back to the open leaf unit's name, or
            // to null when no multi-transaction is open.
            if (name == transaction.ToString())
            {
                name = currTransUnit == null ? null : currTransUnit.LeafCurrentTransactingUnit.GetUnitName();
            }
            if (currTransUnit == null)
            {
                // Opening an implicit unit here means a lone transaction still forms its own undo
                // step and is closed again when it commits.
                StartMultiTransaction(document, name, null, true);
            }
            mTransactingUnit.AddTransaction(transaction);
        }

        /// <summary>
        /// Starts a multi-transaction.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="name"></param>
        public void StartMultiTransaction(Document document, string name, TransactionUndoRedoEventHandler handler = null, bool implicitlyStarted = false)
        {
            if (handler != null)
            {
                OnTransactionUndoRedo += handler;
            }
            if (TruncateRedoItemsOnAppLevelStartMultiTransaction)
            {
                // Redo history is cut only when a unit opens at application level, that is when no
                // multi-transaction is open.
                if (mTransactingUnit.LeafCurrentTransactingUnit.mLevel == TransactingUnitLevel.ApplicationLevel)
                {
                    mTransactingUnit.TruncateRedo();
                }
            }
            mTransactingUnit.BeginTransacting(name, implicitlyStarted);
        }

        /// <summary>
        /// check if a multi-transaction is currently active
        /// </summary>
        /// <returns></returns>
        public bool IsMultiTransaction()
        {
            return mTransactingUnit.CurrentTransUnit != null;
        }

        /// <summary>
        /// Add a transcation to a multi-transaction. 
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="beginImplicitStep"></param>
        public void AddToMultiTransaction(Transaction transaction, bool beginImplicitStep = false)
        {
            if (beginImplicitStep)
            {
                TransactingUnit topMultiTrans = mTransactingUnit.CurrentTransUnit;
                // A new implicit step is opened when nothing is open or the top unit has no nested
                // unit, so each low-level call becomes its own step.
                if (topMultiTrans == null || topMultiTrans.CurrentTransUnit == null)
                {
                    StartMultiTransaction(mApplication.ActiveDocument, null, null, true);
                }
            }
            StartTransaction(mApplication.ActiveDocument, transaction);
        }

        /// <summary>
        /// Ends a multi-transaction. 
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="uptoLevel"></param>
        public void EndMultiTransaction(TransactionUndoRedoEventHandler handler = null, TransactingUnitLevel uptoLevel = TransactingUnitLevel.Unknown)
        {
            if (handler != null)
            {
                OnTransactionUndoRedo -= handler;
            }
            TransactingUnit workUnitToEnd = mTransactingUnit.LeafCurrentTransactingUnit;
            if (workUnitToEnd == mTransactingUnit)
            {
                // this can happen if the transaction level hierarchy is broken because of calls
                // being made to low level methods directly without corresponding start multi
                // transaction calls 
                return;
            }

            // Ends only the innermost open unit; outer units are ended one per recursive call
            // below.
            mTransactingUnit.EndTransacting();
            if (uptoLevel != TransactingUnitLevel.Unknown)
            {
                // Recursion continues while the new leaf is at or below uptoLevel; for example
                // uptoLevel CommandLevel keeps ending until the leaf is the application-level
                // root.
                if (mTransactingUnit.LeafCurrentTransactingUnit.mLevel >= uptoLevel)
                {
                    EndMultiTransaction(handler, uptoLevel);
                }
            }

            // when all the multi-transactions are done, ask the command manager to adjust UI state.            
            if (mTransactingUnit.LeafCurrentTransactingUnit == mTransactingUnit)
            {
                // The document is dirtied and the UI refreshed only after the outermost unit has
                // closed, not after each nested one.
                mApplication.ActiveDocument.Dirty();
                this.Application.CommandManager.UpdateUI();
            }
        }

        public void RemoveTransactions(Document doc)
        {
            if (mTransactingUnit.CurrentTransUnit != null)
            {
                // Open multi-transactions are aborted first so no unit still being recorded
                // remains attached to the chain that is pruned next.
                UndoAndDiscard();
            }
            mTransactingUnit.RemoveTransactingUnits(doc);
        }

        public string GetUndoTransactingUnitName()
        {
            return mTransactingUnit.LeafCurrentTransactingUnit.GetUndoMarkName();
        }

        public string GetRedoTransactingUnitName()
        {
            return mTransactingUnit.LeafCurrentTransactingUnit.GetRedoMarkName();
        }
    }

    /// <summary>
    /// Captures the command that is tied to a document and acts as the 
    /// generic form for undo/redo. If a command multiple transactions associated
    /// within storage, the Undo/Redo of each can be doen through the Handle interface.
    /// </summary>
    internal class TransactingUnit
    {
        private Document mDocument;
        private TransactingUnit mMark;
        private TransactingUnit mCurrentTransactingUnit;
        private TransactingUnit mParentTransUnit;   // reference backwards to parent
        private TransactingUnit mNextTransUnit;     // forward and backward connects to chain list of children
        private TransactingUnit mCachedNextTransUnit;
        private TransactingUnit mPrevTransUnit;
        private Wall mFirstChildTransUnit;
        private Transactions mTransactions;
        private string mUnitName = string.Empty;
        internal TransactionManager.TransactingUnitLevel mLevel;
        private bool mImplicitlyStarted;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="app"></param>
        internal TransactingUnit(Application app, TransactingUnit parent, string identifier = null, bool implicitlyStarted = false)
        {
            mDocument = app.ActiveDocument;
            mTransactions = new Transactions(app);
            mParentTransUnit = parent;
            mUnitName = identifier;
            if (parent != null)
            {
                // A child's level is one more than its parent's, so levels count nesting depth
                // from the root.
                mLevel = (TransactionManager.TransactingUnitLevel)(((int)parent.mLevel) + 1);
            }
            mImplicitlyStarted = implicitlyStarted;
        }

        internal void BeginTransacting(string identifier, bool implicitlyStarted = false)
        {
            if (mCurrentTransactingUnit == null)
            {
                mCurrentTransactingUnit = new TransactingUnit(mTransactions.Application, this, identifier, implicitlyStarted);
                // The wall is created lazily on the first child and starts the chain; the mark
                // sits on it while there is nothing to undo.
                if (mFirstChildTransUnit == null)
                {
                    mFirstChildTransUnit = new Wall(mTransactions.Application, this, identifier);
                    mMark = mFirstChildTransUnit;
                }
                if (identifier == null || identifier == string.Empty)
                {
                    // Unnamed units are named from the parent's name plus a step number counted
                    // back from the mark to the wall.
                    mCurrentTransactingUnit.mUnitName = ExtractNameForNewTransUnit();
                }
                // The new unit is linked after the mark, so any units beyond the mark are
                // unlinked; AttachTo keeps them in the cached link so an abort can restore them.
                mCurrentTransactingUnit.AttachTo(mMark);
            }
            else
            {
                // a multi-transaction is already open at this level; if it holds no transactions yet,
                // nest the new multi-transaction inside it
                if (mCurrentTransactingUnit.mTransactions == null || mCurrentTransactingUnit.mTransactions.Count == 0)
                {
                    mCurrentTransactingUnit.BeginTransacting(identifier, implicitlyStarted);
                }
            }
        }

        internal string GetUndoMarkName()
        {
            // A wall carries no user edit, so the undo name is null when the mark rests on it.
            if (mMark != null && !(mMark is Wall))
            {
                return mMark.mUnitName;
            }

            return null;
        }

        internal string GetRedoMarkName()
        {
            if (mMark != null)
            {
                if (mMark.mNextTransUnit != null)
                {
                    return mMark.mNextTransUnit.mUnitName;
                }
            }

            return null;
        }

        string ExtractNameForNewTransUnit()
        {
            // Counting starts at 1 and adds one per unit between the mark and the wall; with two
            // earlier steps the new name ends in Step3.
            int stepCt = 1;

            TransactingUnit unit = mMark;
            while (!(unit is Wall) && unit != null)
            {
                ++stepCt;
                unit = unit.mPrevTransUnit;
            }

            string name = mUnitName + "." + Resources.Step + stepCt;

            return name;
        }

        internal void EndTransacting()
        {
            if (mCurrentTransactingUnit == null)
            {
                if (mParentTransUnit == null)
                {
                    return; // nothing to do, no multi-transaction active.
                }

                // Closing a unit that has nested steps folds their transactions into this unit, so
                // the whole command later undoes as one step.
                if (mMark != null)
                {
                    Transactions moveTransactions = new Transactions(mTransactions.Application);
                    TransactingUnit cursor = mMark;
                    // Walks from the mark back to the wall, popping each step's transactions
                    // newest first into a temporary stack.
                    while (!(cursor == null || cursor is Wall))
                    {
                        for (; ; )
                        {
                            Transaction trans = cursor.mTransactions.PopClosest();
                            if (trans == null)
                            {
                                break;
                            }
                            moveTransactions.PushClosest(trans);
                            if (cursor.mTransactions.PeekClosest() == null)
                            {
                                break;
                            }
                        }
                        // Emptied steps lose their parent link because they no longer belong to
                        // the chain of this unit.
                        cursor.mTransactions.Clear();
                        cursor.mParentTransUnit = null;
                        cursor = cursor.mPrevTransUnit;
                    }

                    // Popping the temporary stack reverses the order again, so the transactions
                    // land in this unit in their original relative order.
                    for (; ; )
                    {
                        Transaction trans = moveTransactions.PopClosest();
                        if (trans == null)
                        {
                            break;
                        }
                        mTransactions.PushClosest(trans);
                        if (moveTransactions.PeekClosest() == null)
                        {
                            break;
                        }
                    }
                }
                //Scrub this transaction marker.
                mMark = null;
                mParentTransUnit.mCurrentTransactingUnit = null;
                // Only a unit that recorded something becomes the parent's new mark; the redo
                // branch it replaced is dropped from the cache.
                if (mTransactions.Count > 0)
                {
                    mParentTransUnit.mMark.mCachedNextTransUnit = null;
                    mParentTransUnit.mMark = this;
                }
                else
                {
                    // An empty unit is unlinked so it never appears as an undo or redo step.
                    Detach();
                }

                return;
            }
            mCurrentTransactingUnit.EndTransacting();
        }

        internal void AbortTransacting()
        {
            if (mCurrentTransactingUnit == null)
            {
                if (mParentTransUnit == null)
                {
                    return; // nothing to do, no multi-transaction active.
                }

                // Transactions are undone newest first with the flag set, so their own Commit or
                // Abort calls back to the manager do nothing.
                if (mTransactions.Count > 0)
                {
                    for (;;)
                    {
                        Transaction trans = mTransactions.PopClosest();
                        if (trans == null)
                        {
                            break;
                        }
                        bool bWasUndoingOrRedoing = mTransactions.Application.TransactionManager.IsUndoingOrRedoing;
                        try
                        {
                            mTransactions.Application.TransactionManager.IsUndoingOrRedoing = true;
                            trans.UndoForDiscard();
                        }
                        finally
                        {
                            // The previous flag value is restored rather than cleared, as aborts
                            // can run while an undo or redo is already in progress.
                            mTransactions.Application.TransactionManager.IsUndoingOrRedoing = bWasUndoingOrRedoing;
                        }
                        if (mTransactions.PeekClosest() == null)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    //Might have some nested multi-transactions to deal with. Undo them.
                    List<TransactingUnit> listMultiTransactions = new List<TransactingUnit>();
                    // A unit with no transactions of its own may hold completed nested steps; each
                    // is aborted from the mark backwards.
                    TransactingUnit cursor = mMark;
                    while (!(cursor is Wall) && cursor != null)
                    {
                        listMultiTransactions.Add(cursor);
                        cursor = cursor.mPrevTransUnit;
                    }
                    foreach (TransactingUnit unit in listMultiTransactions)
                    {
                        unit.AbortTransacting();
                    }
                }
                // The parent's mark moves back before unlinking, so it never points at a unit
                // removed from the chain.
                if (mParentTransUnit.mMark == this)
                {
                    mParentTransUnit.mMark = mPrevTransUnit;
                }
                Detach();
                if (mParentTransUnit.mCurrentTransactingUnit == this)
                {
                    mParentTransUnit.mCurrentTransactingUnit = null;
                    // Reattaches the redo branch that AttachTo cached, so aborting an unfinished
                    // unit leaves redo history as it was.
                    mParentTransUnit.mMark.mNextTransUnit = mParentTransUnit.mMark.mCachedNextTransUnit;
                }
                //Scrub this transaction marker.
                mMark = null;
                return;
            }
            mCurrentTransactingUnit.AbortTransacting();
        }

        internal void AddTransaction(Transaction trans)
        {
            if (mCurrentTransactingUnit != null)
            {
                mCurrentTransactingUnit.AddTransaction(trans);
                return;
            }
            mTransactions.PushClosest(trans);
        }

        internal Transactions UndoItems
        {
            get
            {
                if (mCurrentTransactingUnit != null)
                {
                    return mCurrentTransactingUnit.UndoItems;
                }
                // When the mark rests on the wall there is nothing to undo, so an empty list is
                // returned instead of the wall's own transactions.
                if (mMark is Wall)
                {
                    return new Transactions(mTransactions.Application);
                }
                if (mMark == null)
                {
                    // A unit still being recorded, or the root itself, reports no undo items of
                    // its own.
                    if (mParentTransUnit == null || (mParentTransUnit.mCurrentTransactingUnit == this))
                    {
                        return new Transactions(mTransactions.Application);
                    }
                    return mTransactions;
                }
                return mMark.UndoItems;
            }
        }

        internal Transactions RedoItems
        {
            get
            {
                if (mCurrentTransactingUnit != null)
                {
                    return mCurrentTransactingUnit.RedoItems;
                }
                if (mMark == null)
                {
                    if (mParentTransUnit == null || (mParentTransUnit.mCurrentTransactingUnit == this))
                    {
                        return new Transactions(mTransactions.Application);
                    }
                    return mTransactions;
                }

                // No unit after the mark means nothing can be redone, so an empty list is
                // returned.
                if (mMark.mNextTransUnit == null)
                {
                    return new Transactions(mTransactions.Application);
                }
                return mMark.mNextTransUnit.RedoItems;
            }
        }

        internal void TruncateRedo()
        {
            // remove all mNextTransUnit branches to prevent traversal during Redo execution.
            if (mMark != null && mMark.mNextTransUnit != null)
            {
                // Unlinks the unit after the mark, making all later units unreachable by Redo.
                mMark.mNextTransUnit.Detach();
            }
        }

        internal void TruncateUndo()
        {
            //remove the mark, this will truncate the undo stack of transactions
            if (mMark != null && !(mMark is Wall))
            {
                TransactingUnit unit = mMark;
                TransactingUnit prev = unit.mPrevTransUnit;
                unit.Detach();
                mMark = prev;

                // Once the only step is gone the wall is dropped too, and the next
                // BeginTransacting builds a fresh one.
                if (mMark is Wall)
                {
                    mMark = null;
                    mFirstChildTransUnit = null;
                }
            }
        }

        internal void UndoForDiscardCurrentTransactions(bool previewOnly = false)
        {
            if (mCurrentTransactingUnit != null)
            {
                mCurrentTransactingUnit.UndoForDiscardCurrentTransactions(previewOnly);
                return;
            }

            // Walks from the end so removal by index does not shift entries not yet visited; with
            // previewOnly only preview transactions are discarded.
            for (int index = mTransactions.Count - 1; index >= 0; --index)
            {
                if (!previewOnly || mTransactions.GetAt(index).Preview)
                {
                    Transaction trans = mTransactions.RemoveAt(index);
                    if (trans != null)
                    {
                        trans.UndoForDiscard();
                    }
                }
            }
        }

        internal void UndoPreviewTransactions()
        {
            if (mCurrentTransactingUnit != null)
            {
                mCurrentTransactingUnit.UndoPreviewTransactions();
                return;
            }

            for (int index = mTransactions.Count - 1; index >= 0; --index)
            {
                if (mTransactions.GetAt(index).Preview)
                {
                    Transaction trans = mTransactions.RemoveAt(index);
                    if (trans != null)
                    {
                        try
                        {
                            // Set so previews that commit or abort during undo do not end the open
                            // multi-transaction.
                            mTransactions.Application.TransactionManager.IsUndoingOrRedoing = true;
                            trans.Undo();
                        }
                        finally
                        {
                            mTransactions.Application.TransactionManager.IsUndoingOrRedoing = false;
                        }
                    }
                }
            }
        }

        internal void Undo()
        {
            if (mCurrentTransactingUnit != null)
            {
                // While a unit is open, undo is passed to it only if it has completed nested
                // steps; otherwise nothing is undone.
                if (mCurrentTransactingUnit.mMark != null)
                {
                    mCurrentTransactingUnit.Undo();
                }
                return;
            }
            if (mMark == null)
            {
                // this can happen if the transaction level hierarchy is broken because of calls
                // being made to low level methods directly without corresponding start multi
                // transaction calls; the root, which has no parent, then has nothing to undo.
                if (mParentTransUnit != null && mParentTransUnit.mMark == this)
                {
                    try
                    {
                        this.mTransactions.Application.TransactionManager.IsUndoingOrRedoing = true;
                        UndoTransactions(mTransactions);
                    }
                    finally
                    {
                        this.mTransactions.Application.TransactionManager.IsUndoingOrRedoing = false;
                    }
                }

                return;
            }
            if (mMark is Wall)
            {
                return;
            }

            try
            {
                // The flag is held while switching documents so that any transaction created by
                // the switch is not treated as a new step.
                mTransactions.Application.TransactionManager.IsUndoingOrRedoing = true;
                if (mTransactions.Application.ActiveDocument != mMark.mDocument)
                {
                    mMark.mDocument.Activate();
                }
            }
            finally
            {
                mTransactions.Application.TransactionManager.IsUndoingOrRedoing = false;
            }
            // only do this for application level command transactions
            if (mParentTransUnit == null)
            {
                // Highlight and selection are cleared only at the root so nested steps do not
                // clear them repeatedly while one command is undone.
                mTransactions.Application.ActiveDocument.HighlightSet.Clear();
                mTransactions.Application.ActiveDocument.SelectionSet.Clear();
            }

            mMark.Undo();
            // only do this for application level command transactions
            if (mParentTransUnit == null)
            {
                mMark.mDocument.Dirty();
                // dirty the UI state when this unit undoes that way making the display reflect the state of the thunk.
                mTransactions.Application.CommandManager.UpdateUI();
                mTransactions.Application.ActiveDocument.Draw();
            }
            // The mark moves back one unit after the undo, so the undone unit becomes the first
            // redo step.
            mMark = mMark.mPrevTransUnit;
        }

        internal void Redo()
        {
            if (mCurrentTransactingUnit != null)
            {
                if (mCurrentTransactingUnit.mMark != null)
                {
                    mCurrentTransactingUnit.Redo();
                }
                return;
            }
            if (mMark == null)
            {
                // this can happen if the transaction level hierarchy is broken because of calls
                // being made to low level methods directly without corresponding start multi
                // transaction calls; the root, which has no parent, then has nothing to redo.
                if (mParentTransUnit != null && mParentTransUnit.mCurrentTransactingUnit != this)
                {
                    try
                    {
                        this.mTransactions.Application.TransactionManager.IsUndoingOrRedoing = true;
                        if (mTransactions.Application.ActiveDocument != mDocument)
                        {
                            this.mDocument.Activate();
                        }
                        RedoTransactions(mTransactions);
                    }
                    finally
                    {
                        this.mTransactions.Application.TransactionManager.IsUndoingOrRedoing = false;
                    }
                }

                return;
            }
            if (mMark.mNextTransUnit != null)
            {
                mMark.mNextTransUnit.Redo();

                if (mParentTransUnit == null)
                {
                    // Dirties the document the redone unit recorded into, which may differ from
                    // the active one.
                    mMark.mNextTransUnit.mDocument.Dirty();    //can't see what's being redone if actions are recorded to the wrong document
                    // dirty the UI state when this unit redoes that way making the display reflect the state of the thunk.
                    mTransactions.Application.CommandManager.UpdateUI();
                    mTransactions.Application.ActiveDocument.Draw();
                }
                // The mark advances only when a unit was actually redone; with nothing to redo it
                // stays put.
                mMark = mMark.mNextTransUnit;
            }
        }

        private void UndoTransactions(Transactions transactions)
        {
            // All three passes run between one suspend and resume so the document redraws once
            // after the whole undo.
            transactions.Application.ActiveDocument.DrawSuspend();

            // Each pass runs newest first, and every transaction's pre-step finishes before any
            // transaction is undone.
            for (int i = (transactions.Count - 1); i >= 0; --i)
            {
                transactions.GetAt(i).PreUndo();
            }

            for (int i = (transactions.Count - 1); i >= 0; --i)
            {
                transactions.GetAt(i).Undo();
            }

            for (int i = (transactions.Count - 1); i >= 0; --i)
            {
                transactions.GetAt(i).PostUndo();
            }

            transactions.Application.ActiveDocument.DrawResume(true);
        }

        private void RedoTransactions(Transactions transactions)
        {
            transactions.Application.ActiveDocument.DrawSuspend();

            // Redo runs oldest first, mirroring the reverse order used by undo.
            for (int i = 0; i < transactions.Count; ++i)
            {
                transactions.GetAt(i).PreRedo();
            }

            for (int i = 0; i < transactions.Count; ++i)
            {
                transactions.GetAt(i).Redo();
            }

            for (int i = 0; i < transactions.Count; ++i)
            {
                transactions.GetAt(i).PostRedo();
            }

            transactions.Application.ActiveDocument.DrawResume(true);
        }

        internal void RemoveTransactingUnits(Document doc)
        {
            TransactingUnit item = mFirstChildTransUnit;
            while (item != null)
            {
                // The wall is skipped; only real units are checked against the removed document.
                if (item is Wall)
                {
                    item = item.mNextTransUnit;
                    continue;
                }

                if (item.mDocument == doc)
                {
                    //Save next and prev.
                    TransactingUnit prev = item.mPrevTransUnit;
                    TransactingUnit next = item.mNextTransUnit;
                    item.Detach();

                    // A removed unit that was the mark hands the mark to its predecessor so undo
                    // resumes at the previous surviving step.
                    if (item.mParentTransUnit.mMark == item)
                    {
                        item.mParentTransUnit.mMark = prev;
                    }

                    // The chain is relinked around the removed unit; prev is never null because
                    // the wall always precedes it.
                    prev.mNextTransUnit = next;
                    if (next != null)
                    {
                        next.mPrevTransUnit = prev;
                    }

                    item = next;
                    continue;
                }

                item = item.mNextTransUnit;
            }

            if (mFirstChildTransUnit != null)
            {
                // If only the wall remains, the history is reset so the next multi-transaction
                // starts a new chain.
                if (mFirstChildTransUnit.mNextTransUnit == null)
                {
                    mFirstChildTransUnit = null;
                    mMark = null;
                }
            }
        }

        public TransactingUnit CurrentTransUnit
        {
            get { return mCurrentTransactingUnit; }
        }

        internal TransactingUnit LeafCurrentTransactingUnit
        {
            get
            {
                // Descends through open units; the root is its own leaf when none is open.
                if (mCurrentTransactingUnit == null)
                {
                    return this;
                }
                return mCurrentTransactingUnit.LeafCurrentTransactingUnit;
            }
        }

        internal Transactions CurrentTransactions
        {
            get
            {
                TransactingUnit leafTransUnit = this.LeafCurrentTransactingUnit;
                Transactions commitTarget = (leafTransUnit != null) ? leafTransUnit.mTransactions : new Transactions(mTransactions.Application);
                return commitTarget;
            }
        }

        internal Transactions MarkTransactions
        {
            get
            {
                TransactingUnit leafTransUnit = this.LeafCurrentTransactingUnit;
                Transactions commitTarget = (leafTransUnit != null && leafTransUnit.mMark != null) ? leafTransUnit.mMark.mTransactions : new Transactions(mTransactions.Application);
                return commitTarget;
            }
        }

        internal string GetUnitName()
        {
            return mUnitName;
        }

        internal bool ImplicitlyStarted
        {
            get { return mImplicitlyStarted; }
        }

        private void Detach()
        {
            if (mPrevTransUnit != null)
            {
                mPrevTransUnit.mNextTransUnit = null;
                mPrevTransUnit = null;
            }
        }

        private void AttachTo(TransactingUnit chainEnd)
        {
            if (chainEnd == null)
            {
                return;
            }
            // The previous follower is cached so an aborted unit can restore the redo branch it
            // displaced.
            chainEnd.mCachedNextTransUnit = chainEnd.mNextTransUnit;
            chainEnd.mNextTransUnit = this;
            mPrevTransUnit = chainEnd;
        }

        private TransactingUnit LastTransUnit()
        {
            TransactingUnit lastUnit = null;

            if (mFirstChildTransUnit != null)
            {
                lastUnit = mFirstChildTransUnit;
                for (; ; )
                {
                    TransactingUnit next = lastUnit.mNextTransUnit;
                    if (next == null)
                    {
                        break;
                    }
                    lastUnit = next;
                }
            }

            return lastUnit;
        }
    }

    /// <summary>
    /// Marks the start of a chain of transacting units; the undo mark rests on it
    /// when there is nothing left to undo.
    /// </summary>
    internal class Wall : TransactingUnit
    {
        internal Wall(Application app, TransactingUnit parent, string identifier = null)
            : base(app, parent, identifier)
        {
        }
    }
}
