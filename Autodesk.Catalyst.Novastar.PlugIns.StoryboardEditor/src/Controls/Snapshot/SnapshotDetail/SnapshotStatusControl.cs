/*
 * Snapshot-specific visibility toggle for a snapshot sequence entry. The constructor starts it
 * with the normal top-left image pair. Each layout first runs the base layout, which positions the
 * sprites and syncs the status, then picks the selected or normal pair from the owning entry
 * control's selection state. A right-button release selects the entry if needed and opens that
 * entry's context menu.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail
{
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
    public class SnapshotStatusControl : StatusControl
    {
        public SnapshotStatusControl(HeadsUpDisplay headsUpDisplay, SnapshotSequenceEntryControl sequenceEntryControl, bool status)
            : base(headsUpDisplay, sequenceEntryControl, status)
        {
            // The normal image pair is used until the first layout, which may switch it to the
            // selected pair.
            this.SetImages(Statics.SnapshotDVTopLeftNormalHighlighted, Statics.SnapshotDVTopLeftNormal);
        }

        /// <summary>
        /// public override string UniqueIdentifier.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Globals.SnapshotVisbility;
            }
        }

        /// <summary>
        /// PerformLayout.
        /// </summary>
        public override void PerformLayout()
        {
            base.PerformLayout();

            // The base Draw calls this virtual PerformLayout on every draw. The image pair
            // therefore follows selection changes at each redraw without any extra notification.
            if (this.SequenceEntryControl.Selected)
            {
                this.SetImages(Statics.SnapshotDVTopLeftSelectedHighlighted, Statics.SnapshotDVTopLeftSelected);
            }
            else
            {
                this.SetImages(Statics.SnapshotDVTopLeftNormalHighlighted, Statics.SnapshotDVTopLeftNormal);
            }
        }

        /// <summary>
        /// OnMouseEventUp Override.
        /// </summary>
        /// <param name="context">mouse event context.</param>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            // The base handling runs first. Left-button toggling happens on click in the base
            // class, so only the right button is handled here.
            base.OnMouseEventUp(context);
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                // If the owning control is not a SnapshotSequenceEntryControl, a right-button
                // release does nothing beyond the base handling.
                SnapshotSequenceEntryControl seControl = this.SequenceEntryControl as SnapshotSequenceEntryControl;
                if (seControl != null)
                {
                    // The entry is selected before ShowContextMenu is called whenever it was not
                    // already selected.
                    if (!seControl.Selected)
                    {
                        seControl.Select();
                    }

                    seControl.ShowContextMenu();
                }
            }
        }
    }
}
