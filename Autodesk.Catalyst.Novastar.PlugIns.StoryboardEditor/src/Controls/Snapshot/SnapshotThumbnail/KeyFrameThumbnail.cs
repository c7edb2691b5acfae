/*
 * Draws a fixed indicator image over a thumbnail, the key-frame image by default. The image can be
 * swapped for another bitmap, and nothing is drawn for non-model contexts.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail
{
    public class KeyFrameThumbnail : Control
    {
        #region Constructors

        /// <summary>
        /// Starts with the key-frame image for both states.
        /// </summary>
        public KeyFrameThumbnail(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            SetImages(
                Statics.KeyFrameThumbnailView,
                Statics.KeyFrameThumbnailView);
        }

        #endregion

        // +ScopeEdit[4171022]
        public void resetImages(
            Bitmap newBitmap)
        {
            // Both images get the same bitmap, so highlighting does not change the look.
            SetImages(
                newBitmap,
                newBitmap);
        }
        // -ScopeEdit[4171022]

        public void PerformLayout()
        {
        }

        #region HeadsUpDisplayItem

        /// <summary>
        /// Layout does nothing, and the base draw runs only for a model draw context.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext drawContext = context as ModelHeadsUpDisplayDrawContext;

            PerformLayout();

            if (drawContext != null)
            {
                base.Draw(context);
            }
        }

        #endregion
    }
}
