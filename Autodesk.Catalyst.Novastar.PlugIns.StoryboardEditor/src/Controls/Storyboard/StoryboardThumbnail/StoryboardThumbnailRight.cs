/*
 * Draws the right-hand edge image of a storyboard thumbnail and forwards mouse actions on it to
 * that thumbnail. The image switches between its normal and selected versions on every draw
 * through PerformLayout, so it follows the thumbnail's Selected flag. A left click selects the
 * thumbnail, a double click activates it, and a right mouse-up selects it if needed and then shows
 * its context menu. The piece itself reports as not selectable, so selection is held only by the
 * thumbnail.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail
{
 
    public class StoryboardThumbnailRight : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
    {
        StoryboardThumbnail mStoryboardThumbnail;

        public StoryboardThumbnailRight(Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplay headsUpDisplay, StoryboardThumbnail storyboardThumbnail)
        : base(headsUpDisplay)
        {
            mStoryboardThumbnail = storyboardThumbnail;

            // Starts with the normal image; the first draw corrects it if the thumbnail is already
            // selected.
            SetImages(Statics.StoryboardTVRightNormal, Statics.StoryboardTVRightNormal);
        }
        #region METHODS

        public void PerformLayout()
        {
            if (mStoryboardThumbnail.Selected)
                SetImages(Statics.StoryboardTVRightSelected, Statics.StoryboardTVRightSelected);
            else
                SetImages(Statics.StoryboardTVRightNormal, Statics.StoryboardTVRightNormal);
        }
        #endregion

        #region PROPERTIES
        public StoryboardSequenceEntryControl StoryboardSequenceEntryControl
        {
            // The thumbnail is returned as a StoryboardSequenceEntryControl.
            get { return mStoryboardThumbnail; }
        }
        #endregion

        #region IHeadsUpDisplayItem Interface Implementation
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only model HUD contexts are handled; in any other context nothing is drawn.
            ModelHeadsUpDisplayDrawContext mhdd = context as ModelHeadsUpDisplayDrawContext;
            if (mhdd == null)
                return;

            PerformLayout();
            base.Draw(context);
        }

        #endregion

        #region MOUSE EVENT HANDLERS
        public override void OnHighlightBegin(Autodesk.Catalyst.Components.Core.Utility.PathedObject pathToObject)
        {
            // Only passes the highlight on to the base class.
            base.OnHighlightBegin(pathToObject);
        }
        public override void OnMouseEventClick(Autodesk.Catalyst.Components.Framework.Events.MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                mStoryboardThumbnail.Select();
        }
        public override void OnMouseEventDoubleClick(Autodesk.Catalyst.Components.Framework.Events.MouseEventContext context)
        {
            // A double click activates the thumbnail with any mouse button, since the button is
            // not checked.
            mStoryboardThumbnail.Activate();
        }
        public override void OnMouseEventUp(Autodesk.Catalyst.Components.Framework.Events.MouseEventContext context)
        {
            // The base handling runs first, then the right-button selection and context menu.
            base.OnMouseEventUp(context);

            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (!mStoryboardThumbnail.Selected)
                    mStoryboardThumbnail.Select();

                mStoryboardThumbnail.ShowContextMenu();
            }
        }
        #endregion
    }
}
