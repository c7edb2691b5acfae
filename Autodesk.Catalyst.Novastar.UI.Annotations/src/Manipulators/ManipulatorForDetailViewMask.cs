/*
 * Lets the user resize and move a detail view mask's visible window through a size modifier and a
 * drag modifier, and keeps every other mask manipulator of the document in step. OnBegin re-syncs
 * and enables the modifiers and subscribes to camera, mask-position and modifier drag events;
 * OnEnd unsubscribes and disables them. Each drag begin records the window's starting position and
 * size, each move applies deltas measured from that start, and each end commits. Begin, move and
 * end are all forwarded to the other ManipulatorForDetailViewMask instances in
 * Document.Manipulators. Per-mask transactions sit inside a document transaction for resizing and
 * inside a multi-transaction for moving.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Utility;
using static Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers.SizeModifierComponent;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators
{
    using System;
    using System.Drawing;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Math = System.Math;

    /// <summary>
    /// The base constructor receives the active document, which Document refers to in every handler
    /// and forwarding loop below.
    /// </summary>
    public class ManipulatorForDetailViewMask : Manipulator
    {
        #region Global Data
        /// <summary>
        /// Mask whose DetailViewVisibleWindow position and circumscribed box are read and written
        /// by every handler.
        /// </summary>
        private DetailViewMask mDetailViewMask;
        private SizeModifier mSizeModifier;
        private DragModifier mDragModifier;
        /// <summary>
        /// Window-space position of the visible window at drag begin. Move handlers set the
        /// position to this value plus the delta, so each delta counts from the drag start, not
        /// from the previous move.
        /// </summary>
        private Point2d mDragBeginPos = Point2d.kOrigin;
        /// <summary>
        /// Box size at resize begin. The new size is the absolute value of this plus the truncated
        /// delta, per axis. For example, 100x60 with delta (-130.4, 20.9) gives |100-130| = 30 by
        /// 60+20 = 80.
        /// </summary>
        private Size mDragBeginSize = Size.Empty;
        /// <summary>
        /// Open mask transaction, or null when none is open. BeginTransaction does nothing while it
        /// is set, so a manipulator reached twice by forwarded begins opens only one.
        /// </summary>
        private TransactionForDetailViewMask mDetailViewMaskTransaction;
        /// <summary>
        /// True only when this instance started the multi-transaction, so EndMultiTransaction never
        /// closes one that another caller opened.
        /// </summary>
        private bool mTransactionStarted = false;
        /// <summary>
        /// When false, OnBegin and OnEnd leave the modifiers' Enabled flags alone, but events are
        /// still subscribed.
        /// </summary>
        private bool mbCanOperate = true;
        /// <summary>
        /// Checked on every resize move, so changing it mid-drag affects the next move.
        /// </summary>
        private bool mbLockAspectRatio = false;
        /// <summary>
        /// Ratio passed to AdjustToKeepAspectRatio. It is negated there for the TopRight and
        /// BottomLeft handles.
        /// </summary>
        private float mAspectRatio = 1;
        /// <summary>
        /// Undo name given to the multi-transaction that a move drag starts.
        /// </summary>
        public static readonly string UNDOFORPOSITION = Resources.UndoReposition;
        public static readonly string UNDOFORSIZE = Resources.UndoReSize;
        #endregion

        #region ctor
        /// <summary>
        /// The active document must be a ModelDocument whose active sheet is a ModelSheet;
        /// otherwise the as-casts yield null and the member access throws. The size modifier gets
        /// the window's position both as a world point (projected through the current view) and in
        /// window coordinates, plus the box size. The drag modifier is bound directly to the
        /// visible window.
        /// </summary>
        public ManipulatorForDetailViewMask(DetailViewMask detailViewMask)
            : base(ApplicationInstance.ActiveDocument)
        {
            ModelDocument doc = ApplicationInstance.ActiveDocument as ModelDocument;
            Autodesk.Catalyst.Components.Display.Common.View view = (doc.ActiveSheet as ModelSheet).Scene.View;
            var offPoint = view.WindowToWorld(detailViewMask.DetailViewVisibleWindow.Position);

            mDetailViewMask = detailViewMask;
            mSizeModifier = new SizeModifier(doc, offPoint, detailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox,
                true, detailViewMask.DetailViewVisibleWindow.Position);
            mDragModifier = new DragModifier(doc, detailViewMask.DetailViewVisibleWindow);
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Read only by OnBegin and OnEnd.
        /// </summary>
        public bool CanOperate
        {
            get
            {
                return mbCanOperate;
            }

            set
            {
                mbCanOperate = value;
            }
        }
        public bool LockAspectRatio
        {
            get
            {
                return mbLockAspectRatio;
            }

            set
            {
                mbLockAspectRatio = value;
            }
        }
        public float AspectRatio
        {
            get
            {
                return mAspectRatio;
            }

            set
            {
                mAspectRatio = value;
            }
        }
        #endregion

        #region Override methods

        /// <summary>
        /// Exposes the size modifier as this manipulator's modifier; the drag modifier is not
        /// exposed through this property.
        /// </summary>
        public override Modifier Modifier
        {
            get { return mSizeModifier; }
        }

        /// <summary>
        /// Re-reads the box size and both positions before enabling, because the window may have
        /// moved or been resized since construction or the last OnEnd.
        /// </summary>
        public override void OnBegin()
        {
            if (CanOperate)
            {
                ModelDocument doc = ApplicationInstance.ActiveDocument as ModelDocument;
                Autodesk.Catalyst.Components.Display.Common.View view = (doc.ActiveSheet as ModelSheet).Scene.View;
                var offPoint = view.WindowToWorld(mDetailViewMask.DetailViewVisibleWindow.Position);

                //Update modifier
                mSizeModifier.Size = mDetailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox;
                mSizeModifier.Position = offPoint;
                mSizeModifier.Position2d = mDetailViewMask.DetailViewVisibleWindow.Position;

                mSizeModifier.Enabled = true;
                mDragModifier.Enabled = true;
            }
            // Subscribes even when CanOperate is false, so camera and position updates still keep
            // the size modifier placed over the window.
            this.Advise();
        }

        /// <summary>
        /// Nothing is kept here; OnResume re-syncs the modifier instead.
        /// </summary>
        public override void OnSuspend()
        {
        }

        /// <summary>
        /// Works only while the size modifier is enabled. It compares the stored size and the world
        /// position, within Tol.defaultTol, with the window's current values. Only on a difference
        /// does it refresh the modifier, request a cached graphics update and schedule a deferred
        /// redraw; if nothing changed, nothing is redrawn.
        /// </summary>
        public override void OnResume()
        {
            ModelDocument doc = ApplicationInstance.ActiveDocument as ModelDocument;
            Autodesk.Catalyst.Components.Display.Common.View view = (doc.ActiveSheet as ModelSheet).Scene.View;
            var offPoint = view.WindowToWorld(mDetailViewMask.DetailViewVisibleWindow.Position);

            if (mSizeModifier.Enabled)
            {
                //Update modifier
                if (   mSizeModifier.Size != mDetailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox
                    || !mSizeModifier.Position.isEqualTo(offPoint, Tol.defaultTol) )
                {
                    mSizeModifier.Size = mDetailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox;
                    mSizeModifier.Position = offPoint;
                    mSizeModifier.Position2d = mDetailViewMask.DetailViewVisibleWindow.Position;

                    // Builds a display path to the size modifier and asks its graphics factory to
                    // regenerate with the Cached flag.
                    var typedPathedDisplayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                    var request = new DisplayNodeGraphicsFactoryUpdateRequest(typedPathedDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.Cached);
                    typedPathedDisplayNode.Object.GraphicsFactory.Update(request);

                    base.Document.DrawLater();
                }
            }
        }

        /// <summary>
        /// Mirrors OnBegin. Events are always removed, but the modifiers are disabled only when
        /// CanOperate is true.
        /// </summary>
        public override void OnEnd()
        {
            this.UnAdvise();

            if (CanOperate)
            {
                mSizeModifier.Enabled = false;
                mDragModifier.Enabled = false;
            }
        }

        #endregion

        #region Advise
        /// <summary>
        /// Subscribes to camera changes only if that dispatcher is registered, then to mask
        /// position updates and to begin, move and end of both modifiers. Each call must be paired
        /// with UnAdvise, or handlers run twice.
        /// </summary>
        private void Advise()
        {
            CameraEvents cameraEvents = base.Document.Application.EventManager[CameraEvents.kDispatcherId] as CameraEvents;
            if (null != cameraEvents)
            {
                cameraEvents.OnCameraEventChange += new CameraEventContextHandler(cameralEvents_OnCameraEventChange);
            }

            mDetailViewMask.DetailViewMaskEvents.OnPositionUpdated += new DetailViewMaskEventContextHandler(DetailViewMaskEvents_OnPositionUpdated);

            mSizeModifier.ModifierEvents.OnModifierEventDragBegin += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragBegin);
            mSizeModifier.ModifierEvents.OnModifierEventDragEnd += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragEnd);
            mSizeModifier.ModifierEvents.OnModifierEventDragMove += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragMove);

            mDragModifier.ModifierEvents.OnModifierEventDragBegin += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragBegin_mDragModifier);
            mDragModifier.ModifierEvents.OnModifierEventDragEnd += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragEnd_mDragModifier);
            mDragModifier.ModifierEvents.OnModifierEventDragMove += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragMove_mDragModifier);
        }

        /// <summary>
        /// Each removal builds a new delegate. C# delegate equality compares target and method, so
        /// this still removes the subscription added in Advise.
        /// </summary>
        private void UnAdvise()
        {
            CameraEvents cameraEvents = base.Document.Application.EventManager[CameraEvents.kDispatcherId] as CameraEvents;
            if (null != cameraEvents)
            {
                cameraEvents.OnCameraEventChange -= new CameraEventContextHandler(cameralEvents_OnCameraEventChange);
            }

            mDetailViewMask.DetailViewMaskEvents.OnPositionUpdated -= new DetailViewMaskEventContextHandler(DetailViewMaskEvents_OnPositionUpdated);

            mSizeModifier.ModifierEvents.OnModifierEventDragBegin -= new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragBegin);
            mSizeModifier.ModifierEvents.OnModifierEventDragEnd -= new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragEnd);
            mSizeModifier.ModifierEvents.OnModifierEventDragMove -= new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragMove);

            mDragModifier.ModifierEvents.OnModifierEventDragBegin -= new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragBegin_mDragModifier);
            mDragModifier.ModifierEvents.OnModifierEventDragEnd -= new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragEnd_mDragModifier);
            mDragModifier.ModifierEvents.OnModifierEventDragMove -= new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragMove_mDragModifier);
        }

        #endregion

        #region Events

        /// <summary>
        /// Ignores camera events from other documents. After a camera change the same window
        /// position maps to a different world point, so the world position is recomputed and the
        /// graphics refreshed.
        /// </summary>
        void cameralEvents_OnCameraEventChange(CameraEventContext context)
        {
            if (context.Document != base.Document)
            {
                return;
            }

            ModelDocument doc = base.Document as ModelDocument;
            Autodesk.Catalyst.Components.Display.Common.View view = (doc.ActiveSheet as ModelSheet).Scene.View;

            mSizeModifier.Position = view.WindowToWorld(mDetailViewMask.DetailViewVisibleWindow.Position);
            mSizeModifier.Position2d = mDetailViewMask.DetailViewVisibleWindow.Position;

            UpdatePositionForModifier();
        }

        /// <summary>
        /// Same re-projection as the camera handler, triggered when the mask reports a new
        /// position.
        /// </summary>
        void DetailViewMaskEvents_OnPositionUpdated(DetailViewMaskEventContext context)
        {
            ModelDocument doc = base.Document as ModelDocument;
            Autodesk.Catalyst.Components.Display.Common.View view = (doc.ActiveSheet as ModelSheet).Scene.View;

            mSizeModifier.Position = view.WindowToWorld(mDetailViewMask.DetailViewVisibleWindow.Position);
            mSizeModifier.Position2d = mDetailViewMask.DetailViewVisibleWindow.Position;

            UpdatePositionForModifier();
        }

        /// <summary>
        /// Opens the document-level resize transaction first, so the mask transactions opened next,
        /// for this and every other mask manipulator, fall inside it.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            DocumentBeginTransaction();

            this.ReSizeDragBegin();
            this.ForwardReSizeDragBegin();
        }

        /// <summary>
        /// Reads the size modifier's deltas and handle identity and applies them to this mask and
        /// then to every other mask.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            this.ReSizeDragMove(this.mSizeModifier.SizeDelta, this.mSizeModifier.PositionDelta, mSizeModifier.OperatingIdentify);
            this.ForwardReSizeDragMove(this.mSizeModifier.SizeDelta, this.mSizeModifier.PositionDelta, mSizeModifier.OperatingIdentify);
        }

        /// <summary>
        /// Commits every mask transaction before closing the enclosing document transaction,
        /// reversing the order of begin.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            this.ReSizeDragEnd();
            this.ForwardReSizeDragEnd();

            DocumentEndTransaction();
        }

        /// <summary>
        /// Skips this instance and manipulators of other types. Each receiver adds the deltas to
        /// its own recorded begin position and size, under its own ratio settings.
        /// </summary>
        internal void ForwardReSizeDragMove(Autodesk.Catalyst.Components.Core.Math.Vector2d sizeDelta, Autodesk.Catalyst.Components.Core.Math.Vector2d positionDelta, Identify operatingId)
        {
            foreach (var manipulator in base.Document.Manipulators)
            {
                if (manipulator is ManipulatorForDetailViewMask && manipulator != this)
                {
                    (manipulator as ManipulatorForDetailViewMask).ReSizeDragMove(sizeDelta, positionDelta, operatingId);
                }
            }
        }

        /// <summary>
        /// Shared entry point for local and forwarded resize moves.
        /// </summary>
        internal void ReSizeDragMove(Autodesk.Catalyst.Components.Core.Math.Vector2d sizeDelta, Autodesk.Catalyst.Components.Core.Math.Vector2d positionDelta, Identify operatingId)
        {
            UpdateModifierAndMaskSize(sizeDelta, positionDelta, operatingId);
        }

        /// <summary>
        /// The aspect lock runs first and the window's KeepRatio second, so with both on,
        /// KeepRatio's equalization sets the final deltas. For example, KeepRatio, BottomRigth
        /// handle, begin size 100x100 and sizeDelta (12, -5) give delta (12, 12) and a size of
        /// 112x112.
        /// </summary>
        private void UpdateModifierAndMaskSize(Autodesk.Catalyst.Components.Core.Math.Vector2d sizeDelta, Autodesk.Catalyst.Components.Core.Math.Vector2d positionDelta, Identify operatingId)
        {
            //* keep aspect ratio *//
            if (mbLockAspectRatio)
            {
                AdjustToKeepAspectRatio(ref sizeDelta, ref positionDelta, operatingId);
            }

            // The mask should always keep the circle ratio.
            if (mDetailViewMask.DetailViewVisibleWindow.KeepRatio)
            {
                AdjustForKeepRatio(ref sizeDelta, ref positionDelta, operatingId);
            }

            ModelDocument doc = base.Document as ModelDocument;
            var view = (doc.ActiveSheet as ModelSheet).Scene.View;
            var windowPos = mDragBeginPos + positionDelta;
            // The world position is projected from the new window position through the current
            // view, as in the event handlers.
            mSizeModifier.Position = view.WindowToWorld(windowPos);
            mSizeModifier.Position2d = windowPos;
            mDetailViewMask.DetailViewVisibleWindow.Position = windowPos;
            // The int cast truncates fractional deltas toward zero. Math.Abs keeps the size
            // non-negative when a handle is dragged past the opposite edge.
            mSizeModifier.Size = new Size(Math.Abs(mDragBeginSize.Width + (int)sizeDelta.x), Math.Abs(mDragBeginSize.Height + (int)sizeDelta.y));

            // The window takes the modifier's size so both match, and Update lets the window
            // recompute from it.
            mDetailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox = mSizeModifier.Size;
            mDetailViewMask.DetailViewVisibleWindow.Update();

            // Requests only a position-level refresh of the size modifier graphics.
            var typedPathedDisplayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
            var request = new DisplayNodeGraphicsFactoryUpdateRequest(typedPathedDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.Position);
            typedPathedDisplayNode.Object.GraphicsFactory.Update(request);
        }

        /// <summary>
        /// Copies the larger-magnitude size component into the other, so width and height change
        /// equally; on a tie, y wins. For example, (-8, 3) becomes (-8, -8). For TopLeft and
        /// BottomRigth the position components are equalized with the same sign. For TopRight and
        /// BottomLeft they get opposite signs, so (6, 2) becomes (6, -6). Other handle identities
        /// leave positionDelta unchanged.
        /// </summary>
        private void AdjustForKeepRatio(ref Autodesk.Catalyst.Components.Core.Math.Vector2d sizeDelta, ref Autodesk.Catalyst.Components.Core.Math.Vector2d positionDelta, Identify operatingId)
        {
            if (Math.Abs(sizeDelta.x) > Math.Abs(sizeDelta.y))
            {
                sizeDelta.y = sizeDelta.x;
            }
            else
            {
                sizeDelta.x = sizeDelta.y;
            }

            switch (operatingId)
            {
                case Identify.TopLeft:
                case Identify.BottomRigth:
                    {
                        if (Math.Abs(positionDelta.x) > Math.Abs(positionDelta.y))
                        {
                            positionDelta.y = positionDelta.x;
                        }
                        else
                        {
                            positionDelta.x = positionDelta.y;
                        }
                    }
                    break;
                case Identify.TopRight:
                case Identify.BottomLeft:
                {
                    if(Math.Abs(positionDelta.x) > Math.Abs(positionDelta.y))
                    {
                        positionDelta.y = -positionDelta.x;
                    }
                    else
                    {
                        positionDelta.x = -positionDelta.y;
                    }
                }
                    break;
            }
        }

        /// <summary>
        /// The size delta is truncated to ints and passed through
        /// AnnotationUtility.ComputerSizeUsingAspectRatioExpand with mAspectRatio. For the four
        /// corner handles, the position delta goes through the same call, with the ratio negated
        /// for TopRight and BottomLeft. For any other handle, positionDelta keeps its fractional
        /// value.
        /// </summary>
        private void AdjustToKeepAspectRatio(ref Autodesk.Catalyst.Components.Core.Math.Vector2d sizeDelta, ref Autodesk.Catalyst.Components.Core.Math.Vector2d positionDelta, Identify operatingId)
        {
            var size = new Size((int)sizeDelta.x, (int)sizeDelta.y);
            size = AnnotationUtility.ComputerSizeUsingAspectRatioExpand(mAspectRatio, size);
            sizeDelta.x = size.Width;
            sizeDelta.y = size.Height;

            var position = new Size((int)positionDelta.x, (int)positionDelta.y);
            float aspectRatio = mAspectRatio;
            bool isOppsite = false;
            switch (operatingId)
            {
                case Identify.TopRight:
                case Identify.BottomLeft:
                    aspectRatio = -mAspectRatio;
                    isOppsite = true;
                    break;
                case Identify.TopLeft:
                case Identify.BottomRigth:
                    isOppsite = true;
                    break;
            }
            
            if (isOppsite)
            {
                position = AnnotationUtility.ComputerSizeUsingAspectRatioExpand(aspectRatio, position);
                positionDelta.x = position.Width;
                positionDelta.y = position.Height;
            }
        }

        #region Transaction
        /// <summary>
        /// Snapshots position and size, then opens this mask's transaction. The move drag's begin
        /// also reaches other manipulators through this method, so they record size as well.
        /// </summary>
        internal void ReSizeDragBegin()
        {
            mDragBeginPos = mDetailViewMask.DetailViewVisibleWindow.Position;
            mDragBeginSize = mDetailViewMask.DetailViewVisibleWindow.CircumscribedBoundingBox;

            this.BeginTransaction();
        }

        /// <summary>
        /// Calls ReSizeDragBegin on every other mask manipulator in the document.
        /// </summary>
        internal void ForwardReSizeDragBegin()
        {
            foreach (var manipulator in base.Document.Manipulators)
            {
                if (manipulator is ManipulatorForDetailViewMask && manipulator != this)
                {
                    (manipulator as ManipulatorForDetailViewMask).ReSizeDragBegin();
                }
            }
        }

        /// <summary>
        /// Refreshes the window before committing, so the committed state reflects the final size
        /// and position.
        /// </summary>
        internal void ReSizeDragEnd()
        {
            this.mDetailViewMask.DetailViewVisibleWindow.Update();

            EndTransaction();
        }

        /// <summary>
        /// Calls ReSizeDragEnd on every other mask manipulator in the document.
        /// </summary>
        internal void ForwardReSizeDragEnd()
        {
            foreach (var manipulator in base.Document.Manipulators)
            {
                if (manipulator is ManipulatorForDetailViewMask && manipulator != this)
                {
                    (manipulator as ManipulatorForDetailViewMask).ReSizeDragEnd();
                }
            }
        }
        #endregion
        #endregion

        #region DragModifier Event

        // position.
        private void ModifierEvents_OnModifierEventDragMove_mDragModifier(ModifierEventDragContext context)
        {
            // Applies the drag modifier's delta to this mask and then forwards the same delta to
            // every other mask.
            PositionDragMove(mDragModifier.DragDelta);
            ForwardPositionDragMove(mDragModifier.DragDelta);
        }

        // position.
        private void ModifierEvents_OnModifierEventDragEnd_mDragModifier(ModifierEventDragContext context)
        {
            // This mask commits through PositionDragEnd. The others end through
            // ForwardReSizeDragEnd, which updates each window and then commits it.
            PositionDragEnd();
            ForwardReSizeDragEnd();

            // The multi-transaction is closed only after every mask has committed its own
            // transaction.
            EndMultiTransaction();
        }

        // position.
        private void ModifierEvents_OnModifierEventDragBegin_mDragModifier(ModifierEventDragContext context)
        {
            // Starting the multi-transaction first puts the mask transactions opened next inside
            // it. If a multi-transaction is already active, this instance neither starts nor later
            // ends one.
            StartMultiTransaction(UNDOFORPOSITION);

            PositionDragBegin();
            ForwardReSizeDragBegin();
        }

        /// <summary>
        /// Calls PositionDragMove on every other mask manipulator, each adding the delta to its own
        /// recorded begin position.
        /// </summary>
        internal void ForwardPositionDragMove(Autodesk.Catalyst.Components.Core.Math.Vector2d screenDelta)
        {
            foreach (var manipulator in base.Document.Manipulators)
            {
                if (manipulator is ManipulatorForDetailViewMask && manipulator != this)
                {
                    (manipulator as ManipulatorForDetailViewMask).PositionDragMove(screenDelta);
                }
            }
        }

        /// <summary>
        /// New position = begin + screenDelta. For example, begin (120, 80) with delta (15, -10)
        /// gives (135, 70). The world point is then re-projected, the graphics updated, and the
        /// document redrawn at once.
        /// </summary>
        internal void PositionDragMove(Autodesk.Catalyst.Components.Core.Math.Vector2d screenDelta)
        {
            ModelDocument doc = ApplicationInstance.ActiveDocument as ModelDocument;
            Autodesk.Catalyst.Components.Display.Common.View view = (doc.ActiveSheet as ModelSheet).Scene.View;

            mDetailViewMask.DetailViewVisibleWindow.Position = mDragBeginPos + screenDelta;
            mSizeModifier.Position = view.WindowToWorld(mDetailViewMask.DetailViewVisibleWindow.Position);
            mSizeModifier.Position2d = mDetailViewMask.DetailViewVisibleWindow.Position;

            UpdatePositionForModifier();
            base.Document.Draw();
        }

        /// <summary>
        /// Records only the position, not the size, before opening the mask transaction.
        /// </summary>
        internal void PositionDragBegin()
        {
            mDragBeginPos = mDetailViewMask.DetailViewVisibleWindow.Position;

            this.BeginTransaction();
        }

        /// <summary>
        /// Calls PositionDragBegin on every other mask manipulator in the document.
        /// </summary>
        internal void ForwardPositionDragBegin()
        {
            foreach (var manipulator in base.Document.Manipulators)
            {
                if (manipulator is ManipulatorForDetailViewMask && manipulator != this)
                {
                    (manipulator as ManipulatorForDetailViewMask).PositionDragBegin();
                }
            }
        }

        /// <summary>
        /// Commits without calling the window's Update, unlike ReSizeDragEnd.
        /// </summary>
        internal void PositionDragEnd()
        {
            this.EndTransaction();
        }

        /// <summary>
        /// Calls PositionDragEnd on every other mask manipulator in the document.
        /// </summary>
        internal void ForwardPositionDragEnd()
        {
            foreach (var manipulator in base.Document.Manipulators)
            {
                if (manipulator is ManipulatorForDetailViewMask && manipulator != this)
                {
                    (manipulator as ManipulatorForDetailViewMask).PositionDragEnd();
                }
            }
        }

        /// <summary>
        /// Requests a full graphics update for the mask node, with no flags given. It updates the
        /// size modifier's position only when the modifier already has a graphics cache.
        /// </summary>
        internal void UpdatePositionForModifier()
        {
            var typedPathedDisplayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mDetailViewMask);
            var request = new DisplayNodeGraphicsFactoryUpdateRequest(typedPathedDisplayNode);
            typedPathedDisplayNode.Object.GraphicsFactory.Update(request);
            if (mSizeModifier.GraphicsCache != null)
            {
                typedPathedDisplayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                request = new DisplayNodeGraphicsFactoryUpdateRequest(typedPathedDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.Position);
                typedPathedDisplayNode.Object.GraphicsFactory.Update(request);
            }
        }
        #endregion

        #region Multi transaction
        /// <summary>
        /// Returns early when any multi-transaction is active, leaving mTransactionStarted false.
        /// </summary>
        private void StartMultiTransaction(string userName)
        {
            if (Document.Application.TransactionManager.IsMultiTransaction())
            {
                return;
            }
            Document.Application.TransactionManager.StartMultiTransaction(Document, userName, null, false);
            mTransactionStarted = true;
        }

        /// <summary>
        /// Closes the multi-transaction only if this instance opened it, then clears the flag.
        /// </summary>
        private void EndMultiTransaction()
        {
            if (!mTransactionStarted)
            {
                return;
            }
            Document.Application.TransactionManager.EndMultiTransaction(null);
            mTransactionStarted = false;
        }
        #endregion

        #region Illustration transction

        /// <summary>
        /// Allows at most one open mask transaction per manipulator. It is created over this mask
        /// and started on Document.
        /// </summary>
        private void BeginTransaction()
        {
            var tMgr = ApplicationInstance.TransactionManager;
            if (null != mDetailViewMaskTransaction)
            {
                return;
            }
            mDetailViewMaskTransaction = new TransactionForDetailViewMask(tMgr, mDetailViewMask);
            tMgr.StartTransaction(Document, mDetailViewMaskTransaction);
        }

        /// <summary>
        /// Does nothing when no transaction is open. Clearing the field lets the next
        /// BeginTransaction create a fresh one.
        /// </summary>
        private void EndTransaction()
        {
            if (null == mDetailViewMaskTransaction)
            {
                return;
            }
            mDetailViewMaskTransaction.Commit();
            mDetailViewMaskTransaction = null;
        }
        #endregion

        #region document transction

        /// <summary>
        /// Acts only when the mask's document is an IllustrationDocument, beginning a transaction
        /// tied to the resize command from the command manager.
        /// </summary>
        private void DocumentBeginTransaction()
        {
            var illDoc = mDetailViewMask.Document as IllustrationDocument;
            if (null != illDoc)
            {
                illDoc.BeginTransaction(mDetailViewMask.Document.Application.CommandManager.Commands[Globals.CommandReSize], true);
            }
        }

        /// <summary>
        /// Same IllustrationDocument check as DocumentBeginTransaction; otherwise does nothing.
        /// </summary>
        private void DocumentEndTransaction()
        {
            var illDoc = mDetailViewMask.Document as IllustrationDocument;
            if (null != illDoc)
            {
                illDoc.EndTransaction();
            }
        }

        /// <summary>
        /// Aborts the document transaction under the same IllustrationDocument check.
        /// </summary>
        private void DocumentAbortTransaction()
        {
            var illDoc = mDetailViewMask.Document as IllustrationDocument;
            if (null != illDoc)
            {
                illDoc.AbortTransaction();
            }
        }

        #endregion

        /// <summary>
        /// Returns false only when the window's shape identifier equals NoneShape's identifier.
        /// </summary>
        private bool CanResize()
        {
            if (mDetailViewMask.DetailViewVisibleWindow.ShapeGuid == NoneShape.gUniqueIdentifier)
            {
                return false;
            }
            return true;
        }
    }
}
