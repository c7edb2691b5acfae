using System.Windows.Forms;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail
{
   /// <summary>
   /// A control to display an image of a storyboard sequence entry.
   /// </summary>
   public class StoryboardThumbnailImage : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
   {
      /// <summary>
      /// A sprite for the thumbnail image.
      /// </summary>
      private ImageSprite mThumbnailSprite;

      /// <summary>
      /// A reference to the parent storyboard thumbnail control.
      /// </summary>
      private StoryboardThumbnail mStoryboardThumbnail;

      /// <summary>
      /// The storyboard thumbnail tooltip.
      /// </summary>
      private Autodesk.Catalyst.Components.Controls.Objects.FullToolTip mTooltip;

      /// <summary>
      /// Constructs a control which displays a thumbnail image for a storyboard sequence entry.
      /// </summary>
      /// <param name="headsUpDisplay">The heads up display context.</param>
      /// <param name="storyboardThumbnail">A reference to the parent storyboard thumbnail control.</param>
      public StoryboardThumbnailImage(Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplay headsUpDisplay, StoryboardThumbnail storyboardThumbnail) : base(headsUpDisplay)
      {
         // The parent supplies the storyboard, the selection state and the sequence entry used for
         // layout, clicks and the tooltip.
         mStoryboardThumbnail = storyboardThumbnail;

         // Set the normal control images.
         SetImages(Statics.StoryboardTVImageNormalHighlighted, Statics.StoryboardTVImageNormal);

         // The tooltip is created once and then updated in place by SetTooltip on every layout.
         mTooltip = new FullToolTip();
         ToolTips.Add(mTooltip);
         SetTooltip();
      }

      /// <summary>
      /// Performs the layout for the control.
      /// </summary>
      public void PerformLayout()
      {
         // PerformLayout runs on every Draw, so the sprite is rebuilt only when the thumbnail
         // bitmap changes.
         Bitmap icon = mStoryboardThumbnail.Storyboard.Thumbnail;

         // If the control no longer has a bitmap, clear out the old sprite.
         if (icon == null && mThumbnailSprite != null)
         {
            mThumbnailSprite = null;
         }

         // If the control has a thumbnail, create a sprite for it and center it in the thumbnail.
         if (icon != null)
         {
            // The comparison is by reference, so a new Bitmap instance with identical pixels still
            // creates a new sprite.
            if (mThumbnailSprite == null || mThumbnailSprite.Texture.Bitmap != icon)
            {
               mThumbnailSprite = new ImageSprite(GlobalStorageProvider.Instance, icon);
            }
         }

         // Center the sprite inside the control.
         if (mThumbnailSprite != null && icon != null)
         {
            // For example, with Extents of 100x80 at (10,20) and a 64x48 icon, the sprite lands at
            // (28,36). An icon larger than the control gets a negative offset and spills past its
            // edges.
            mThumbnailSprite.Extents = new Rectangle(Extents.X + (Extents.Width - icon.Width) / 2,
                                                     Extents.Y + (Extents.Height - icon.Height) / 2,
                                                     icon.Width,
                                                     icon.Height);
         }

         // If we are selected, display the selected image.
         if (mStoryboardThumbnail.Selected)
         {
            // The frame images follow the parent's selection state each time layout runs.
            SetImages(Statics.StoryboardTVImageSelectedHighlighted, Statics.StoryboadTVImageSelected);
         }
         else
         {
            SetImages(Statics.StoryboardTVImageNormalHighlighted, Statics.StoryboardTVImageNormal);
         }
         // Refreshed on each layout so edits to the title or description show without rebuilding
         // the control.
         SetTooltip();
      }

      /// <summary>
      /// Gets the parent storyboard thumbnail control.
      /// </summary>
      public StoryboardSequenceEntryControl StoryboardSequenceEntryControl
      {
         get { return mStoryboardThumbnail; }
      }

      /// <summary>
      /// This control is never directly selectable.
      /// </summary>
      public override bool IsSelectable
      {
         // Clicks select the parent thumbnail instead of this part.
         get { return false; }
      }

      /// <summary>
      /// Called to layout the control, and then draw it.
      /// </summary>
      /// <param name="context">The heads up display drawing context.</param>
      public override void Draw(HeadsUpDisplayDrawContext context)
      {
         // Only a ModelHeadsUpDisplayDrawContext gets layout and drawing; any other context draws
         // nothing, not even the frame.
         ModelHeadsUpDisplayDrawContext mContext = context as ModelHeadsUpDisplayDrawContext;
         if (mContext != null)
         {
            PerformLayout();

            // Draw the control bounding box and images.
            base.Draw(context);

            // If the control had a thumbnail, draw it.
            if (mThumbnailSprite != null)
            {
               // Opacity is pushed and popped around the sprite, so the thumbnail draws fully
               // opaque and the attribute does not affect later drawing.
               mContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);
               mContext.Draw(mThumbnailSprite);
               mContext.PopAttribute();
            }
         }
      }

      /// <summary>
      /// Called when a drag and drop operation is starting to hover above the control.
      /// </summary>
      /// <param name="pathToObject">The path of the dragged objects.</param>
      public override void OnHighlightBegin(PathedObject pathToObject)
      {
         base.OnHighlightBegin(pathToObject);
      }

      /// <summary>
      /// Called when the control is clicked.
      /// </summary>
      /// <param name="context">The click context.</param>
      public override void OnMouseEventClick(MouseEventContext context)
      {
         // If the left mouse button was clicked, select this storyboard entry.
         if (context.MouseEventArgs.Button == MouseButtons.Left)
         {
            mStoryboardThumbnail.Select();
         }
      }

      /// <summary>
      /// A double click selects the entry and runs the activate storyboard command.
      /// </summary>
      public override void OnMouseEventDoubleClick(MouseEventContext context)
      {
         mStoryboardThumbnail.Activate();
      }

      public override void OnMouseEventUp(MouseEventContext context)
      {
         // Only a right-button release selects the entry if needed and opens the menu. An entry
         // that is already selected keeps the current selection, so the menu can target several
         // entries.
         base.OnMouseEventUp(context);

         // Right mouse button must have been clicked.
         if (context.MouseEventArgs.Button == MouseButtons.Right)
         {
            // Make sure the storyboard thumbnail is selected.
            if (!mStoryboardThumbnail.Selected)
            {
               mStoryboardThumbnail.Select();
            }

            mStoryboardThumbnail.ShowContextMenu();
         }
      }

      /// <summary>
      /// When the entry is not a StoryboardSequenceEntry, the tooltip keeps its previous text.
      /// </summary>
      public void SetTooltip()
      {
         Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry entry = mStoryboardThumbnail.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
         if(entry==null)
            return;

         mTooltip.Title = entry.Title;
         mTooltip.Content = mStoryboardThumbnail.Storyboard.Description;
      }
   }
}
