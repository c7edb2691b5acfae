/*
 * Duration control for a transition entry that draws with the transition's right-hand images. It
 * swaps between the selected and normal sets according to the entry's selection before the base
 * layout runs. It reports the transition duration icon identifier as its own.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Transition
{
    public class TransitionDuration : DurationControl
    {
        public TransitionDuration(HeadsUpDisplay headsUpDisplay, SequenceEntryControl control, double duration)
            : base(headsUpDisplay, control, duration)
        {
            SetImages(Statics.TransitionRightNormalHighlighted, Statics.TransitionRightNormal);
            // The padding is set once here; later layouts only change the images.
            Padding = new Margins(3, 4, 4, 3);
        }

        public override void PerformLayout()
        {
            // Images are chosen before base.PerformLayout, so the base layout works with the
            // images for the current selection.
            if (SequenceEntryControl.Selected)
            {
                SetImages(Statics.TransitionRightSelectedHighlighted, Statics.TransitionRightSelected);
            }
            else
            {
                SetImages(Statics.TransitionRightNormalHighlighted, Statics.TransitionRightNormal);
            }
            base.PerformLayout();
        }

        public override string UniqueIdentifier
        {
            get { return Globals.TransitionDurationIcon; }
        }
        
    }
}
