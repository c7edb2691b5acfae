/*
 * Supplies the editable name text for a storyboard detail entry. It reuses the base sequence-entry
 * text behaviour and only chooses which static images the in-place edit control shows for each
 * selection, highlight and edit state.
 */
using Autodesk.Catalyst.Components.Model;

using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Novastar.Components.Documents;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail
{
    class StoryboardDetailText : StoryboardSequenceEntryText
    {
        /// <summary>
        /// Hands the display and detail entry straight to the base class and keeps no state of its
        /// own.
        /// </summary>
        public StoryboardDetailText(
        HeadsUpDisplay headsUpDisplay,
        StoryboardDetail storyboardThumbnail
        )
            : base(
            headsUpDisplay,
            storyboardThumbnail)
        {
        }

        /// <summary>
        /// Sets seven image properties on the inherited edit control, one for each combination of
        /// selection, highlight and editing.
        /// </summary>
        protected override void SetInplaceEditImage()
        {
            // Selected active and selected normal share one image, so only highlighting changes
            // the look while selected.
            mInPlaceEditControl.ImageForSelectedActive = global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardDVNameSelected;
            mInPlaceEditControl.ImageForSelectedHighlight = global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardDVNameSelectedHighlighted;
            mInPlaceEditControl.ImageForSelectedNormal = global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardDVNameSelected;

            // Unselected states follow the same pattern: active and normal share an image, and
            // only highlight differs.
            mInPlaceEditControl.ImageForUnselectedActive = global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardDVNameNormal;
            mInPlaceEditControl.ImageForUnselectedHighlight = global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardDVNameNormalHighlighted;
            mInPlaceEditControl.ImageForUnselectedNormal = global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardDVNameNormal;
            // Editing the text uses its own image, separate from the six display states.
            mInPlaceEditControl.ImageForSelectedEditText = global::Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardDVNameSelectedEdit;
        }
    }
}
