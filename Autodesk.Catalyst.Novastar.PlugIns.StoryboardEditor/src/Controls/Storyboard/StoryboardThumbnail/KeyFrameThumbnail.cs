/*
 * Overlay control that shows the keyframe image in the storyboard thumbnail view. The same image
 * is passed for both image states, so highlighting does not change its look. Draw calls the empty
 * PerformLayout and then lets the base class draw only for model heads-up display contexts.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail
{
    using Autodesk.Catalyst.Components.Display.Geometry;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

    /// <summary>
    /// Keyframe thumbnail.
    /// </summary>
    internal class KeyFrameThumbnail : Control
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="headsUpDisplay">Heads up display.</param>
        public KeyFrameThumbnail(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            // Both arguments are the same image, so the highlighted and normal states look
            // identical.
            this.SetImages(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardKeyframeForThumbnailView, Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardKeyframeForThumbnailView);
        }

        /// <summary>
        /// Perform layout for the control.
        /// </summary>
        public void PerformLayout()
        {

        }

        /// <summary>
        /// Draw control.
        /// </summary>
        /// <param name="context">Draw context.</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext drawContext = context as ModelHeadsUpDisplayDrawContext;

            // Layout runs for every context, before the type check. Its body is empty, so it
            // currently has no effect.
            this.PerformLayout();

            // For contexts other than ModelHeadsUpDisplayDrawContext, nothing is drawn.
            if (drawContext != null)
            {
                base.Draw(context);
            }
        }
    }
}
