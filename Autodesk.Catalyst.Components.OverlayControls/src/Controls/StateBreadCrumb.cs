/*
 * A left-side breadcrumb that flips its heads-up display between Normal and Minimized on each
 * click. It then swaps its icon and forces a redraw.
 */
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.OverlayControls.PlugIn;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    public class StateBreadCrumb : BreadCrumb
    {
        public StateBreadCrumb(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay, BreadCrumbLocation.Left)
        {
            // Starts with the same icon UpdateIcon picks for the Normal state.
            Icon = Statics.State_Minimized;
            Tag = HeadsUpDisplay;
        }

        public override void OnClick(Core.Utility.PathedObject pathToObject)
        {
            base.OnClick(pathToObject);

            Invalidate();
        }

        /// <summary>
        /// The state is changed before UpdateIcon runs, because the icon is chosen from the new
        /// state; Draw(true) then repaints the document.
        /// </summary>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            var state = GetNextState(HeadsUpDisplay.State);
            HeadsUpDisplay.State = state;

            UpdateIcon();
            Invalidate();
            HeadsUpDisplay.Document.Draw(true);
        }

        /// <summary>
        /// Minimized and Normal swap; any other state goes to Normal.
        /// </summary>
        private HeadsUpDisplayState GetNextState(HeadsUpDisplayState currentState)
        {
            switch (currentState)
            {
                case HeadsUpDisplayState.Minimized:
                    return HeadsUpDisplayState.Normal;

                case HeadsUpDisplayState.Normal:
                    return HeadsUpDisplayState.Minimized;

                default:
                    return HeadsUpDisplayState.Normal;
            }
        }

        /// <summary>
        /// The icon shows the state a click will switch to; states other than Normal and Minimized
        /// leave the icon unchanged.
        /// </summary>
        private void UpdateIcon()
        {
            switch (HeadsUpDisplay.State)
            {
                case HeadsUpDisplayState.Normal:
                    Icon = Statics.State_Minimized;
                    break;

                case HeadsUpDisplayState.Minimized:
                    Icon = Statics.State_Normal;
                    break;
            }
        }
    }
}
