/*
 * Supplies the name text element of a storyboard thumbnail. It reuses the sequence-entry text
 * behaviour of its base and replaces only the images that the in-place edit control draws.
 */
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Properties;
using Autodesk.Catalyst.Components.Framework;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail
{
    /// <summary>
    /// A text sub-element for the StoryboardThumbnail.
    /// </summary>
    public class StoryboardThumbnailText : StoryboardSequenceEntryText
    {
        public StoryboardThumbnailText(HeadsUpDisplay headsUpDisplay, StoryboardThumbnail storyboardThumbnail) : base(headsUpDisplay, storyboardThumbnail)
        {
        }

        /// <summary>
        /// Sets an image for each selected and unselected state. Active and normal share one image
        /// in each group, so only highlighting changes the look.
        /// </summary>
        protected override void SetInplaceEditImage()
        {
            mInPlaceEditControl.ImageForSelectedActive = Statics.StoryboardTVNameSelected;
            mInPlaceEditControl.ImageForSelectedHighlight = Statics.StoryboardTVNameSelectedHiglighted;
            mInPlaceEditControl.ImageForSelectedNormal = Statics.StoryboardTVNameSelected;

            mInPlaceEditControl.ImageForUnselectedActive = Statics.StoryboardTVNameNormal;
            mInPlaceEditControl.ImageForUnselectedHighlight = Statics.StoryboardTVNameNormalHighlighted;
            mInPlaceEditControl.ImageForUnselectedNormal = Statics.StoryboardTVNameNormal;

            // Editing the text gets its own image.
            mInPlaceEditControl.ImageForSelectedEditText = Statics.StoryboardTVNameSelectedEdit;
        }
    }
}
