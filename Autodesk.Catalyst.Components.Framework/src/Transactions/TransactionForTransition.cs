/*
 * Captures a transition's description, duration and acceleration at construction as the
 * before-state, and again at Commit as the after-state. Undo and UndoForDiscard write back the
 * before-values, and Redo writes the after-values. The transaction must therefore be created
 * before the transition is edited and committed after it. Abort restores the before-values before
 * notifying the manager.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Utilities;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    public class TransactionForTransition : Transaction
    {
        Transition mTransition;
        string mInitialDescription;
        string mFinalDescription;
        double mInitialDuration;
        double mFinalDuration;
        TransitionAcceleration mInitialAcceleration;
        TransitionAcceleration mFinalAcceleration;

        public TransactionForTransition(TransactionManager transactionManager, Transition transition) 
                : base(transactionManager, transition.Document)
        {
            mTransition = transition;
            mInitialDescription = transition.Description;
            mInitialDuration    = transition.Duration;
            mInitialAcceleration = transition.Acceleration;
        }

        public override void Undo()
        {
            mTransition.Description = mInitialDescription;
            mTransition.Duration = mInitialDuration;
            mTransition.Acceleration = mInitialAcceleration;
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            // Until Commit runs, the final fields still hold their default values, so Redo only
            // restores the edited state after Commit has captured it.
            mTransition.Description = mFinalDescription;
            mTransition.Duration = mFinalDuration;
            mTransition.Acceleration = mFinalAcceleration;
        }

        public override uint Size
        {
            get
            {
                return 0;
            }
        }

        public override void Commit()
        {
            mFinalDescription = mTransition.Description;
            mFinalDuration = mTransition.Duration;
            mFinalAcceleration = mTransition.Acceleration;
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
