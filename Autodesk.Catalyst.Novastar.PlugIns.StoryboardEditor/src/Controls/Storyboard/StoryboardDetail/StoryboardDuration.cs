/*
 * Duration icon for the detail storyboard view whose frame images follow the selection state of
 * the owning sequence entry control. Each PerformLayout swaps in the selected or normal image pair
 * before the base class positions the sprite, and the constructor starts with the normal pair.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail
{
   public class StoryboardDuration : DurationControl
   {
      public StoryboardDuration(HeadsUpDisplay headsUpDisplay, SequenceEntryControl control, double duration)
         : base(headsUpDisplay, control, duration)
      {
         SetImages(Statics.StoryboardDVTopRightNormalHighlighted, Statics.StoryboardDVTopRightNormal);
      }

      public override void PerformLayout()
      {
         // This is checked on every layout, which Draw triggers, so the images follow selection
         // changes without any event.
         if (SequenceEntryControl.Selected)
         {
            SetImages(Statics.StoryboardDVTopRightSelectedHighlighted, Statics.StoryboardDVTopRightSelected);
         }
         else
         {
            SetImages(Statics.StoryboardDVTopRightNormalHighlighted, Statics.StoryboardDVTopRightNormal);
         }

         base.PerformLayout();
      }

      public override string UniqueIdentifier
      {
         get
         {
            return Globals.StoryboardDurationIcon;
         }
      }
   }
}
