/*
 * Lets a user resize and move a 2D view annotation through two on-screen modifiers: a size
 * modifier with handles and a drag modifier for moving it. OnBegin copies the view's size and
 * position into the modifiers, enables them and subscribes to modifier, keyboard, window and label
 * events; OnEnd unsubscribes and disables them. A drag opens a document transaction, records the
 * view's window position and size at the start, and on each move computes an absolute new
 * placement from that start plus the screen delta. The same placement is written to the view and
 * the size modifier, and the graphics are then refreshed. Every begin, move and end is also
 * forwarded to the document's other annotation manipulators, so they follow the same deltas. Label
 * events bring the modifier back in line when the view changes outside a drag, and Escape aborts
 * an open transaction.
 */
using A = Autodesk;
using ACC = Autodesk.Catalyst.Components;
using ACCAnnotation = Autodesk.Catalyst.Components.Annotations;
using ACCCore = Autodesk.Catalyst.Components.Core;
using ACCDisplayCommon = Autodesk.Catalyst.Components.Display.Common;
using ACCIDisplay = Autodesk.Catalyst.Components.Interfaces.Display;
using ACCEvent = Autodesk.Catalyst.Components.Framework.Events;
using ACCFramework = Autodesk.Catalyst.Components.Framework;
using ACCModel = Autodesk.Catalyst.Components.Model;
using ACCProfile = Autodesk.Catalyst.Components.Profiles;
using ACN = Autodesk.Catalyst.Novastar;
using ACUIPluginAnnotation = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using AD = System.Drawing;
using AW = System.Windows.Forms;
using S = System;
using SG = System.Collections.Generic;
using SL = System.Linq;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Manipulators
{
    /// <summary>
    /// Implements IAnnotationManipulator so that other manipulators can forward their drag steps to
    /// it through the public PositionDrag and ReSizeDrag methods, just as it forwards its own steps
    /// to them.
    /// </summary>
    public class ManipulatorFor2DView : ACCFramework.Objects.Manipulator, ACN.UI.Annotations.Interfaces.IAnnotationManipulator
    {
        /// <summary>
        /// Both modifiers are readonly and built once here. OnBegin and OnEnd switch them on and
        /// off and resync their values, rather than creating new ones.
        /// </summary>
        public ManipulatorFor2DView(ACN.PlugIns.PublisherAnnotations.Objects.TwoDViewInstance view) : base(view.Document)
        {
            mView = view;

            mSizeModifier = new ACN.UI.Annotations.Modifiers.SizeModifier(view.Document,
                                                                          view.Position,
                                                                          view.CircumscribedBoundingBox,
                                                                          view.LockPosition,
                                                                          view.Position2d);
            // ScreenSpace follows LockPosition. A locked view keeps its placement in window
            // coordinates (Position2d), which ReSizeDragBegin and OnBegin rely on.
            mSizeModifier.ScreenSpace = view.LockPosition;
            mSizeModifier.Position2d = view.Position2d;

            mDragModifier = new ACN.UI.Annotations.Modifiers.DragModifier(view.Document, view);
        }

        #region properities

        /// <summary>
        /// Gates both OnBegin and OnEnd. Because OnEnd checks it again before unsubscribing, the
        /// value in effect at OnEnd decides whether the handlers added in OnBegin are removed.
        /// </summary>
        public bool CanOperate
        {
            get { return mbCanOperate; }
            set { mbCanOperate = value; }
        }

        /// <summary>
        /// Only the size modifier is exposed as this manipulator's modifier; the drag modifier is
        /// driven through its own events only.
        /// </summary>
        public override ACCFramework.Objects.Modifier Modifier
        {
            get { return mSizeModifier; }
        }

        #endregion

        #region Methods

        #region IAnnotationManipulator

        /// <summary>
        /// Resyncs the size modifier from the view before enabling it, so the handles start on the
        /// view's current box. Advise runs last, so handlers attach only after the modifiers hold
        /// current values.
        /// </summary>
        public override void OnBegin()
        {
            if (CanOperate)
            {
                mSizeModifier.Size = mView.CircumscribedBoundingBox;
                mSizeModifier.Position = mView.Position;
                mSizeModifier.Enabled = true;
                mDragModifier.Enabled = true;

                mSizeModifier.Position2d = mView.Position2d;
                mSizeModifier.ScreenSpace = mView.LockPosition;

                // The active sheet's scene view converts between window pixels and world
                // coordinates for the rest of this method.
                ACCDisplayCommon.View captureView = mView.Document.ActiveModelSheet.Scene.View;
                mSizeModifier.Enabled = true;
                mDragModifier.Enabled = true;
                // A locked view is pinned to a window point, so its world position is recomputed
                // from Position2d in the current view. Otherwise a pan or zoom since the last
                // session would leave the handles off the view.
                if (mView.LockPosition)
                {
                    mSizeModifier.Position = captureView.WindowToWorld(mView.Position2d);
                }
                Advise();
            }
        }

        public override void OnSuspend()
        {
        }

        /// <summary>
        /// Acts only while the size modifier is enabled, and only when its size or position (within
        /// the default tolerance) has drifted from the view's; if both still match, nothing is
        /// redrawn.
        /// </summary>
        public override void OnResume()
        {
            if (mSizeModifier.Enabled)
            {
                if (mSizeModifier.Size != mView.CircumscribedBoundingBox ||
                    !mSizeModifier.Position.isEqualTo(mView.Position, ACCCore.Math.Tol.defaultTol))
                {
                    mSizeModifier.ScreenSpace = mView.LockPosition;
                    mSizeModifier.Size = mView.CircumscribedBoundingBox;
                    mSizeModifier.Position = mView.Position;
                    mSizeModifier.Position2d = mView.Position2d;
                    // update the graphics
                    ACCCore.Utility.TypedPathedObject<ACCIDisplay.IDisplayNode, ACCIDisplay.IDisplayNode> displayNodePathedObject =
                        new ACCCore.Utility.TypedPathedObject<ACCIDisplay.IDisplayNode,
                            ACCIDisplay.IDisplayNode>(mSizeModifier);
                    ACCIDisplay.DisplayNodeGraphicsFactoryUpdateRequest displayNodeGraphicsFactoryUpdateRequest =
                        new ACCIDisplay.DisplayNodeGraphicsFactoryUpdateRequest(displayNodePathedObject,
                                                                                ACCIDisplay.UpdateFlags.kUpdateTransform);
                    displayNodePathedObject.Object.GraphicsFactory.Update(displayNodeGraphicsFactoryUpdateRequest);

                    Document.Draw();
                }
            }
        }

        /// <summary>
        /// Unsubscribes before disabling, so no drag or label event can reach the modifiers once
        /// they are off.
        /// </summary>
        public override void OnEnd()
        {
            if (CanOperate)
            {
                UnAdvise();
                mSizeModifier.Enabled = false;
                mDragModifier.Enabled = false;
            }
        }

        /// <summary>
        /// Applies the size modifier's deltas to this view first and then hands the same deltas to
        /// every other annotation manipulator. OperatingIdentify tells the receivers which handle
        /// is being dragged.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragMove(ACCEvent.ModifierEventDragContext context)
        {
            ReSizeDragMove(mSizeModifier.SizeDelta, mSizeModifier.PositionDelta, mSizeModifier.OperatingIdentify);
            ForwardReSizeDragMove(mSizeModifier.SizeDelta, mSizeModifier.PositionDelta, mSizeModifier.OperatingIdentify);
        }

        /// <summary>
        /// The transaction is closed only after this view and all forwarded manipulators have
        /// finished, so one end closes the whole multi-view resize.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragEnd(ACCEvent.ModifierEventDragContext context)
        {
            Document.Application.CommandManager.UpdateUI();
            ReSizeDragEnd();
            ForwardReSizeDragEnd();
            DocumentEndTransaction();
        }

        /// <summary>
        /// The transaction is opened before any view changes, so that the changes this manipulator
        /// and the forwarded ones make all fall inside it. The public drag methods that forwarded
        /// manipulators receive do not touch transactions, so only the manipulator the user grabbed
        /// opens one.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragBegin(ACCEvent.ModifierEventDragContext context)
        {
            DocumentBeginTransaction();
            ReSizeDragBegin();
            ForwardReSizeDragBegin();
        }

        /// <summary>
        /// Move drags use the drag modifier's DragDelta, a screen-space offset measured from where
        /// the drag began.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragMove_mDragModifier(ACCEvent.ModifierEventDragContext context)
        {
            PositionDragMove(mDragModifier.DragDelta);
            ForwardPositionDragMove(mDragModifier.DragDelta);
        }

        /// <summary>
        /// Mirrors the resize end path, except that the command UI is not refreshed here.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragEnd_mDragModifier(ACCEvent.ModifierEventDragContext context)
        {
            PositionDragEnd();
            ForwardPositionDragEnd();
            DocumentEndTransaction();
        }

        /// <summary>
        /// Same order as the resize begin: open the transaction first, then record start state here
        /// and in the other manipulators.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragBegin_mDragModifier(ACCEvent.ModifierEventDragContext context)
        {
            DocumentBeginTransaction();
            PositionDragBegin();
            ForwardPositionDragBegin();
        }

        /// <summary>
        /// Escape aborts only while this manipulator has an open transaction; outside a drag the
        /// key is ignored.
        /// </summary>
        private void KeyboardEvents_OnKeyboardEventKeyDown(ACCEvent.KeyboardEventContext context)
        {
            if (context.KeyEventArgs.KeyCode == AW.Keys.Escape)
            {
                if (mbDocumentTransactionBegun)
                {
                    DocumentAbortTransaction();
                }
            }
        }

        /// <summary>
        /// A key press is forwarded to the edit-text command only when exactly one annotation is
        /// selected and text is editable. Only letters, digits, whitespace and backspace (char 8)
        /// qualify.
        /// </summary>
        private void KeyboardEvents_OnKeyboardEventKeyPress(ACCEvent.KeyboardPressEventContext context)
        {
            if (SingleAnnotationSelected && TextEditable)
            {
                char keyChar = context.KeyPressEventArgs.KeyChar;

                if (S.Char.IsLetter(keyChar) || S.Char.IsNumber(keyChar) || S.Char.IsWhiteSpace(keyChar) || keyChar == 8)
                {
                    ACCFramework.Objects.Command editTextCommand =
                        Document.Application.CommandManager.Commands[ACUIPluginAnnotation.Globals.CommandEditText];

                    // A missing or disabled command is skipped silently. The command receives this
                    // view and the typed character as a key/value pair.
                    if (editTextCommand != null
                        && editTextCommand.Enabled)
                    {
                        editTextCommand.Execute(
                            new SG.KeyValuePair<ACCModel.Objects.Annotation, string>(mView, keyChar.ToString()));
                    }
                }
            }
        }

        #endregion

        #region Interface IAnnotationManipulator

        /// <summary>
        /// Skips itself so that the delta is not applied twice to this view. Receivers get it
        /// through the public PositionDragMove, which does not forward again, so the calls cannot
        /// loop.
        /// </summary>
        private void ForwardPositionDragMove(ACCCore.Math.Vector2d screenDelta)
        {
            foreach (ACCFramework.Objects.Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is ACN.UI.Annotations.Interfaces.IAnnotationManipulator &&
                    manipulator != this)
                {
                    (manipulator as ACN.UI.Annotations.Interfaces.IAnnotationManipulator).PositionDragMove(screenDelta);
                }
            }
        }

        /// <summary>
        /// Computes an absolute position from the start point rather than adding to the last one.
        /// Example: a drag that began at window (100, 50) with delta (10, -5) places the view at
        /// WindowToWorld((110, 45)). PositionDragBegin must run first so that mDragBeginPos holds
        /// this drag's start.
        /// </summary>
        public void PositionDragMove(ACCCore.Math.Vector2d screenDelta)
        {
            mView.Position = mView.Document.ActiveModelSheet.Scene.View.WindowToWorld(mDragBeginPos + screenDelta);
            // Position2d is read back from the view after its world Position is set, so the
            // modifier gets the window point that matches the new position.
            mSizeModifier.Position = mView.Position;
            mSizeModifier.Position2d = mView.Position2d;

            UpdatePositionForModifier();
        }

        /// <summary>
        /// do some init operation, just invoke by manipulator
        /// </summary>
        public void PositionDragBegin()
        {
            // While this flag is set, the label event handlers leave the modifier alone, since the
            // drag itself is writing the view's position and size.
            mIsDragging = true; // it's real dragging, not auto resize

            // store drag begin pos
            mDragBeginPos = mView.Document.ActiveModelSheet.Scene.View.WorldToWindow(mView.Position);
        }

        /// <summary>
        /// Lets each other annotation manipulator record its own start position, so that later
        /// forwarded deltas move every view from its own origin.
        /// </summary>
        private void ForwardPositionDragBegin()
        {
            foreach (ACCFramework.Objects.Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is ACN.UI.Annotations.Interfaces.IAnnotationManipulator &&
                    manipulator != this)
                {
                    (manipulator as ACN.UI.Annotations.Interfaces.IAnnotationManipulator).PositionDragBegin();
                }
            }
        }

        /// <summary>
        /// do some finalize operation, invoke by the manipulator
        /// </summary>
        public void PositionDragEnd()
        {
            mIsDragging = false;
        }

        private void ForwardPositionDragEnd()
        {
            foreach (ACCFramework.Objects.Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is ACN.UI.Annotations.Interfaces.IAnnotationManipulator &&
                    manipulator != this)
                {
                    (manipulator as ACN.UI.Annotations.Interfaces.IAnnotationManipulator).PositionDragEnd();
                }
            }
        }

        #endregion

        /// <summary>
        /// Refreshes the view's graphics, then the size modifier's graphics, but only if the
        /// modifier has a graphics cache. It ends with a document redraw, so callers need not draw
        /// again.
        /// </summary>
        internal void UpdatePositionForModifier()
        {
            ACCCore.Utility.TypedPathedObject<ACCIDisplay.IDisplayNode, ACCIDisplay.IDisplayNode> displayNodePathedObject =
                new ACCCore.Utility.TypedPathedObject<ACCIDisplay.IDisplayNode,
                    ACCIDisplay.IDisplayNode>(mView);
            ACCIDisplay.DisplayNodeGraphicsFactoryUpdateRequest displayNodeGraphicsFactoryUpdateRequest =
                new ACCIDisplay.DisplayNodeGraphicsFactoryUpdateRequest(displayNodePathedObject,
                                                                        ACCIDisplay.UpdateFlags.kUpdateGraphics);
            displayNodePathedObject.Object.GraphicsFactory.Update(displayNodeGraphicsFactoryUpdateRequest);

            if (mSizeModifier.GraphicsCache != null)
            {
                displayNodePathedObject =
                new ACCCore.Utility.TypedPathedObject<ACCIDisplay.IDisplayNode,
                    ACCIDisplay.IDisplayNode>(mSizeModifier);
                displayNodeGraphicsFactoryUpdateRequest =
                    new ACCIDisplay.DisplayNodeGraphicsFactoryUpdateRequest(displayNodePathedObject,
                                                                            ACCIDisplay.UpdateFlags.kUpdateGraphics);
                displayNodePathedObject.Object.GraphicsFactory.Update(displayNodeGraphicsFactoryUpdateRequest);
            }
            // draw
            Document.Draw();
        }

        /// <summary>
        /// Forwards the same handle identity and deltas, so each receiving view resizes from its
        /// own recorded start size and position.
        /// </summary>
        private void ForwardReSizeDragMove(ACCCore.Math.Vector2d sizeDelta, ACCCore.Math.Vector2d positionDelta, ACN.UI.Annotations.Modifiers.SizeModifierComponent.Identify operatingId)
        {
            foreach (ACCFramework.Objects.Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is ACN.UI.Annotations.Interfaces.IAnnotationManipulator &&
                    manipulator != this)
                {
                    (manipulator as ACN.UI.Annotations.Interfaces.IAnnotationManipulator).ReSizeDragMove(sizeDelta, positionDelta, operatingId);
                }
            }
        }

        public void ReSizeDragMove(ACCCore.Math.Vector2d sizeDelta, ACCCore.Math.Vector2d positionDelta, ACN.UI.Annotations.Modifiers.SizeModifierComponent.Identify operatingId)
        {
            UpdateSize(sizeDelta, positionDelta, operatingId);
        }

        /// <summary>
        /// Position and size are both rebuilt from the values recorded in ReSizeDragBegin. The
        /// position is converted to world coordinates through the modifier and then copied to the
        /// view.
        /// </summary>
        private void UpdateSize(ACCCore.Math.Vector2d sizeDelta, ACCCore.Math.Vector2d positionDelta,
                                ACN.UI.Annotations.Modifiers.SizeModifierComponent.Identify operatingId)
        {
            ACCCore.Math.Point2d currentPos = mDragBeginPos + positionDelta;
            mSizeModifier.Position = mView.Document.ActiveModelSheet.Scene.View.WindowToWorld(currentPos);

            mView.Position = mSizeModifier.Position;
            mSizeModifier.Position2d = mView.Position2d;

            // The delta is cast to int, which truncates toward zero, and the result is made
            // positive. Example: start 80x40 with delta (-100, 10.7) gives (80-100, 40+10) = (-20,
            // 50), which becomes 20x50. Dragging a handle past the opposite edge therefore flips
            // the box instead of giving a negative size.
            mSizeModifier.Size = new AD.Size(S.Math.Abs(mDragBeginSize.Width + (int)sizeDelta.x), S.Math.Abs(mDragBeginSize.Height + (int)sizeDelta.y)); // allow to flip

            // The view's box takes the modifier's already-positive size, so the view and its
            // handles stay the same size.
            mView.CircumscribedBoundingBox = mSizeModifier.Size;
            UpdatePositionForModifier();
        }

        /// <summary>
        /// do some initialize operation, just invoked by manipulator
        /// </summary>
        public void ReSizeDragBegin()
        {
            // Marks a real drag, as opposed to a box change coming from elsewhere, so that the
            // label handlers keep out during the resize.
            mIsDragging = true; // it's real dragging, not auto resize

            // store drag begin pos
            if (!mView.LockPosition)
            {
                mDragBeginPos = mView.Document.ActiveModelSheet.Scene.View.WorldToWindow(mView.Position);
            }
            else
            {
                mDragBeginPos = mView.Position2d;
            }

            // store drag begin size
            mDragBeginSize = mView.CircumscribedBoundingBox;
        }

        private void ForwardReSizeDragBegin()
        {
            foreach (ACCFramework.Objects.Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is ACN.UI.Annotations.Interfaces.IAnnotationManipulator &&
                    manipulator != this)
                {
                    (manipulator as ACN.UI.Annotations.Interfaces.IAnnotationManipulator).ReSizeDragBegin();
                }
            }
        }

        /// <summary>
        /// do some finalize operation, invoked by manipulator
        /// </summary>
        public void ReSizeDragEnd()
        {
            mIsDragging = false;
        }

        private void ForwardReSizeDragEnd()
        {
            foreach (ACCFramework.Objects.Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is ACN.UI.Annotations.Interfaces.IAnnotationManipulator &&
                    manipulator != this)
                {
                    (manipulator as ACN.UI.Annotations.Interfaces.IAnnotationManipulator).ReSizeDragEnd();
                }
            }
        }

        /// <summary>
        /// Transactions exist only for illustration documents. For any other document type no
        /// transaction is opened, the flag stays false and Escape does nothing. Move drags and
        /// resize drags both open the transaction under the resize command.
        /// </summary>
        private void DocumentBeginTransaction()
        {
            ACN.Components.Documents.Objects.IllustrationDocument idocument =
                mView.Document as ACN.Components.Documents.Objects.IllustrationDocument;
            if (idocument != null)
            {
                // Set before BeginTransaction is called, so that an Escape still aborts even if
                // the begin call does not complete normally.
                mbDocumentTransactionBegun = true; // record operation, wether success or not, end tranaction should be invoked
                idocument.BeginTransaction(mView.Application.CommandManager.Commands[ACUIPluginAnnotation.Globals.CommandReSize], true);
            }
        }

        private void DocumentEndTransaction()
        {
            ACN.Components.Documents.Objects.IllustrationDocument idocument =
                mView.Document as ACN.Components.Documents.Objects.IllustrationDocument;
            if (idocument != null)
            {
                // Clearing the flag here means a later Escape will not try to abort a transaction
                // that is already closed.
                mbDocumentTransactionBegun = false;
                // transaction has ended, so need not to abort transaction any more
                idocument.EndTransaction();
            }
        }

        private void DocumentAbortTransaction()
        {
            ACN.Components.Documents.Objects.IllustrationDocument idocument =
                mView.Document as ACN.Components.Documents.Objects.IllustrationDocument;
            if (idocument != null)
            {
                // Cleared together with the abort, so a second Escape or the following drag end
                // does not act on the same transaction again.
                mbDocumentTransactionBegun = false;
                idocument.AbortTransaction();
            }
        }

        /// <summary>
        /// Resyncs the handles when the view's box changes from somewhere other than this
        /// manipulator's drag. It is skipped while dragging, because the drag writes these same
        /// values, and skipped while the modifier is disabled.
        /// </summary>
        private void LabelEvents_OnCircumscribedBoundingBoxUpdated(ACCAnnotation.Events.LabelEventContext context)
        {
            if (!mIsDragging && mSizeModifier.Enabled)
            {
                if (mSizeModifier.Size != mView.CircumscribedBoundingBox ||
                    !mSizeModifier.Position.isEqualTo(mView.Position, ACCCore.Math.Tol.defaultTol))
                {
                    mSizeModifier.Size = mView.CircumscribedBoundingBox;
                    mSizeModifier.Position = mView.Position;
                    mSizeModifier.Position2d = mView.Position2d;
                    // update the graphics
                    ACCCore.Utility.TypedPathedObject<ACCIDisplay.IDisplayNode, ACCIDisplay.IDisplayNode> displayNodePathedObject =
                        new ACCCore.Utility.TypedPathedObject<ACCIDisplay.IDisplayNode,
                            ACCIDisplay.IDisplayNode>(mSizeModifier);
                    ACCIDisplay.DisplayNodeGraphicsFactoryUpdateRequest displayNodeGraphicsFactoryUpdateRequest =
                        new ACCIDisplay.DisplayNodeGraphicsFactoryUpdateRequest(displayNodePathedObject,
                                                                                ACCIDisplay.UpdateFlags.kUpdateGraphics);
                    displayNodePathedObject.Object.GraphicsFactory.Update(displayNodeGraphicsFactoryUpdateRequest);
                    Document.Draw();
                }
            }
        }

        /// <summary>
        /// Only the position is compared here. Unlike the box handler, this one does not check
        /// whether the modifier is enabled, and it redraws through UpdatePositionForModifier, which
        /// also refreshes the view's own graphics.
        /// </summary>
        private void LabelEvents_OnPositionUpdated(ACCAnnotation.Events.LabelEventContext context)
        {
            if (!mIsDragging)
            {
                if (!mSizeModifier.Position.isEqualTo(mView.Position, ACCCore.Math.Tol.defaultTol))
                {
                    mSizeModifier.Position = mView.Position;
                    mSizeModifier.Position2d = mView.Position2d;

                    UpdatePositionForModifier();
                }
            }
        }

        /// <summary>
        /// True when exactly one selected entry holds an Annotation, however many non-annotation
        /// entries sit beside it. A null or empty selection gives false.
        /// </summary>
        private bool SingleAnnotationSelected
        {
            get
            {
                ACCFramework.Objects.SelectionSet selectionSet = Document.SelectionSet;
                if (selectionSet != null && selectionSet.Count > 0)
                {
                    // Cast expects every selection entry to be a TypedPathedObject<object,
                    // object>; the count then keeps only entries whose Object is an Annotation.
                    return SL.Enumerable.Count<ACCCore.Utility.TypedPathedObject<object, object>>(SL.Enumerable.Cast<ACCCore.Utility.TypedPathedObject<object, object>>(selectionSet), pathedObj => pathedObj.Object is ACCModel.Objects.Annotation) == 1;
                }
                return false;
            }
        }

        private bool TextEditable
        {
            get { return false; }
        }

        #endregion

        #region Advise and UnAdvise

        /// <summary>
        /// Each call adds one more subscription per event, so Advise must be balanced by exactly
        /// one UnAdvise; otherwise the handlers would run once for each extra call.
        /// </summary>
        private void Advise()
        {
            mSizeModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin;
            mSizeModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd;
            mSizeModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove;

            mDragModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin_mDragModifier;
            mDragModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd_mDragModifier;
            mDragModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove_mDragModifier;

            mView.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += KeyboardEvents_OnKeyboardEventKeyDown;
            mView.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress += KeyboardEvents_OnKeyboardEventKeyPress;
            mView.Application.EventManager.WindowEvents.OnWindowEventSizeChanged += WindowEvents_OnWindowEventSizeChanged;

            mView.LabelEvents.OnCircumscribedBoundingBoxUpdated += LabelEvents_OnCircumscribedBoundingBoxUpdated;
            mView.LabelEvents.OnPositionUpdated += LabelEvents_OnPositionUpdated;
        }

        /// <summary>
        /// Removes exactly the handlers that Advise added, in the same groups: modifier events,
        /// application keyboard and window events, then the view's label events.
        /// </summary>
        private void UnAdvise()
        {
            mSizeModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin;
            mSizeModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd;
            mSizeModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove;

            mDragModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin_mDragModifier;
            mDragModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd_mDragModifier;
            mDragModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove_mDragModifier;

            mView.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= KeyboardEvents_OnKeyboardEventKeyDown;
            mView.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress -= KeyboardEvents_OnKeyboardEventKeyPress;
            mView.Application.EventManager.WindowEvents.OnWindowEventSizeChanged -= WindowEvents_OnWindowEventSizeChanged;

            mView.LabelEvents.OnCircumscribedBoundingBoxUpdated -= LabelEvents_OnCircumscribedBoundingBoxUpdated;
            mView.LabelEvents.OnPositionUpdated -= LabelEvents_OnPositionUpdated;
        }

        #endregion

        /// <summary>
        /// The window event is application-wide, so the document check drops resizes of other
        /// documents' windows. Only locked views are resynced, because their placement is tied to
        /// the window. Unlike the other resync paths, this one does not call Document.Draw.
        /// </summary>
        private void WindowEvents_OnWindowEventSizeChanged(ACCEvent.WindowEventContext ctx)
        {
            if (ctx.Document == Document)
            {
                if (mView.LockPosition && mSizeModifier.Enabled)
                {
                    mSizeModifier.Size = mView.CircumscribedBoundingBox;
                    mSizeModifier.Position = mView.Position;
                    mSizeModifier.Position2d = mView.Position2d;
                    // update the graphics
                    ACCCore.Utility.TypedPathedObject<ACCIDisplay.IDisplayNode, ACCIDisplay.IDisplayNode> displayNodePathedObject =
                        new ACCCore.Utility.TypedPathedObject<ACCIDisplay.IDisplayNode,
                            ACCIDisplay.IDisplayNode>(mSizeModifier);
                    ACCIDisplay.DisplayNodeGraphicsFactoryUpdateRequest displayNodeGraphicsFactoryUpdateRequest =
                        new ACCIDisplay.DisplayNodeGraphicsFactoryUpdateRequest(displayNodePathedObject,
                                                                                ACCIDisplay.UpdateFlags.kUpdateTransform);
                    displayNodePathedObject.Object.GraphicsFactory.Update(displayNodeGraphicsFactoryUpdateRequest);
                }
            }
        }

        private bool CanResize()
        {
            return true;
        }

        #region private property

        /// <summary>
        /// Moves the whole view; its drag events go to the handlers with the _mDragModifier suffix.
        /// </summary>
        readonly ACN.UI.Annotations.Modifiers.DragModifier mDragModifier;
        /// <summary>
        /// Resizes the view through its handles; it is also what the Modifier property returns.
        /// </summary>
        readonly ACN.UI.Annotations.Modifiers.SizeModifier mSizeModifier;
        readonly ACN.PlugIns.PublisherAnnotations.Objects.TwoDViewInstance mView;
        /// <summary>
        /// True from a drag begin until the matching drag end, whether the drag started here or was
        /// forwarded from another manipulator.
        /// </summary>
        private bool mIsDragging = false;
        /// <summary>
        /// Tracks whether this manipulator has an open transaction that Escape may still abort.
        /// </summary>
        private bool mbDocumentTransactionBegun = false;
        /// <summary>
        /// The view's window position at drag start; every move adds its delta to this point.
        /// </summary>
        private ACCCore.Math.Point2d mDragBeginPos = ACCCore.Math.Point2d.kOrigin;
        /// <summary>
        /// The view's box size at the start of a resize; sizeDelta is applied to it on each move.
        /// </summary>
        private AD.Size mDragBeginSize = AD.Size.Empty;
        private bool mbCanOperate = true;

        #endregion
    }
}
