/*
 * Status control for the top-left cell of a storyboard entry's timing row. It is built from the
 * entry's visibility flag and picks its highlighted and plain images by the entry's selection
 * state on each layout. A right-button release selects the entry, if it is a
 * StoryboardSequenceEntryControl and not yet selected, and then opens its context menu.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail
{
    class StoryboardStatusControl : StatusControl
    {
        public StoryboardStatusControl(HeadsUpDisplay headsUpDisplay, StoryboardSequenceEntryControl sequenceEntryControl, bool status)
            : base(headsUpDisplay, sequenceEntryControl, status) 
        {
            // Starts with the unselected images until the first layout checks the selection.
            SetImages(Statics.StoryboardDVTopLeftNormalHighlighted, Statics.StoryboardDVTopLeftNormal);
        }

        public override string UniqueIdentifier
        {
            get { return Globals.StoryboardVisbility; }
        }

        public override void PerformLayout()
        {
            // Runs after the base layout, so this image choice is the last one made in the layout
            // pass.
            base.PerformLayout();
            if (SequenceEntryControl.Selected)
            {
                SetImages(Statics.StoryboardDVTopLeftSelectedHighlighted, Statics.StoryboardDVTopLeftSelected);
            }
            else
            {
                SetImages(Statics.StoryboardDVTopLeftNormalHighlighted, Statics.StoryboardDVTopLeftNormal);
            }
        }

        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);

            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                // The cast gives null for other kinds of entry control, and no menu is shown then.
                StoryboardSequenceEntryControl currentStoryboard = SequenceEntryControl as StoryboardSequenceEntryControl;

                if (currentStoryboard != null)
                {
                    if (!currentStoryboard.Selected)
                    {
                        currentStoryboard.Select();
                    }

                    currentStoryboard.ShowContextMenu();
                }
            }

        }
    }
}
