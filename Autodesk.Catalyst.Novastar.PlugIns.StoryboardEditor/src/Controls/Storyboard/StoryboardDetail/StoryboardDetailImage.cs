/*
 * Draws a storyboard's thumbnail inside a storyboard detail control and passes mouse input on to
 * that detail. Each Draw with a model HUD context runs PerformLayout first. That call refreshes
 * the thumbnail sprite, centers it within the control's extents, picks the background images by
 * the detail's selection state and updates the tooltip, so changes to the storyboard show on the
 * next draw. Selection, activation and the context menu are handed to the owning StoryboardDetail.
 */
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Control = Autodesk.Catalyst.Components.OverlayControls.Controls.Control;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail
{
    public class StoryboardDetailImage : Control
    {
        private ImageSprite mThumbnailSprite;
        private StoryboardDetail mStoryboardDetail;
        private FullToolTip mTooltip;

        public StoryboardDetailImage(HeadsUpDisplay headsUpDisplay, StoryboardDetail storyboardDetail)
            : base(headsUpDisplay)
        {
            mStoryboardDetail = storyboardDetail;

            // Starts with the unselected image pair; PerformLayout picks the pair again on every
            // draw.
            SetImages(PlugIn.Statics.StoryboardDVImageNormalHighlighted,
                      PlugIn.Statics.StoryboardDVImageNormal);

            // The tooltip is created once; SetTooltip only updates its text afterwards.
            mTooltip = new FullToolTip();
            ToolTips.Add(mTooltip);
            SetTooltip();
        }

        public void PerformLayout()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Storyboard storyboard = mStoryboardDetail.Storyboard;

            System.Drawing.Bitmap bitmap = storyboard.Thumbnail;

            // A storyboard that has lost its thumbnail drops the old sprite, so no stale image is
            // drawn.
            if (bitmap == null && mThumbnailSprite != null)
            {
                mThumbnailSprite = null;
            }

            if (bitmap != null)
            {
                // A new sprite is built only when the bitmap object differs from the one the
                // current sprite wraps, so an unchanged thumbnail reuses its sprite across draws.
                if (mThumbnailSprite == null || mThumbnailSprite.Texture.Bitmap != bitmap)
                {
                    mThumbnailSprite = new ImageSprite(GlobalStorageProvider.Instance, bitmap);
                }
            }

            if (mThumbnailSprite != null && bitmap != null)
            {
                // Centers the bitmap at its own size: with Extents X 10, Width 100 and a
                // 60-pixel-wide bitmap, X is 10 + (100 - 60) / 2 = 30. Integer division drops half
                // pixels, and a bitmap larger than the control gets a negative offset and
                // overhangs it.
                mThumbnailSprite.Extents = new System.Drawing.Rectangle(Extents.X + (Extents.Width - bitmap.Width) / 2,
                                                                        Extents.Y + (Extents.Height - bitmap.Height) / 2,
                                                                        bitmap.Width, bitmap.Height);
            }

            if (mStoryboardDetail.Selected)
            {
                SetImages(PlugIn.Statics.StoryboardDVImageSelectedHighlighted,
                          PlugIn.Statics.StoryboardDVImageSelected);
            }
            else
            {
                SetImages(PlugIn.Statics.StoryboardDVImageNormalHighlighted,
                          PlugIn.Statics.StoryboardDVImageNormal);
            }

            SetTooltip();
        }

        public StoryboardSequenceEntryControl StoryboardSequenceEntryControl
        {
            get { return mStoryboardDetail; }
        }

        /// <summary>
        /// The control itself is not selectable; selecting goes through the owning detail's Select
        /// instead.
        /// </summary>
        public override bool IsSelectable
        {
            get { return false; }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelHUDContext = context as ModelHeadsUpDisplayDrawContext;
            // Any other context type draws nothing, not even the background images.
            if (modelHUDContext != null)
            {
                PerformLayout();

                base.Draw(context);

                if (mThumbnailSprite != null)
                {
                    // The sprite is drawn fully opaque, and the attribute is popped again so later
                    // drawing is unaffected.
                    modelHUDContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);
                    modelHUDContext.Draw(mThumbnailSprite);
                    modelHUDContext.PopAttribute();
                }
            }
        }

        public override void OnHighlightBegin(Autodesk.Catalyst.Components.Core.Utility.PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
        }

        public override void OnMouseEventClick(MouseEventContext context)
        {
            // Only the left button selects.
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                mStoryboardDetail.Select();
            }
        }

        /// <summary>
        /// Activates the detail whichever button was double-clicked.
        /// </summary>
        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            mStoryboardDetail.Activate();
        }

        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);

            // On right-button release the detail is selected first if it is not already, so the
            // context menu opens with this entry selected.
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (!mStoryboardDetail.Selected)
                {
                    mStoryboardDetail.Select();
                }
                mStoryboardDetail.ShowContextMenu();
            }
        }

        public void SetTooltip()
        {
            StoryboardSequenceEntry storyboardSequenceEntry = mStoryboardDetail.SequenceEntry as StoryboardSequenceEntry;
            // Leaves the tooltip untouched, with any earlier text, when the entry is not a
            // StoryboardSequenceEntry.
            if (storyboardSequenceEntry == null)
            {
                return;
            }

            mTooltip.Title = storyboardSequenceEntry.Title;

            mTooltip.Content = mStoryboardDetail.Storyboard.Description;
        }

    }
}
