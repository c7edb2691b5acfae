namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail
{
    #region Using Directives

    using MouseButtons = System.Windows.Forms.MouseButtons;

    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

    #endregion

    /// <summary>
    /// Storyboard Control thumbnail.  This is the thumbnail for the control.
    /// </summary>
    public class StoryboardThumbnailLeft : Control
    {
        #region Instance Variables

        /// <summary>
        /// The owning thumbnail. Selection, activation and the context menu all go through it, so
        /// this piece acts as part of that thumbnail rather than as a target of its own.
        /// </summary>
        private StoryboardThumbnail mStoryboardThumbnail;
        #endregion

        #region Constructor/destructor

        public StoryboardThumbnailLeft(HeadsUpDisplay headsUpDisplay, StoryboardThumbnail storyboardThumbnail)
            : base(headsUpDisplay)
        {
            this.mStoryboardThumbnail = storyboardThumbnail;
            // Starts with the unselected image. PerformLayout swaps it once the owner's selection
            // is known.
            this.SetImages(Statics.StoryboardTVLeftNormal, Statics.StoryboardTVLeftNormal);
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Picks the image from the owner's current Selected flag. The same bitmap fills both image
        /// slots, so this piece has no separate highlighted look.
        /// </summary>
        public void PerformLayout()
        {
            if (this.mStoryboardThumbnail.Selected)
            {
                this.SetImages(Statics.StoryboardTVLeftSelected, Statics.StoryboardTVLeftSelected);
            }
            else
            {
                this.SetImages(Statics.StoryboardTVLeftNormal, Statics.StoryboardTVLeftNormal);
            }
        }
        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Gets the storyboard sequence entry control that owns this thumbnail.
        /// </summary>
        public StoryboardSequenceEntryControl StoryboardSequenceEntryControl
        {
            get
            {
                // The owning thumbnail is returned as its base entry-control type.
                return this.mStoryboardThumbnail;
            }
        }

        /// <summary>
        /// do not  allow user to select this context
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                // This piece is never selectable on its own. A left click selects the owning
                // thumbnail instead.
                return false;
            }
        }

        /// <summary>
        /// Draw this for display.
        /// </summary>
        /// <param name="context">The drawing context to use.</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelHeadsUpDisplayDrawContext = context as ModelHeadsUpDisplayDrawContext;

            if (modelHeadsUpDisplayDrawContext != null)
            {
                // Layout runs on every draw, so the image follows selection changes without any
                // other notification. Other context types draw nothing at all.
                this.PerformLayout();
                base.Draw(context);
            }
        }
        /// <summary>
        /// Handles a highlight being detected by this control.
        /// </summary>
        /// <param name="pathToObject">Path to the object to which this event relates.</param>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
        }
        /// <summary>
        /// Handles a mouse click event on the Control.
        /// </summary>
        /// <param name="context">The event context to use.</param>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            // NOTE:   Do not call base version since the Control will change the mouse image for us!
            if (context.MouseEventArgs.Button == MouseButtons.Left)
            {
                // Only the left button selects here. Right clicks are handled on mouse up.
                this.mStoryboardThumbnail.Select();
            }
        }
        /// <summary>
        /// Handles the mouse event double click event.
        /// </summary>
        /// <param name="context">The event context.</param>
        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            // A double click with any button activates the owner.
            this.mStoryboardThumbnail.Activate();
        }

        /// <summary>
        /// Handles right clicking.
        /// </summary>
        /// <param name="context">The event object.</param>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);

            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                // Selecting the owner first makes the context menu apply to the clicked
                // storyboard. An owner that is already selected is not selected again.
                if (!this.mStoryboardThumbnail.Selected)
                {
                    this.mStoryboardThumbnail.Select();
                }

                this.mStoryboardThumbnail.ShowContextMenu();
            }
        }


        #endregion
    }
}
