/*
 * Draws the thumbnail-view drop-indicator image at half opacity on the heads-up display; it holds
 * no state, and its layout step does nothing.
 */
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls
{
    public class DropIndicator : Control
    {
        #region Constructors

        /// <summary>
        /// Uses the same bitmap for both images, so highlighting does not change how the indicator
        /// looks.
        /// </summary>
        public DropIndicator(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            SetImages(
                Statics.DropIndicatorForThumbnailView,
                Statics.DropIndicatorForThumbnailView);
        }

        #endregion

        public void PerformLayout()
        {
        }

        #region HeadsUpDisplayItem

        /// <summary>
        /// Nothing is drawn unless the context is a model draw context. The half-opacity attribute
        /// wraps only this control's base drawing and is popped straight after.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext drawContext = context as ModelHeadsUpDisplayDrawContext;

            PerformLayout();

            if (drawContext != null)
            {
                drawContext.PushAttribute(OpacityAttribute.AbsoluteHalf);
                base.Draw(context);
                drawContext.PopAttribute();
            }
        }

        #endregion
    }
}
