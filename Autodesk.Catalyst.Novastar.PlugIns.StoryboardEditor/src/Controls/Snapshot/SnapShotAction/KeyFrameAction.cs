/*
 * Shows a keyframe image as an overlay control in a heads-up display. The constructor loads the
 * shared keyframe bitmap for both image states, resetImages swaps in a caller's bitmap the same
 * way, and Draw paints only for model draw contexts.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapShotAction
{
    #region Using Directives

    using System.Drawing;

    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;

    #endregion
    /// <summary>
    /// Keyframe thumbnail.
    /// </summary>
    internal class KeyFrameAction : Control
    {
        public KeyFrameAction(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            SetImages(Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.KeyframeForActionView, Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.KeyframeForActionView);
        }

        public void PerformLayout()
        {
        }
        /// <summary>
        /// Passes the same bitmap for both images given to SetImages, matching the constructor, so
        /// the control looks the same in either state.
        /// </summary>
        public void resetImages(Bitmap newBitmap)
        {
            SetImages(newBitmap, newBitmap);
        }

        /// <summary>
        /// Draw the keyframe.
        /// </summary>
        /// <param name="context">The drawing context to use.</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelHeadsUpDisplayDrawContext = context as ModelHeadsUpDisplayDrawContext;

            PerformLayout();
            // Draw contexts other than the model kind paint nothing, though PerformLayout still
            // runs first.
            if (modelHeadsUpDisplayDrawContext != null)
            {
                base.Draw(context);
            }
        }

    }
}
