/*
 * Overlay end piece of a storyboard entry strip that shows one of two images depending on whether
 * the owning entry control is selected. The image setters only store bitmaps; they take effect at
 * the next PerformLayout, which Draw calls right before drawing. Mouse input is forwarded to the
 * entry: a left click selects it, a double click activates it, and a right-button release selects
 * it if needed and opens its context menu.
 */
using System.Linq;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Events;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardAction
{
    public class StoryboardActionSide : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
    {
        public StoryboardActionSide(HeadsUpDisplay headsUpDisplay, StoryboardSequenceEntryControl storyboard, Bitmap normalImage, Bitmap selectedImage)
            : base(headsUpDisplay)
        {
            mStoryboard = storyboard;
            mNormalImage = normalImage;
            mSelectedImage = selectedImage;

            // Both image slots start with the normal image until the first layout checks the
            // selection.
            base.SetImages(normalImage, normalImage);
        }

        /// <summary>
        /// The setters are write-only; the owning action swaps these bitmaps when the timing row is
        /// toggled, and the change shows on the next draw.
        /// </summary>
        public Bitmap NormalImage
        {
            set { mNormalImage = value; }
        }

        public Bitmap SelectedImage
        {
            set { mSelectedImage = value; }
        }

        /// <summary>
        /// The same bitmap fills both image slots, so the piece looks the same whether or not it is
        /// highlighted.
        /// </summary>
        public void PerformLayout()
        {
            if (mStoryboard.Selected)
            {
                SetImages(mSelectedImage, mSelectedImage);
            }
            else
            {
                SetImages(mNormalImage, mNormalImage);
            }
        }

        public StoryboardSequenceEntryControl StoryboardSequenceEntryControl
        {
            get { return mStoryboard; }
        }

        /// <summary>
        /// Not selectable itself; its clicks select the owning entry instead.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Non-model contexts draw nothing.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = (context as ModelHeadsUpDisplayDrawContext);
            if (modelContext != null)
            {
                PerformLayout();
                base.Draw(context);
            }
        }

        public override void OnMouseEventClick(MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == MouseButtons.Left)
            {
                mStoryboard.Select();
            }
        }

        /// <summary>
        /// A double click with any button activates the entry.
        /// </summary>
        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            mStoryboard.Activate();
        }

        /// <summary>
        /// Base handling runs first; only a right-button release then selects the entry and opens
        /// its menu.
        /// </summary>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);
   
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                if (!mStoryboard.Selected)
                {
                    mStoryboard.Select();
                }
                mStoryboard.ShowContextMenu();
                
            }
        }

        private StoryboardSequenceEntryControl mStoryboard;

        private Bitmap mNormalImage;
        private Bitmap mSelectedImage;
    }
}
