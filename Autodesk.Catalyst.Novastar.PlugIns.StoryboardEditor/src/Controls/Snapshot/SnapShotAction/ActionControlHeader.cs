/*
 * Draws the header strip of an action control and passes its input on to the parent ActionControl.
 * Each time a display list is built, it picks its background images from the parent's selected and
 * pre-selected state. It then lays the action's image and the owner's image side by side, starting
 * from the top-left corner. Clicks, mouse-up and highlight begin/end go to the parent, so the
 * header behaves as part of the parent and reports itself as not selectable.
 */
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Components.Core.Utility;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Action = Autodesk.Catalyst.Components.Interfaces.Actions.Action;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapShotAction
{
    class ActionControlHeader : Control
    {
        /// <summary>
        /// Inset in pixels from the header's top-left corner to the first icon; no spacing is added
        /// between the two icons.
        /// </summary>
        private static int SPACING = 4;
        private Bitmap mActionIcon;
        private Bitmap mOwnerIcon;
        private ActionControl mParent;

        public ActionControlHeader(HeadsUpDisplay headsUpDisplay, ActionControl parent, Action action)
            : base(headsUpDisplay)
        {
            mParent = parent;
            // Both images are read once here and the same references are drawn on every pass;
            // either may be null, and a null image is skipped when drawing.
            mActionIcon = action.DisplayImage;
            mOwnerIcon = action.OwnerImage;
            // This is the same pair GetDrawDisplayList picks when the parent is neither selected
            // nor pre-selected.
            SetImages(Statics.ActionAVImageNormalHighlighted, Statics.ActionAVImageNormal);
        }

        public ActionControl ActionControl
        {
            get 
            {
                return mParent;
            }
        }

        public override DisplayList GetDrawDisplayList(ModelHeadsUpDisplayDrawContext drawContext)
        {
            // Pre-selection puts the highlighted image in both arguments; without it the second
            // argument is the plain selected or normal image.
            if (mParent.Selected)
            {
                if (mParent.PreSelected)
                {
                    SetImages(Statics.ActionAVImageSelectedHighlighted, Statics.ActionAVImageSelectedHighlighted);
                }
                else
                {
                    SetImages(Statics.ActionAVImageSelectedHighlighted, Statics.ActionAVImageSelected);
                }
            }
            else
            {
                if (mParent.PreSelected)
                {
                    SetImages(Statics.ActionAVImageNormalHighlighted, Statics.ActionAVImageNormalHighlighted);
                }
                else
                {
                    SetImages(Statics.ActionAVImageNormalHighlighted, Statics.ActionAVImageNormal);
                }
            }

            // The images are updated before this check, so a null context still refreshes them but
            // produces no display list.
            if (drawContext == null)
                return null;

            DisplayList displayList = base.GetDrawDisplayList(drawContext);
            // When the base control yields no list, a new one is built on the scene of the active
            // model sheet.
            if (displayList == null)
                displayList = new DisplayList(drawContext.ModelWindow.ModelDocument.ActiveModelSheet.Scene);

            // The attributes are peeked, not popped, so the icon items share the context's current
            // attributes and the stack is left unchanged.
            Autodesk.Catalyst.Components.Display.Attributes.Attributes attrs = drawContext.PeekAttribute;

            // Example: with Extents at (100,50) and a 16-pixel-wide action icon, the action icon
            // goes at (104,54) and the owner icon at (120,54); currentY never changes, so the
            // icons form one row.
            int currentX = Extents.X + ActionControlHeader.SPACING;
            int currentY = Extents.Y + ActionControlHeader.SPACING;

            if (mActionIcon != null)
            {
                ImageSprite actionIconSprite = new ImageSprite(GlobalStorageProvider.Instance, mActionIcon);
                Point pos = new Point(currentX, currentY);
                actionIconSprite.Extents = new Rectangle(pos, mActionIcon.Size);

                currentX += mActionIcon.Size.Width;
                DisplayListItem displayItem = new DisplayListItem(actionIconSprite);
                displayItem.Attributes = attrs;
                displayList.Add(displayItem);
            }

            // If there is no action icon, currentX has not moved and the owner icon takes the
            // first slot.
            if (mOwnerIcon != null)
            {
                ImageSprite actionOwnerIcon = new ImageSprite(GlobalStorageProvider.Instance, mOwnerIcon);
                Point pos = new Point(currentX, currentY);
                actionOwnerIcon.Extents = new Rectangle(pos, mOwnerIcon.Size);
                currentX += mOwnerIcon.Size.Width;
                DisplayListItem displayItem = new DisplayListItem(actionOwnerIcon);
                displayItem.Attributes = attrs;
                displayList.Add(displayItem);
            }

            return displayList;
        }

        public override void OnMouseEventClick(MouseEventContext context)
        {
            mParent.MouseEventClick(context);
        }

        public override void OnMouseEventUp(MouseEventContext context)
        {
            mParent.MouseEventUp(context);
        }

        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            // The base handler runs before the parent is told, and OnHighlightEnd keeps the same
            // order.
            base.OnHighlightBegin(pathToObject);
            mParent.HighlightBegin(pathToObject);
        }

        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            base.OnHighlightEnd(pathToObject);
            mParent.HighlightEnd(pathToObject);
        }

        /// <summary>
        /// The header never takes selection itself; selection state is read from the parent in
        /// GetDrawDisplayList.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

    }
}
