/*
 * Attaches resize, move and add-leader handles to one callout annotation and turns their drags
 * into changes to the callout's position, bounding box and leaders. Each drag begins a
 * document-level transaction, records the start position and size, and applies every move as a
 * total delta from that start. The same begin, move and end calls are forwarded to every other
 * annotation manipulator in the document, so all of them change together inside one transaction.
 * OnBegin must run before any drag, because it syncs the handles to the callout and subscribes the
 * handlers; OnEnd disables the handles and unsubscribes. While a drag runs, mbIsDraging makes the
 * callout event handlers skip their resync.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Novastar.UI.Annotations.Interfaces;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands;
using Resources = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources;
using BaseShapes = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators
{
    /// <summary>
    /// Holds up to three handles. The size handle is the main one, the add-leader handle exists
    /// only for callouts that are not DetailView, and the drag handle moves the callout. Every use
    /// of the add-leader handle is guarded by a null check for this reason.
    /// </summary>
    public class ManipulatorForCallout : Manipulator, IAnnotationManipulator
    {
        /// <summary>
        /// Gap between the callout's half width and the add-leader handle along the x axis. For a
        /// box 100 wide the handle's local position is (100 / 2 + 12, 0) = (62, 0).
        /// </summary>
        public static readonly int ADDLEADERMODIFIERDIST = 12;
        /// <summary>
        /// Undo names passed to BeginMultiTransaction, so a move and a resize show as separate,
        /// named undo steps.
        /// </summary>
        public static readonly string UNDOFORPOSITION = Resources.UndoReposition;
        public static readonly string UNDOFORSIZE = Resources.UndoReSize;

        #region Members
        /// <summary>
        /// Callout position in window coordinates, captured when a move or resize drag begins. Each
        /// drag move adds the total delta to this value and never to the last position, so rounding
        /// does not build up.
        /// </summary>
        private Point2d mDragBeginPos = Point2d.kOrigin;
        /// <summary>
        /// Callout bounding box captured at resize begin. UpdateSize adds the size delta to it.
        /// </summary>
        private Size mDragBeginSize = Size.Empty;

        private Callout mCallout = null;
        private SizeModifier mSizeModifier = null;
        private AddLeaderModifier mAddLeaderModifier = null;
        private DragModifier mDragModifier = null;
        /// <summary>
        /// When false, OnBegin and OnEnd skip enabling the handles and subscribing the drag,
        /// keyboard and window handlers. The position event is still subscribed and unsubscribed.
        /// </summary>
        bool mbCanOperate = true;
        
        /// <summary>
        /// Leader being created by the current add-leader drag. It is set at drag begin and cleared
        /// at drag end after being selected.
        /// </summary>
        private Leader mCreatingLeader = null;
        /// <summary>
        /// Inner add-leader transaction, started inside the document transaction and committed at
        /// add-leader drag end.
        /// </summary>
        private Transaction mActiveTransaction = null;

        /// <summary>
        /// True between a drag begin and its end. The callout event handlers check it so they don't
        /// resync the handles while the drag code is setting them itself.
        /// </summary>
        bool mbIsDraging = false;
        /// <summary>
        /// Set only when BeginMultiTransaction finds an IllustrationDocument. Escape uses it to
        /// choose between aborting the open transaction and undoing the last one.
        /// </summary>
        bool mbDocumentTransactionBegun = false;

        /// <summary>
        /// Width-to-height ratio used when mbLockAspectRatio is true. OnBegin copies it from image
        /// callouts and detail views whose shape is not a circle.
        /// </summary>
        float mAspectRatio = 1.0f;
        bool mbLockAspectRatio = false;
        #endregion

        #region Constructor and Properties

        /// <summary>
        /// Builds the handles from the callout's current position, bounding box and screen lock.
        /// Nothing is subscribed or enabled until OnBegin.
        /// </summary>
        public ManipulatorForCallout(Callout callout)
            : base(callout.Document)
        {
            mCallout = callout;

            // The size handle is created with the callout's lock flag and window position, so a
            // screen-locked callout places its handles in window space.
            mSizeModifier = new SizeModifier(mCallout.Document, callout.Position, callout.CircumscribedBoundingBox, mCallout.LockPosition, mCallout.Position2d);

            // DetailView callouts get no add-leader handle, so mAddLeaderModifier stays null for
            // them.
            if (!(callout is DetailView))
            {
                mAddLeaderModifier = new AddLeaderModifier(mCallout.Document, callout.Position,
                                                       new Point2d(mCallout.CircumscribedBoundingBox.Width / 2 + ADDLEADERMODIFIERDIST, 0),
                                                       mCallout.LockPosition, mCallout.Position2d);

                // The add-leader handle copies the size handle's window position and screen-space
                // flag, so both handles follow the same anchor.
                mAddLeaderModifier.Position2d = mSizeModifier.Position2d;
                mAddLeaderModifier.ScreenSpace = mSizeModifier.ScreenSpace;

                FullToolTip toolTip = new FullToolTip();
                toolTip.Title = Resources.AddLeaderTitle;
                toolTip.Content = Resources.AddLeaderToolTipContent;
                mAddLeaderModifier.ToolTips.Add(toolTip);

                // Registering the add-leader handle with the size handle links the two handles.
                mSizeModifier.AddExternalModifer(mAddLeaderModifier);
            }

            // Moves the whole callout. Its drag events are routed to the PositionDrag methods.
            mDragModifier = new DragModifier(mCallout.Document, mCallout);
        }

        /// <summary>
        /// Read by OnBegin and OnEnd to decide whether the handles are switched on and the handlers
        /// subscribed.
        /// </summary>
        public bool CanOperate
        {
            get { return mbCanOperate; }
            set { mbCanOperate = value; }
        }

        /// <summary>
        /// Set from the callout in OnBegin for image callouts and detail views. UpdateSize reads it
        /// on every resize move.
        /// </summary>
        public bool LockAspectRatio
        {
            get { return mbLockAspectRatio; }
            set { mbLockAspectRatio = value; }
        }

        public float AspectRatio
        {
            get { return mAspectRatio; }
            set { mAspectRatio = value; }
        }

        /// <summary>
        /// The size handle is reported as this manipulator's main modifier. The other handles reach
        /// the framework through it or through their own events.
        /// </summary>
        public override Modifier Modifier
        {
            get { return mSizeModifier; }
        }

        #endregion

        #region Manipulator Core

        /// <summary>
        /// Resyncs the handles to the callout's current size and position, then enables them and
        /// subscribes the handlers. This must run before any drag, because the drag code reads the
        /// handle state set here.
        /// </summary>
        public override void OnBegin()
        {
            if (mbCanOperate)
            {
                View view = mCallout.Document.ActiveModelSheet.Scene.View;

                mSizeModifier.Size = mCallout.CircumscribedBoundingBox;

                // A callout that is not locked now may still carry a previous lock state. If
                // PreviousLockPosition has a value, that value decides screen or world placement
                // for this session.
                bool bUsingLockscreen = mCallout.LockPosition;
                if (!bUsingLockscreen)
                {
                    if (mCallout.PreviousLockPosition != null)
                        bUsingLockscreen = (bool)mCallout.PreviousLockPosition;
                }

                //Since callout is not physical body, update sizeModifier data properties are enough
                
                mSizeModifier.Position2d = mCallout.Position2d;
                // In screen space the world position is derived from the stored window position.
                // Otherwise the callout's world position is used as it is.
                mSizeModifier.ScreenSpace = bUsingLockscreen;

                if (bUsingLockscreen)
                    mSizeModifier.Position = view.WindowToWorld(mCallout.Position2d);
                else
                    mSizeModifier.Position = mCallout.Position;

                if (mAddLeaderModifier != null)
                {
                    // Recomputed here because the box width may have changed since construction. A
                    // width of 101 gives 101 / 2 + 12 = 62 by integer division.
                    mAddLeaderModifier.LocalPosition = new Point2d(mCallout.CircumscribedBoundingBox.Width / 2 +
                                                       ADDLEADERMODIFIERDIST, 0);
                    mAddLeaderModifier.Position2d = mSizeModifier.Position2d;
                    mAddLeaderModifier.ScreenSpace = bUsingLockscreen;
                    // OriginalPosition takes the world position just chosen for the size handle,
                    // so the leader handle uses the same anchor.
                    mAddLeaderModifier.OriginalPosition = mSizeModifier.Position;
                }

                ImageCallout imageCallout = mCallout as ImageCallout;
                DetailView detailView = mCallout as DetailView;
                if (imageCallout != null || detailView != null)
                {
                    // Circle shapes keep whatever ratio settings this manipulator already has.
                    // Other shapes of these two callout types take the callout's own lock flag and
                    // ratio.
                    if (mCallout.ShapeGuid != BaseShapes.Circle.gUniqueIdentifier)
                    {
                        LockAspectRatio = imageCallout != null ? imageCallout.LockAspectRatio : detailView.LockAspectRatio;
                        AspectRatio = imageCallout != null ? imageCallout.AspectRatio : detailView.AspectRatio;
                    }
                }

                mSizeModifier.Enabled = true;
                if (mAddLeaderModifier != null)
                {
                    mAddLeaderModifier.Enabled = true;
                }
                mDragModifier.Enabled = true;
                // Subscribes the drag, keyboard, window and bounding-box handlers. Only done when
                // the callout can be operated on, and undone by UnAdvise in OnEnd.
                Advise();
            }
            // The position listener is added even when CanOperate is false, so the handles still
            // follow moves made elsewhere.
            AdvisePositionEvent();
        }

        /// <summary>
        /// Nothing is paused on suspend. OnResume instead compares state and redraws if the callout
        /// changed in the meantime.
        /// </summary>
        public override void OnSuspend()
        {
        }

        /// <summary>
        /// If the callout's box or position changed while suspended, the handles take the callout's
        /// lock flag, size and positions again and are redrawn. The document is drawn only when
        /// something differed.
        /// </summary>
        public override void OnResume()
        {
            if (mSizeModifier.Enabled)
            {
                // Positions are compared within Tol.defaultTol, so tiny float differences do not
                // trigger a redraw.
                if(mSizeModifier.Size != mCallout.CircumscribedBoundingBox ||
                !mSizeModifier.Position.isEqualTo(mCallout.Position, Tol.defaultTol))
                {
                    mSizeModifier.ScreenSpace = mCallout.LockPosition;
                    mSizeModifier.Size = mCallout.CircumscribedBoundingBox;
                    mSizeModifier.Position = mCallout.Position;
                    mSizeModifier.Position2d = mCallout.Position2d;
                    // The update request with PositionChanged makes the handle's graphics factory
                    // rebuild at its new place.
                    TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                    DisplayNodeGraphicsFactoryUpdateRequest update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.PositionChanged);
                    path.Object.GraphicsFactory.Update(update);

                    if (mAddLeaderModifier != null)
                    {
                        mAddLeaderModifier.ScreenSpace = mCallout.LockPosition;
                        mAddLeaderModifier.OriginalPosition = mSizeModifier.Position;
                        mAddLeaderModifier.Position2d = mSizeModifier.Position2d;
                        mAddLeaderModifier.LocalPosition = new Point2d(mCallout.CircumscribedBoundingBox.Width / 2 +
                                                       ADDLEADERMODIFIERDIST, 0);

                        path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mAddLeaderModifier);
                        update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.PositionChanged);
                        path.Object.GraphicsFactory.Update(update);
                    }

                    Document.Draw();
                }
            }
        }

        /// <summary>
        /// Mirrors OnBegin. Handles are disabled and drag, keyboard and window handlers removed
        /// only when CanOperate is true, while the position listener is always removed.
        /// </summary>
        public override void OnEnd()
        {
            if (CanOperate)
            {
                mSizeModifier.Enabled = false;
                if (mAddLeaderModifier != null)
                {
                    mAddLeaderModifier.Enabled = false;
                }
                mDragModifier.Enabled = false;
                UnAdvise();
            }

            UnAdvisePositionEvent();
        }

        /// <summary>
        /// The transaction opens first, so the resize of this callout and of every other
        /// manipulator reached by the forward call lands in one undo step.
        /// </summary>
        protected virtual void OnResizeBegin()
        {
            BeginMultiTransaction(UNDOFORSIZE);
            ReSizeDragBegin();
            ForwardReSizeDragBegin();
        }

        /// <summary>
        /// The transaction closes last, after every forwarded ReSizeDragEnd, so all their changes
        /// stay inside it.
        /// </summary>
        protected virtual void OnResizeEnd()
        {
            this.Document.Application.CommandManager.UpdateUI();
            ReSizeDragEnd();
            ForwardReSizeDragEnd();
            EndMultiTransaction();
        }

        /// <summary>
        /// The size handle reports its total size and position delta and the corner being dragged.
        /// The same values are applied here and forwarded to the other manipulators.
        /// </summary>
        void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            ReSizeDragMove(mSizeModifier.SizeDelta, mSizeModifier.PositionDelta, mSizeModifier.OperatingIdentify);
            ForwardReSizeDragMove(mSizeModifier.SizeDelta, mSizeModifier.PositionDelta, mSizeModifier.OperatingIdentify);
        }

        void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            OnResizeEnd();
        }

        void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            OnResizeBegin();
        }

        /// <summary>
        /// Follows the pointer while a new leader is dragged out. The leader's start point tracks
        /// the handle, and its arrow head is attached to the object under the handle or detached
        /// when there is none.
        /// </summary>
        void ModifierEvents_OnModifierEventDragMove_mAddLeaderModifier(ModifierEventDragContext context)
        {
            if (mAddLeaderModifier == null)
                return;
            mCreatingLeader.StartPoint = mAddLeaderModifier.CurrentPosition;
            if (mAddLeaderModifier.IsAttached)
            {
                mCreatingLeader.ArrowHead.SetAssociatedObject(mAddLeaderModifier.AttachedPathedObject);
            }
            else
            {
                mCreatingLeader.ArrowHead.RemoveAssociatedObject(false);
            }

            // The leader's graphics are refreshed so the change shows while dragging.
            var o = new TypedPathedObject<IDisplayNode, IDisplayNode>(mCreatingLeader);
            var u = new DisplayNodeGraphicsFactoryUpdateRequest(o, UpdateFlags.PositionChanged);
            o.Object.GraphicsFactory.Update(u);
        }

        /// <summary>
        /// Finishes the leader creation. The new leader becomes selected, the inner add-leader
        /// transaction is committed, and then the document transaction opened at drag begin is
        /// closed.
        /// </summary>
        void ModifierEvents_OnModifierEventDragEnd_mAddLeaderModifier(ModifierEventDragContext context)
        {
            Document.SelectionSet.Add(new PathedObject(mCreatingLeader));
            // Cleared so a later move event cannot change a leader that is already finished.
            mCreatingLeader = null;

            if (mActiveTransaction != null)
            {
                mActiveTransaction.Commit();
                mActiveTransaction = null;
                EndMultiTransaction();
            }

            // Runs after the commit, with the new leader already in the callout's leader
            // collection.
            AnnotationUtility.UpdateSnapshotsForAnnotation(mCallout);
        }

        /// <summary>
        /// Starts a new leader from the callout's world anchor to the handle's current position.
        /// The document transaction is opened before the add-leader transaction so the leader sits
        /// inside one undo step.
        /// </summary>
        void ModifierEvents_OnModifierEventDragBegin_mAddLeaderModifier(ModifierEventDragContext context)
        {
            if (mAddLeaderModifier == null)
                return;

            Point3d startPoint = Point3d.kOrigin;
            // A screen-locked callout stores its place in window coordinates, so its world anchor
            // comes from WindowToWorld. Otherwise the world position is used directly.
            if (!mCallout.LockPosition)
            {
                startPoint = mCallout.Position;
            }
            else
            {
                startPoint = mCallout.Document.ActiveModelSheet.Scene.View.WindowToWorld(mCallout.Position2d);
            }
            BeginMultiTransaction(Resources.TransactionForAddLeaderUserName);
            mCreatingLeader = new Leader(mCallout, mAddLeaderModifier.CurrentPosition, startPoint, mCallout.ArrowHeadGuid);

            TransactionManager manager = Document.Application.TransactionManager;
            // The transaction is told about the callout's leader collection and the new leader.
            mActiveTransaction = new TransactionForAddLeader(manager, Document, mCallout.Leaders, mCreatingLeader);
            mActiveTransaction.UserName = Resources.TransactionForAddLeaderUserName;

            //Add to collection immediately so tooltip can know yet 
            mCallout.Leaders.AddLeader(mCreatingLeader, false);
            manager.StartTransaction(Document, mActiveTransaction);
        }

        /// <summary>
        /// The drag handle reports the total window offset since drag begin. This callout moves by
        /// it first, then every other annotation manipulator moves by the same offset.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragMove_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragMove(mDragModifier.DragDelta);
            ForwardPositionDragMove(mDragModifier.DragDelta);
        }

        /// <summary>
        /// Each manipulator's drag flag is cleared before the document transaction closes.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragEnd_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragEnd();
            ForwardPositionDragEnd();
            EndMultiTransaction();
        }

        /// <summary>
        /// The transaction is opened before the start positions are captured, here and on every
        /// other manipulator.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragBegin_mDragModifier(ModifierEventDragContext context)
        {
            BeginMultiTransaction(UNDOFORPOSITION);
            PositionDragBegin();
            ForwardPositionDragBegin();
        }

        /// <summary>
        /// Keeps the handles on the callout when its position changes outside a drag. During a drag
        /// the drag code sets both together, so this handler does nothing then.
        /// </summary>
        protected virtual void CalloutEvents_OnPositionUpdated(CalloutEventContext context)
        {
            if (!mbIsDraging)
            {
                // Compared within Tol.defaultTol, so a position the handles already match causes
                // no redraw.
                if (!mSizeModifier.Position.isEqualTo(mCallout.Position, Tol.defaultTol))
                {
                    mSizeModifier.Position = mCallout.Position;
                    mSizeModifier.Position2d = mCallout.Position2d;
                    if (mAddLeaderModifier != null)
                    {
                        mAddLeaderModifier.OriginalPosition = mSizeModifier.Position;
                        mAddLeaderModifier.Position2d = mSizeModifier.Position2d;
                    }

                    UpdatePositionForModifier();
                }
            }
        }

        /// <summary>
        /// Resyncs the handles when the callout's box changes outside a drag, for example by
        /// editing. Nothing happens if the size handle is disabled or the size and position already
        /// match.
        /// </summary>
        protected virtual void CalloutEvents_OnCircumscribedBoundingBoxUpdated(CalloutEventContext context)
        {
            if (!mbIsDraging)
            {
                if (mSizeModifier.Enabled)
                {
                    if (mSizeModifier.Size != mCallout.CircumscribedBoundingBox ||
                    !mSizeModifier.Position.isEqualTo(mCallout.Position, Tol.defaultTol))
                    {
                        mSizeModifier.Size = mCallout.CircumscribedBoundingBox;
                        mSizeModifier.Position = mCallout.Position;
                        mSizeModifier.Position2d = mCallout.Position2d;
                        TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                        // GraphicPropertiesChanged is used here, while OnResume and the
                        // window-size handler use PositionChanged.
                        DisplayNodeGraphicsFactoryUpdateRequest update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.GraphicPropertiesChanged);
                        path.Object.GraphicsFactory.Update(update);

                        if (mAddLeaderModifier != null)
                        {
                            mAddLeaderModifier.OriginalPosition = mSizeModifier.Position;
                            mAddLeaderModifier.Position2d = mSizeModifier.Position2d;
                            mAddLeaderModifier.LocalPosition = new Point2d(mCallout.CircumscribedBoundingBox.Width / 2 +
                                                                           ADDLEADERMODIFIERDIST, 0);

                            path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mAddLeaderModifier);
                            update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.GraphicPropertiesChanged);
                            path.Object.GraphicsFactory.Update(update);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escape while a document transaction is open aborts it and rolls back the drag in
        /// progress. With no open transaction it undoes and discards the most recent transaction
        /// through the transaction manager.
        /// </summary>
        void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                if (mbDocumentTransactionBegun == true)
                {
                    AbortMultiTransaction();
                }
                else
                {
                    mCallout.Application.TransactionManager.UndoAndDiscard(null);
                }
            }
        }

        /// <summary>
        /// Typing on a selected callout starts text editing. A letter, digit, whitespace or
        /// character code 8 runs the edit-text command with this callout and the typed character,
        /// but only when exactly one annotation is selected and the callout's text is editable.
        /// </summary>
        void KeyboardEvents_OnKeyboardEventKeyPress(KeyboardPressEventContext context)
        {
            if (SingleAnnotationSelected && TextEditable)
            {
                char keyChar = context.KeyPressEventArgs.KeyChar;
                if (Char.IsLetter(keyChar) || Char.IsNumber(keyChar) || Char.IsWhiteSpace(keyChar)
                    || keyChar == (char)8)
                {
                    Command cmd = Document.Application.CommandManager.Commands[Globals.CommandEditText];
                    // The command may be missing from the command table or disabled, and in either
                    // case the key press is ignored.
                    if (cmd != null && cmd.Enabled)
                    {
                        cmd.Execute(new KeyValuePair<Annotation, string>(mCallout, keyChar.ToString()));
                    }
                }
            }
        }

        #endregion

        #region Drag framework

        /// <summary>
        /// Forwards the position drag to the other annotation manipulators
        /// </summary>
        /// <param name="screenDelta"></param>
        public void ForwardPositionDragMove(Vector2d screenDelta)
        {
            // The collection is read directly here, while ForwardPositionDragEnd works on a copy.
            foreach (Manipulator manip in Document.Manipulators)
            {
                // This manipulator is skipped because the caller has already applied the delta to
                // it.
                if (manip is IAnnotationManipulator && manip != this)
                {
                    (manip as IAnnotationManipulator).PositionDragMove(screenDelta);
                }
            }
        }

        /// <summary>
        /// The new window position is the start position plus the total offset, converted to world.
        /// For a start of (200, 150) and an offset of (10, -5) the callout goes to the world point
        /// under (210, 145).
        /// </summary>
        public void PositionDragMove(Vector2d screenDelta)
        {
            mCallout.Position = mCallout.Document.ActiveModelSheet.Scene.View.WindowToWorld(mDragBeginPos + screenDelta);
            mSizeModifier.Position = mCallout.Position;
            mSizeModifier.Position2d = mCallout.Position2d;
            if (mAddLeaderModifier != null)
            {
                // The leader handle is given the callout's new world position directly.
                mAddLeaderModifier.OriginalPosition = mCallout.Position;
                mAddLeaderModifier.Position2d = mSizeModifier.Position2d;
            }
            UpdatePositionForModifier();
        }

        /// <summary>
        /// Captures the start in window coordinates. A screen-locked callout already stores that as
        /// Position2d, and other callouts project their world position through the view.
        /// </summary>
        public void PositionDragBegin()
        {
            mbIsDraging = true;
            if (mCallout.LockPosition)
            {
                mDragBeginPos = mCallout.Position2d;
                return;
            }

            // The projection uses the view as it is at drag begin. Later moves convert back
            // through the view as it is at that time.
            mDragBeginPos = mCallout.Document.ActiveModelSheet.Scene.View.WorldToWindow(mCallout.Position);
        }

        internal void ForwardPositionDragBegin()
        {
            foreach (Manipulator manip in Document.Manipulators)
            {
                if (manip is IAnnotationManipulator && manip != this)
                {
                    (manip as IAnnotationManipulator).PositionDragBegin();
                }
            }
        }

        /// <summary>
        /// Only clears the drag flag. The callout position was already set on each move.
        /// </summary>
        public void PositionDragEnd()
        {
            mbIsDraging = false;
        }

        internal void ForwardPositionDragEnd()
        {
            //NOTICE user may delete operating callout at this point
            //So use copy collection instead of iterate directly 
            List<Manipulator> manips = new List<Manipulator>();
            // The copy is taken before any PositionDragEnd runs, so changes to
            // Document.Manipulators made during those calls do not disturb the loop.
            foreach (Manipulator mp in Document.Manipulators)
            {
                manips.Add(mp);
            }

            foreach (Manipulator manip in manips)
            {
                if (manip is IAnnotationManipulator && manip != this)
                {
                    (manip as IAnnotationManipulator).PositionDragEnd();
                }
            }
        }

        /// <summary>
        /// Pushes a graphics update for the callout and then for each handle whose graphics cache
        /// already exists, and finally redraws the document once.
        /// </summary>
        internal void UpdatePositionForModifier()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mCallout);
            DisplayNodeGraphicsFactoryUpdateRequest update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.GraphicPropertiesChanged);
            path.Object.GraphicsFactory.Update(update);//IO update is important or BoundingBoxChanged event won't be raised which will cause IO behavior defeated after drag end 

            // A handle with no graphics cache yet has nothing to refresh, so it is skipped.
            if (mSizeModifier.GraphicsCache != null)
            {
                path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.GraphicPropertiesChanged);
                path.Object.GraphicsFactory.Update(update);
            }

            if (mAddLeaderModifier != null && mAddLeaderModifier.GraphicsCache != null)
            {
                path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mAddLeaderModifier);
                update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.GraphicPropertiesChanged);
                path.Object.GraphicsFactory.Update(update);
            }

            Document.Draw();
        }

        /// <summary>
        /// Forwards the unadjusted deltas. Each receiving manipulator applies its own aspect-ratio
        /// and keep-ratio rules in UpdateSize.
        /// </summary>
        internal void ForwardReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {
            foreach (Manipulator manip in Document.Manipulators)
            {
                if (manip is IAnnotationManipulator && manip != this)
                {
                    (manip as IAnnotationManipulator).ReSizeDragMove(sizeDelta, positionDelta, operatingId);
                }
            }
        }

        /// <summary>
        /// Resizes this callout and then places the leader handle half the new width plus 12 from
        /// the anchor.
        /// </summary>
        public void ReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {
            UpdateSize(sizeDelta, positionDelta, operatingId);

            if (mAddLeaderModifier != null)
            {
                mAddLeaderModifier.OriginalPosition = mSizeModifier.Position;
                mAddLeaderModifier.Position2d = mSizeModifier.Position2d;
                mAddLeaderModifier.LocalPosition = new Point2d(mCallout.CircumscribedBoundingBox.Width / 2 +
                                        ADDLEADERMODIFIERDIST, 0);
                TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mAddLeaderModifier);
                DisplayNodeGraphicsFactoryUpdateRequest update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.GraphicPropertiesChanged);
                path.Object.GraphicsFactory.Update(update);
            }
        }

        /// <summary>
        /// Adjusts the deltas for the aspect-ratio lock and then the shape's keep-ratio rule, in
        /// that order, so both can apply to one move. It then places the callout and sets its box
        /// from the sizes captured at drag begin.
        /// </summary>
        private void UpdateSize(Vector2d sizeDelta, Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {
            if (mbLockAspectRatio)
            {
                AdjustToKeepAspectRatio(ref sizeDelta, ref positionDelta, operatingId);
            }

            if (mCallout.Shape.KeepRatio)
            {
                AdjustForKeepRatio(ref sizeDelta, ref positionDelta, operatingId);
            }

            // The corner being dragged can move the anchor too. A start of (300, 200) with a
            // position delta of (-20, -10) places the callout at the world point under (280, 190).
            Point2d dragEndPos = mDragBeginPos + positionDelta;
            mSizeModifier.Position = mCallout.Document.ActiveModelSheet.Scene.View.WindowToWorld(dragEndPos);
            mCallout.Position = mSizeModifier.Position;
            mSizeModifier.Position2d = mCallout.Position2d;

            // Deltas are truncated to int, and the absolute value lets a drag past the opposite
            // edge flip into a positive size. A 100 by 60 box with a delta of (-130, 20.7) becomes
            // abs(-30) by 80, so 30 by 80.
            mSizeModifier.Size = new Size(Math.Abs(mDragBeginSize.Width + (int)sizeDelta.x),
                Math.Abs(mDragBeginSize.Height + (int)sizeDelta.y));
            mCallout.CircumscribedBoundingBox = mSizeModifier.Size;
            // Each leader recomputes its middle point for the new box.
            foreach (Leader lead in mCallout.Leaders)
            {
                lead.UpdateMiddlePoint();
            }
            // A manual resize turns off AutoFit, so the callout keeps the size the user dragged.
            mCallout.AutoFit = false;

            UpdatePositionForModifier();
        }

        /// <summary>
        /// Makes the size change equal on both axes by copying the larger delta onto the other
        /// axis, then couples the position delta the same way for corner handles. Other handle ids
        /// keep their position delta.
        /// </summary>
        void AdjustForKeepRatio(ref Vector2d sizeDelta, ref Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {
            // A size delta of (8, -3) becomes (8, 8), and for a tie such as (5, -5) the y value
            // wins, giving (-5, -5).
            if (Math.Abs(sizeDelta.x) > Math.Abs(sizeDelta.y))
                sizeDelta.y = sizeDelta.x;
            else
                sizeDelta.x = sizeDelta.y;

            // On the TopLeft and BottomRigth diagonal both position offsets carry the same sign.
            // On the other diagonal they carry opposite signs, so a position delta of (4, 1)
            // becomes (4, -4).
            switch (operatingId)
            {
                case SizeModifierComponent.Identify.TopLeft:
                case SizeModifierComponent.Identify.BottomRigth:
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
                case SizeModifierComponent.Identify.TopRight:
                case SizeModifierComponent.Identify.BottomLeft:
                    {
                        if (Math.Abs(positionDelta.x) > Math.Abs(positionDelta.y))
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
        /// Passes the size delta, truncated to int, through the shared aspect-ratio helper with the
        /// stored ratio. For corner handles it also passes the position delta, with the ratio
        /// negated on the TopRight and BottomLeft diagonal.
        /// </summary>
        void AdjustToKeepAspectRatio(ref Vector2d sizeDelta, ref Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {
            Size sizeD = new Size((int)sizeDelta.x, (int)sizeDelta.y);
            sizeD = AnnotationUtility.ComputerSizeUsingAspectRatioExpand(mAspectRatio, sizeD);
            sizeDelta.x = sizeD.Width;
            sizeDelta.y = sizeD.Height;

            Size posD = new Size((int)positionDelta.x, (int)positionDelta.y);
            float ratio = mAspectRatio;
            bool needAdjustPosD = false;
            // Only the four corner ids set needAdjustPosD. Any other id leaves the position delta
            // as it came, apart from the size adjustment above.
            switch (operatingId)
            {
                case SizeModifierComponent.Identify.TopLeft:
                case SizeModifierComponent.Identify.BottomRigth:
                    needAdjustPosD = true;
                    break;
                case SizeModifierComponent.Identify.TopRight:
                case SizeModifierComponent.Identify.BottomLeft:
                    ratio = -mAspectRatio;
                    needAdjustPosD = true;
                    break;
            }
            if (needAdjustPosD)
            {
                posD = AnnotationUtility.ComputerSizeUsingAspectRatioExpand(ratio, posD);
                positionDelta.x = posD.Width;
                positionDelta.y = posD.Height;
            }
        }

        /// <summary>
        /// Captures the start window position and box size. Every later ReSizeDragMove is measured
        /// from them, so the callout must not change between this call and the first move.
        /// </summary>
        public void ReSizeDragBegin()
        {
            mbIsDraging = true;

            if (!mCallout.LockPosition)
            {
                mDragBeginPos = mCallout.Document.ActiveModelSheet.Scene.View.WorldToWindow(mCallout.Position);
            }
            else
            {
                mDragBeginPos = mCallout.Position2d;
            }
            // The box is captured before any move, because UpdateSize adds the total delta to this
            // value.
            mDragBeginSize = mCallout.CircumscribedBoundingBox;
        }

        public void ForwardReSizeDragBegin()
        {
            foreach (Manipulator manip in Document.Manipulators)
            {
                if (manip is IAnnotationManipulator && manip != this)
                {
                    (manip as IAnnotationManipulator).ReSizeDragBegin();
                }
            }
        }

        /// <summary>
        /// One more graphics update for the callout after the last move, then the drag flag is
        /// cleared so the callout event handlers work again.
        /// </summary>
        public void ReSizeDragEnd()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mCallout);
            DisplayNodeGraphicsFactoryUpdateRequest update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.GraphicPropertiesChanged);
            path.Object.GraphicsFactory.Update(update);
            mbIsDraging = false;
        }

        internal void ForwardReSizeDragEnd()
        {
            foreach (Manipulator manip in Document.Manipulators)
            {
                if (manip is IAnnotationManipulator && manip != this)
                {
                    (manip as IAnnotationManipulator).ReSizeDragEnd();
                }
            }
        }

        /// <summary>
        /// Opens the document-level transaction only when the callout's document is an
        /// IllustrationDocument. For any other document nothing opens and the flag stays false.
        /// </summary>
        private void BeginMultiTransaction(string userName)
        {
            IllustrationDocument document = mCallout.Document as IllustrationDocument;
            if (document != null)
            {
                document.BeginTransaction(userName, true);
                mbDocumentTransactionBegun = true;
            }
        }

        /// <summary>
        /// The flag is cleared before the document ends its transaction.
        /// </summary>
        private void EndMultiTransaction()
        {
            IllustrationDocument document = mCallout.Document as IllustrationDocument;
            if (document != null)
            {
                mbDocumentTransactionBegun = false;
                document.EndTransaction();
            }
        }

        /// <summary>
        /// Used by Escape. The flag is cleared before the document aborts its transaction.
        /// </summary>
        private void AbortMultiTransaction()
        {
            IllustrationDocument document = mCallout.Document as IllustrationDocument;
            if (document != null)
            {
                mbDocumentTransactionBegun = false;
                document.AbortTransaction();
            }
        }

        #endregion

        #region Event Framework

        /// <summary>
        /// Subscribes the bounding-box, drag, keyboard and window handlers. Each must be removed by
        /// UnAdvise, so every line here has a match there.
        /// </summary>
        private void Advise()
        {
            mCallout.CalloutEvents.OnCircumscribedBoundingBoxUpdated += CalloutEvents_OnCircumscribedBoundingBoxUpdated;

            mSizeModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin;
            mSizeModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd;
            mSizeModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove;

            if (mAddLeaderModifier != null)
            {
                mAddLeaderModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin_mAddLeaderModifier;
                mAddLeaderModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd_mAddLeaderModifier;
                mAddLeaderModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove_mAddLeaderModifier;
            }
            mDragModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin_mDragModifier;
            mDragModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd_mDragModifier;
            mDragModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove_mDragModifier;

            // The keyboard handlers listen application-wide, not only on this document, so they
            // act only while this manipulator is advised.
            mCallout.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += KeyboardEvents_OnKeyboardEventKeyDown;
            mCallout.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress += KeyboardEvents_OnKeyboardEventKeyPress;

            mCallout.Application.EventManager.WindowEvents.OnWindowEventSizeChanged += WindowEvents_OnWindowEventSizeChanged;
        }

        /// <summary>
        /// Removes exactly the handlers Advise added, including the add-leader ones only when that
        /// handle exists.
        /// </summary>
        private void UnAdvise()
        {
            mCallout.CalloutEvents.OnCircumscribedBoundingBoxUpdated -= CalloutEvents_OnCircumscribedBoundingBoxUpdated;
            
            mSizeModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin;
            mSizeModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd;
            mSizeModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove;

            if (mAddLeaderModifier != null)
            {
                mAddLeaderModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin_mAddLeaderModifier;
                mAddLeaderModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd_mAddLeaderModifier;
                mAddLeaderModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove_mAddLeaderModifier;
            }
            mDragModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin_mDragModifier;
            mDragModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd_mDragModifier;
            mDragModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove_mDragModifier;

            mCallout.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= KeyboardEvents_OnKeyboardEventKeyDown;
            mCallout.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress -= KeyboardEvents_OnKeyboardEventKeyPress;
            mCallout.Application.EventManager.WindowEvents.OnWindowEventSizeChanged -= WindowEvents_OnWindowEventSizeChanged;
        }

        /// <summary>
        /// When this document's window resizes, a screen-locked callout's handles take the
        /// callout's size and positions again and are redrawn. Callouts placed in world space are
        /// left alone.
        /// </summary>
        protected virtual void WindowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            if (ctx.Document == Document && mCallout.LockPosition)
            {
                if (mSizeModifier.Enabled)
                {
                    mSizeModifier.Size = mCallout.CircumscribedBoundingBox;
                    mSizeModifier.Position = mCallout.Position;
                    mSizeModifier.Position2d = mCallout.Position2d;
                    TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                    DisplayNodeGraphicsFactoryUpdateRequest update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.PositionChanged);
                    path.Object.GraphicsFactory.Update(update);

                    if (mAddLeaderModifier != null)
                    {
                        mAddLeaderModifier.OriginalPosition = mSizeModifier.Position;
                        mAddLeaderModifier.Position2d = mSizeModifier.Position2d;
                        mAddLeaderModifier.LocalPosition = new Point2d(mCallout.CircumscribedBoundingBox.Width / 2 +
                                                                       ADDLEADERMODIFIERDIST, 0);

                        path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mAddLeaderModifier);
                        update = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.PositionChanged);
                        path.Object.GraphicsFactory.Update(update);
                    }
                }
            }
        }

        /// <summary>
        /// Kept apart from Advise because OnBegin and OnEnd run these two methods whether or not
        /// CanOperate is set.
        /// </summary>
        private void AdvisePositionEvent()
        {
            mCallout.CalloutEvents.OnPositionUpdated += CalloutEvents_OnPositionUpdated;
        }
        private void UnAdvisePositionEvent()
        {
            mCallout.CalloutEvents.OnPositionUpdated -= CalloutEvents_OnPositionUpdated;
        }

        #endregion

        #region privates

        bool CanResize()
        {
            if (mCallout.ShapeGuid == (Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.NoneShape.gUniqueIdentifier))
            {
                return false;
            }

            return true;

        }
        /// <summary>
        /// True when exactly one of the selected objects is an Annotation. Other selected objects
        /// that are not annotations do not count, and an empty or null selection gives false.
        /// </summary>
        private bool SingleAnnotationSelected
        {
            get
            {
                SelectionSet selSet = Document.SelectionSet;
                if (selSet != null && selSet.Count > 0)
                {
                    return selSet.Where(pathedObj => pathedObj.Object is Annotation).Count() == 1;
                }
                return false;
            }
        }

        /// <summary>
        /// Text can be typed straight into the callout only when it has a shape with a text block,
        /// the shape type includes kUseTextBlock, and EnableAssociateProperty is off.
        /// </summary>
        private bool TextEditable
        {
            get
            {
                if (mCallout == null)
                    return false;
                if (mCallout.EnableAssociateProperty || mCallout.Shape == null || mCallout.Shape.TextBlock == null)
                    return false;
                if ((mCallout.Shape.ShapeType & ShapeType.kUseTextBlock) == ShapeType.kUseTextBlock)
                    return true;
                return false;
            }
        }

        #endregion
    }
}
