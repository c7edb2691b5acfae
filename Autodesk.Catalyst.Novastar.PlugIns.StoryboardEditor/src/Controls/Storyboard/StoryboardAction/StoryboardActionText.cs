/*
 * A text control that shows a storyboard action's name. It reuses the text behaviour of the
 * sequence-entry base class and changes only the images. The constructor sets the images for
 * normal display. SetInplaceEditImage sets the images the in-place edit control uses for each
 * selection and highlight state.
 */
using System;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Events;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Transactions;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardAction
{
    /// <summary>
    /// Class of AV Name control to show on Storyboard Action
    /// </summary>
    internal class StoryboardActionText : StoryboardSequenceEntryText
    {
        public StoryboardActionText(HeadsUpDisplay headsUpDisplay, StoryboardAction storyboardAction)
            : base(headsUpDisplay, storyboardAction)
        {
            // The highlighted image is passed first and the normal image second.
            SetImages(PlugIn.Statics.StoryboardAVNameNormalHighlighted, PlugIn.Statics.StoryboardAVNameNormal); 
        }

        /// <summary>
        /// Active and normal states share one image: the selected image when selected, the normal
        /// image when unselected. Only the highlight states and the text-editing state have
        /// separate images.
        /// </summary>
        protected override void SetInplaceEditImage()
        {
            mInPlaceEditControl.ImageForSelectedActive = PlugIn.Statics.StoryboardAVNameSelected;
            mInPlaceEditControl.ImageForSelectedHighlight = PlugIn.Statics.StoryboardAVNameSelectedHighlighted;
            mInPlaceEditControl.ImageForSelectedNormal = PlugIn.Statics.StoryboardAVNameSelected;
            mInPlaceEditControl.ImageForUnselectedActive = PlugIn.Statics.StoryboardAVNameNormal;
            mInPlaceEditControl.ImageForUnselectedHighlight = PlugIn.Statics.StoryboardAVNameNormalHighlighted;
            mInPlaceEditControl.ImageForUnselectedNormal = PlugIn.Statics.StoryboardAVNameNormal;
            // The text-editing state has its own image, separate from the other selected states.
            mInPlaceEditControl.ImageForSelectedEditText = PlugIn.Statics.StoryboardAVNameSelectedEdit;
        }
    }
}
