using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    /// Encapsulates the state a Callout to support undo/redo.
    /// </summary>
    public class TransactionForCutCallout : Framework.Objects.Transaction
    {
        /// <summary>
        /// Construct a transaction object.
        /// </summary>
        public TransactionForCutCallout(TransactionManager transactionManager, Callout callout)
            : base(transactionManager, callout.Document)
        {
            mCallout = callout;
            mInitialPosition = callout.Position;

            foreach (var leader in mCallout.Leaders)
            {
                // Leaders are keyed by object reference, so Undo acts only on the leaders that
                // existed when the transaction was created.
                mInitialLeaderPositions.Add(new KeyValuePair<Leader, Point3d>(leader, leader.StartPoint));

                if( leader.ArrowHead.IsAssociative)
                {
                    // Records each associative arrowhead's attachment so Undo can reattach it
                    // after the cut detaches it.
                    mArrowheadList.Add(new KeyValuePair<Arrowhead, Core.Utility.PathedObject>(leader.ArrowHead, leader.ArrowHead.AssociatedObject));
                }
            }
        }

        /// <summary>
        /// Revert the object to the state before this transaction occurred.
        /// </summary>
        public override void Undo()
        {
            mCallout.Position = mInitialPosition;
            foreach (var keyValuePair in mInitialLeaderPositions)
            {
                keyValuePair.Key.StartPoint = keyValuePair.Value;
            }

            foreach (var keyValuePair in mArrowheadList)
            {
                keyValuePair.Key.SetAssociatedObject(keyValuePair.Value);
            }

            // The display node must be force-updated, otherwise the restored positions would not
            // repaint.
            this.Refresh();
        }

        /// <summary>
        /// A transaction to be discarded and will not be redone or undon. Deferral of work is usefull in some cases were the transaction performs work 
        /// helpfull to undo and redo or performs work that is not helpfull to undo or redo but will not re-done if the transaction is mOnlyDiscarded.
        /// </summary>
        public override void UndoForDiscard()
        {
            Undo();
        }

        /// <summary>
        /// Reexecute the action that was undone.
        /// </summary>
        public override void Redo()
        {
            mCallout.Position = mFinalPosition;
            foreach (var keyValuePair in mFinalLeaderPositions)
            {
                keyValuePair.Key.StartPoint = keyValuePair.Value;
            }

            foreach (var keyValuePair in mArrowheadList)
            {
                // Redo detaches every recorded arrowhead, matching the state after the cut.
                keyValuePair.Key.RemoveAssociatedObject(false);
            }

            this.Refresh();

        }

        /// <summary>
        /// The maximum size of objects owned by this transaction. Not all transactions will have a size; however, transactions that own a lot of
        /// memory can override this property to prevent them from exceeding the maximum size of transactions in the transaction manager.
        /// </summary>
        public override uint Size
        {
            get { return 0; }
        }

        /// <summary>
        /// Finalize any pending state from initialization, commit the transaction, and report the transaction to the transaction
        /// manager.
        /// </summary>
        public override void Commit()
        {
            // Final state is read here, so any edits made after Commit are not covered by Redo.
            mFinalPosition = mCallout.Position;
            foreach (var lead in mCallout.Leaders)
            {
                mFinalLeaderPositions.Add(new KeyValuePair<Leader, Point3d>(lead, lead.StartPoint));
            }
            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Revert any changes that occurred during the course of the transaction back to their state
        /// prior to the start of the transaction then report that the transaction was aborted.
        /// </summary>
        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        private void Refresh()
        {
            var pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(mCallout);
            var factoryUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, UpdateFlags.Render | UpdateFlags.ForceUpdate);
            pathedObject.Object.GraphicsFactory.Update(factoryUpdateRequest);
        }

        private Callout mCallout;
        private Point3d mInitialPosition = Point3d.kOrigin;
        private List<KeyValuePair<Arrowhead, PathedObject>> mArrowheadList = new List<KeyValuePair<Arrowhead, PathedObject>>();
        private List<KeyValuePair<Leader, Point3d>> mInitialLeaderPositions = new List<KeyValuePair<Leader, Point3d>>();
        private Point3d mFinalPosition = Point3d.kOrigin;
        private List<KeyValuePair<Leader, Point3d>> mFinalLeaderPositions = new List<KeyValuePair<Leader, Point3d>>();
    }
}
