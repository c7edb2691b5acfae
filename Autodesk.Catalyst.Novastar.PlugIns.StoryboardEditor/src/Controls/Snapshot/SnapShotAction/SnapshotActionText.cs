/*
 * Shows the name label of a snapshot action. It passes the SnapshotAction to the base
 * sequence-entry text control and supplies the action name images from Statics, both for the plain
 * label and for the in-place edit control.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapShotAction
{
    class SnapshotActionText : SnapshotSequenceEntryText
    {
        public SnapshotActionText(HeadsUpDisplay headsUpDisplay, SnapshotAction snapshotAction)
            : base(headsUpDisplay, snapshotAction)
        {
            SetImages(Statics.SnapshotAVNameNormalHighlighted, Statics.SnapshotAVNameNormal);
        }

        protected override void SetInplaceEditImage()
        {
            // Active and normal states share one image, both when selected and when unselected.
            // Only the highlight and edit-text states use different images.
            mInPlaceEditControl.ImageForSelectedActive = Statics.SnapshotAVNameSelected;
            mInPlaceEditControl.ImageForSelectedHighlight = Statics.SnapshotAVNameSelectedHighlighted;
            mInPlaceEditControl.ImageForSelectedNormal = Statics.SnapshotAVNameSelected;
            mInPlaceEditControl.ImageForUnselectedActive = Statics.SnapshotAVNameNormal;
            mInPlaceEditControl.ImageForUnselectedHighlight = Statics.SnapshotAVNameNormalHighlighted;
            mInPlaceEditControl.ImageForUnselectedNormal = Statics.SnapshotAVNameNormal;
            mInPlaceEditControl.ImageForSelectedEditText = Statics.SnapshotAVNameSelectedEdit;
        }
    }
}
