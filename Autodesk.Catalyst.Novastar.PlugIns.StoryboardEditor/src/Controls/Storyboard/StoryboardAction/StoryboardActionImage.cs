using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardAction
{
    /// <summary>
    /// A visual indicator that represents showing the first frame, and advancing
    /// with delay
    /// </summary>
    class StoryboardActionImage : Control
    {
        /// <summary>
        /// The owning action, also exposed below as a StoryboardSequenceEntryControl; its
        /// ShowTiming and Selected drive the image.
        /// </summary>
        private StoryboardAction mStoryboard;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoryboardActionImage" /> class.
        /// </summary>
        /// <param name="headsUpDisplay">The heads up display.</param>
        /// <param name="storyboard">The storyboard.</param>
        public StoryboardActionImage(HeadsUpDisplay headsUpDisplay, StoryboardAction storyboard) : base(headsUpDisplay)
        {
            // The initial images match the unselected, no-timing state, so the first draw changes
            // nothing visible.
            mStoryboard = storyboard;
            // Default to the normal image first frame, adv with delay image
            SetImages(PlugIn.Statics.StoryboardAVImageNormalHighlighted,
                      PlugIn.Statics.StoryboardAVImageNormal);
        }

        /// <summary>
        /// Gets the storyboard sequence entry control.
        /// </summary>
        /// <value>The storyboard sequence entry control.</value>
        public StoryboardSequenceEntryControl StoryboardSequenceEntryControl
        {
            get { return mStoryboard; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is selectable.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is selectable; otherwise, <c>false</c>.
        /// </value>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Handle drawing the image
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Setup the drawn image
            if (mStoryboard.ShowTiming)
            {
                //Sets the image according to its selected value
                if (mStoryboard.Selected)
                {
                    // The images are recomputed on every draw from ShowTiming and Selected. This
                    // way timing or selection changes need no notification. The highlighted image
                    // is passed first, the normal image second.
                    SetImages(PlugIn.Statics.StoryboardADVImageSelectedHighlighted, PlugIn.Statics.StoryboardADVImageSelected);
                }
                else
                {
                    SetImages(PlugIn.Statics.StoryboardADVImageNormalHighlighted, PlugIn.Statics.StoryboardADVImageNormal);
                }
            }
            else
            {
                if (mStoryboard.Selected)
                {
                    SetImages(PlugIn.Statics.StoryboardAVImageSelectedHighlighted, PlugIn.Statics.StoryboardAVImageSelected);
                }
                else
                {
                    SetImages(PlugIn.Statics.StoryboardAVImageNormalHighlighted, PlugIn.Statics.StoryboardAVImageNormal);
                }
            }


            // Let the base do its magic now we have the image set
            base.Draw(context);
        }

        /// <summary>
        /// Called when if mouse events are received
        /// </summary>
        /// <param name="context">The event context</param>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            // Only a left click selects here; right clicks are handled on mouse up.
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {               
                mStoryboard.Select();
            }           
        }

        /// <summary>
        /// Called double click events happen
        /// </summary>
        /// <param name="context">The context.</param>
        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            // Activate the action for editing
            mStoryboard.Activate();
        }

        /// <summary>
        /// Called when mouse up event occurs
        /// </summary>
        /// <param name="context">The context.</param>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            // Right-click keeps an existing selection and selects only when needed. The context
            // menu that follows acts on the selected action.
            base.OnMouseEventUp(context);

            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (!mStoryboard.Selected)
                {                    
                    mStoryboard.Select();
                }
                mStoryboard.ShowContextMenu();               
            }
        }
    }
}
