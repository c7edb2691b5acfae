/*
 * Fades a heads-up display in and out as the cursor's proximity changes, by overriding the
 * proximity callback of its base behavior. The parameterless constructor uses a range of 96.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Contains proximity fading behavior.
    /// </summary>
    public class ContextMenuFadeBehavior : HeadsUpDisplayProximityBehavior
    {
        #region Constructors and Destructors

        public ContextMenuFadeBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay,
                   96)
        {
        }

        public ContextMenuFadeBehavior(HeadsUpDisplay headsUpDisplay, uint proximity)
            : base(headsUpDisplay,
                   proximity)
        {
        }

        #endregion

        #region HeadsUpDisplayProximityBehavior Overrides

        protected override void OnProximity(float proximity)
        {
            // Callbacks for a display whose document is not the active one change nothing.
            if (HeadsUpDisplay.Document != HeadsUpDisplay.Application.ActiveDocument)
            {
                return;
            }

            // Proximity 0 gives opacity 0.25, 0.5 gives 0.625, and 1 gives full opacity.
            float newOpacity = 0.25f + (proximity * 0.75f);

            // The document is redrawn only when the opacity actually changes.
            if (HeadsUpDisplay.Opacity != newOpacity)
            {
                HeadsUpDisplay.Opacity = newOpacity;
                HeadsUpDisplay.Document.Draw();
            }
        }
        #endregion
    }
}
