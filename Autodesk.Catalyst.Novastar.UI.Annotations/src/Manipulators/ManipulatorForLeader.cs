/*
 * Drives a leader's anchor handle through an AnchorModifier. OnBegin enables the modifier, when
 * CanOperate allows, and subscribes to its drag events; OnEnd unsubscribes and disables it. A drag
 * begins by opening a TransactionForLeader, and each move sets the leader's start point to the
 * modifier's position. The drag end writes the final position, sets or clears the arrowhead's
 * association, then starts and commits the transaction and redraws the document. The three drag
 * handlers share mTransaction, which is null outside a drag.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators
{
    /// <summary>
    /// The handle of a leader's anchor: dragging it moves the anchor, onto the part under the mouse
    /// (the leader then follows the part) or into space, as one undo step.
    /// </summary>
    public class ManipulatorForLeader : Manipulator
    {
        private readonly Leader mLeader;
        private readonly AnchorModifier mAnchorModifier;
        private TransactionForLeader mTransaction;
        /// <summary>
        /// When this is false, OnBegin and OnEnd leave the modifier's Enabled state alone, but the
        /// drag events are still subscribed and handled.
        /// </summary>
        private bool mCanOperate = true;

        public ManipulatorForLeader(ModelDocument document, Leader leader)
            : base(document)
        {
            mLeader = leader;
            // The modifier starts at the leader's current start point and with the arrowhead's
            // current associativity.
            mAnchorModifier = new AnchorModifier(document, leader.StartPoint, leader.ArrowHead.IsAssociative);
        }

        public Leader Leader
        {
            get { return mLeader; }
        }

        public bool CanOperate
        {
            get { return mCanOperate; }
            set { mCanOperate = value; }
        }

        public override Modifier Modifier
        {
            get { return mAnchorModifier; }
        }

        public override void OnBegin()
        {
            if (mCanOperate)
            {
                mAnchorModifier.Enabled = true;
            }
            mAnchorModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin;
            mAnchorModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove;
            mAnchorModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd;
        }

        public override void OnEnd()
        {
            mAnchorModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin;
            mAnchorModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove;
            mAnchorModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd;
            if (mCanOperate)
            {
                mAnchorModifier.Enabled = false;
            }
        }

        public override void OnSuspend()
        {
            mAnchorModifier.OnSuspend(true);
        }

        public override void OnResume()
        {
            mAnchorModifier.OnResume();
        }

        private void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            // The transaction is created at drag begin, before any move has changed the leader.
            mTransaction = new TransactionForLeader(Document.Application.TransactionManager, mLeader);
        }

        private void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            mLeader.StartPoint = mAnchorModifier.CurrentPosition;
        }

        private void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            // A drag end with no open transaction is ignored, so one drag never commits twice.
            if (mTransaction == null)
            {
                return;
            }
            mLeader.StartPoint = mAnchorModifier.CurrentPosition;
            // If the anchor is dropped on a pathed object, the arrowhead becomes associated with
            // it. If it is dropped in space, any existing association is removed, and an arrowhead
            // that was never associated is left as it is.
            if (mAnchorModifier.IsAttached && mAnchorModifier.AttachedPathedObject != null)
            {
                mLeader.ArrowHead.SetAssociatedObject(mAnchorModifier.AttachedPathedObject);
            }
            else if (mLeader.ArrowHead.IsAssociative)
            {
                mLeader.ArrowHead.RemoveAssociatedObject();
            }
            // The transaction is started only after all changes are applied. It is then committed
            // and cleared, so the next drag opens a new one.
            Document.Application.TransactionManager.StartTransaction(Document, mTransaction);
            mTransaction.Commit();
            mTransaction = null;
            Document.Draw();
        }
    }
}
