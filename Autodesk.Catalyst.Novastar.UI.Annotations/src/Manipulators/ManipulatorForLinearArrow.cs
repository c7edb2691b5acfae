/*
 * Handles interactive resizing and moving of a linear arrow annotation. It uses two modifiers: a
 * resize modifier that supplies size and position deltas with the grabbed handle, and a drag
 * modifier for moving. Drag events on the modifier that started the gesture open one
 * document-level undo transaction. Each drag step is then applied to this arrow and repeated on
 * every other ManipulatorForLinearArrow in the document, so all of them move or resize together.
 * Each manipulator records its arrow's position, bounding box and shaft transition point when the
 * drag begins, and computes every move from those values plus the total delta. Escape aborts the
 * document transaction while a drag is in progress.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators
{
    /// <summary>
    /// Manipulator for one LinearArrow. Its handlers are attached in OnBegin and detached in OnEnd,
    /// so the two calls must come in pairs.
    /// </summary>
    public class ManipulatorForLinearArrow : Manipulator
    {
        /// <summary>
        /// Both strings serve as keys that DocumentBeginTransaction compares by value to choose
        /// which registered command opens the undo transaction.
        /// </summary>
        public static readonly string UNDOFORPOSITION = Resources.UndoReposition;
        public static readonly string UNDOFORSIZE = Resources.UndoReSize;

        public ManipulatorForLinearArrow(LinearArrow arrow) : base(arrow.Document)
        {
            mArrow = arrow;
            // The resize-handle modifier is the one exposed through the Modifier property. The
            // drag modifier only moves the arrow.
            mLinArrowModifier = new LinearArrowModifier(arrow.Document, arrow);
            this.mDragModifier = new Novastar.UI.Annotations.Modifiers.DragModifier(arrow.Document, arrow);
        }

        LinearArrow mArrow;
        LinearArrowModifier mLinArrowModifier;
        Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.DragModifier mDragModifier;
        /// <summary>
        /// When false, OnBegin leaves both modifiers disabled, but the event handlers are still
        /// attached. OnEnd reads the flag again, so its value at end time decides whether the
        /// modifiers are disabled.
        /// </summary>
        bool mCanOperate = true;
        public bool CanOperate
        {
            get { return mCanOperate; }
            set { mCanOperate = value; }
        }

        /// <summary>
        /// Subscribes to arrow position updates, to begin/move/end on both modifiers, and to
        /// application key-down events. UnAdvise removes the same handlers with newly built
        /// delegates, which works because delegates compare equal by target and method.
        /// </summary>
        void Advise()
        {
            (this.mArrow.ArrowEvents).OnPositionUpdated += new Autodesk.Catalyst.Components.Annotations.Events.ArrowEventContextHandler(this.ArrowEvents_OnPositionUpdated);
            (this.mLinArrowModifier.ModifierEvents).OnModifierEventDragBegin += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragBegin);
            (this.mLinArrowModifier.ModifierEvents).OnModifierEventDragEnd += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragEnd);
            (this.mLinArrowModifier.ModifierEvents).OnModifierEventDragMove += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragMove);

            this.mDragModifier.ModifierEvents.OnModifierEventDragBegin += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragBegin_mDragModifier);
            this.mDragModifier.ModifierEvents.OnModifierEventDragEnd += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragEnd_mDragModifier);
            this.mDragModifier.ModifierEvents.OnModifierEventDragMove += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragMove_mDragModifier);
            mArrow.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += new KeyboardEventContextHandler(this.KeyboardEvents_OnKeyboardEventKeyDown);
        }
        void UnAdvise()
        {
            (this.mArrow.ArrowEvents).OnPositionUpdated -= new Autodesk.Catalyst.Components.Annotations.Events.ArrowEventContextHandler(this.ArrowEvents_OnPositionUpdated);
            (this.mLinArrowModifier.ModifierEvents).OnModifierEventDragBegin -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragBegin);
            (this.mLinArrowModifier.ModifierEvents).OnModifierEventDragEnd -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragEnd);
            (this.mLinArrowModifier.ModifierEvents).OnModifierEventDragMove -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragMove);

            this.mDragModifier.ModifierEvents.OnModifierEventDragBegin -= new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragBegin_mDragModifier);
            this.mDragModifier.ModifierEvents.OnModifierEventDragEnd -= new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragEnd_mDragModifier);
            this.mDragModifier.ModifierEvents.OnModifierEventDragMove -= new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragMove_mDragModifier);

            mArrow.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= new KeyboardEventContextHandler(this.KeyboardEvents_OnKeyboardEventKeyDown);
        }
        bool CanResize()
        {
            return true;
        }

        /// <summary>
        /// Only the resize modifier is returned, even though the drag modifier is also enabled and
        /// listened to.
        /// </summary>
        public override Modifier Modifier
        {
            get { return this.mLinArrowModifier; }
        }

        public override void OnBegin()
        {
            if (mCanOperate)
            {
                this.mLinArrowModifier.Enabled = true;
                this.mDragModifier.Enabled = true;
            }
            Advise();
        }
        public override void OnSuspend()
        {
            this.mLinArrowModifier.OnSuspend(true);
        }
        /// <summary>
        /// After resuming, an enabled modifier gets a SHAPE_SET graphics update, which rebuilds its
        /// shapes rather than just refreshing context, and then the document is redrawn.
        /// </summary>
        public override void OnResume()
        {
            this.mLinArrowModifier.OnResume();
            if (this.mLinArrowModifier.Enabled)
            {
                TypedPathedObject<IDisplayNode, IDisplayNode> pathObj = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.mLinArrowModifier);
                DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pathObj, UpdateFlags.SHAPE_SET);
                pathObj.Object.GraphicsFactory.Update(request);
                this.Document.Draw();
            }
        }
        public override void OnEnd()
        {
            UnAdvise();
            if (CanOperate)
            {
                this.mLinArrowModifier.Enabled = false;
                this.mDragModifier.Enabled = false;
            }
        }


        /// <summary>
        /// A resize gesture opens the document undo transaction first. The per-arrow transactions
        /// opened by ReSizeDragBegin on this and the other linear-arrow manipulators then sit
        /// inside it.
        /// </summary>
        void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            this.DocumentBeginTransaction(UNDOFORSIZE);
            ReSizeDragBegin();
            ForwardReSizeDragBegin();
        }
        /// <summary>
        /// The resize modifier holds the total deltas since drag begin, not per-step increments, so
        /// every manipulator applies them to its own begin-state snapshot.
        /// </summary>
        void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            ReSizeDragMove(mLinArrowModifier.SizeDelta, mLinArrowModifier.PositionDelta, mLinArrowModifier.OperatingIdentify);
            ForwardReSizeDragMove(mLinArrowModifier.SizeDelta, mLinArrowModifier.PositionDelta, mLinArrowModifier.OperatingIdentify);
        }
        /// <summary>
        /// Each arrow transaction is committed before the document transaction ends, which keeps
        /// the per-arrow work inside the single undo step.
        /// </summary>
        void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            this.Document.Application.CommandManager.UpdateUI();
            ReSizeDragEnd();
            ForwardReSizeDragEnd();
            this.DocumentEndTransaction();
        }
        /// <summary>
        /// A move gesture follows the same order as a resize: document transaction, then this
        /// arrow's begin step, then the same step forwarded to the other manipulators.
        /// </summary>
        void ModifierEvents_OnModifierEventDragBegin_mDragModifier(ModifierEventDragContext context)
        {
            this.DocumentBeginTransaction(UNDOFORPOSITION);
            PositionDragBegin(context);
            ForwardPositionDragBegin(context);
        }
        void ModifierEvents_OnModifierEventDragMove_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragMove(context);
            ForwardPositionDragMove(context);
        }
        void ModifierEvents_OnModifierEventDragEnd_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragEnd();
            ForwardPositionDragEnd();

            DocumentEndTransaction();
        }

        void ArrowEvents_OnPositionUpdated(Autodesk.Catalyst.Components.Annotations.Events.ArrowEventContext context)
        {
        }

        /// <summary>
        /// Escape has an effect only between a successful DocumentBeginTransaction and the matching
        /// end or abort, which is when mDocumentTransactionBegun is true.
        /// </summary>
        void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            if (context.KeyEventArgs.KeyCode == Keys.Escape && mDocumentTransactionBegun)
            {
                this.DocumentAbortTransaction();
            }
        }
        /// <summary>
        /// Repeats a resize step on every other ManipulatorForLinearArrow in the document. Only the
        /// manipulator that received the modifier event forwards, so each step is applied once per
        /// arrow.
        /// </summary>
        internal void ForwardReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify operatingId)
        {
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                ManipulatorForLinearArrow mp;
                if (manipulator is ManipulatorForLinearArrow && manipulator != this)
                {
                    mp = manipulator as ManipulatorForLinearArrow;
                    mp.ReSizeDragMove(sizeDelta, positionDelta, operatingId);
                }
            }
        }
        internal void ReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify operatingId)
        {
            // HeadInner moves the shaft transition point instead of resizing the box.
            if (operatingId == Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.HeadInner)
            {
                // Head reshaping sets ShaftTransitionPoint directly from the value at drag begin
                // plus the raw size delta given, and clamps it. It never touches the bounding box or
                // position, then returns early.
                float x = (float)(mDragBeginTransPos.x + sizeDelta.x);

                // A negative modifier width means the arrow is flipped horizontally, so the
                // allowed x range is mirrored.
                if (this.mLinArrowModifier.Size.Width < 0)
                {
                    // A double-headed flipped arrow keeps x at 0 or above. Non-negative values
                    // still pass through the clamps below.
                    if (this.mArrow.DoubleHeaded && x < 0)
                    {
                        x = 0;
                    }
                    else 
                    {
                        // With Width = -10 the bounds are -5 and 5, and x ends up in [-5, 4.95].
                        // For example x = -7 becomes -5, and x = 6 becomes 4.95.
                        if (x <= this.mLinArrowModifier.Size.Width / 2)
                        {
                            x = this.mLinArrowModifier.Size.Width / 2;
                        }
                        if (x > -this.mLinArrowModifier.Size.Width / 2)
                        {
                            x = -this.mLinArrowModifier.Size.Width / 2 - 0.05f;
                        }
                    }
                }
                else
                {
                    // In the unflipped case a double-headed arrow keeps x at 0 or below. With
                    // Width = 10, other x values with |x| >= 5 become 5 when positive, or -4.95
                    // when negative.
                    if (this.mArrow.DoubleHeaded && x > 0)
                    {
                        x = 0;
                    }
                    else if (Math.Abs(x) >= this.mLinArrowModifier.Size.Width / 2)
                    {
                        x = x > 0 ? (this.mLinArrowModifier.Size.Width / 2) : (-this.mLinArrowModifier.Size.Width / 2 + 0.05f);
                    }
                }
                // y is clamped to (0, Height/2]. With Height = 4, a y of 3 becomes 2, and a y of
                // -1 becomes 0.01.
                float y = (float)(mDragBeginTransPos.y + sizeDelta.y);
                if (y >= mLinArrowModifier.Size.Height / 2)
                {
                    y = mLinArrowModifier.Size.Height / 2;
                }
                if (y <= 0)
                {
                    y = 0.01f;
                }

                mArrow.ShaftTransitionPoint = new Point2d(x, y);
                this.UpdateModifier(UpdateFlags.CONTEXT_IMPLICIT);
                return;
            }

            // The active components are captured before resizing so the next check can tell
            // whether the resize changed which handle set the modifier shows.
            ModifierComponents comps = this.mLinArrowModifier.ActiveComponents;

            UpdateSize(sizeDelta, positionDelta, operatingId);
            // If the active components changed, the modifier's shapes are rebuilt with SHAPE_SET.
            // Otherwise a CONTEXT_IMPLICIT update is enough.
            if (this.mLinArrowModifier.ActiveComponents != comps)
            {
                this.UpdateModifier(UpdateFlags.SHAPE_SET);
                return;
            }

            this.UpdateModifier(UpdateFlags.CONTEXT_IMPLICIT);
        }
        /// <summary>
        /// Computes the new bounding box, shaft transition point and position from the drag-begin
        /// snapshot plus the total deltas. Edge handles resize freely. All other handles, such as
        /// the corners, first have their deltas forced to the starting aspect ratio.
        /// </summary>
        void UpdateSize(Vector2d sizeDelta, Vector2d positionDelta, Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify operatingId)
        {
            switch (operatingId)
            {
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.Top:
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.Bottom:
                    break;
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.Left:
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.Right:
                    break;
                default:
                    AdjustToKeepAspectRatio(ref sizeDelta, ref positionDelta, operatingId);
                    break;
            }

            /*修正后，计算相应值*/
            float width = (float)(mDragBeginSize.Width + sizeDelta.x);
            // Width keeps its sign, so dragging past the opposite edge flips the box to a negative
            // width. Height is taken as an absolute value and never goes negative.
            float height = (float)Math.Abs(mDragBeginSize.Height + sizeDelta.y);
            // xMin is the distance from the box's left edge (-Width/2) to the transition point,
            // and it is doubled for double-headed arrows. For example, a begin width of 10 and
            // transition x of -2 give xMin = 3, or 6 when double-headed.
            float xMin = (float)(mDragBeginSize.Width / 2f + mDragBeginTransPos.x);
            if (this.mArrow.DoubleHeaded)
                xMin *= 2f;
            float minXOfArrow = Math.Abs(xMin);
            bool hasSmallSize = true;
            // A width smaller than that minimum is replaced by xMin itself, keeping its sign. The
            // flag is then cleared so the position is not shifted for this step. Example: with
            // xMin = 3, a width delta of -8 gives |2| < 3, so the width becomes 3.
            if (Math.Abs(width) < minXOfArrow)
            {
                width = xMin;
                hasSmallSize = false;
            }
            if (Math.Abs(height) < 0.1f)
            {
                height = 0.1f;
                hasSmallSize = false;
            }

            this.mArrow.BoundingBox = new SizeF(width, height);

            // Scale factors are relative to the size at drag begin. The transition point is scaled
            // by them, except for Left and Right drags.
            double xSizeScale = (double)width / (double)mDragBeginSize.Width;
            double ySizeScale = (double)height / (double)mDragBeginSize.Height;

            double xTransformed = (mDragBeginTransPos.x * xSizeScale);

            if (operatingId == Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.Left || operatingId == Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.Right)
            {
                /*Make sure the position unchanged*/
                Point2d p1 = new Point2d(-mDragBeginSize.Width / 2, 0);
                // For Left and Right, the offset from the left edge to the transition point is
                // carried over unchanged. With begin width 10 and x = 2 the offset is 7, so a new
                // width of 14 gives -7 + 7 = 0. The offset is negated when the width's sign has
                // flipped.
                Point2d p2 = new Point2d(mDragBeginTransPos.x, 0);
                Vector2d vector1 = p2 - p1;
                SizeF newSize = this.mArrow.BoundingBox;
                Point2d p1r = new Point2d(-newSize.Width / 2, 0);
                if (mDragBeginSize.Width * this.mArrow.BoundingBox.Width < 0)
                {
                    vector1 *= -1;
                }
                Point2d p2r = p1r + vector1;
                xTransformed = p2r.x;
            }

            double yTransformed = (mDragBeginTransPos.y * ySizeScale);

            Point2d newLinArrowPoint = new Point2d(xTransformed, yTransformed);
            this.mArrow.ShaftTransitionPoint = newLinArrowPoint;

            // Top and Bottom never move the arrow. Other handles move it only when neither width
            // nor height was clamped.
            switch (operatingId)
            {
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.Top:
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.Bottom:
                    break;
                default:
                    if (hasSmallSize)
                    {
                        Vector3d resultPositionDelta = new Vector3d(positionDelta.x, positionDelta.y, 0); ;
                        // The local position delta is mapped into world space by the arrow's
                        // current transform, then added to the position recorded at drag begin.
                        resultPositionDelta = this.mArrow.Transform * resultPositionDelta;
                        Point3d newPosition = mDragBeginPos + resultPositionDelta;
                        this.mArrow.Position = newPosition;
                    }
                    break;
            }
        }
        /// <summary>
        /// Forces the size delta to the width/height ratio at drag begin. For corner handles, the
        /// position delta is forced to the same ratio too. TopLeft and BottomRight use the negated
        /// ratio, because there the position moves against one of the size components. Other
        /// handles keep their position delta as given.
        /// </summary>
        void AdjustToKeepAspectRatio(ref Vector2d sizeDelta, ref Vector2d positionDelta, Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify operatingId)
        {
            float beginRatio = mDragBeginSize.Width / mDragBeginSize.Height;

            SizeF currentSizeDelta = new SizeF((float)sizeDelta.x, (float)sizeDelta.y);
            currentSizeDelta = ComputerSizeUsingAspectRatioExpand(beginRatio, currentSizeDelta);
            sizeDelta.x = currentSizeDelta.Width;
            sizeDelta.y = currentSizeDelta.Height;

            SizeF currentPosDelta = new SizeF((float)positionDelta.x, (float)positionDelta.y);
            float resultRatio = beginRatio;
            bool needConverPositionDelta = false;
            switch (operatingId)
            {
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.TopLeft:
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.BottomRight:
                    needConverPositionDelta = true;
                    resultRatio = -beginRatio;
                    break;
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.TopRight:
                case Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.ArrowModifierComponent.Identify.BottomLeft:
                    needConverPositionDelta = true;
                    break;
            }

            if (needConverPositionDelta)
            {
                currentPosDelta = ComputerSizeUsingAspectRatioExpand(resultRatio, currentPosDelta);
                positionDelta.x = currentPosDelta.Width;
                positionDelta.y = currentPosDelta.Height;
            }
        }
        /// <summary>
        /// Whichever component is larger relative to the ratio stays fixed, and the other is grown
        /// to match. With ratio 2, (6, 1) becomes (6, 3) and (2, 4) becomes (8, 4). Signs follow
        /// the ratio, so ratio -2 turns (6, 1) into (6, -3).
        /// </summary>
        SizeF ComputerSizeUsingAspectRatioExpand(float whRatio, SizeF orignalSize)
        {
            float width = orignalSize.Width;
            float height = orignalSize.Height;

            // A zero height has no ratio of its own, so the height is derived from the width
            // alone.
            if (orignalSize.Height == 0)
            {
                return new SizeF(orignalSize.Width, width / whRatio);
            }

            float orignalRatio = (float)orignalSize.Width / orignalSize.Height;
            if (Math.Abs(orignalRatio) > Math.Abs(whRatio))
            {
                height = width / whRatio;
            }
            else
            {
                width = height * whRatio;
            }
            return new SizeF(width, height);
        }

        /*拖拽操作要广播到多个对象*/
        /*计算拖拽动作Size Delta后，传入Document中拖拽开始的对象计算*/
        internal void ReSizeDragBegin()
        {
            // Opens this arrow's own transaction (a no-op if one is already open), then records
            // the start state that all later resize steps are measured from.
            BeginTransaction();

            this.mIsDraging = true;
            this.mDragBeginPos = mArrow.Position;
            this.mDragBeginSize = mArrow.BoundingBox;
            this.mDragBeginTransPos = this.mArrow.ShaftTransitionPoint;
        }
        internal void ForwardReSizeDragBegin()
        {
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                ManipulatorForLinearArrow mp;
                if (manipulator is ManipulatorForLinearArrow && manipulator != this)
                {
                    mp = manipulator as ManipulatorForLinearArrow;
                    mp.ReSizeDragBegin();
                }
            }
        }
        /// <summary>
        /// Refreshes the arrow's graphics with the final size before committing its transaction.
        /// </summary>
        internal void ReSizeDragEnd()
        {
            /*更新样式*/
            TypedPathedObject<IDisplayNode, IDisplayNode> pathObj = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.mArrow);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pathObj, UpdateFlags.CONTEXT_IMPLICIT);
            pathObj.Object.GraphicsFactory.Update(request);


            this.mIsDraging = false;
            EndTransaction();
        }
        internal void ForwardReSizeDragEnd()
        {
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                ManipulatorForLinearArrow mp;
                if (manipulator is ManipulatorForLinearArrow && manipulator != this)
                {
                    mp = manipulator as ManipulatorForLinearArrow;
                    mp.ReSizeDragEnd();
                }
            }
        }
        /*拖拽操作要广播到多个对象*/
        /*计算拖拽动作Size Delta后，传入Document中拖拽开始的对象计算*/
        internal enum ArrowDirection
        {
            /// <summary>
            /// Axis that a move is locked to. Unset means no axis has been chosen since the drag
            /// began.
            /// </summary>
            X,
            Y,
            Unset
        }
        /// <summary>
        /// Records the mouse's drag-start point in the arrow's local XY plane by casting a ray from
        /// the device point through the inverse of the arrow's transform. If the ray misses the
        /// plane, mDragBeginLocalPos keeps its previous value.
        /// </summary>
        internal void PositionDragBegin(ModifierEventDragContext context)
        {
            BeginTransaction();

            this.mIsDraging = true;
            var currentView = (this.Document.ActiveSheet as ModelSheet).Scene.View;
            // The transform is cached here so that every later move step maps mouse rays into the
            // same local frame that was used at drag begin.
            this.mTransform = mArrow.Transform;
            Matrix3d mat = new Matrix3d(mTransform);
            Matrix3d inverseMat = new Matrix3d(mat);
            inverseMat.invert();
            ModelWindow modelWindow = this.Document.DefaultWindow as ModelWindow;
            Ray3d ray = modelWindow.GetRayFromDevice(new Point2d(context.DragEventContext.MouseEventContext.MouseEventArgs.Location), 0);
            Ray3d tRay = (Ray3d)ray.transformBy(inverseMat);
            Point3d pt = Point3d.kOrigin;
            Plane p = Plane.kXYPlane;
            if (tRay.intersectWith(p, ref pt, Tol.defaultTol) == true)
            {
                this.mDragBeginLocalPos = pt;
            }
            this.mDragBeginPos = mArrow.Position;

            mDragDirection = ArrowDirection.Unset;
        }
        /// <summary>
        /// Each receiving manipulator uses the same mouse location but its own arrow's transform,
        /// so the local start point is computed per arrow.
        /// </summary>
        internal void ForwardPositionDragBegin(ModifierEventDragContext context)
        {
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                ManipulatorForLinearArrow mp;
                if (manipulator is ManipulatorForLinearArrow && manipulator != this)
                {
                    mp = manipulator as ManipulatorForLinearArrow;
                    mp.PositionDragBegin(context);
                }


            }
        }
        /// <summary>
        /// Projects the current mouse ray into the cached local frame, takes the delta from the
        /// drag-start point, and constrains it to one axis. It then converts the delta to world
        /// space and sets the position as begin position plus delta.
        /// </summary>
        internal void PositionDragMove(ModifierEventDragContext context)
        {
            var currentView = (this.Document.ActiveSheet as ModelSheet).Scene.View;

            ModelWindow modelWindow = this.Document.DefaultWindow as ModelWindow;
            Ray3d ray = modelWindow.GetRayFromDevice(new Point2d(context.DragEventContext.MouseEventContext.MouseEventArgs.Location), 0);
            Matrix3d inverseMat = new Matrix3d(mTransform);
            inverseMat.invert();
            Ray3d tRay = (Ray3d)ray.transformBy(inverseMat);
            Plane p = Plane.kXYPlane;
            Point3d pt = Point3d.kOrigin;
            // If the ray misses the plane, the position is left alone, but the modifier is still
            // refreshed and the document redrawn below.
            if (tRay != null && tRay.intersectWith(p, ref pt) == true)
            {
                Point2d start = new Point2d(mDragBeginLocalPos.x, mDragBeginLocalPos.y);
                Point2d end = new Point2d(pt.x, pt.y);
                Vector2d delta = end - start;
                Vector2d x = Vector2d.kAxisX;
                Vector2d y = Vector2d.kAxisY;
                // The axis is chosen once, from the first non-zero delta: X if its horizontal
                // component is strictly larger, otherwise Y. A delta of (3, 3) therefore locks to
                // Y. The choice then holds for the rest of the drag.
                if (mDragDirection == ArrowDirection.Unset && delta.Equals(Vector2d.kZeroVec) == false)
                {
                    double dirX = Math.Abs(delta.dotProduct(x));
                    double dirY = Math.Abs(delta.dotProduct(y));
                    if (dirX > dirY)
                        mDragDirection = ArrowDirection.X;
                    else
                        mDragDirection = ArrowDirection.Y;
                }
                Vector2d deltaProject = delta;
                if (mDragDirection == ArrowDirection.X)
                {
                    deltaProject = delta.dotProduct(x) * x;
                }
                else
                {
                    deltaProject = delta.dotProduct(y) * y;
                }

                Vector3d transDelta = new Vector3d(deltaProject.x, deltaProject.y, 0);

                // Converting uses the arrow's current transform, while the inverse above came from
                // the transform cached at drag begin.
                transDelta = this.mArrow.Transform * transDelta;

                Point3d newPosition = mDragBeginPos + transDelta;
                this.mArrow.Position = newPosition;
            }
            // Refreshes the arrow graphics, then the modifier, then redraws the document.
            UpdatePositionForModifier();
        }
        internal void ForwardPositionDragMove(ModifierEventDragContext context)
        {
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                ManipulatorForLinearArrow mp;
                if (manipulator is ManipulatorForLinearArrow && manipulator != this)
                {
                    mp = manipulator as ManipulatorForLinearArrow;
                    mp.PositionDragMove(context);
                }


            }
        }
        /// <summary>
        /// Resets the axis lock. Only when the sheet's active trait layer is a Snapshot is that
        /// snapshot marked dirty and this arrow's transaction committed.
        /// </summary>
        internal void PositionDragEnd()
        {
            this.mIsDraging = false;

            mDragDirection = ArrowDirection.Unset;

            Autodesk.Catalyst.Components.Interfaces.Traits.TraitSystem traitSystem = this.mArrow.Document.ActiveSheet.TraitSystem;
            Snapshot snapshot = traitSystem.ActiveTraitLayer as Snapshot;
            if (snapshot == null)
            {
                return;
            }
            snapshot.Dirty = true;
            EndTransaction();
        }
        internal void ForwardPositionDragEnd()
        {
            // Copies Document.Manipulators into a list and loops over the copy, so changes to the
            // document's collection during the calls do not affect which manipulators are visited.
            List<Manipulator> dels = new List<Manipulator>();
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                dels.Add(manipulator);
            }
            foreach (Manipulator manipulator in dels)
            {
                ManipulatorForLinearArrow mp;
                if (manipulator is ManipulatorForLinearArrow && manipulator != this)
                {
                    mp = manipulator as ManipulatorForLinearArrow;
                    mp.PositionDragEnd();
                }
            }
        }
        internal void UpdatePositionForModifier()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> pathObj = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.mArrow);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pathObj, UpdateFlags.CONTEXT_IMPLICIT);
            pathObj.Object.GraphicsFactory.Update(request);

            this.UpdateModifier(UpdateFlags.CONTEXT_IMPLICIT);

            this.Document.Draw();
        }
        /// <summary>
        /// Sends the update to the resize modifier only once it exists and has a graphics cache.
        /// Otherwise the call does nothing.
        /// </summary>
        void UpdateModifier(UpdateFlags flag)
        {
            /*新的位置或大小更新到Modifier*/
            if (this.mLinArrowModifier != null && this.mLinArrowModifier.GraphicsCache != null)
            {
                TypedPathedObject<IDisplayNode, IDisplayNode> pathObjLinAr = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.mLinArrowModifier);
                DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pathObjLinAr, flag);
                pathObjLinAr.Object.GraphicsFactory.Update(request);
            }
        }
        /// <summary>
        /// Opens an undo transaction on the document for the command matching the given undo name.
        /// Nothing happens, and the flag stays false, when the document is not an
        /// IllustrationDocument or the name matches neither constant.
        /// </summary>
        private void DocumentBeginTransaction(string commandName)
        {
            IllustrationDocument doc = ((Annotation)this.mArrow).Document
                as IllustrationDocument;
            if (doc == null)
            {
                return;
            }
            if (commandName == UNDOFORPOSITION)
            {
                doc.BeginTransaction(this.mArrow.Application.CommandManager.Commands[Globals.CommandArrowPosition], true);
            }
            else if (commandName == UNDOFORSIZE)
            {
                doc.BeginTransaction(this.mArrow.Application.CommandManager.Commands[Globals.CommandReSize], true);
            }
            else
            {
                return;
            }
            this.mDocumentTransactionBegun = true;
        }
        /// <summary>
        /// Clears the flag before ending, so a later Escape does not try to abort a transaction
        /// that is already finished.
        /// </summary>
        private void DocumentEndTransaction()
        {
            IllustrationDocument doc = ((Annotation)this.mArrow).Document
                as IllustrationDocument;
            if (doc == null)
            {
                return;
            }
            this.mDocumentTransactionBegun = false;
            doc.EndTransaction();
        }
        private void DocumentAbortTransaction()
        {
            IllustrationDocument doc = ((Annotation)this.mArrow).Document
                as IllustrationDocument;
            if (doc == null)
            {
                return;
            }
            this.mDocumentTransactionBegun = false;
            doc.AbortTransaction();
        }
        /// <summary>
        /// Opens at most one arrow transaction per manipulator. A second call while one is open is
        /// ignored, and EndTransaction commits it and clears the reference.
        /// </summary>
        void BeginTransaction()
        {
            TransactionManager tm = this.mArrow.Application.TransactionManager;
            if (this.mArrowTransaction != null)
            {
                return;
            }
            this.mArrowTransaction = new TransactionForArrow(tm, this.mArrow);
            tm.StartTransaction(this.mArrow.Document, this.mArrowTransaction);
        }
        void EndTransaction()
        {
            if (this.mArrowTransaction == null)
            {
                return;
            }
            this.mArrowTransaction.Commit();
            this.mArrowTransaction = null;
        }

        bool mIsDraging = false;


        /*拖拽Begin时的SizeP作为比较基础*/
        ArrowDirection mDragDirection = ArrowDirection.Unset;
        /// <summary>
        /// Arrow position when a resize or move drag began. All later position changes are offsets
        /// from this value.
        /// </summary>
        Point3d mDragBeginPos = Point3d.kOrigin;
        /// <summary>
        /// Mouse point at drag begin in the arrow's local XY plane, which move deltas are measured
        /// from.
        /// </summary>
        Point3d mDragBeginLocalPos = Point3d.kOrigin;
        bool mDocumentTransactionBegun = false;
        /// <summary>
        /// Bounding box at resize begin. Its width and height are divisors for the scale factors
        /// and the aspect ratio.
        /// </summary>
        SizeF mDragBeginSize = SizeF.Empty;
        /// <summary>
        /// Shaft transition point at resize begin. It is the base for head reshaping and for
        /// scaling during box resizes.
        /// </summary>
        Point2d mDragBeginTransPos = Point2d.kOrigin;
		#region Members

        private TransactionForArrow mArrowTransaction;
		/// <summary>
		/// Arrow transform captured in PositionDragBegin and inverted on each move step.
		/// </summary>
		private Matrix3d mTransform = Matrix3d.Identity;
		
		#endregion
    }
}
