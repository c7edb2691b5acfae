using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Control = Autodesk.Catalyst.Components.OverlayControls.Controls.Control;

// DESCRIPTION
//
// This class is the heads-up display object that displays the thumbnail
// of the storyboard snapshot and the thumbnail overlays buttons

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail
{
    /// <summary>
    /// This is the storyboard HUD control that represents the area where the
    /// storyboard's thumbnail displays the snapshot.
    /// </summary>
    public class StoryboardDetailLeft : Control
    {
        /// <summary>
        /// The owning detail; its selection state drives this control's image and receives its
        /// mouse actions.
        /// </summary>
        private StoryboardDetail mStoryboardDetail;

        /// <summary>
        /// This is the constructor for the StoryboardDetailLeft.
        /// </summary>
        /// <param name="headsUpDisplay">The heads up display</param>
        /// <param name="storyboardDetail">The storyboard detail that owns this control</param>
        public StoryboardDetailLeft(
            HeadsUpDisplay headsUpDisplay,
            StoryboardDetail storyboardDetail
            ) : base(headsUpDisplay)
        {
            // store parent for future relative layout
            mStoryboardDetail = storyboardDetail;

            // here is where you would replace these images with something different
            SetImages(
                PlugIn.Statics.StoryboardDVLeftNormal,
                PlugIn.Statics.StoryboardDVLeftNormal
                );
        }

        /// <summary>
        /// This functions layouts the storyboard based on whether it is selected.
        /// </summary>
        public void PerformLayout()
        {
            // Both image slots get the same picture, so only selection changes how this area
            // looks.
            if (mStoryboardDetail.Selected)
            {
                SetImages(
                    PlugIn.Statics.StoryboardDVLeftSelected,
                    PlugIn.Statics.StoryboardDVLeftSelected
                    );
            }
            else
            {
                SetImages(
                    PlugIn.Statics.StoryboardDVLeftNormal,
                    PlugIn.Statics.StoryboardDVLeftNormal
                    );
            }
        }

        /// <summary>
        /// This property returns the storyboardSequenceEntryControl that is
        /// part of the storyboard detail.
        /// </summary>
        public StoryboardSequenceEntryControl StoryboardSequenceEntryControl
        {
            get { return mStoryboardDetail; }
        }

        /// <summary>
        /// This property returns whether this control should be selectable.
        /// </summary>
        public override bool IsSelectable
        {
            // This area is never selected itself; clicks select the owning detail instead.
            get { return false; }
        }

        /// <summary>
        /// This method performs the actual drawing of the heads up display details.
        /// </summary>
        /// <param name="context">this is the drawContext for a given heads up display</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only model draw contexts draw this control. Layout runs on each draw so the image
            // always matches the current selection.
            var modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                PerformLayout();

                base.Draw(context);
            }
        }

        /// <summary>
        /// This function handles the scenario when the HUD detail becomes highlit
        /// </summary>
        /// <param name="pathToObject">The object's path</param>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
        }

        /// <summary>
        /// This function handles mouse click event
        /// </summary>
        /// <param name="context">The mouse event context</param>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            // Only the left button selects; other buttons are ignored here.
            if (context.MouseEventArgs.Button == MouseButtons.Left)
            {
                mStoryboardDetail.Select();
            }
        }

        /// <summary>
        /// This function handles mouse double click event
        /// </summary>
        /// <param name="context">The mouse event context</param>
        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            // Double click activates the detail whatever button was used.
            mStoryboardDetail.Activate();
        }

        /// <summary>
        /// This function handles mouse up event
        /// </summary>
        /// <param name="context">The mouse event context</param>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);
            // Right button up selects the detail first if needed, so the context menu applies to
            // this entry.
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                if (!mStoryboardDetail.Selected)
                {
                    mStoryboardDetail.Select();
                }
                mStoryboardDetail.ShowContextMenu();
            }
        }
    }
}
