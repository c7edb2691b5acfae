/*
 * Shows a snapshot entry's name as an editable text box and writes edits back as undoable renames.
 * The constructor builds an InPlaceEditControl and subscribes to its events. Each Draw first
 * re-syncs selection, extents and text from the owning SnapshotSequenceEntryControl, then draws
 * the edit control as a hit-test item. A left click on an unselected entry selects it, a later
 * click starts editing, and a right mouse-up selects if needed and opens the context menu. When
 * editing ends, the name is checked and applied either to this entry alone or to every entry in
 * the storyboard selection set.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using static Autodesk.Catalyst.Components.Display.Geometry.Text;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Cat = Autodesk.Catalyst.Components.Core.Utility;
using System.Text.RegularExpressions;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot
{
    public abstract class SnapshotSequenceEntryText : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
    {
        protected InPlaceEditControl mInPlaceEditControl;
        private SnapshotSequenceEntryControl mSnapshotSequenceEntryControl;

        #region CONSTANT
        /// <summary>
        /// Passed to the edit control as MaxInputCount, so at most 256 characters can be typed into
        /// a name.
        /// </summary>
        private static int MAX_SNAPSHOTNAME_COUNT = 256;
        #endregion
        #region UNDONAME STRINGS
        /// <summary>
        /// Undo labels: the first names a single snapshot rename, the second the grouped rename of
        /// a multi-selection.
        /// </summary>
        private static readonly string UNDONAME = Properties.Resources.TxnModifySnapshotName;
        private static readonly string UNDONAMEMULTI = Properties.Resources.TxnModifyMultiNames;
        #endregion



        public SnapshotSequenceEntryText(HeadsUpDisplay headsUpDisplay, SnapshotSequenceEntryControl snapshotThumbnail)
            : base(headsUpDisplay)
        {
            // Must be assigned before InitializeInPlaceEditControl, which reads the entry's
            // snapshot name through this field.
            mSnapshotSequenceEntryControl = snapshotThumbnail;
            SetImages(Statics.SnapshotTVNameNormalHighlighted,Statics.SnapshotTVNameNormal);
            // The initializer calls the abstract SetInplaceEditImage, so a subclass override runs
            // before the subclass constructor body and cannot rely on fields that body assigns.
            InitializeInPlaceEditControl();
        }

        #region METHODS
        public void PerformLayout()
        {
            // Copies the parent's selection and this control's extents onto the edit control, and
            // caps its width at this control's width.
            mInPlaceEditControl.Selected = mSnapshotSequenceEntryControl.Selected;
            mInPlaceEditControl.Extents = Extents;
            mInPlaceEditControl.MaxWidth = Extents.Width;
            // The text is only reassigned when it differs from the snapshot's DisplayName, so a
            // name changed elsewhere appears on the next draw.
            if (mInPlaceEditControl.Text != mSnapshotSequenceEntryControl.Snapshot.DisplayName)
                mInPlaceEditControl.Text = mSnapshotSequenceEntryControl.Snapshot.DisplayName;
            //update regardless of state so when the text button is resized when not selected
            //it still updates the inplace edit
        }

        protected abstract void SetInplaceEditImage();

        #endregion

        #region IHeadsUpDisplayItem Interface

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only model HUD contexts are handled; in any other context nothing is drawn at all,
            // not even the base control.
            ModelHeadsUpDisplayDrawContext mhdd = context as ModelHeadsUpDisplayDrawContext;
            if (mhdd == null)
                return;
            // Layout runs on every draw, so size and selection changes are picked up without a
            // separate layout pass.
            PerformLayout();
            if (mInPlaceEditControl != null)
            {
                // The push and pop bracket the edit control's drawing so hits in its area resolve
                // to it and reach the handlers below.
                mhdd.PushHitTestItem(mInPlaceEditControl);
                mInPlaceEditControl.Draw(context);
                mhdd.PopHitTestItem();
            }
        }
        public override string UniqueIdentifier
        {
            get
            {
                // The edit control is given this same identifier during initialization.
                return Globals.SnapshotThumbnailText;
            }
        }
        #endregion
        private void mInPlaceEditControl_TextEndEdit(object sender, System.EventArgs e)
        {
            // The storyboard selection set is looked up by its fixed key, and the handler stops
            // when the set is absent.
            StoryboardSelectionSet sequenceList
                    = (StoryboardSelectionSet)
                    HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            //if nothing selected (snapshot directly moved to "Off" and was still in edit mode
            if (sequenceList == null) return;
            string inEditName = mInPlaceEditControl.Text;
            // Names containing any of \ / : * ? < > " | are rejected silently. For example, "a:b"
            // leaves the snapshot name unchanged, and the next PerformLayout puts the old name
            // back in the box.
            string regEx9 = "[\\\\/:*?<>\"|]";
           
            if (Regex.IsMatch(inEditName, regEx9))
                return;

            // With zero or one selected item, only this control's own entry is renamed, whatever
            // the set holds.
            if (sequenceList.Count <= 1)
            {
                SnapshotSequenceEntry snapshotSequenceEntry = mSnapshotSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;

                // An unchanged name skips the transaction, so no empty undo step is recorded.
                if (snapshotSequenceEntry != null && snapshotSequenceEntry.Snapshot != null
                && snapshotSequenceEntry.Snapshot.DisplayName != mInPlaceEditControl.Text)
                {

                    // The transaction is started before DisplayName is assigned and committed
                    // after, so the rename is recorded under the UNDONAME label.
                    Transaction txnRename = new TransactionForSnapshot(HeadsUpDisplay.Application.TransactionManager,
                       mSnapshotSequenceEntryControl.Snapshot);
                    txnRename.UserName = UNDONAME;
                    HeadsUpDisplay.Application.TransactionManager.StartTransaction(
                    HeadsUpDisplay.Document, txnRename);


                    snapshotSequenceEntry.Snapshot.DisplayName = mInPlaceEditControl.Text;
                    txnRename.Commit();
                }
            }
            else
            {
                TransactionManager transactionManager = HeadsUpDisplay.Application.TransactionManager;
                // Every selected entry gets the same text. For example, three selected items all
                // become "Shot A": snapshots through DisplayName, storyboards through Name, and
                // other objects are skipped.
                transactionManager.StartMultiTransaction(HeadsUpDisplay.Document, UNDONAMEMULTI, null, false);

                foreach(Cat.PathedObject p in sequenceList)
                {
                SnapshotSequenceEntry snapshotSequenceEntry = p.Object as SnapshotSequenceEntry;
                if (snapshotSequenceEntry != null)
                {
                    // Each per-entry transaction joins the multi-transaction before its change and
                    // is committed after it. Unlike the single path, there is no unchanged-name
                    // check here.
                    TransactionForSnapshot tfs = new TransactionForSnapshot(transactionManager, snapshotSequenceEntry.Snapshot);
                  transactionManager.AddToMultiTransaction(tfs, false);
                    snapshotSequenceEntry.Snapshot.DisplayName = mInPlaceEditControl.Text;
                    tfs.Commit();
                }
                StoryboardSequenceEntry storyboardSequenceEntry = p.Object as StoryboardSequenceEntry;
                if (storyboardSequenceEntry != null)
                {
                    TransactionForStoryboard tfs = new TransactionForStoryboard(transactionManager, storyboardSequenceEntry.Storyboard);
                    transactionManager.AddToMultiTransaction(tfs, false);
                    storyboardSequenceEntry.Storyboard.Name = mInPlaceEditControl.Text;
                    tfs.Commit();
                }}
                // Closes the multi-transaction opened above, which every per-entry transaction was
                // added to.
                transactionManager.EndMultiTransaction(null, TransactionManager.TransactingUnitLevel.Max);
            }

        }
        private void mInPlaceEditControl_Click(object sender, MouseEventContext context)
        {
            // The first left click on an unselected entry only selects it; a left click on an
            // already selected entry begins editing.
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (!mSnapshotSequenceEntryControl.Selected)
                    mSnapshotSequenceEntryControl.Select();
                else
                    mInPlaceEditControl.BeginEdit();
            }

        }
        private void mInPlaceEditControl_MouseUp(object sender, MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {

                // The entry is selected first, so the context menu opens with this entry in the
                // selection.
                if (!mSnapshotSequenceEntryControl.Selected)
                    mSnapshotSequenceEntryControl.Select();

                mSnapshotSequenceEntryControl.ShowContextMenu();
            }
        }

        private void InitializeInPlaceEditControl()
        {
            // Configures an editable, fixed-size box with centred, top-aligned text and input
            // capped at MAX_SNAPSHOTNAME_COUNT.
            mInPlaceEditControl = new Autodesk.Catalyst.Components.OverlayControls.Controls.InPlaceEditControl(HeadsUpDisplay);
            mInPlaceEditControl.Text = (mSnapshotSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry).Snapshot.DisplayName;
            mInPlaceEditControl.Readonly = false;
            mInPlaceEditControl.SizeFixed = true;
            mInPlaceEditControl.Alignment = TextAlignment.Center;
            mInPlaceEditControl.VerticalAlignment = VerticalTextAlignment.Top;
            mInPlaceEditControl.SetMaxInputCount = true;
            mInPlaceEditControl.MaxInputCount = MAX_SNAPSHOTNAME_COUNT;
            
            SetInplaceEditImage();
            mInPlaceEditControl.UniqueIdentifier = UniqueIdentifier;
            mInPlaceEditControl.Border = new Margins(2, 2, 0, 2);
            AdviseEditControlEvents();
        }

        private void AdviseEditControlEvents()
        {
            // Called once from initialization.
            mInPlaceEditControl.TextEndEdit += new EventHandler(mInPlaceEditControl_TextEndEdit);
            mInPlaceEditControl.Click += new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_Click);
            mInPlaceEditControl.MouseUp += new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_MouseUp);
        }
        private void UnAdviseEditControlEvents()
        {
            // Removing with newly created delegates still works, because delegates for the same
            // method and target compare equal.
            mInPlaceEditControl.TextEndEdit -= new EventHandler(mInPlaceEditControl_TextEndEdit);
            mInPlaceEditControl.Click -= new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_Click);
            mInPlaceEditControl.MouseUp -= new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_MouseUp);
        }

    }
}
