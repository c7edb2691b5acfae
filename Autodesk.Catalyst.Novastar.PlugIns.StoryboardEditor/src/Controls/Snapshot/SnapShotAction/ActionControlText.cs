using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using static Autodesk.Catalyst.Components.Display.Geometry.Text;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;


namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapShotAction
{
    /// <summary>
    /// This class handles the text string displayed in the action string control.
    /// </summary>
    class ActionControlText : InPlaceEditControl
    {
        // mParent for the text control is always the action control
        private ActionControl mParent;

        /// <summary>
        /// This constructor initializes the text control for the sequence name text string.
        /// </summary>
        /// <param name="headsUpDisplay">The heads up display</param>
        /// <param name="parent">The parent control for the sequence entry text and the relation
        /// delete image controls</param>
        /// <param name="text">The text string of the action</param>
        public ActionControlText(HeadsUpDisplay headsUpDisplay, ActionControl parent, string text)
            : base(headsUpDisplay)
        {
            // Null or empty action text is shown as a dash placeholder, so the label is never
            // blank.
            if (string.IsNullOrEmpty(text))
            {
                text = "-------";
            }

            // initialize
            mParent = parent;

            // set members
            Text = text;
            // The text is shown only and is never edited in place.
            Readonly = true;
            Alignment = TextAlignment.Left;
            VerticalAlignment = VerticalTextAlignment.Middle;

            // set events
            Click += mInPlaceEditControl_Click;
            // Clicks and mouse up are forwarded to the parent action control, which handles them.
            MouseUp += mInPlaceEditControl_MouseUp;

            // Active and normal states share one image per selection state; only the highlight
            // image differs.
            ImageForSelectedActive = PlugIn.Statics.ActionNameImageSelected;
            ImageForSelectedHighlight = PlugIn.Statics.ActionNameImageSelectedHighlighted;
            ImageForSelectedNormal = PlugIn.Statics.ActionNameImageSelected;
            ImageForUnselectedActive = PlugIn.Statics.ActionNameImageNormal;
            ImageForUnselectedHighlight = PlugIn.Statics.ActionNameImageNormalHighlighted;
            ImageForUnselectedNormal = PlugIn.Statics.ActionNameImageNormal;

            // The size comes from the Extents set below, not from the assigned images.
            UseImageSize = false;

            // Offset the padding slightly, as the image
            // has a significant blank space on the left hand side
            Padding = new Margins(
                Padding.Left + 3,
                Padding.Right,
                Padding.Top,
                Padding.Bottom
                );

            // initialize Extents and MaxWidth
            Extents = new Rectangle(new Point(0, 0),
                                    new Size(PlugIn.Statics.ActionNameImageNormal.Width,
                                    PlugIn.Statics.ActionNameImageNormal.Height));

            // Use the image size rather than a fixed string height, to support
            // higher resolution displays correctly
            MaxWidth = Extents.Width;
        }

        #region Properties
        // this is the parent action control
        public ActionControl ActionControl
        {
            get { return mParent; }
        }
        #endregion


        #region Overrides

        /// <summary>
        /// This property determines whether the control is selectable.  For the
        /// ActionControlText, it is a child component of the parent that is
        /// handling the mouse events.  For the ActionControlDelete, it is the
        /// only component of the HUD and it handles its own mouse events.
        /// </summary>
        public override bool IsSelectable
        {
            // Not selectable; the parent action control handles selection and mouse events.
            get { return false; }
        }

        /// <summary>
        /// This method handles the request for highlight begin.
        /// </summary>
        /// <param name="pathToObject">This is the path to the object that needs to be highlight.</param>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);

            // Highlight is forwarded after the base handling so the whole action control
            // highlights together.
            mParent.HighlightBegin(pathToObject);
        }

        /// <summary>
        /// This method handles the request for highlight ending
        /// </summary>
        /// <param name="pathToObject">This is the path to the object that needs to be highlight ending.</param>
        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            base.OnHighlightEnd(pathToObject);

            // Highlight end is forwarded so the parent clears its highlight together with this
            // label.
            mParent.HighlightEnd(pathToObject);
        }

        #endregion





        /// <summary>
        /// This is a mouse event handler for mouse up
        /// </summary>
        /// <param name="sender">The sender control of the event</param>
        /// <param name="context">The event context</param>
        private void mInPlaceEditControl_MouseUp(object sender, MouseEventContext context)
        {
            mParent.MouseEventUp(context);
        }

        /// <summary>
        /// This is a mouse event handler for mouse click
        /// </summary>
        /// <param name="sender">The sender control of the event</param>
        /// <param name="context">The event context</param>
        private void mInPlaceEditControl_Click(object sender, MouseEventContext context)
        {
            mParent.MouseEventClick(context);
        }
    }
}
