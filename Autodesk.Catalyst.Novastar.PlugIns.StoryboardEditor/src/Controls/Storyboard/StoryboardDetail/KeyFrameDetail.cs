/*
 * Draws a keyframe marker in the storyboard detail view. Its single Statics image is passed to
 * SetImages twice, so the same picture is used for both image slots. Draw calls PerformLayout
 * first, then draws the base control only for model draw contexts.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail
{
    class KeyFrameDetail : Control
    {
        public KeyFrameDetail(HeadsUpDisplay headsUpDisplay) : base(headsUpDisplay)
        {
            SetImages(Statics.StoryboardKeyframeForDetailView, Statics.StoryboardKeyframeForDetailView);
        }

        public void PerformLayout()
        {

        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;

            // Layout runs on every draw, before the context type is checked.
            PerformLayout();

            // The cast result is used only as a type check, and any context that is not a
            // ModelHeadsUpDisplayDrawContext leaves the control undrawn.
            if(modelContext != null)
            {
                base.Draw(context);
            }
        }
    }
}
