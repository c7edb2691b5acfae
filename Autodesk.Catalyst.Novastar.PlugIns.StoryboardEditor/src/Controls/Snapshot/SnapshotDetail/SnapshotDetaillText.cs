/*
 * Supplies the text entry for a snapshot detail, keeping the base sequence-entry text behaviour
 * and only replacing the images its in-place edit control shows.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

    public class SnapshotDetaillText : SnapshotSequenceEntryText
    {
        /// <summary>
        /// Passes both arguments unchanged to the base constructor and adds no state of its own.
        /// </summary>
        public SnapshotDetaillText(HeadsUpDisplay headsUpDisplay, SnapshotDetail snapshotThumbnail)
            : base(headsUpDisplay, snapshotThumbnail)
        {
        }

        protected override void SetInplaceEditImage()
        {
            // Active and normal states share one image for each selection state, so only the
            // highlighted and text-editing states look different.
            mInPlaceEditControl.ImageForSelectedActive         = Statics.SnapshotDVNameSelected;
            mInPlaceEditControl.ImageForSelectedHighlight      = Statics.SnapshotDVNameSelectedHighlighted;
            mInPlaceEditControl.ImageForSelectedNormal         = Statics.SnapshotDVNameSelected;
            mInPlaceEditControl.ImageForUnselectedActive       = Statics.SnapshotDVNameNormal;
            mInPlaceEditControl.ImageForUnselectedHighlight    = Statics.SnapshotDVNameNormalHighlighted;
            mInPlaceEditControl.ImageForUnselectedNormal       = Statics.SnapshotDVNameNormal;
            mInPlaceEditControl.ImageForSelectedEditText       = Statics.SnapshotDVNameSelectedEdit;
        }
    }
}
