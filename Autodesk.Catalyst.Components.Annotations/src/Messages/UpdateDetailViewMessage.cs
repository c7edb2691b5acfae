/*
 * A message that refreshes a detail view's image while the snapshot that owns it is active.
 * Process runs only when the sheet's active trait layer is an ordinary snapshot. It suspends
 * drawing and pauses the primary leader's events, activates the owner snapshot, updates the image
 * with the stored scale and mask-position flags, then restores the earlier layer, events and
 * drawing in reverse order. CanCoexist compares only the detail view and the owner snapshot.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Core.Math;


namespace Autodesk.Catalyst.Components.Annotations.Messages
{
    public class UpdateDetailViewMessage : Message
    {
        public UpdateDetailViewMessage(DetailView detailView, Snapshot ownerSnapshot, bool applyScale = false, bool useMaskPosition = false)
        {
            mDetailView = detailView;
            mOwnerSnapshot = ownerSnapshot;
            mApplyScale = applyScale;
            mUseMaskPosition = useMaskPosition;
        }

        /// <summary>
        /// Returns false only when the other message is also an UpdateDetailViewMessage for the
        /// same detail view and the same owner snapshot; the scale and mask flags are not compared.
        /// </summary>
        public override bool CanCoexist(Message existingMessage)
        {
            UpdateDetailViewMessage other = existingMessage as UpdateDetailViewMessage;
            if (other == null)
                return true;

            return (other.mDetailView != mDetailView || other.mOwnerSnapshot != mOwnerSnapshot);
        }

        public override bool Process()
        {
            var traitSystem = mDetailView.Document.ActiveSheet.TraitSystem;
            // Returns false with no side effects when there is no trait system, when a detail-view
            // snapshot or its preview is active, or when the active layer is not a Snapshot.
            if (traitSystem == null || traitSystem.ActiveTraitLayer is DetailViewSnapshot
                || traitSystem.ActiveTraitLayer is PreviewDetailViewSnapshot
                || !(traitSystem.ActiveTraitLayer is Snapshot)) 
            {
                //Not needed for deatil view snapshot preview
                return false;
            }
            // Drawing is suspended and leader events are paused before the owner snapshot is
            // activated, and both are undone only after the original layer is back.
            mDetailView.Document.DrawSuspend();
            mDetailView.Leaders.PrimaryLeader.LeaderEvents.IncrementPauses();
            // Make sure the snapshot that owns the detail has been activated.
            TraitLayer originalActiveTrait = traitSystem.ActivateTraitLayer(mOwnerSnapshot);
            // Update the detail view.
            mDetailView.UpdateDetailViewImage(mApplyScale,mUseMaskPosition);
            // Restore the original active trait.
            traitSystem.ActivateTraitLayer(originalActiveTrait);
            // The pauses are decremented, not reset, so any pause held by other code is kept.
            mDetailView.Leaders.PrimaryLeader.LeaderEvents.DecrementPauses();
            mDetailView.Document.DrawResume(false);
            return true;
        }

        private DetailView mDetailView;
        private Snapshot mOwnerSnapshot;
        private bool mApplyScale;
        private bool mUseMaskPosition;
    }
}
