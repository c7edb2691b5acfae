/*
 * Draws the right-hand piece of a storyboard's detail view, whose image follows the owning
 * storyboard's selection state, and forwards mouse input to that storyboard. A left click selects
 * it, a double click activates it, and a right mouse-up selects it if needed and opens its context
 * menu. The piece itself reports that it cannot be selected.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Control = Autodesk.Catalyst.Components.OverlayControls.Controls.Control;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail
{
    public class StoryboardDetailRight : Control
    {
        #region Constructors

        public StoryboardDetailRight(HeadsUpDisplay headsUpDisplay, StoryboardDetail storyboardDetail)
            : base(headsUpDisplay)
        {
            // Owning storyboard control; it supplies the selection state and receives every mouse
            // action.
            mStoryboardDetail = storyboardDetail;
            SetImages(
                Statics.StoryboardDVRightNormal,
                Statics.StoryboardDVRightNormal);
        }

        #endregion

        /// <summary>
        /// Each branch uses the same bitmap for both states, so only selection, not highlighting,
        /// changes the look.
        /// </summary>
        public void PerformLayout()
        {
            if (mStoryboardDetail.Selected)
            {
                SetImages(
                    Statics.StoryboardDVRightSelected,
                    Statics.StoryboardDVRightSelected);
            }
            else
            {
                SetImages(
                Statics.StoryboardDVRightNormal,
                Statics.StoryboardDVRightNormal);
            }
        }

        /// <summary>
        /// Exposes the owner under its StoryboardSequenceEntryControl type.
        /// </summary>
        public StoryboardSequenceEntryControl StoryboardSequenceEntryControl
        {
            get
            {
                return mStoryboardDetail;
            }
        }

        #region HeadsUpDisplayItem

        /// <summary>
        /// The images are refreshed before every base draw, and nothing is drawn for non-model
        /// contexts.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext drawContext = context as ModelHeadsUpDisplayDrawContext;

            if (drawContext != null)
            {
                PerformLayout();
                base.Draw(context);
            }
        }

        #endregion

        #region Control

        /// <summary>
        /// Specifies that the control cannot be selected so that selection 
        /// is passed through to the parents of the control.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
        }

        /// <summary>
        /// Selects the storyboard when the control is left clicked
        /// </summary>
        /// <param name="context"></param>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == MouseButtons.Left)
                mStoryboardDetail.Select();
        }

        /// <summary>
        /// A double click with any button activates the storyboard; no explicit Select call is made
        /// here.
        /// </summary>
        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            mStoryboardDetail.Activate();
        }

        /// <summary>
        /// The base handling runs for every button; only the right button selects the storyboard
        /// when needed and shows its menu.
        /// </summary>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);

            // Handle showing the context menu for the control
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                if (!mStoryboardDetail.Selected)
                {
                    mStoryboardDetail.Select();
                }

                mStoryboardDetail.ShowContextMenu();
            }
        }

        #endregion Control

        private StoryboardDetail mStoryboardDetail;
    }
}
