/*
 * Specializes the snapshot sequence entry text for thumbnails by assigning its own name images to
 * the inherited in-place edit control; construction and all other behavior stay with the base
 * class.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail
{
  public class SnapshotThumbnailText : SnapshotSequenceEntryText
  {
    public SnapshotThumbnailText( HeadsUpDisplay headsUpDisplay, SnapshotThumbnail snapshotThumbnail ) : base( headsUpDisplay, snapshotThumbnail )
    {
    }

    protected override void SetInplaceEditImage()
    {
      // Active and normal states share one image for selected entries and another for unselected
      // ones, so only the highlighted and text-editing states look different.
      mInPlaceEditControl.ImageForSelectedActive = Statics.SnapshotTVNameSelected;
      mInPlaceEditControl.ImageForSelectedHighlight = Statics.SnapshotTVNameSelectedHighlighted;
      mInPlaceEditControl.ImageForSelectedNormal = Statics.SnapshotTVNameSelected;
      mInPlaceEditControl.ImageForUnselectedActive = Statics.SnapshotTVNameNormal;
      mInPlaceEditControl.ImageForUnselectedHighlight = Statics.SnapshotTVNameNormalHighlighted;
      mInPlaceEditControl.ImageForUnselectedNormal = Statics.SnapshotTVNameNormal;
      mInPlaceEditControl.ImageForSelectedEditText = Statics.SnapshotTVNameSelectedEdit;
    }
  }
}
