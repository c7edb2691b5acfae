/*
 * Undo record for adding a storyboard sequence entry under its parent storyboard. Commit records
 * the entry's position in the parent's sequence, and Redo puts it back at that position. Undo
 * takes the entry out, and first moves the active storyboard and snapshot to the parent if they
 * lie inside the entry. Abort undoes and then reports to the manager.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Transactions
{
    public class TransactionForCreateStoryboardSequenceEntry : Transaction
    {
        private StoryboardSequenceEntry mStoryboardSequenceEntry;
        /// <summary>
        /// Position in the parent's sequence, captured at Commit. It is 0 until then.
        /// </summary>
        private int mStoryboardSequenceEntryIndex;

        public TransactionForCreateStoryboardSequenceEntry(TransactionManager transactionManager, StoryboardSequenceEntry storyboardSequenceEntry)
            : base(transactionManager, storyboardSequenceEntry.Document)
        {
            mStoryboardSequenceEntry = storyboardSequenceEntry;
        }

        /// <summary>
        /// Resolved from the application's active document on every access, not from the document
        /// given to the base constructor.
        /// </summary>
        protected IllustrationDocument IllustrationDocument
        {
            get
            {
                return base.Application.ActiveDocument as IllustrationDocument;
            }
        }

        protected IllustrationSheet IllustrationSheet
        {
            get
            {
                return IllustrationDocument.ActiveSheet as IllustrationSheet;
            }
        }

        public override void Undo()
        {
            // The sheet's active storyboard is moved off the entry before removal, but only when
            // the entry has a parent to move to.
            if (mStoryboardSequenceEntry.ContainStoryboard(IllustrationSheet.ActiveStoryboardSequenceEntry) && mStoryboardSequenceEntry.Parent != null)
            {
                IllustrationSheet.ActiveStoryboardSequenceEntry = mStoryboardSequenceEntry.Parent;
                // If the active snapshot's storyboard also lies inside the entry, the parent's
                // first snapshot becomes active.
                if (mStoryboardSequenceEntry.ContainStoryboard(IllustrationSheet.ActiveSnapshotSequenceEntry.Parent))
                {
                    IllustrationSheet.ActiveSnapshotSequenceEntry = mStoryboardSequenceEntry.Parent.FirstSnapshotEntry;
                }
            }
            mStoryboardSequenceEntry.Parent.Storyboard.Sequence.Remove(mStoryboardSequenceEntry);
            IllustrationDocument.Draw();
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            mStoryboardSequenceEntry.Parent.Storyboard.Sequence.Insert(mStoryboardSequenceEntry, mStoryboardSequenceEntryIndex);
            IllustrationDocument.Draw();
        }

        public override uint Size
        {
            get
            {
                // Always reports a size of 0 to the manager.
                return 0u;
            }
        }

        public override void Commit()
        {
            // Captured just before commit. For example, if IndexOf returns 2, Redo inserts the
            // entry back at 2.
            mStoryboardSequenceEntryIndex = mStoryboardSequenceEntry.Parent.Storyboard.Sequence.IndexOf(mStoryboardSequenceEntry);
            base.TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Abort takes the entry out through Undo before telling the manager.
            Undo();
            base.TransactionManager.AbortTransaction(this);
        }
    }
}
