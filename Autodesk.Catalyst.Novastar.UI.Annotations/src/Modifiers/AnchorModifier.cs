/*
 * Implements a draggable anchor handle that snaps to the first mesh, line or vertex under the
 * cursor during a drag, or else follows the mouse in world space, and records the object it lands
 * on. Each drag handler acts only when this modifier is among the drag's selections. It then calls
 * the base handler and fires the matching modifier event; move and end also request a CHILD
 * graphics update and redraw the document. The attachment outlives the drag: IsAttached and
 * AttachedPathedObject are kept at drag end and can also be set directly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Novastar.UI.Annotations.Graphics;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    public class AnchorModifier : PositionModifier
    {        
        private bool mAttached;
        private PathedObject mAttachedPathedObject;
        private AnchorModifierGraphics mAnchorModifierGraphics;

        /// <summary>
        /// The attachment flag comes from isAttached, but no attached object is set, so
        /// AttachedPathedObject stays null until a drag move or the setter fills it.
        /// </summary>
        public AnchorModifier(ModelDocument document, Point3d position, bool isAttached)
            : base(document, position)
        {
            mAttached = isAttached;
            mAnchorModifierGraphics = new AnchorModifierGraphics(document._StorageProvider);
        }

        public bool IsAttached
        {
            get { return mAttached; }
            set { mAttached = value; }
        }

        /// <summary>
        /// Settable so callers can restore or change the attachment without a drag.
        /// </summary>
        public PathedObject AttachedPathedObject
        {
            get { return mAttachedPathedObject; }
            set { mAttachedPathedObject = value; }
        }

        internal AnchorModifierGraphics AnchorModifierGraphics { get { return mAnchorModifierGraphics; } }

        #region Mouse Events

        public override Cursor Cursor
        {
            get
            {
                return Enabled ? Cursors.Cross : base.Cursor;
            }
        }

        /// <summary>
        /// Drag begin requests no graphics update and does not redraw; it only forwards to the base
        /// handler and notifies subscribers.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            bool bIncludeModifier = false;
            PathedObject thisPath = new PathedObject(this);
            // A null context, a null selection list, or a list with no PathedObject == to this
            // modifier's path makes the handler a no-op.
            if (context != null && context.Selections != null)
            {
                foreach (Selection selItem in context.Selections)
                {
                    if (selItem.PathedObject == thisPath)
                    {
                        bIncludeModifier = true;
                        break;
                    }
                }
            }

            if (!bIncludeModifier)
            {
                return;
            }

            base.OnDragBegin(context);

            // notify event subscribers
            ModifierEventDragContext modifierContext = new ModifierEventDragContext(Application, this.Application, context, this);
            ModifierEvents.FireDragBegin(modifierContext);
        }

        public override void OnDragMove(DragEventContext context)
        {
            bool bIncludeModifier = false;
            PathedObject thisPath = new PathedObject(this);
            if (context != null && context.Selections != null)
            {
                foreach (Selection selItem in context.Selections)
                {
                    if (selItem.PathedObject == thisPath)
                    {
                        bIncludeModifier = true;
                        break;
                    }
                }
            }

            if (!bIncludeModifier)
            {
                return;
            }

            base.OnDragMove(context);

            // find scene items under the drag point and set them to the body attached
            PickList pickList = ModelDocument.ActiveModelSheet.Scene.Pick(context.MouseEventContext.MouseEventArgs.X, context.MouseEventContext.MouseEventArgs.Y, 0.0);

            // Pick items are checked in list order and the first mesh, line or vertex wins; its
            // world hit point becomes CurrentPosition and its full path becomes the attachment.
            bool isFound = false;
            if (pickList != null)
            {
                // test to see if the drag point lies over a body type
                foreach (PickItem p in pickList)
                {
                    object obj = p.PathedObjectFull.Object;
                    if (obj is Mesh || obj is Line || obj is Vertex)
                    {
                        // found good hit
                        isFound = true;
                        mAttached = true;
                        CurrentPosition = p.PointWorld;
                        mAttachedPathedObject = p.PathedObjectFull;
                        break;
                    }
                }
            }
            // With no qualifying hit or a null pick list, the anchor detaches and moves to the
            // mouse location mapped into world space by the view.
            if (!isFound)
            {
                mAttached = false;
                mAttachedPathedObject = null;
                CurrentPosition = this.ModelDocument.ActiveModelSheet.Scene.View.WindowToWorld(new Point2d(context.MouseEventContext.MouseEventArgs.Location));
            }

            // resolve graphics update
            TypedPathedObject<IDisplayNode, IDisplayNode> self = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryUpdateRequest match = new DisplayNodeGraphicsFactoryUpdateRequest(self, UpdateFlags.CHILD);
                        
            self.Object.GraphicsFactory.Update(match);

            ModifierEventDragContext modifierContext = new ModifierEventDragContext(Application, this.Application, context, this);
            // Fired after position and attachment change, so subscribers read the new values.
            ModifierEvents.FireDragMove(modifierContext);

            // update the document
            Document.Draw();
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            bool bIncludeModifier = false;
            PathedObject thisPath = new PathedObject(this);
            if (context != null && context.Selections != null)
            {
                foreach (Selection selItem in context.Selections)
                {
                    if (selItem.PathedObject == thisPath)
                    {
                        bIncludeModifier = true;
                        break;
                    }
                }
            }

            if (!bIncludeModifier)
            {
                return;
            }

            // Attachment state is not reset here, so the anchor keeps the object it was dropped on
            // and drag-end subscribers can still read it.
            context.ClearAfterDrag = false;
            base.OnDragEnd(context);

            // resolve graphics update
            TypedPathedObject<IDisplayNode, IDisplayNode> self = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryUpdateRequest match = new DisplayNodeGraphicsFactoryUpdateRequest(self, UpdateFlags.CHILD);

            self.Object.GraphicsFactory.Update(match);

            // notify event subscribers
            ModifierEventDragContext modifierContext = new ModifierEventDragContext(Application, this.Application, context, this);
            ModifierEvents.FireDragEnd(modifierContext);

            // update the document
            Document.Draw();
        }

        #endregion

        #region DataObject Members

        /// <summary>
        /// Every anchor is drawn through the shared AnchorModifierGraphicsFactory.Instance.
        /// </summary>
        public override IDisplayNodeGraphicsFactory GraphicsFactory { get { return AnchorModifierGraphicsFactory.Instance; } }

        #endregion
    }

}
