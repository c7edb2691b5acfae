/*
 * Overlay control that draws a visible or invisible icon for a sequence entry and toggles
 * visibility on left click. mStatus is the state it shows. Each Draw calls PerformLayout, which
 * overwrites mStatus from the entry's snapshot or storyboard. A left click flips mStatus and
 * writes it to every snapshot or storyboard entry in the storyboard selection set whose visibility
 * differs. Each such change gets its own transaction inside one multi-transaction labelled with
 * the resource text in UNDO.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls
{
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Display.Geometry;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;

    /// <summary>
    /// StatusControl for sequence entry control.
    /// </summary>
    public class StatusControl : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
    {
        /// <summary>
        /// UNDO
        /// </summary>
        private static readonly string UNDO = Resources.TxnModifyStatus;

        /// <summary>
        /// PADDING
        /// </summary>
        public static readonly Margins PADDING = new Margins(3, 2, 4, 2);

        /// <summary>
        /// is visible sprite.
        /// </summary>
        private ImageSprite mVisibleSprite;

        /// <summary>
        /// is invisible sprite.
        /// </summary>
        private ImageSprite mInVisibleSprite;

        /// <summary>
        /// Sequence entry control.
        /// </summary>
        private SequenceEntryControl mSequenceEntryControl;

        /// <summary>
        /// status.
        /// </summary>
        private bool mStatus = true;

        /// <summary>
        /// StatusControl constructor.
        /// </summary>
        /// <param name="headsUpDisplay">The headsUpDisplay object.</param>
        /// <param name="sequenceEntryControl">The sequenceEntryControl object.</param>
        /// <param name="status">status</param>
        public StatusControl(HeadsUpDisplay headsUpDisplay, SequenceEntryControl sequenceEntryControl, bool status)
         : base(headsUpDisplay)
        {
            // The status argument is only the starting value. The first PerformLayout replaces it
            // when the entry wraps a snapshot or a storyboard.
            this.mSequenceEntryControl = sequenceEntryControl;
            this.mStatus = status;
            // Both sprites are created once and only repositioned later. Draw picks one of them
            // from mStatus.
            this.mVisibleSprite = new ImageSprite(GlobalStorageProvider.Instance, Statics.Visibility_Enabled);
            this.mInVisibleSprite = new ImageSprite(GlobalStorageProvider.Instance, Statics.Visibility_Disabled);
        }

        /// <summary>
        /// The SequenceEntryControl.
        /// </summary>
        public SequenceEntryControl SequenceEntryControl
        {
            get { return this.mSequenceEntryControl; }
        }

        /// <summary>
        /// PerformLayout.
        /// </summary>
        public virtual void PerformLayout()
        {
            // The sprites keep their own width and height and are only moved to the control's
            // origin, shifted by PADDING.Left and PADDING.Top. For example, with Extents at (100,
            // 50) the sprite lands at (100 + PADDING.Left, 50 + PADDING.Top).
            this.mVisibleSprite.Extents = new Rectangle(
                this.Extents.X + StatusControl.PADDING.Left,
                this.Extents.Y + StatusControl.PADDING.Top,
                this.mVisibleSprite.Extents.Width,
                this.mVisibleSprite.Extents.Height);

            this.mInVisibleSprite.Extents = new Rectangle(
                this.Extents.X + StatusControl.PADDING.Left,
                this.Extents.Y + StatusControl.PADDING.Top,
                this.mInVisibleSprite.Extents.Width,
                this.mInVisibleSprite.Extents.Height);

            // The model is treated as the source of truth on every layout. For an entry that is
            // neither a snapshot nor a storyboard, mStatus keeps its constructor or last clicked
            // value.
            SnapshotSequenceEntry snapshotSequenceEntry = this.mSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;
            if (snapshotSequenceEntry != null)
            {
                this.mStatus = snapshotSequenceEntry.Snapshot.Visible;
            }

            StoryboardSequenceEntry storyboardSequenceEntry = this.mSequenceEntryControl.SequenceEntry as StoryboardSequenceEntry;
            if (storyboardSequenceEntry != null)
            {
                this.mStatus = storyboardSequenceEntry.Storyboard.Visible;
            }
        }

        /// <summary>
        /// get the IsSelectable of StatusControl
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// draw
        /// </summary>
        /// <param name="context">The draw context.</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Contexts that are not ModelHeadsUpDisplayDrawContext draw nothing, not even the base
            // control.
            ModelHeadsUpDisplayDrawContext hudDrawCtx = context as ModelHeadsUpDisplayDrawContext;

            if (hudDrawCtx != null)
            {
                // Layout runs before drawing so that both the sprite position and mStatus are
                // current for this frame.
                this.PerformLayout();

                base.Draw(context);
                // The icon is drawn fully opaque, whatever opacity the surrounding drawing uses.
                // The pop below restores the previous attribute, and the push and pop must stay
                // paired.
                hudDrawCtx.PushAttribute(OpacityAttribute.AbsoluteOpaque);
                if (this.mStatus)
                {
                    hudDrawCtx.Draw(this.mVisibleSprite);
                }
                else
                {
                    hudDrawCtx.Draw(this.mInVisibleSprite);
                }

                hudDrawCtx.PopAttribute();
            }
        }

        /// <summary>
        /// The mouse event begin highlight.
        /// </summary>
        /// <param name="pathToObject">object path.</param>
        public override void OnHighlightBegin(Autodesk.Catalyst.Components.Core.Utility.PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
        }

        /// <summary>
        /// The mouse event click.
        /// </summary>
        /// <param name="context">The mouse event context.</param>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            // Only the left button toggles. Other buttons are ignored here, and a subclass handles
            // the right button on mouse-up.
            if (context.MouseEventArgs.Button == MouseButtons.Left)
            {
                // The owning entry is selected first if it is not already selected, and only then
                // is the status toggled.
                if (!this.mSequenceEntryControl.Selected)
                {
                    this.mSequenceEntryControl.Select();
                }

                // The flipped value becomes the target for all selected entries. Clicking a
                // visible icon sets mStatus to false, every selected entry that is visible is
                // hidden, and entries already hidden are left alone.
                this.mStatus = !this.mStatus;
                this.UpdateSequenceEntryStatus();
            }
        }

        private void UpdateSequenceEntryStatus()
        {
            // The selection set comes from the heads-up display's document. If it is missing, the
            // method returns without opening a transaction, and the next PerformLayout resets
            // mStatus from the model.
            StoryboardSelectionSet objSet = (StoryboardSelectionSet)base.HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            if (objSet == null)
            {
                return;
            }

            TransactionManager tm = base.HeadsUpDisplay.Application.TransactionManager;
            // All changes from one click are grouped under a single multi-transaction named with
            // the UNDO resource text.
            tm.StartMultiTransaction(base.HeadsUpDisplay.Document, UNDO);
            foreach (Autodesk.Catalyst.Components.Core.Utility.PathedObject pathObj in objSet)
            {
                SnapshotSequenceEntry snapshotEntry = pathObj.Object as SnapshotSequenceEntry;
                if (snapshotEntry != null)
                {
                    // Only entries whose current visibility differs get a transaction, so entries
                    // already in the target state add nothing to the group.
                    if (snapshotEntry.Snapshot.Visible != this.mStatus)
                    {
                        // For each change the order is: create the transaction, add it to the
                        // multi-transaction, set Visible, then commit.
                        Autodesk.Catalyst.Components.Framework.Transactions.TransactionForSnapshotSequenceEntry transSq = new Autodesk.Catalyst.Components.Framework.Transactions.TransactionForSnapshotSequenceEntry(tm, snapshotEntry);
                        transSq.UserName = UNDO;
                        tm.AddToMultiTransaction(transSq);
                        snapshotEntry.Visible = this.mStatus;
                        transSq.Commit();
                    }
                }

                StoryboardSequenceEntry storyboardEntry = pathObj.Object as StoryboardSequenceEntry;
                if (storyboardEntry != null)
                {
                    if (storyboardEntry.Storyboard.Visible != this.mStatus)
                    {
                        // Unlike the snapshot branch, this transaction gets no UserName.
                        Autodesk.Catalyst.Components.Framework.Transactions.TransactionForStoryboardSequenceEntry transSts = new Autodesk.Catalyst.Components.Framework.Transactions.TransactionForStoryboardSequenceEntry(tm, storyboardEntry);
                        tm.AddToMultiTransaction(transSts);
                        storyboardEntry.Visible = this.mStatus;
                        transSts.Commit();
                    }
                }
            }

            // The multi-transaction is ended even when no entry changed.
            tm.EndMultiTransaction();
        }
    }
}
