/*
 * Storyboard entry control made of four parts: a left piece, an image and a right piece laid out
 * side by side, plus a text strip under the image. A key frame marker can be drawn over them.
 * PerformLayout positions each part from this control's location, then resets the extents to the
 * summed widths of the three side-by-side parts and the left piece's height. Draw first lays out
 * again. It may push an opaque attribute when one of the parts is active, and pushes a
 * near-invisible opacity while the entry is cut to the clipboard. Each part is drawn inside its
 * own hit test item, then the attributes are popped in reverse order. The key frame marker comes
 * last, and only when the entry holds the active snapshot.
 */
using System.Drawing;
using DrawingImaging = System.Drawing.Imaging;
using System;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail
{
    /// <summary>
    /// This class represents the Storyboard thumbnail display
    /// </summary>
    public class StoryboardThumbnail : StoryboardSequenceEntryControl
    {
        #region Constants
        /// <summary>
        /// Width is the sum of the left, image and right artwork widths, and height is the left
        /// artwork's height; for example, 10 + 100 + 10 gives a width of 120. The Size override
        /// returns this value.
        /// </summary>
        public static Size DEFAULT_STORYBOARDTHUMBNAIL_SIZE = new Size(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardTVLeftNormal.Width +
                                                                      Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardTVImageNormal.Width +
                                                                      Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardTVRightNormal.Width, Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.StoryboardTVLeftNormal.Height);
        #endregion // Constants
        #region Instance Variables

        protected StoryboardThumbnailImage mStoryboardThumbnailImage;
        protected StoryboardThumbnailLeft mStoryboardThumbnailLeft;
        protected StoryboardThumbnailRight mStoryboardThumbnailRight;
        protected StoryboardThumbnailText mStoryboardThumbnailText;

        /// <summary>
        /// Placed at the control's top-left corner and drawn only when ContainActiveSnapshot is
        /// true.
        /// </summary>
        private KeyFrameThumbnail mKeyFramethumbnail;
        #endregion // Instance Variables
        #region Constructors

        public StoryboardThumbnail(HeadsUpDisplay headsUpDisplay, StoryboardSequenceEntry storyboardSequenceEntry) :
            base(headsUpDisplay, storyboardSequenceEntry)
        {           
            mStoryboardThumbnailImage = new StoryboardThumbnailImage(headsUpDisplay, this);
            mStoryboardThumbnailLeft = new StoryboardThumbnailLeft(headsUpDisplay, this);
            mStoryboardThumbnailRight = new StoryboardThumbnailRight(headsUpDisplay, this);
            mStoryboardThumbnailText = new StoryboardThumbnailText(headsUpDisplay, this);
            mKeyFramethumbnail = new KeyFrameThumbnail(headsUpDisplay);
        }


        #endregion // Constructors
        #region Properties 

        protected override Size Size
        {
            get { return DEFAULT_STORYBOARDTHUMBNAIL_SIZE; }
        }
        #endregion // Properties
        #region Methods

        public override void PerformLayout()
        {
            base.PerformLayout();

            // Order matters because each part is placed from the extents of the one before it.
            // Example: at (0,0), with a left piece 10 wide and an image 100x80, the image goes to
            // (10,0), the right piece to (110,0) and the text to (10,80).
            mStoryboardThumbnailLeft.SetLocation(Extents.Location);
            mStoryboardThumbnailImage.SetLocation(new Point((Extents.Location.X + mStoryboardThumbnailLeft.Extents.Width),Extents.Location.Y));
            mStoryboardThumbnailRight.SetLocation(new Point((mStoryboardThumbnailImage.Extents.Location.X + mStoryboardThumbnailImage.Extents.Width), Extents.Location.Y));
            mStoryboardThumbnailText.SetLocation(new Point((Extents.Location.X + mStoryboardThumbnailLeft.Extents.Width),(Extents.Location.Y + mStoryboardThumbnailImage.Extents.Height)));
            mKeyFramethumbnail.SetLocation(Extents.Location);
            // Recomputed after the parts are placed; the text strip's size is not part of this
            // sum.
            Extents = new System.Drawing.Rectangle(Extents.X, Extents.Y, mStoryboardThumbnailLeft.Extents.Width + mStoryboardThumbnailImage.Extents.Width + mStoryboardThumbnailRight.Extents.Width, mStoryboardThumbnailLeft.Extents.Height);

        }


        /// <summary>
        /// Draws the overlay control as needed.
        /// </summary>
        /// <param name="context"></param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                PerformLayout();

                #region Push Opaque if needed

                // Only the four parts are checked for activity; the key frame marker is not
                // included.
                HeadsUpDisplayItem[] hudIs = { mStoryboardThumbnailImage, 
                                               mStoryboardThumbnailLeft, 
                                               mStoryboardThumbnailRight,
                                               mStoryboardThumbnailText
                };
                bool didPush;

                // The returned flag records whether an attribute was pushed, so the matching pop
                // below happens only in that case.
                didPush = modelContext.PushOpaqueIfChildActive(hudIs);
                #endregion



                // An opacity of 0.01 makes a cut entry almost invisible. The same condition is
                // tested again before the pop, and both tests must agree for the attribute stack
                // to stay balanced.
                if (this.HeadsUpDisplay.Application.Clipboard.IsCut && this.HeadsUpDisplay.Application.Clipboard.Contains(this.SequenceEntry))
                {
                    modelContext.PushAttribute(new OpacityAttribute(0.01f, OpacityBlendingMode.AttributeOverride));
                }
                // Each part is drawn between a push and a pop of its own hit test item, so hits
                // land on that part.
                modelContext.PushHitTestItem(mStoryboardThumbnailLeft);


                mStoryboardThumbnailLeft.Draw(modelContext);
                modelContext.PopHitTestItem();



                modelContext.PushHitTestItem(mStoryboardThumbnailImage);


                mStoryboardThumbnailImage.Draw(modelContext);
                modelContext.PopHitTestItem();



                modelContext.PushHitTestItem(mStoryboardThumbnailRight);


                mStoryboardThumbnailRight.Draw(modelContext);
                modelContext.PopHitTestItem();


                modelContext.PushHitTestItem(mStoryboardThumbnailText);


                mStoryboardThumbnailText.Draw(modelContext);
                modelContext.PopHitTestItem();


                // Popped before the opaque attribute because it was pushed after it.
                if (this.HeadsUpDisplay.Application.Clipboard.IsCut && this.HeadsUpDisplay.Application.Clipboard.Contains(this.SequenceEntry))
                {
                    modelContext.PopAttribute();
                }



                #region Pop Opaque if needed
                if (didPush)
                {
                    modelContext.PopAttribute();
                }
                #endregion

                // Drawn after every pop, so neither opacity attribute applies to the marker.
                if (this.ContainActiveSnapshot)
                {
                    mKeyFramethumbnail.Draw(modelContext);
                }
            }
        }

        #endregion // Methods

    }
}
