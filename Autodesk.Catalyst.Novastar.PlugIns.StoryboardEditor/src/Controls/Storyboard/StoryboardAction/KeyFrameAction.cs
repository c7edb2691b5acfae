/*
 * A heads-up display control that shows the keyframe image in the storyboard action view. It draws
 * itself only in model draw contexts.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardAction
{
    internal class KeyFrameAction : Control
    {
        public KeyFrameAction(HeadsUpDisplay headsUpDisplay) : base(headsUpDisplay)
        {
            // The same keyframe image is passed for both image arguments, so the control looks the
            // same in either state.
            SetImages(PlugIn.Statics.StoryboardKeyframeForActionView, PlugIn.Statics.StoryboardKeyframeForActionView);
        }
        /// <summary>
        /// Layout has no work to do, but Draw still calls it on every pass.
        /// </summary>
        public void PerformLayout()
        {
            return;            
        }

        // Override Draw    
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;          
            PerformLayout();
            // Call the base class's Draw function only if it is a model view.
            if (modelContext != null)
            {
                base.Draw(context);
            }
        }
    }
}
