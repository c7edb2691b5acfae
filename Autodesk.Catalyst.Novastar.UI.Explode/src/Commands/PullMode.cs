/*
 * Drives an interactive pull. It watches the document's selection, keeps a drag modifier and
 * per-target adorners in step with the targets held in the shared ExplodeContext, and turns each
 * axis drag into one undoable transaction. Begin and the resume paths subscribe to selection and
 * keyboard events through Advise, while Suspend and End unsubscribe, commit any open transaction
 * and tear the modifier down. Selecting or deselecting a component instance re-reads the selection
 * and rebuilds or removes the modifier. A drag runs in the order DragBegin (adorner, strategy
 * build, operation, transaction), DragMove (explode and edge panning), then DragEnd (commit and
 * drop the adorner).
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.Adorners;
using Autodesk.Catalyst.Novastar.UI.Explode.Modifiers;
using Autodesk.Catalyst.Novastar.UI.Explode.Properties;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    // This is an InteractorMode for the Explode command.
    internal class PullMode : InteractorMode
    {
        /// <summary>
        /// Drag-time adorner created on the first target in DragBegin and removed on drag end,
        /// Suspend or End.
        /// </summary>
        private PullAdorner mAdorner;
        /// <summary>
        /// Adorners that draw each target in the selected style; ClearLongevity removes and empties
        /// them before every rebuild, so they never stack up across updates.
        /// </summary>
        private readonly Set<DynamicActionAdorner> mLongevityAdorners = new Set<DynamicActionAdorner>();
        private readonly CommandPullInteractor mInteractor;
        /// <summary>
        /// Context shared with the strategy builder and the modifier; its SelectedObjects is
        /// refreshed from the selection, and its TargetObjects count decides whether a modifier is
        /// built.
        /// </summary>
        private readonly ExplodeContext mExplodeStrategyContext;
        private PullStrategy mExplodeStrategy;
        /// <summary>
        /// Null while there is no modifier; created in UpdateModifier and released by EndModifier,
        /// which also unhooks its drag events.
        /// </summary>
        private PullModifier mModifier;
        /// <summary>
        /// Keeps transactions from nesting: set by BeginTransaction and cleared by EndTransaction
        /// or AbortTransaction.
        /// </summary>
        private bool mTransactionBegun;

        public PullMode(CommandPullInteractor interactor, ExplodeContext context)
        {
            mInteractor = interactor;
            mExplodeStrategyContext = context;
            // Built up front, so a drag started right after Begin already has a strategy to call
            // Build on.
            mExplodeStrategy = ExplodeStrategyBuilder.BuildStrategy(mExplodeStrategyContext) as PullStrategy;
        }

        /// <summary>
        /// Initialize the Explode mode
        /// </summary>
        public override void Begin()
        {
            // Handlers go on first so later selection changes re-run UpdateStatus; the call below
            // covers whatever was already selected when the mode began.
            Advise();

            // Check for preselected objects.
            UpdateStatus();
        }

        /// <summary>
        /// Suspend the Explode mode.
        /// </summary>
        public override void Suspend()
        {
            UnAdvise();
            // Must run before EndModifier: EndTransaction only commits while mModifier exists with
            // an active axis, and EndModifier sets mModifier to null, which would leave the
            // transaction open.
            EndTransaction();
            EndModifier();

            // Remove adorner
            if (mAdorner != null)
            {
                // Covers a suspend that arrives in the middle of a drag, before DragEnd could
                // remove the adorner.
                mInteractor.ModelDocument.Adorners.Remove(mAdorner);
            }
        }

        /// <summary>
        /// Resume the Explode mode.
        /// </summary>
        public override void Resume()
        {
            Advise();
            // Rebuilds the modifier that Suspend discarded, from the targets still held in the
            // context rather than a fresh read of the selection.
            UpdateModifier();
        }


        /// <summary>
        /// End the Explode mode.
        /// </summary>
        public override void End()
        {
            UnAdvise();
            // Same order as Suspend: commit the transaction while the modifier still exists, then
            // dispose of the modifier.
            EndTransaction();
            EndModifier();

            // Remove adorner
            if (mAdorner != null)
            {
                mInteractor.ModelDocument.Adorners.Remove(mAdorner);
            }
        }

        /// <summary>
        /// Handle interactor suspending to other command.
        /// </summary>
        public override void OnInteractorSuspend()
        {
            UnAdvise();

            // This will disable the modifier, which is OK, it gets re-added
            // if the interactor is resumed.
            if (mModifier != null)
            {
                // Unlike Suspend, the modifier is only disabled here and kept with its handlers,
                // so OnInteractorResume can simply re-enable it.
                mModifier.Enabled = false;
            }

            mInteractor.Application.ActiveDocument.HighlightSet.Clear();

            // Let the drag end. If a drag was in progress, the modifier won't hear it if the the modifier
            // is disabled. An example is pressing space-bar face-pull mode while in the middle of
            // moving an object - we don't care about the drag, but it will appear to have gotten stuck.
            if (mModifier != null)
            {
                SelectionEvents selectionEvents = mInteractor.Application.EventManager.SelectionEvents;
                if (selectionEvents.IsDragActive)
                {
                    // Builds an end context from the current selection, drag targets and mouse
                    // state, with this mode as the sender, so the modifier can finish the drag as
                    // if the button had been released.
                    DragEventEndContext context = new DragEventEndContext(mInteractor.Application, this,
                        selectionEvents.ActiveSelection, selectionEvents.DragTargets,
                        mInteractor.Application.EventManager.MouseEvents.ActiveMouseEventContext);
                    mModifier.OnDragEnd(context);
                }
            }
        }

        /// <summary>
        /// Handle resume from another command.
        /// </summary>
        public override void OnInteractorResume()
        {
            Advise();

            // Enable the modifier registered by the interactor
            if (mModifier != null)
            {
                // Undoes the disable done in OnInteractorSuspend.
                mModifier.Enabled = true;
            }

            UpdateModifier();
            // Redraws so the re-enabled modifier and the rebuilt target adorners show at once.
            mInteractor.Document.Draw();
        }

        /// <summary>
        /// Cancel the command.
        /// </summary>
        public override void OnEscapePressed()
        {
            // Rolls back any transaction left open by a drag before ending the interactor, so
            // Escape discards an unfinished pull instead of keeping it.
            AbortTransaction();
            mInteractor.End();
        }

        /// <summary>
        /// Update the explode strategy based on what member of the explode type enumeration is passed.
        /// </summary>
        public override ExplodeType ExplodeType
        {
            set
            {
                if (mExplodeStrategyContext.ExplodeType == value)
                {
                    //if they are the same don't change anything since it causes the modifier gizmo to be recreated
                    return;
                }

                mExplodeStrategyContext.ExplodeType = value;
                // The strategy is rebuilt against the updated context, while an existing modifier
                // is changed in place rather than recreated.
                mExplodeStrategy = ExplodeStrategyBuilder.BuildStrategy(mExplodeStrategyContext) as PullStrategy;

                if (mModifier != null)
                {
                    mModifier.ExplodeType = value;
                }
            }
        }

        private void UpdateStatus()
        {
            // Runs at Begin and whenever a component instance is selected or deselected; the
            // target count is read only after the new selection has been copied in.
            mExplodeStrategyContext.SelectedObjects = mInteractor.Document.SelectionSet;
            // extra end necessary to clear explode modifier objects
            if (mExplodeStrategyContext.TargetObjects.Count == 0)
            {
                EndModifier();
            }
            else
            {
                UpdateModifier();
            }
            // Redraws on either branch so removed or added modifier graphics and adorners appear.
            mInteractor.ModelDocument.Draw();
        }

        private void ClearLongevity()
        {
            // Removal goes through Document.Adorners, the same collection UpdateModifier adds to.
            foreach (DynamicActionAdorner adorner in mLongevityAdorners)
            {
                mInteractor.Document.Adorners.Remove(adorner);
            }
            mLongevityAdorners.Clear();
        }

        /// <summary>
        /// Update or create a modifier.
        /// </summary>
        private void UpdateModifier()
        {
            ClearLongevity();
            // With no targets only the adorners are cleared; a modifier that already exists is
            // left as it is.
            if (mExplodeStrategyContext.TargetObjects.Count == 0)
            {
                return;
            }

            if (mModifier == null)
            {
                mModifier = new PullModifier(mInteractor.ModelDocument, mInteractor.Command.UniqueIdentifier,
                                             mExplodeStrategyContext);
                // Starts with the axis active, because DragBegin, DragMove and BeginTransaction
                // only build, explode or record when ActiveComponent is a PullAxis.
                mModifier.ActiveComponent = mModifier.Axis;

                // modifier events
                ModifierEvents modifierEvents = mModifier.ModifierEvents;
                // The same three handlers are removed in EndModifier; adding them only when the
                // modifier is created keeps each one from being attached twice.
                modifierEvents.OnModifierEventDragBegin += modifierEvents_OnModifierEventDragBegin;
                modifierEvents.OnModifierEventDragMove += modifierEvents_OnModifierEventDragMove;
                modifierEvents.OnModifierEventDragEnd += modifierEvents_OnModifierEventDragEnd;
                mModifier.Enabled = true;

                mInteractor.Document.Modifiers.Add(mModifier);
            }

            // create a adorner so target items appear in the same style as selected objects
            foreach (PathedObject target in mExplodeStrategyContext.TargetObjects)
            {
                var adorner = new DynamicActionAdorner(target);
                mInteractor.Document.Adorners.Add(adorner);
                mLongevityAdorners.Add(adorner);
            }

            // Runs for a new or an existing modifier, so the gizmo always reflects the current
            // targets.
            mModifier.UpdateGraphics();
        }

        private void EndModifier()
        {
            // Ends the interactor operation even when there is no modifier to dispose of.
            mInteractor.EndOperation();

            ClearLongevity();

            if (mModifier == null)
            {
                return;
            }

            // Modifier parts are first collected into a separate set and then removed from the
            // selection, so the set is not changed while it is being enumerated.
            PathedObjectSet set = new PathedObjectSet();
            foreach (var po in mInteractor.Document.SelectionSet)
            {
                if (po.Object is PullModifierComponent)
                {
                    set.Add(po);
                }
            }
            mInteractor.Document.SelectionSet.RemoveSet(set);

            set = new PathedObjectSet();
            // Highlighted modifier parts are stripped the same way, so neither set keeps entries
            // that point into the discarded modifier.
            foreach (var po in mInteractor.Document.HighlightSet)
            {
                if (po.Object is PullModifierComponent)
                {
                    set.Add(po);
                }
            }
            mInteractor.Document.HighlightSet.RemoveSet(set);

            mModifier.Enabled = false;

            // modifier events
            ModifierEvents modifierEvents = mModifier.ModifierEvents;
            modifierEvents.OnModifierEventDragBegin -= modifierEvents_OnModifierEventDragBegin;
            modifierEvents.OnModifierEventDragMove -= modifierEvents_OnModifierEventDragMove;
            modifierEvents.OnModifierEventDragEnd -= modifierEvents_OnModifierEventDragEnd;

            // The modifier is disabled and unhooked before removal, and the field is nulled so
            // later calls see no modifier.
            mInteractor.Document.Modifiers.Remove(mModifier);
            mModifier = null;
        }

        /// <summary>
        /// Advise event handlers.
        /// </summary>
        private void Advise()
        {
            // Turns on area selection for as long as the handlers are attached.
            mInteractor.AreaSeletion = true;

            // selection events
            SelectionEvents selectionEvents = mInteractor.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
            selectionEvents.OnSelectionEventUnSelect += selectionEvents_OnSelectionEventUnSelect;
            selectionEvents.OnSelectionEventQueryMultiselect += selectionEvents_OnSelectionEventQueryMultiselect;
            selectionEvents.OnSelectionEventDragPermitted += selectionEvents_OnSelectionEventDragPermitted;
            selectionEvents.OnSelectionEventSelectEmpty += selectionEvents_OnSelectionEventSelectEmpty;
            selectionEvents.OnSelectionEventPreSelect += selectionEvents_OnSelectionEventPreSelect;
            selectionEvents.OnSelectionEventUnPreSelect += selectionEvents_OnSelectionEventUnPreSelect;
            selectionEvents.OnSelectionEventSelectPermitted += selectionEvents_OnSelectionEventSelectPermitted;//prevent selection of faces on other components

            // keyboard events
            KeyboardEvents keyboardEvents = mInteractor.Application.EventManager.KeyboardEvents;
            keyboardEvents.OnKeyboardEventKeyPress += keyBoardEvents_OnKeyboardEventKeyPress;

            // status bar
            mInteractor.Application.StatusBarText = Resources.PullStatusBar;
        }

        /// <summary>
        /// Unadvise event handlers.
        /// </summary>
        private void UnAdvise()
        {
            // selection events
            SelectionEvents selectionEvents = mInteractor.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            selectionEvents.OnSelectionEventUnSelect -= selectionEvents_OnSelectionEventUnSelect;
            selectionEvents.OnSelectionEventQueryMultiselect -= selectionEvents_OnSelectionEventQueryMultiselect;
            selectionEvents.OnSelectionEventDragPermitted -= selectionEvents_OnSelectionEventDragPermitted;
            selectionEvents.OnSelectionEventSelectEmpty -= selectionEvents_OnSelectionEventSelectEmpty;
            selectionEvents.OnSelectionEventPreSelect -= selectionEvents_OnSelectionEventPreSelect;
            selectionEvents.OnSelectionEventUnPreSelect -= selectionEvents_OnSelectionEventUnPreSelect;
            selectionEvents.OnSelectionEventSelectPermitted -= selectionEvents_OnSelectionEventSelectPermitted;

            // keyboard events
            KeyboardEvents keyboardEvents = mInteractor.Application.EventManager.KeyboardEvents;
            keyboardEvents.OnKeyboardEventKeyPress -= keyBoardEvents_OnKeyboardEventKeyPress;

            // status bar
            mInteractor.Application.StatusBarText = Resources.Ready;
        }

        private void BeginTransaction()
        {
            var doc = mInteractor.Document as IllustrationDocument;
            // Opens at most one transaction per drag, only on an IllustrationDocument, and only
            // when the axis is the active part, so dragging any other modifier part records
            // nothing.
            if (doc != null && mModifier != null && mModifier.ActiveComponent is PullAxis && mTransactionBegun == false)
            {
                doc.BeginTransaction(mInteractor.Command, true);//true - so we may undo from overlay bar
                mTransactionBegun = true;
            }
        }

        private void AbortTransaction()
        {
            var doc = mInteractor.ModelDocument as IllustrationDocument;
            // Checks only the flag, so it rolls back whatever part is active and even after the
            // modifier is gone.
            if (doc != null && mTransactionBegun)
            {
                doc.AbortTransaction();
                mTransactionBegun = false;
            }
        }

        private void EndTransaction()
        {
            var doc = mInteractor.Document as IllustrationDocument;
            // Uses the same conditions as BeginTransaction, so a transaction is committed only
            // while the modifier still exists with its axis active.
            if (doc != null && mModifier != null && mModifier.ActiveComponent is PullAxis && mTransactionBegun)
            {
                mTransactionBegun = false;

                doc.EndTransaction();

                //Let framework know the illustration was modified.
                mInteractor.TransactionSubmitted = true;
            }
        }

        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            // Selecting a component instance changes the targets, so status is recomputed;
            // selecting a modifier part makes it the only selected part and the active one;
            // anything else is ignored.
            PathedObject po = context.Selection.PathedObject;
            if (po.Object is ComponentInstance)
            {
                UpdateStatus();
                return;
            }
            if (!(po.Object is PullModifierComponent))
            {
                return;
            }
            // remove other selected proxies
            PathedObjectSet set = new PathedObjectSet();
            // Every other selected modifier part is gathered first and removed after the loop,
            // leaving the clicked part as the only one selected.
            foreach (var po2 in context.Document.SelectionSet)
            {
                if (po2.Object is PullModifierComponent && !po2.Equals(po))
                {
                    set.Add(po2);
                }
            }
            context.Document.SelectionSet.RemoveSet(set);

            // reset gizmo in case something other than the original proxy was selected
            mModifier.ActiveComponent = po.Object as PullModifierComponent;
        }

        private void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            PathedObject po = context.Selection.PathedObject;
            // Deselecting a component instance likewise recomputes targets and may end the
            // modifier.
            if (po.Object is ComponentInstance)
            {
                UpdateStatus();
                return;
            }
            // deactivate the pull component if it is being deselected
            if (po.Object is PullModifierComponent && mModifier != null && mModifier.ActiveComponent == po.Object)
            {
                mModifier.ActiveComponent = null;
            }
        }

        private void selectionEvents_OnSelectionEventQueryMultiselect(SelectionEventQueryMultiselectContext context)
        {
            // PermitNewOnly makes a click on a modifier part replace the selection instead of
            // adding to it.
            if (context.Selection.PathedObject.Object is PullModifierComponent)
            {
                // force new selection
                context.MultiselectBehavior = SelectionEventQueryMultiselectContext.Behavior.PermitNewOnly;
            }
        }

        private void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            // Selection before drag is forced only while a modifier exists.
            if (mModifier != null)
            {
                // force selection before drag
                context.SelectBeforeDrag = true;
            }
        }

        private void selectionEvents_OnSelectionEventSelectEmpty(SelectionEventContext context)
        {
            // Clicking empty space ends the whole interactor, not just the drag.
            mInteractor.End();
        }

        private void selectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
        {
            PathedObject po = context.Selection.PathedObject;
            if (po.Object is PullModifierComponent)
            {
                // Restores the default cursor when the pointer leaves a modifier part; PreSelect
                // below sets the move cursor on entry.
                mInteractor.ActiveCursor = mInteractor.DefaultCursor;
            }
        }

        private void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
        {
            PathedObject po = context.Selection.PathedObject;
            if (po.Object is PullModifierComponent)
            {
                mInteractor.ActiveCursor = ResourceUtilities.LoadCursor(Resources.CursorMove);
            }
        }

        private void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            // Rejects any modifier part when there is no modifier, and any part that belongs to a
            // different modifier.
            PullModifierComponent comp = context.Selection.PathedObject.Object as PullModifierComponent;
            if (comp != null)
            {//if we are selecting a pull component make sure it matches our pull modifier
                //otherwise we won't be able to edit it
                if (mModifier == null || comp.ExplodeModifier != mModifier)
                {
                    context.IsPermitted = false;
                }
            }
        }

        private void keyBoardEvents_OnKeyboardEventKeyPress(KeyboardPressEventContext context)
        {
            // Ignored with no modifier or during a drag, so the strategy is never swapped
            // mid-pull.
            if (mModifier == null || mModifier.Dragging)
            {
                return;
            }

            if (context.KeyPressEventArgs.KeyChar == ' ')
            {
                // Space switches to SetDirection through the interactor rather than by setting the
                // mode's own ExplodeType.
                mInteractor.ExplodeType = ExplodeType.SetDirection;
            }
        }

        private void modifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            // Order on drag end: restore the cursor, commit the transaction opened in DragBegin,
            // end the operation, then remove and null the drag adorner.
            mInteractor.ActiveCursor = mInteractor.DefaultCursor;
            EndTransaction();
            mInteractor.EndOperation();
            // Remove adorner
            if (mAdorner != null)
            {
                mInteractor.Document.Adorners.Remove(mAdorner);
                mAdorner = null;
            }
        }

        // apply the pull while the mouse is dragged
        private void modifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            // Explode runs only for the axis, matching DragBegin, which calls Build only under the
            // same condition.
            if (mModifier.ActiveComponent is PullAxis)
            {
                mExplodeStrategy.Explode();
            }
            // pan the camera when the cursor nears the window edge
            Point p = Cursor.Position;
            p = mInteractor.Document.MDIChild.PointToClientWindow(p);

            double width = mInteractor.Document.MDIChild.ClientWindowRectangle.Width;
            double height = mInteractor.Document.MDIChild.ClientWindowRectangle.Height;
            // The edge band is 5% of the client size; for an 800-pixel-wide window it is 40
            // pixels, so x below 40 or above 760 pans.
            double bufferX = width * 0.05;
            double bufferY = height * 0.05;

            if (p.X < bufferX || p.Y < bufferY || p.X > width - bufferX || p.Y > height - bufferY)
            {
                Vector3d dollyDistance = new Vector3d(0, 0, 0);
                // Each move event pans by 2.5% of the view's width or height.
                double amount = mInteractor.ModelDocument.ActiveModelSheet.Scene.View.Width * 0.025;
                double amount2 = mInteractor.ModelDocument.ActiveModelSheet.Scene.View.Height * 0.025;
                // Left edge gives negative x and right positive; top edge gives positive y and
                // bottom negative. In a corner both axes are set, so the pan is diagonal.
                if (p.X < bufferX)
                {
                    dollyDistance.x = -amount;
                }
                if (p.X > width - bufferX)
                {
                    dollyDistance.x = amount;
                }
                if (p.Y < bufferY)
                {
                    dollyDistance.y = amount2;
                }
                if (p.Y > height - bufferY)
                {
                    dollyDistance.y = -amount2;
                }
                // The offset is built in view space and changed to world space before it is passed
                // to Dolly.
                dollyDistance = (mInteractor.ModelDocument.ActiveModelSheet.Scene.View.ViewToWorld * dollyDistance);

                Camera camera = mInteractor.ModelDocument.ActiveModelSheet.ActiveCamera;
                // Brackets the dolly between BeginChange and EndChange.
                camera.BeginChange(true);
                camera.Dolly(dollyDistance);
                camera.EndChange();
            }
        }

        /// <summary>
        /// On drag begin, build pull strategy.
        /// </summary>
        private void modifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            // The drag adorner is placed on the first target only, even when there are several.
            mAdorner = new PullAdorner(mExplodeStrategyContext.TargetObjects[0]);
            mInteractor.Document.Adorners.Add(mAdorner);

            // The operation is ended and restarted, the strategy is built, and only then does
            // BeginTransaction open the transaction that DragEnd commits.
            mInteractor.EndOperation();
            mInteractor.ActiveCursor = ResourceUtilities.LoadCursor(Resources.CursorMove);
            if (mModifier.ActiveComponent is PullAxis)
            {
                mExplodeStrategy.Build();
            }
            mInteractor.BeginOperation();
            BeginTransaction();
        }
    }
}
