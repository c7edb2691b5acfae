using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    /// <summary>
    /// Changes made to a snapshot: its traits and its name, description, duration and
    /// visibility. Make it before the changes (it keeps the snapshot as it was) and commit it
    /// after them (it keeps the snapshot as it became).
    /// </summary>
    public class TransactionForSnapshot : Transaction
    {
        private Snapshot mSnapshot;
        private State mInitial;
        private State mFinal;

        /// <summary>
        /// What a snapshot holds at one time.
        /// </summary>
        private class State
        {
            public TraitLayer Traits;
            public string DisplayName;
            public string Description;
            public double Duration;
            public bool Visible;
            public bool Hidden;

            public State(Snapshot snapshot)
            {
                Traits = snapshot.TransientClone();
                DisplayName = snapshot.DisplayName;
                Description = snapshot.Description;
                Duration = snapshot.Duration;
                Visible = snapshot.Visible;
                Hidden = snapshot.Hidden;
            }

            public void Restore(Snapshot snapshot)
            {
                snapshot.Clear();
                Traits.CopyTo(snapshot);
                snapshot.DisplayName = DisplayName;
                snapshot.Description = Description;
                snapshot.Duration = Duration;
                snapshot.Visible = Visible;
                snapshot.Hidden = Hidden;
                snapshot.Dirty = true;
            }
        }

        public TransactionForSnapshot(TransactionManager transactionManager, Snapshot snapshot)
            : base(transactionManager, snapshot.Document)
        {
            mSnapshot = snapshot;
            mInitial = new State(snapshot);
        }

        public Snapshot Snapshot
        {
            get { return mSnapshot; }
        }

        public override void Undo()
        {
            Restore(mInitial);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            if (mFinal != null)
            {
                Restore(mFinal);
            }
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            mFinal = new State(mSnapshot);
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// Gives the snapshot a state back. While it is the layer in effect, the owners of the traits
        /// that change are told before and after, as TraitSystem.ActivateState tells them (a step's
        /// trait system state, undone after this, then finds nothing changed).
        /// </summary>
        private void Restore(State state)
        {
            TraitSystem traitSystem = Document != null && Document.ActiveSheet != null ? Document.ActiveSheet.TraitSystem : null;
            bool active = traitSystem != null && traitSystem.ActiveTraitLayer == mSnapshot;
            TraitLayerStack before = active ? new TraitLayerStack(mSnapshot.TransientClone()) : null;
            TraitLayerStack after = active ? new TraitLayerStack(state.Traits) : null;
            if (active)
                traitSystem.CompareTraitLayerStacks(before, after, new TraitLayerStackNotifyChangeComparer(ValueChangedTiming.Before));
            state.Restore(mSnapshot);
            InvalidateFlattenedLayer();
            if (active)
                traitSystem.CompareTraitLayerStacks(before, after, new TraitLayerStackNotifyChangeComparer(ValueChangedTiming.After));
        }

        private void InvalidateFlattenedLayer()
        {
            if (Document != null && Document.ActiveSheet != null && Document.ActiveSheet.TraitSystem != null &&
                Document.ActiveSheet.TraitSystem.TraitLayerStack != null)
            {
                Document.ActiveSheet.TraitSystem.TraitLayerStack.InvalidateFlattenedLayer();
            }
        }
    }

    /// <summary>
    /// Changes to the state of a trait system (which trait layers are active and stacked). Make
    /// it before the changes and commit it after them.
    /// </summary>
    public class TransactionForTraitSystemState : Transaction
    {
        private TraitSystem mTraitSystem;
        private TraitSystemState mInitial;
        private TraitSystemState mFinal;

        public TransactionForTraitSystemState(TransactionManager transactionManager, Document document, TraitSystem traitSystem)
            : base(transactionManager, document)
        {
            mTraitSystem = traitSystem;
            mInitial = traitSystem.GetState();
        }

        public TraitSystem TraitSystem
        {
            get { return mTraitSystem; }
        }

        public override void Undo()
        {
            mTraitSystem.ActivateState(mInitial);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            if (mFinal != null)
            {
                mTraitSystem.ActivateState(mFinal);
            }
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            mFinal = mTraitSystem.GetState();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
