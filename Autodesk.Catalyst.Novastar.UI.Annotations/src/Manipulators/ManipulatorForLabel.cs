/*
 * Lets the user resize and move one Label in the active sheet's view through two modifiers: a
 * SizeModifier with handles for resizing and a DragModifier for moving. OnBegin syncs the size
 * modifier to the label's box and its screen or world position, enables both modifiers and
 * subscribes to modifier, label, keyboard and window events; OnEnd undoes this. Each drag begin,
 * move and end is applied to this label and then forwarded to every other IAnnotationManipulator
 * in Document.Manipulators, so they all react to one drag. Drag begin stores the start window
 * position and size that later deltas are added to, and opens a document transaction that drag end
 * closes or Escape aborts. While mbIsDraging is set, the label-event handlers do not re-sync the
 * modifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;

using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Interfaces;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;
using Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

using Label = Autodesk.Catalyst.Components.Annotations.Objects.Label;
using View = Autodesk.Catalyst.Components.Display.Common.View;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators
{
    /// <summary>
    /// Specific manipulator for label.
    /// </summary>
    public class ManipulatorForLabel : Manipulator, IAnnotationManipulator
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="label"></param>
        public ManipulatorForLabel(Label label)
            : base((Document)label.Document)
        {
            // The SizeModifier starts from the label's current world position, bounding box, lock
            // flag and window position; the DragModifier is bound to the label itself.
            mLabel = label;
            mSizeModifier = new SizeModifier(label.Document,
                label.Position, label.CircumscribedBoundingBox, label.LockPosition, label.Position2d);
            mDragModifier = new DragModifier(label.Document, label);
        }
        
        /// <summary>
        /// Determine if the manipulator can response to operation.
        /// </summary>
        public bool CanOperate
        {
            // When false, OnBegin and OnEnd skip enabling the modifiers and the Advise/UnAdvise
            // subscriptions; only the position-update subscription is still added and removed.
            get
            {
                return mbCanOperate;
            }
            set
            {
                mbCanOperate = value;
            }
        }

        /// <summary>
        /// Determine if use aspect ratio when resize.
        /// </summary>
        public bool LockAspectRatio
        {
            // Read by UpdateSize before each resize step; OnBegin overwrites it from an ImageLabel
            // whose shape is not a circle.
            get
            {
                return mbLockAspectRatio;
            }
            set
            {
                mbLockAspectRatio = value;
            }
        }

        /// <summary>
        /// Aspect ratio. Always is width/height.
        /// </summary>
        public float AspectRatio
        {
            // Defaults to 1.0; passed to AnnotationUtility.ComputerSizeUsingAspectRatioExpand, and
            // negated for the TopRight and BottomLeft handles.
            get
            {
                return mAspectRatio;
            }
            set
            {
                mAspectRatio = value;
            }
        }

        /// <summary>
        /// Implement of Manipulator
        /// </summary>
        public override Modifier Modifier
        {
            // Only the size modifier is returned to the base Manipulator; the drag modifier is
            // kept private to this class.
            get
            {
                return mSizeModifier;
            }
        }

        /// <summary>
        /// Define actions that when this manipulator become active.
        /// </summary>
        public override void OnBegin()
        {

            // Everything up to Advise runs only for an operable manipulator, so a disabled one
            // shows no handles and ignores drags and keys.
            if (CanOperate)
            {
                mSizeModifier.Size = mLabel.CircumscribedBoundingBox;
                mSizeModifier.Enabled = true;
                mDragModifier.Enabled = true;
                // The label counts as screen-space when LockPosition is true or, failing that,
                // when PreviousLockPosition has a value of true; e.g. LockPosition false with
                // PreviousLockPosition true gives a screen-space modifier.
                bool bScreenSpaceLabel = mLabel.LockPosition;

                if (!bScreenSpaceLabel)
                {
                    if (mLabel.PreviousLockPosition != null)
                        bScreenSpaceLabel = mLabel.PreviousLockPosition.Value;
                }
                mSizeModifier.Position2d = mLabel.Position2d;
                mSizeModifier.ScreenSpace = bScreenSpaceLabel;

                View view = mLabel.Document.ActiveModelSheet.Scene.View;
                mSizeModifier.Enabled = true;
                mDragModifier.Enabled = true;

                // A screen-space label is placed by its window point, so its world position is
                // derived through the active view; otherwise the label's stored world position is
                // used as is.
                if (bScreenSpaceLabel)
                {
                    mSizeModifier.Position = view.WindowToWorld(mLabel.Position2d);

                }
                else
                {
                    mSizeModifier.Position = mLabel.Position;
                }


                // Only image labels that are not circles pass their aspect settings on; other
                // labels keep this manipulator's current LockAspectRatio and AspectRatio values.
                ImageLabel imageLabel = mLabel as ImageLabel;

                if (imageLabel != null && imageLabel.ShapeGuid != Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.Circle.gUniqueIdentifier)
                {
                    this.LockAspectRatio = imageLabel.LockAspectRatio;
                    this.AspectRatio = imageLabel.AspectRatio;
                }

                // Subscriptions made here are removed by UnAdvise in OnEnd, which runs under the
                // same CanOperate check.
                Advise();
            }

            // Subscribed whatever CanOperate is, and matched by the unconditional removal in
            // OnEnd.
            AdvisePositionEvent();
        }

        /// <summary>
        /// Define actions that when this manipulator turn into displaying state.
        /// </summary>
        public override void OnSuspend()
        { }

        /// <summary>
        /// Define actions that when this manipulator become active again form displaying state.
        /// </summary>
        public override void OnResume()
        {
            // Re-syncs only an enabled modifier; it copies the lock flag, box and both positions
            // from the label, then asks for an eModifier graphics rebuild and redraws.
            if (mSizeModifier.Enabled)
            {
                if (mSizeModifier.Size != mLabel.CircumscribedBoundingBox || mSizeModifier.Position.isEqualTo(mLabel.Position))
                {
                    // Unlike OnBegin, screen-space here follows LockPosition alone, without the
                    // PreviousLockPosition fallback.
                    mSizeModifier.ScreenSpace = mLabel.LockPosition;

                    mSizeModifier.Size = mLabel.CircumscribedBoundingBox;
                    mSizeModifier.Position = mLabel.Position;
                    mSizeModifier.Position2d = mLabel.Position2d;
                    // The modifier is wrapped as a pathed display node so its own graphics factory
                    // can rebuild it; Document.Draw then repaints the sheet.
                    var selectedGroup = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                    var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(selectedGroup, UpdateFlags.eModifier);
                    selectedGroup.Object.GraphicsFactory.Update(updateRequest);
                    Document.Draw();
                }
            }
        }

        /// <summary>
        /// Define actions that when this manipulator become in-active.
        /// </summary>
        public override void OnEnd()
        {
            // Mirrors OnBegin: unsubscribes and hides both modifiers only when CanOperate is true.
            if (CanOperate)
            {
                UnAdvise();
                mSizeModifier.Enabled = false;
                mDragModifier.Enabled = false;
            }

            UnAdvisePositionEvent();
        }

        #region Indirect Event

        /// <summary>
        /// Reads the accumulated deltas and the grabbed handle from the size modifier, applies them
        /// to this label, then gives the same values to every other annotation manipulator.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            ReSizeDragMove(mSizeModifier.SizeDelta, mSizeModifier.PositionDelta, mSizeModifier.OperatingIdentify);
            ForwardReSizeDragMove(mSizeModifier.SizeDelta, mSizeModifier.PositionDelta, mSizeModifier.OperatingIdentify);
        }

        private void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            //Reason to call this here, is because Application.UI will reset to the operating CommandProperty. Since Document.CloseTransaction
            //will call Application.UI.Begin(DefaultCommandProperty..., we need this here to make the user's CommandProperty in effect
            Document.Application.CommandManager.UpdateUI();

            // Runs after UpdateUI and before the transaction closes, so the dragging flags are
            // cleared inside the transaction that holds the resize.
            ReSizeDragEnd();
            ForwardReSizeDragEnd();

            this.DocumentEndTransaction();
        }

        private void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            // The transaction is opened before the start state is captured, so every change during
            // the drag falls into one transaction.
            this.DocumentBeginTransaction();

            ReSizeDragBegin();
            ForwardReSizeDragBegin();
        }

        private void ModifierEvents_OnModifierEventDragMove_mDragModifier(ModifierEventDragContext context)
        {
            // DragDelta is a window-space offset from the drag start; each manipulator adds it to
            // its own recorded start point.
            PositionDragMove(mDragModifier.DragDelta);
            ForwardPositionDragMove(mDragModifier.DragDelta);
        }

        private void ModifierEvents_OnModifierEventDragEnd_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragEnd();
            ForwardPositionDragEnd();
            // Closes the transaction opened by StartMultiTransaction when the move began.
            EndMultiTransaction();
        }

        private void ModifierEvents_OnModifierEventDragBegin_mDragModifier(ModifierEventDragContext context)
        {
            // Opens the same resize-command transaction as a resize drag by calling
            // DocumentBeginTransaction.
            StartMultiTransaction(ManipulatorForCallout.UNDOFORPOSITION);
            PositionDragBegin();
            ForwardPositionDragBegin();
        }

        private void LabelEvents_OnCircumscribedBoundingBoxUpdated(Autodesk.Catalyst.Components.Annotations.Events.LabelEventContext context)
        {
            if (!mbIsDraging) // when dragging, modifier always update itself, not form outer event.
            {
                //when reload window form a saved document, MouseUp event may not be emit. which lead that the mbIsDraging keep true and not update modifier
                //Add event will fix this issue, let the modifier follow the stamp exactly.
                if (mSizeModifier.Enabled && (mSizeModifier.Size != mLabel.CircumscribedBoundingBox || mSizeModifier.Position.isEqualTo(mLabel.Position)))
                {
                    // Refreshes the handles with the eGraphics flag, whereas OnResume and the
                    // window handler use eModifier.
                    mSizeModifier.Size = mLabel.CircumscribedBoundingBox;
                    mSizeModifier.Position = mLabel.Position;
                    mSizeModifier.Position2d = mLabel.Position2d;
                    var selectedGroup = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                    var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(selectedGroup, UpdateFlags.eGraphics);
                    selectedGroup.Object.GraphicsFactory.Update(updateRequest);
                    Document.Draw();
                }
            }
        }

        private void LabelEvents_OnPositionUpdated(Autodesk.Catalyst.Components.Annotations.Events.LabelEventContext context)
        {
            if (!mbIsDraging)
            {
                //when click on blink right, since the Stamp will impose a delayed position update, to avoid modifier blink, update modifier.
                if (!mSizeModifier.Position.isEqualTo(mLabel.Position))
                {
                    mSizeModifier.Position = mLabel.Position;
                    mSizeModifier.Position2d = mLabel.Position2d;

                    UpdatePositionForModifier();
                }
            }
        }

        private void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            // Other keys are ignored; Escape during a drag undoes the changes made since drag
            // begin.
            if (context.KeyEventArgs.KeyCode == Keys.Escape)
            {

                if (mActiveTransaction != null)
                {//cancel transaction, cause Label.SetTextBlockWithArg open a command, maybe 
                    mActiveTransaction.Abort();
                    mActiveTransaction = null;
                }

                // DocumentAbortTransaction clears this flag, so the DocumentEndTransaction that
                // follows at drag end only closes the document's transaction.
                if (mbDocumentTransactionBegun)
                {
                    DocumentAbortTransaction();
                }
            }
        }

        private void KeyboardEvents_OnKeyboardEventKeyPress(Autodesk.Catalyst.Components.Framework.Events.KeyboardPressEventContext context)
        {
            // Typing starts text editing only when exactly one annotation is selected and this
            // label draws a text block.
            if (SingleAnnotationSelected && TextEditable)
            {
                char inChar = context.KeyPressEventArgs.KeyChar;

                // Letters, digits, whitespace and character code 8 are routed; other characters
                // are dropped.
                if (char.IsLetter(inChar) || char.IsNumber(inChar) || char.IsWhiteSpace(inChar) || (int)inChar == 8)
                {
                    //get edit text command from command manager
                    Command editTextCommand = Document.Application.CommandManager.Commands[Globals.CommandEditText];
                    // The command is looked up by Globals.CommandEditText and skipped when it is
                    // missing or disabled; its argument pairs the label with the typed character
                    // as a string.
                    if (editTextCommand != null && editTextCommand.Enabled)
                    {
                        editTextCommand.Execute(new KeyValuePair<Annotation, string>(mLabel, inChar.ToString()));
                    }
                }
            }
        }

        #endregion

        #region Position implementation

        /// <summary>
        /// Keeps the modifier following position changes made outside a drag; removed by
        /// UnAdvisePositionEvent in OnEnd.
        /// </summary>
        private void AdvisePositionEvent()
        {
            mLabel.LabelEvents.OnPositionUpdated += LabelEvents_OnPositionUpdated;
        }

        private void UnAdvisePositionEvent()
        {
            mLabel.LabelEvents.OnPositionUpdated -= LabelEvents_OnPositionUpdated;
        }


        internal void ForwardPositionDragMove(Vector2d screenDelta)
        {
            // Skips itself and any manipulator that is not an IAnnotationManipulator, so each
            // selected annotation receives the same window-space delta exactly once.
            foreach (Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is IAnnotationManipulator && manipulator != this)
                {
                    (manipulator as IAnnotationManipulator).PositionDragMove(screenDelta);
                }
            }
        }

        /// <summary>
        /// Move the annotation.
        /// </summary>
        /// <param name="screenDelta"></param>
        public void PositionDragMove(Vector2d screenDelta)
        {
            // New world position is the drag-start window point plus the delta, mapped through the
            // view; e.g. start (100,50) with delta (10,-5) maps window point (110,45).
            mLabel.Position = mLabel.Document.ActiveModelSheet.Scene.View.WindowToWorld(mDragBeginPos + screenDelta);
            mSizeModifier.Position = mLabel.Position;
            mSizeModifier.Position2d = mLabel.Position2d;
            UpdatePositionForModifier();
        }

        /// <summary>
        /// Remember the begin drag menber.
        /// </summary>
        public void PositionDragBegin()
        {
            // Setting the flag first stops the label-event handlers from re-syncing the modifier
            // while the drag writes positions.
            mbIsDraging = true;

            // A screen-locked label already stores its window point; otherwise the world position
            // is projected into the window.
            if (mLabel.LockPosition)
            {
                mDragBeginPos = mLabel.Position2d;
            }
            else
            {
                mDragBeginPos = mLabel.Document.ActiveModelSheet.Scene.View.WorldToWindow(mLabel.Position);
            }
        }


        internal void ForwardPositionDragBegin()
        {
            // Every other annotation manipulator must record its own start point before moves
            // arrive, since moves are relative to that point.
            foreach (Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is IAnnotationManipulator && manipulator != this)
                {
                    (manipulator as IAnnotationManipulator).PositionDragBegin();
                }
            }
        }

        /// <summary>
        /// Something clean up done when drag over.
        /// </summary>
        public void PositionDragEnd()
        {
            // After this the label-event handlers resume keeping the modifier in step with the
            // label.
            mbIsDraging = false;
        }


        internal void ForwardPositionDragEnd()
        {
            // Clears the dragging flag on every other annotation manipulator as well.
            foreach (Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is IAnnotationManipulator && manipulator != this)
                {
                    (manipulator as IAnnotationManipulator).PositionDragEnd();
                }
            }
        }

        /// <summary>
        /// Update all attach display of this manipulator.
        /// </summary>
        internal void UpdatePositionForModifier()
        {
            // The label's graphics are rebuilt first, then the modifier's only when it has a
            // graphics cache to update, then one redraw covers both.
            TypedPathedObject<IDisplayNode, IDisplayNode> displayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mLabel);
            DisplayNodeGraphicsFactoryUpdateRequest updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(displayNode, UpdateFlags.eGraphics);
            displayNode.Object.GraphicsFactory.Update(updateRequest);

            //changes to modifier also has to been updated.
            if (mSizeModifier.GraphicsCache != null)
            {
                displayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(displayNode, UpdateFlags.eGraphics);
                displayNode.Object.GraphicsFactory.Update(updateRequest);
            }

            Document.Draw();
        }

        #endregion

        #region Resize implemenation

        /// <summary>
        /// Same forwarding rule as position drags; every receiver uses the grabbed handle's
        /// identity to shape its own deltas.
        /// </summary>
        internal void ForwardReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {
            foreach (Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is IAnnotationManipulator && manipulator != this)
                {
                    (manipulator as IAnnotationManipulator).ReSizeDragMove(sizeDelta, positionDelta, operatingId);
                }
            }
        }

        /// <summary>
        /// The heavy job when a re-size is performed.
        /// </summary>
        /// <param name="sizeDelta"></param>
        /// <param name="positionDelta"></param>
        public void ReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {
            // Entry point used both by this manipulator's drag and by drags forwarded from other
            // manipulators.
            UpdateSize(sizeDelta, positionDelta, operatingId);
        }

        private void UpdateSize(Vector2d sizeDelta, Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {

            // Both adjustments can run in turn: aspect-ratio locking first, then the shape's
            // KeepRatio rule, each rewriting the deltas through ref.
            if (LockAspectRatio)
            {
                this.AdjustToKeepAspectRatio(ref sizeDelta, ref positionDelta, operatingId);
            }

            if (mLabel.Shape.KeepRatio)
            {
                AdjustForKeepRatio(ref sizeDelta, ref positionDelta, operatingId);
            }
            // The position delta moves the label's anchor from the window point recorded at resize
            // begin.
            Point2d draggingPoint = this.mDragBeginPos + positionDelta;
            
            mSizeModifier.Position = mLabel.Document.ActiveModelSheet.Scene.View.WindowToWorld(draggingPoint);

            // The label takes the world position from the modifier, and the modifier then reads
            // back the label's window position.
            mLabel.Position = mSizeModifier.Position;

            mSizeModifier.Position2d = mLabel.Position2d;

            // Deltas are truncated to int and the result taken as absolute, so dragging past the
            // opposite edge flips to a positive size; e.g. width 40 with delta -60 gives 20.
            mSizeModifier.Size = new Size(Math.Abs(mDragBeginSize.Width + (int)sizeDelta.x), Math.Abs(mDragBeginSize.Height + (int)sizeDelta.y));
            mLabel.CircumscribedBoundingBox = mSizeModifier.Size;

            // Turning AutoFit off keeps the label from refitting the box the user just set.
            mLabel.AutoFit = false;

            // Redraws label and modifier with the new position and box.
            UpdatePositionForModifier();//this only update position to self and modifier
        }

        private void AdjustForKeepRatio(ref Vector2d sizeDelta, ref Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {
            // The larger-magnitude axis is copied to the other with its sign; ties copy y. E.g.
            // (12,-5) becomes (12,12) and (3,-8) becomes (-8,-8).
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
                // For the TopLeft and BottomRigth corners the anchor moves equally on both axes;
                // e.g. (6,2) becomes (6,6).
                case SizeModifierComponent.Identify.TopLeft:
                case SizeModifierComponent.Identify.BottomRigth:
                    if (Math.Abs(positionDelta.x) > Math.Abs(positionDelta.y))
                    {
                        positionDelta.y = positionDelta.x;
                    }
                    else
                    {
                        positionDelta.x = positionDelta.y;
                    }
                    break;
                // For the opposite diagonal the copied value is negated; e.g. (6,2) becomes (6,-6)
                // and (1,4) becomes (-4,4).
                case SizeModifierComponent.Identify.TopRight:
                case SizeModifierComponent.Identify.BottomLeft:
                    if (Math.Abs(positionDelta.x) > Math.Abs(positionDelta.y))
                    {
                        positionDelta.y = -positionDelta.x;
                    }
                    else
                    {
                        positionDelta.x = -positionDelta.y;
                    }
                    break;
                // Edge handles leave the position delta as it is.
                case SizeModifierComponent.Identify.Top:
                case SizeModifierComponent.Identify.Right:
                case SizeModifierComponent.Identify.Bottom:
                case SizeModifierComponent.Identify.Left:
                default:
                    break;
            }

        }

        private void AdjustToKeepAspectRatio(ref Vector2d sizeDelta, ref Vector2d positionDelta, SizeModifierComponent.Identify operatingId)
        {
            // Deltas are truncated to whole pixels before the aspect ratio is applied, and the
            // adjusted integers are written back.
            Size size = new Size((int)sizeDelta.x, (int)sizeDelta.y);
            size = AnnotationUtility.ComputerSizeUsingAspectRatioExpand(mAspectRatio, size);
            sizeDelta.x = size.Width;
            sizeDelta.y = size.Height;

            Size position = new Size((int)positionDelta.x, (int)positionDelta.y);
            float aspectRatio = mAspectRatio;

            bool bResizePosition = false;
            // Only corner handles get a position adjustment; edge handles change size alone.
            switch (operatingId)
            {
                case SizeModifierComponent.Identify.TopLeft:
                case SizeModifierComponent.Identify.BottomRigth:
                    bResizePosition = true;
                    break;
                case SizeModifierComponent.Identify.TopRight:
                case SizeModifierComponent.Identify.BottomLeft:
                    {
                        // The TopRight and BottomLeft corners pass a negated ratio, so their
                        // position deltas keep opposite signs on the two axes.
                        aspectRatio = -mAspectRatio;
                        bResizePosition = true;
                    }
                    break;
            }

            if (bResizePosition)
            {
                position = AnnotationUtility.ComputerSizeUsingAspectRatioExpand(aspectRatio, position);
                positionDelta.x = position.Width;
                positionDelta.y = position.Height;
            }
        }

        /// <summary>
        /// When re-size begin.
        /// </summary>
        public void ReSizeDragBegin()
        {
            // Captures the same start point as PositionDragBegin plus the starting box, which
            // UpdateSize adds the size deltas to.
            mbIsDraging = true;
            if (!mLabel.LockPosition)
            {
                mDragBeginPos = mLabel.Document.ActiveModelSheet.Scene.View.WorldToWindow(mLabel.Position);
            }
            else
            {
                mDragBeginPos = mLabel.Position2d;
            }
            mDragBeginSize = mLabel.CircumscribedBoundingBox;
        }

        internal void ForwardReSizeDragBegin()
        {
            // Every other annotation manipulator records its own start position and size before
            // the first forwarded move.
            foreach (Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is IAnnotationManipulator && manipulator != this)
                {
                    (manipulator as IAnnotationManipulator).ReSizeDragBegin();
                }
            }
        }

        /// <summary>
        /// When re-size end.
        /// </summary>
        public void ReSizeDragEnd()
        {
            // After this the box and position handlers resume re-syncing the modifier from the
            // label.
            mbIsDraging = false;
        }

        internal void ForwardReSizeDragEnd()
        {
            // Clears the dragging flag on each other annotation manipulator.
            foreach (Manipulator manipulator in Document.Manipulators)
            {
                if (manipulator is IAnnotationManipulator && manipulator != this)
                {
                    (manipulator as IAnnotationManipulator).ReSizeDragEnd();
                }
            }
        }

        #endregion

        #region Transaction

        private void StartMultiTransaction(string username)
        {
            // Shares one transaction path with resize drags.
            DocumentBeginTransaction();
        }

        private void EndMultiTransaction()
        {
            DocumentEndTransaction();
        }

        /// <summary>
        /// Start a new transaction if necessary.
        /// </summary>
        private void DocumentBeginTransaction()
        {
            // Transactions exist only for an IllustrationDocument; for any other document nothing
            // opens and the flag stays false.
            IllustrationDocument illustrationDocument = mLabel.Document as IllustrationDocument;

            if (illustrationDocument != null)
            {
                // The transaction is opened under the resize command found by
                // Globals.CommandReSize, for moves as well as resizes.
                Command reSizeCommand = mLabel.Application.CommandManager.Commands[Globals.CommandReSize];
                illustrationDocument.BeginTransaction(reSizeCommand, true);
                mbDocumentTransactionBegun = true;
            }
        }

        /// <summary>
        /// Close transaction up to this point.
        /// </summary>
        private void DocumentEndTransaction()
        {
            IllustrationDocument illustrationDocument = mLabel.Document as IllustrationDocument;

            if (illustrationDocument != null)
            {
                // The flag is cleared before the document's transaction is closed.
                mbDocumentTransactionBegun = false;
                illustrationDocument.EndTransaction();
            }
        }

        /// <summary>
        /// Cancel transaction.
        /// </summary>
        private void DocumentAbortTransaction()
        {
            IllustrationDocument illustrationDocument = mLabel.Document as IllustrationDocument;

            if (illustrationDocument != null)
            {
                // Clears the flag before aborting, so the end at drag end does not rely on it.
                mbDocumentTransactionBegun = false;
                illustrationDocument.AbortTransaction();
            }
        }
        #endregion

        #region Helper method

        private void Advise()
        {
            // Subscribes to box changes, both modifiers' drag begin, end and move, key down and
            // key press, and window resize; UnAdvise removes exactly this set.
            mLabel.LabelEvents.OnCircumscribedBoundingBoxUpdated += LabelEvents_OnCircumscribedBoundingBoxUpdated;
            this.mSizeModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin;
            this.mSizeModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd;
            this.mSizeModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove;

            this.mDragModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin_mDragModifier;
            this.mDragModifier.ModifierEvents.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd_mDragModifier;
            this.mDragModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove_mDragModifier;
            //click on reserve area will trigger transcation. Escape will curse this.
            mLabel.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += KeyboardEvents_OnKeyboardEventKeyDown;
            mLabel.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress += KeyboardEvents_OnKeyboardEventKeyPress;

            mLabel.Application.EventManager.WindowEvents.OnWindowEventSizeChanged += WindowEvents_OnWindowEventSizeChanged;
        }

        private void UnAdvise()
        {
            mLabel.LabelEvents.OnCircumscribedBoundingBoxUpdated -= LabelEvents_OnCircumscribedBoundingBoxUpdated;
            this.mSizeModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin;
            this.mSizeModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd;
            this.mSizeModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove;

            this.mDragModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin_mDragModifier;
            this.mDragModifier.ModifierEvents.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd_mDragModifier;
            this.mDragModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove_mDragModifier;

            mLabel.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= KeyboardEvents_OnKeyboardEventKeyDown;
            mLabel.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress -= KeyboardEvents_OnKeyboardEventKeyPress;

            mLabel.Application.EventManager.WindowEvents.OnWindowEventSizeChanged -= WindowEvents_OnWindowEventSizeChanged;
        }

        void WindowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            // Reacts only to the window of this manipulator's document.
            if (ctx.Document == this.Document)
            {
                // Only a screen-locked label's box has to be rebuilt after a window resize, and
                // only while the modifier is showing; no redraw is requested here.
                if (mLabel.LockPosition)
                {
                    if (mSizeModifier.Enabled)
                    {
                        mSizeModifier.Size = mLabel.CircumscribedBoundingBox;
                        mSizeModifier.Position = mLabel.Position;
                        mSizeModifier.Position2d = mLabel.Position2d;
                        var selectedGroup = new TypedPathedObject<IDisplayNode, IDisplayNode>(mSizeModifier);
                        var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(selectedGroup, UpdateFlags.eModifier);
                        selectedGroup.Object.GraphicsFactory.Update(updateRequest);
                    }
                }
            }
        }

        private bool CanResize()
        {
            // Returns false only for labels whose ShapeGuid is the NoneShape identifier.
            if (mLabel.ShapeGuid == Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.NoneShape.gUniqueIdentifier)
            {
                return false;
            }

            return true;

        }

        private bool SingleAnnotationSelected
        {
            get
            {
                // A null or empty selection gives false; otherwise objects that are not
                // annotations are left out of the count, which must be exactly one.
                SelectionSet selectionSet = Document.SelectionSet;

                if (selectionSet != null && selectionSet.Count > 0)
                {
                    return selectionSet.Count(pathedObj => pathedObj.Object is Annotation) == 1;
                }

                return false;
            }
        }

        private bool TextEditable
        {
            get
            {
                // Requires a shape with a text block whose ShapeType has the kUseTextBlock bit
                // set.
                if (mLabel == null) return false;
                if (mLabel.Shape == null || mLabel.Shape.TextBlock == null) { return false; }
                //ignore the ImageLabelWithText
                
                if ((mLabel.Shape.ShapeType & ShapeType.kUseTextBlock) == ShapeType.kUseTextBlock)
                    return true;
                
                return false;
            }
        }
        #endregion

        #region Member variables

        /// <summary>
        /// Operable by default until a caller sets CanOperate to false.
        /// </summary>
        bool mbCanOperate = true;

        private Label mLabel;

        SizeModifier mSizeModifier;
        DragModifier mDragModifier;

        /// <summary>
        /// Aborted and cleared by the Escape handler when it is not null.
        /// </summary>
        Transaction mActiveTransaction;

        /// <summary>
        /// Window-space start point and box size captured at drag begin; moves and resizes are
        /// computed relative to them.
        /// </summary>
        Point2d mDragBeginPos = Point2d.kOrigin;
        Size mDragBeginSize = Size.Empty;
        bool mbIsDraging;
        //side effect and if escape is pressed, we shall abort the transaction
        bool mbDocumentTransactionBegun;

        /// <summary>
        /// Aspect locking is off by default, with a 1:1 ratio until OnBegin copies an image label's
        /// values.
        /// </summary>
        bool mbLockAspectRatio = false;
        float mAspectRatio = 1.0f;

        #endregion
    }
}
