/*
 * Implements a draggable add-leader handle that follows the mouse during a drag and snaps to the
 * first mesh, line or vertex under the cursor, recording that object as its attachment. Each drag
 * handler first checks that this modifier is among the drag's selections and otherwise does
 * nothing. It then calls the base handler, requests a graphics update through the graphics factory
 * and fires the matching modifier event; move and end also redraw the document. IsDraging,
 * IsAttached and AttachedPathedObject are live between drag begin and drag end, and drag end
 * clears them. Enabling subscribes preselect handlers that show a tooltip while the handle is
 * hovered, and disabling removes them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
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
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    /// <summary>
    /// Position handle drawn through the shared AddLeaderModifierGraphicsFactory.Instance, with its
    /// plus-sign geometry built once in the constructor.
    /// </summary>
    class AddLeaderModifier : PositionModifier
    {
        public static readonly int MINDIST = 4;                                  // the minimum allowed distance for the AddLeader modifier
        public static readonly Size ANCHORSIZE = new Size(8, 8);                  // the size of the anchor modifier plane
        private const string ADD_LEADER_TOOLTIP = "Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.AddLeaderModifier";

        /// <summary>
        /// True from a drag begin that includes this modifier until the matching drag end.
        /// </summary>
        private bool mIsDraging;
        /// <summary>
        /// Attachment found during drag moves: set when a mesh, line or vertex lies under the
        /// cursor, and cleared when none does or when the drag ends.
        /// </summary>
        private bool mAttached;
        private PathedObject mAttachedPathedObject;
        private AddLeaderModifierGraphics mAddLeaderGraphics;
        private bool mScreenSpace;
        /// <summary>
        /// Held for callers through LocalPosition, ScreenSpace and Position2d; dragging moves only
        /// CurrentPosition and leaves these untouched.
        /// </summary>
        private Point2d mLocalPosition = Point2d.kOrigin;
        private Point2d mPosition2d = Point2d.kOrigin;
        private ToolTips mToolTips;

        /// <summary>
        /// The position goes to the base modifier, and the graphics are built from the document's
        /// _StorageProvider, so a null document fails here.
        /// </summary>
        public AddLeaderModifier(ModelDocument document, Point3d position, Point2d localPosition, bool screenSpace, Point2d position2d)
            : base(document, position)
        {
            mLocalPosition = localPosition;
            mAddLeaderGraphics = new AddLeaderModifierGraphics(document._StorageProvider);
            mScreenSpace = screenSpace;
            mPosition2d = position2d;
            mToolTips = new ToolTips(ADD_LEADER_TOOLTIP);
        }

        public Point2d LocalPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public bool ScreenSpace
        {
            get { return mScreenSpace; }
            set { mScreenSpace = value; }
        }

        public Point2d Position2d
        {
            get { return mPosition2d; }
            set { mPosition2d = value; }
        }

        public bool IsDraging { get { return mIsDraging; } }
        public bool IsAttached { get { return mAttached; } }
        public PathedObject AttachedPathedObject { get { return mAttachedPathedObject; } }
        internal AddLeaderModifierGraphics AddLeaderModifierGraphics { get { return mAddLeaderGraphics; } }
        public ToolTips ToolTips { get { return mToolTips; } }

        #region Mouse Events

        public override Cursor Cursor
        {
            get
            {
                return Enabled ? Cursors.Cross : base.Cursor;
            }
        }

        public override void OnDragBegin(DragEventContext context)
        {
            bool bIncludeModifier = false;
            PathedObject thisPath = new PathedObject(this);
            // A null context, a null selection list, or a list with no entry whose PathedObject is
            // == to a path built from this leaves bIncludeModifier false, and the drag is ignored.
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

            // The base handler runs only after the membership check, so drags of other objects
            // never reach it.
            base.OnDragBegin(context);

            mIsDraging = true;

            // resolve graphics update
            TypedPathedObject<IDisplayNode, IDisplayNode> self = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            // Drag begin requests a PICKLIST update, while drag move and drag end request CHILD
            // updates.
            DisplayNodeGraphicsFactoryUpdateRequest match = new DisplayNodeGraphicsFactoryUpdateRequest(self, UpdateFlags.PICKLIST);
            self.Object.GraphicsFactory.Update(match);

            // notify event subscribers
            ModifierEventDragContext modifierContext = new ModifierEventDragContext(Application, this.Application, context, this);
            // Subscribers are notified after IsDraging is set and the update is requested, so they
            // see the modifier in its dragging state.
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

            // The pick list is walked in order and the first mesh, line or vertex wins, so a
            // qualifying item earlier in the list hides any later one.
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
                        // Snaps the handle to the world point picked on the hit object rather than
                        // to the unprojected mouse position.
                        CurrentPosition = p.PointWorld;
                        mAttachedPathedObject = p.PathedObjectFull;
                        break;
                    }
                }
            }
            // With no qualifying hit or a null pick list, the attachment is dropped and the mouse
            // location is mapped to a world point by the view's WindowToWorld.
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
            // Fired after position and attachment are updated, so subscribers can read the new
            // CurrentPosition, IsAttached and AttachedPathedObject.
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

            // context is non-null here because the membership check returned otherwise;
            // ClearAfterDrag is set before the base handler runs, so the base handler sees the
            // false value.
            context.ClearAfterDrag = false;
            // State is reset before the base handler and the drag-end event, so drag-end
            // subscribers see IsAttached false and AttachedPathedObject null; the attachment can
            // be read only during drag moves.
            mIsDraging = false;
            mAttached = false;
            mAttachedPathedObject = null;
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

        #region DataObject Methods

        /// <summary>
        /// Each call adds one more subscription of each handler, and each OnDisabled removes one;
        /// the changes are bracketed by IncrementPauses and DecrementPauses on the application's
        /// selection events.
        /// </summary>
        public override void OnEnabled()
        {
            // event sinks to show modifier
            Autodesk.Catalyst.Components.Framework.Events.SelectionEvents selEvents = this.Application.EventManager.SelectionEvents;
            selEvents.IncrementPauses();
            selEvents.OnSelectionEventPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
            selEvents.OnSelectionEventUnPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
            selEvents.DecrementPauses();
        }

        public override void OnDisabled()
        {
            // remove event sinks to show modifier
            Autodesk.Catalyst.Components.Framework.Events.SelectionEvents selEvents = this.Application.EventManager.SelectionEvents;
            selEvents.IncrementPauses();
            // Removing a newly created delegate works because C# delegate removal matches on the
            // same target and method, not on the delegate instance.
            selEvents.OnSelectionEventPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
            selEvents.OnSelectionEventUnPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
            selEvents.DecrementPauses();
        }

        /// <summary>
        /// Closes the tooltip only when hovering leaves this very modifier; the reference
        /// comparison with this ignores hover changes on other objects.
        /// </summary>
        void selectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
        {
            if (this.mToolTips == null)
            {
                return;
            }

            if ( context != null && context.Selection != null && context.Selection.PathedObject.Object == this)
            {
                mToolTips.Close();
            }
        }

        /// <summary>
        /// Shows the tooltip when this modifier becomes preselected; preselection of any other
        /// object does nothing.
        /// </summary>
        void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
        {
            if (this.mToolTips == null)
            {
                return;
            }

            if (context != null && context.Selection != null && context.Selection.PathedObject.Object == this)
            {
                mToolTips.Show();
            }
        }

        /// <summary>
        /// Every instance is drawn through the same AddLeaderModifierGraphicsFactory.Instance.
        /// </summary>
        public override IDisplayNodeGraphicsFactory GraphicsFactory { get { return AddLeaderModifierGraphicsFactory.Instance; } }

        #endregion
    }

}
