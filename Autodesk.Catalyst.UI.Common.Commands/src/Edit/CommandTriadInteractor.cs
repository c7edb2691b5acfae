using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Dimensions.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    /// <summary>
    /// This is a special interactor that causes the triad to be shown whenever the current selection set
    /// has one or more selected instances of a type, something like PositioningSupport.
    /// It populates and starts up the triad modifier.  When the selection set no longer has any member
    /// of the type, the triad modifier is terminated.
    /// </summary>
    public class CommandTriadInteractor : AreaSelectionInteractor
    {
        private TriadModifier mTriadModifier;
        private PathedObject mFirstPositioner;
        private AlignMode mAlignMode;
        private bool mAdvised;
        private bool mAlignGlobalSpace;
        protected TriadModifier mCustomTraidModifier;
        private Set<Adorner> mPositioningAdorners = new Set<Adorner>();
        private Set<Adorner> mLongevityAdorners = new Set<Adorner>();
        protected Set<PathedObject> mPositioning = new Set<PathedObject>();

        //
        // By design, this interactor is not revealed to the user as a "move command", but is strictly an assist command
        // for the true move commands. The following notes describe how this state is maintained.
        //
        // As far as the command stack is concerned, this command should record nothing during its execution, much
        // like a selection command records nothing.  Also during its execution would be a good time to initialize a
        // new entity, called the TriadModifier.
        //
        // Essentially what we want to have happen is to turn on the TriadModifier when the command begins, and turn
        // off the TriadModifier when the command and all derived commands end. Also, at all times the position of the
        // TriadModifier must be in sync with the active selection.  Two commands that we would like to work correctly
        // with, using this triad-always approach, are move and rotate commands. As those commands report changes in the TriadModifier, they
        // apply the changes to the selection.
        //
        // Our model of instances allows for the user to operate in a non-linear and non-transactional manner.
        // This means that we cannot count on the triad response of end(with data) to happen before begin.
        //
        // As far as selection is concerned, this interactor affects the selection contents in the following manner. During execution,
        // if there is a change made to the selection (via select, multi select, expand select, ...), then the interactor will re-populate
        // mPositioning with the shallowest set of objects by order manifested within the selectable hierarchy of objects.
        //
        public CommandTriadInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
            // Default drag starts area select.
            AreaSeletion = true;
            mAlignMode = new AlignMode(this);
        }

        /// <summary>
        /// This mode is centrally managed for a Move. Basically the idea of "Align" the user selects a face and then
        /// we use the direction of that face's normal to create an orientation triad and snap to other object.
        /// </summary>
        public virtual bool AlignMode
        {
            get { return mAlignMode != null && mAlignMode.Active; }

            set
            {
                // Selection and keyboard handlers are detached while align mode runs and attached
                // again when it ends, so selection clicks during alignment do not rebuild the
                // positioning list.
                if (value)
                {
                    if (!mAlignMode.Active)
                    {
                        //
                        // We prohibit orthogonal.
                        //
                        UnAdvise();

                        mAlignMode.Begin();
                    }
                }
                else
                {
                    if (mAlignMode.Active)
                    {
                        mAlignMode.End();

                        Advise();
                    }
                }
            }
        }

        /// <summary>
        /// Get the triad being used to manipulate the positioner selections.
        /// </summary>
        public TriadModifier TriadModifier
        {
            get
            {
                return mTriadModifier;
            }
        }

        public PathedObject FirstPositioner
        {
            get { return mFirstPositioner; }
        }

        /// <summary>
        /// Controls whether the orientation triad should be aligned to world space.
        /// </summary>
        public bool AlignGlobalSpace
        {
            get
            {
                return mAlignGlobalSpace;
            }
            set
            {
                mAlignGlobalSpace = value;

                if (TriadModifier == null)
                    return;

                if (value)
                {
                    // Each triad axis snaps to the world axis it is closer to, or to that axis's
                    // negative when more than 90 degrees away. For example, an X axis 120 degrees
                    // from +X becomes -X. An axis already within the equal-angle tolerance is left
                    // alone.
                    Vector3d direction = TriadModifier.CurrentDirection(0);
                    double angle = direction.angleTo(Vector3d.kAxisX);
                    if (angle > Tol.defaultTol.equalAngle)
                    {
                        if (angle <= Math.PI / 2)
                            TriadModifier.Axis(0).Reorient(Vector3d.kAxisX);
                        else
                            TriadModifier.Axis(0).Reorient(Vector3d.kAxisMX);
                    }

                    direction = TriadModifier.CurrentDirection(1);
                    angle = direction.angleTo(Vector3d.kAxisY);
                    if (angle > Tol.defaultTol.equalAngle)
                    {
                        if (angle <= Math.PI / 2)
                            TriadModifier.Axis(1).Reorient(Vector3d.kAxisY);
                        else
                            TriadModifier.Axis(1).Reorient(Vector3d.kAxisMY);
                    }

                    direction = TriadModifier.CurrentDirection(2);
                    angle = direction.angleTo(Vector3d.kAxisZ);
                    if (angle > Tol.defaultTol.equalAngle)
                    {
                        if (angle <= Math.PI / 2)
                            TriadModifier.Axis(2).Reorient(Vector3d.kAxisZ);
                        else
                            TriadModifier.Axis(2).Reorient(Vector3d.kAxisMZ);
                    }
                }
                else
                {
                    // The position is kept because GetDefaultTransform(false) does not set the
                    // bounds-center translation, and restoring it stops the triad from jumping
                    // when it leaves world alignment.
                    Point3d currentPosition = TriadModifier.CurrentPosition;

                    TriadModifier.CurrentTransformation = GetDefaultTransform(false);

                    //Set the triad location to the current position
                    TriadModifier.CurrentPosition = currentPosition;
                }

                TriadModifier.AlignGlobalSpace = mAlignGlobalSpace;

                TriadModifier.UpdateGraphics();
            }
        }

        /// <summary>
        /// Orient the selected scene node using a direction vector. From SceneNodePropertiesViewModel 
        /// but without the undo restrictions.
        /// </summary>
        /// <param name="newDirection"></param>
        internal void Reorient(Vector3d newDirection)
        {
            if (mTriadModifier == null)
                return;

            // Get the active component.
            TriadComponent activeComponent = mTriadModifier.ActiveComponent as TriadComponent;
            if (activeComponent != null)
            {
                activeComponent.Reorient(newDirection);
            }

            // Update graphics to show new triad state.
            mTriadModifier.UpdateGraphics();
        }

        protected void Advise()
        {
            // The mAdvised flag makes Advise and UnAdvise idempotent, so the handlers are never
            // attached twice. This matters because OnBegin, OnResume and AlignMode can each call
            // them.
            if (mAdvised)
                return;

            mAdvised = true;

            SelectionEvents selecetionEventManager = Application.EventManager.SelectionEvents;
            selecetionEventManager.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
            selecetionEventManager.OnSelectionEventUnSelect += selectionEvents_OnSelectionEventUnSelect;
            selecetionEventManager.OnSelectionEventDragPermitted += selectionEvents_OnSelectionEventDragPermitted;
            selecetionEventManager.OnSelectionEventQueryMultiselect += selectionEvents_OnSelectionEventMultiselectQuery;
            selecetionEventManager.OnSelectionEventSelectEmpty += selectionEvents_OnSelectionEventSelectEmpty;
            selecetionEventManager.OnSelectionEventSelectPermitted += selectionEvents_OnSelectionEventSelectPermitted;

            Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress += KeyboardEvents_OnKeyboardEventKeyPress;

            Application.StatusBarText = Resources.TriadStatusBarText;
        }

        protected void UnAdvise()
        {
            if (!mAdvised)
                return;

            mAdvised = false;

            SelectionEvents selecetionEventManager = Application.EventManager.SelectionEvents;
            selecetionEventManager.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            selecetionEventManager.OnSelectionEventUnSelect -= selectionEvents_OnSelectionEventUnSelect;
            selecetionEventManager.OnSelectionEventDragPermitted -= selectionEvents_OnSelectionEventDragPermitted;
            selecetionEventManager.OnSelectionEventQueryMultiselect -= selectionEvents_OnSelectionEventMultiselectQuery;
            selecetionEventManager.OnSelectionEventSelectEmpty -= selectionEvents_OnSelectionEventSelectEmpty;
            selecetionEventManager.OnSelectionEventSelectPermitted -= selectionEvents_OnSelectionEventSelectPermitted;

            Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress -= KeyboardEvents_OnKeyboardEventKeyPress;
        }

        protected virtual void StartModifier()
        {
            mFirstPositioner = null;
            if (mTriadModifier == null)
                return;

            ModifierEvents events = mTriadModifier.ModifierEvents;
            events.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin;
            events.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove;
            events.OnModifierEventDragEnd += ModifierEvents_OnModifierEventDragEnd;

            // start the interactor
            mTriadModifier.Enabled = true;

            Document.Modifiers.Add(mTriadModifier);

            //
            // Set global space to false whenever we make a new modifier
            //
            mTriadModifier.AlignGlobalSpace = false;
            // Every newly started modifier begins in local alignment, in both the modifier and
            // this interactor.
            mAlignGlobalSpace = false;
        }

        protected virtual void EndModifier()
        {
            UpdateInstanceTriadOffset();

            //Need to do this at some point in case all instances are moved/rotated outside of drag
            RemoveLongevityAdorners();

            mFirstPositioner = null;

            base.EndOperation();

            // Take it out from the selection set since we're adding it to it and want to remain with a clean select set once we end -Sometimes it ends up in highlight set too
            PathedObjectSet selectionSetTriads = new PathedObjectSet();
            foreach (PathedObject pathedObj in base.Document.SelectionSet)
            {
                if (pathedObj.Object is TriadComponent)
                {
                    selectionSetTriads.Add(pathedObj);
                }
            }
            base.Document.SelectionSet.RemoveSet(selectionSetTriads);

            PathedObjectSet setTriads = new PathedObjectSet();
            foreach (PathedObject pathedObj in base.Document.HighlightSet)
            {
                if (pathedObj.Object is TriadComponent)
                {
                    setTriads.Add(pathedObj);
                }
            }
            base.Document.HighlightSet.RemoveSet(setTriads);

            // The selection cleanup above runs even when no modifier exists, so ending is still
            // safe with mTriadModifier null.
            if (mTriadModifier == null)
                return;

            mTriadModifier.Enabled = false;
            ModifierEvents events = mTriadModifier.ModifierEvents;

            events.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin;
            events.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove;
            events.OnModifierEventDragEnd -= ModifierEvents_OnModifierEventDragEnd;

            base.Document.Modifiers.Remove(mTriadModifier);

            //
            // Always set global space to false when we're ending.
            //

            mTriadModifier.AlignGlobalSpace = false;
            mTriadModifier = null;
            // This goes through the property rather than the field. Since mTriadModifier is
            // already null, the setter only clears the flag and returns before it reaches any
            // triad calls.
            AlignGlobalSpace = false;
        }

        protected virtual void OnSelect(SelectionEventContext context)
        {
            PathedObject path = context.Selection.PathedObject;

            // Only one triad component stays selected at a time, and every other triad component
            // is removed from the selection set.
            if (path != null && path.Object is TriadComponent && mTriadModifier != null)
            {
                //Set TriadComponent reference called mTriadModifier.ActiveComponent
                mTriadModifier.ActiveComponent = (TriadComponent)path.Object;

                PathedObjectSet removeSet = new PathedObjectSet();
                foreach (PathedObject otherSelection in context.Document.SelectionSet)
                {
                    if (otherSelection.Object is TriadComponent && !otherSelection.Equals(path))
                    {
                        removeSet.Add(otherSelection);
                    }
                }
                context.Document.SelectionSet.RemoveSet(removeSet);
            }

            UpdatePositioningList(context.Document.SelectionSet, path, null);

            UpdateTriad();

        }

        protected virtual void OnUnSelect(SelectionEventContext context)
        {
            PathedObject path = context.Selection.PathedObject;

            // The list is only rebuilt when the unselected object supports positioning, so
            // unselecting other objects leaves the triad as it is.
            if (path.Object is IPositioningSupport)
            {
                UpdatePositioningList(context.Document.SelectionSet, null, path);
                UpdateTriad();
            }

            // The active component is cleared only if it is the one that was just unselected.
            if (path.Object is TriadComponent
                && mTriadModifier != null
                && mTriadModifier.ActiveComponent == path.Object)
            {
                mTriadModifier.ActiveComponent = null;
            }

        }

        public void OnMoveRelative(object sender, EventArgs e)
        {
            // This assumes a triad exists. With no modifier it throws, unlike the space-key path,
            // which checks for null first.
            this.mTriadModifier.PositionRelative = !this.mTriadModifier.PositionRelative;
            if (this.Document != null)
            {
                this.UpdateTriad();
                this.Document.Draw();
            }

            //Triad is local to world when we stop changing position relatively.We need to puch back to the "First Pathed Object"
            //from the breadcrumb trail"
            if (!this.mTriadModifier.PositionRelative)
            {
                UpdateInstanceTriadOffset();
            }
        }

        public void UpdateInstanceTriadOffset()
        {
            if (!AreWeChangingPosition() || this.mTriadModifier == null || this.mFirstPositioner == null)
                return;

            ComponentInstance instance = this.mFirstPositioner.Object as ComponentInstance;

            if (instance != null)
            {
                Matrix3d parentToWorldTransform = PositionUtility.GetParentToWorld(this.mFirstPositioner);

                Matrix3d worldToParentTransform = parentToWorldTransform;
                worldToParentTransform.invert();

                instance.GetParentToChildTransform(this.mFirstPositioner);
            }
        }

        public void SwitchTriadPositionRelative()
        {
            // The move adorners are cleared before the mode flips, because NotifyMoving returns
            // early in relative mode and would leave them in place afterwards.
            NotifyMoving(false);

            this.mTriadModifier.PositionRelative = !this.mTriadModifier.PositionRelative;
            this.UpdateTriad();
            this.Document.Draw();

            //Triad is local to world when we stop changing position relatively.We need to puch back to the "First Pathed Object"
            //from the breadcrumb trail"
            if (!this.mTriadModifier.PositionRelative)
            {
                UpdateInstanceTriadOffset();
            }
        }

        public void ForceUpdateTriad()
        {
            // Force an update so that the larger panning offset adorner can be seen when panning under a Subsequence Editor
            this.UpdateTriad(true);
        }

        /// <summary>
        /// Called to get underway. This must be matched with a single OnEnd, and whatever happens between OnBegin
        /// and OnEnd is considered to be the command.
        /// </summary>
        public override void OnBegin()
        {
            base.OnBegin();

            Advise();

            UpdatePositioningList(base.Document.SelectionSet, null, null);

            UpdateTriad();

            // Reset user interaction if required
            if (Application.HotKeyManager.IsOperating &&
                Command.UniqueIdentifier != Application.HotKeyManager.ActiveCommandId)
                Application.HotKeyManager.ForceEnd();
        }

        /// <summary>
        /// This interactor is about to lose control, and will soon get suspended or ended.
        /// </summary>
        public override void OnSuspend()
        {
            base.OnSuspend();

            if (mTriadModifier != null)
            {
                mTriadModifier.Enabled = false;
            }

            // In align mode the suspend is handed to the align mode, and the handlers stay
            // detached because setting AlignMode already removed them.
            if (mAlignMode.Active)
            {
                mAlignMode.OnSuspend();
            }
            else
            {
                UnAdvise();
            }
        }

        /// <summary>
        /// This interactor's control has resumed, after having lost the control.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            if (mTriadModifier != null)
            {
                mTriadModifier.Enabled = true;
            }

            if (mAlignMode.Active)
            {
                mAlignMode.OnResume();
            }
            else
            {
                // Selection may have changed while suspended, so the positioning list and triad
                // are rebuilt after resuming.
                Advise();

                UpdatePositioningList(base.Document.SelectionSet, null, null);

                UpdateTriad();
            }
        }

        /// <summary>
        /// Called when the user wants to quit. This interactor can only reject.
        /// </summary>
        /// <param name="reason">The reason that the command is ending. Some sequence queries for user confirmation.</param>
        public override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Interactor.ReasonsForEnding reason)
        {
            base.OnEnd(reason);

            // Align mode is left through the property so its End runs and handlers are reattached,
            // and then UnAdvise detaches everything for good.
            if (mAlignMode.Active)
                this.AlignMode = false;

            UnAdvise();

            EndModifier();
        }

        public override bool IsTransient()
        {
            // This interactor is transient and leaves the selection in place when it ends, like a
            // selection command.
            return true;
        }

        public override bool ClearSelectionOnEnd()
        {
            return false;
        }

        #region TriadModifierEvents
        /// <summary>
        /// The user has started moving the triad.
        /// </summary>
        /// <param name="context">Context for this event.</param>
        public virtual void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            if (this.AlignMode)
                return;

            // The operation is ended before NotifyMoving and a fresh one begun after it, so the
            // move adorners are created outside the previous operation.
            base.EndOperation();

            NotifyMoving(true);

            //
            // We could also call:  mTriadModifier.ResetTransformation(mTriadModifier.CurrentTransformation);  Or another variant
            // Or, we could NotifyTriadMove(), except it would needlessly start a Begin/End Move Modifier operation, when one is
            // already in progress or will be shortly.
            //
            base.BeginOperation();
        }

        /// <summary>
        /// The user has ended the drag.
        /// </summary>
        /// <param name="context">Context for this event.</param>
        public virtual void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            // While AlignMode is on, releasing the origin handle leaves align mode and returns
            // early, which skips the move cleanup below. The drag-begin handler also skipped its
            // work in align mode, so there is nothing to undo.
            if (this.AlignMode && this.mTriadModifier.ActiveComponent is TriadOrigin)
            {
                this.AlignMode = false;
                mTriadModifier.UpdateGraphics();
                return;
            }

            // if we're ending we need to stop notifying so that we don't get moved during the move engine update
            NotifyMoving(false);

            base.EndOperation();

            // We want the triad to mimic the user's triad, but not think of it as something in need of reporting on...
            mTriadModifier.ResetTransformation(mTriadModifier.CurrentTransformation);

            UpdateTriad();

            Document.Draw();
        }

        private void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            if (this.AlignMode)
                return;

            MoveGeometry();
            ModelDocument.Draw();

            System.Drawing.Point mouse = Cursor.Position;
            mouse = Document.MDIChild.PointToClientWindow(mouse);
            Rectangle clientRect = Document.MDIChild.ClientWindowRectangle;
            double width = clientRect.Width;
            double height = clientRect.Height;
            // The edge band is 5% of the client width or height. For a client 1000 pixels wide,
            // the cursor pans the view when X is below 50 or above 950.
            double x_edge = width * 0.05;
            double y_edge = height * 0.05;
            if (mouse.X < x_edge || mouse.Y < y_edge || mouse.X > width - x_edge || mouse.Y > height - y_edge)
            {
                Vector3d worldDolly = new Vector3d(0, 0, 0);

                // Each pan step is 2.5% of the view extent in view units. Screen Y grows downward,
                // so the top edge gives a positive view-space y and the bottom edge a negative
                // one.
                double viewWidth = ModelDocument.ActiveModelSheet.Scene.View.Width * 0.025;
                double viewHeight = ModelDocument.ActiveModelSheet.Scene.View.Height * 0.025;

                if (mouse.X < x_edge)
                    worldDolly.x = -viewWidth;
                else if (mouse.X > width - x_edge)
                    worldDolly.x = viewWidth;

                if (mouse.Y < y_edge)
                    worldDolly.y = viewHeight;
                else if (mouse.Y > height - y_edge)
                    worldDolly.y = -viewHeight;

                // The dolly is built in view space and turned into a world vector before it is
                // passed to the camera.
                worldDolly = ModelDocument.ActiveModelSheet.Scene.View.ViewToWorld * worldDolly;

                Camera camera = ModelDocument.ActiveModelSheet.ActiveCamera;
                camera.BeginChange(true);
                camera.Dolly(worldDolly);
                camera.EndChange();
            }
        }
        #endregion

        #region SelectionEvents

        // We are receiving selection events but aren't interested in all of them
        // only ones about TriadComponent.
        private void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            OnUnSelect(context);
        }

        #endregion

        #region KeyboardEvents

        // We are receiving keyboard events but aren't interested in all of them
        // only ones about TriadModifier.
        protected virtual void KeyboardEvents_OnKeyboardEventKeyPress(KeyboardPressEventContext context)
        {
            // Space toggles relative positioning, but only while a triad is present.
            if (context.KeyPressEventArgs.KeyChar == ' ') //Space Key
            {
                if (mTriadModifier != null)
                {
                    this.SwitchTriadPositionRelative();
                }
            }
        }

        #endregion

        #region SelectionEvents

        // Allow triad to be active so clicks allow the axes to be used in various manipulations.
        private void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            if (mTriadModifier != null)
            {
                // Selecting before dragging lets a click on a triad axis make it the active
                // component before the drag starts.
                context.SelectBeforeDrag = true;
            }
        }

        private void selectionEvents_OnSelectionEventMultiselectQuery(SelectionEventQueryMultiselectContext context)
        {
            // If Triad Component, don't use the mulitiselect behavior, because we don't really want
            // to select, which will alter the selection state of the model.  It's a posing thing.
            if (context.Selection.PathedObject.Object is TriadComponent)
                context.MultiselectBehavior = SelectionEventQueryMultiselectContext.Behavior.AlterIndependent;
        }

        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            OnSelect(context);
        }

        private void selectionEvents_OnSelectionEventSelectEmpty(SelectionEventContext context)
        {
            // An empty selection ends this interactor outright.
            base.End();
        }

        private void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            // Only allow Triad to be selectable  only when triad is active, and don't normally let it happen otherwise.
            if (mTriadModifier == null)
            {
                if (context.Selection.PathedObject.Object is TriadComponent ||
                    context.Selection.PathedObject.Object is TriadModifier)
                {
                    context.IsPermitted = false;
                }
            }
        }

        #endregion

        #region Triad Management

        /// <summary>
        /// Called on occasions that might change the triad state - OnSelect, OnUnSelect, etc... Makes triad if
        /// needed, or repositions if needed.
        /// NOTE: This is VERY important to get right. Depending upon the appearance and disappearance of the
        /// TriadModifier, mouse events will get routed or not.  The events received here cause things to happen
        /// that might change in mid operation, once we get here. I hate to say it, but this is delicate, and the
        /// timing if off slightly could result multiple bugs that are related to slight timing problems.
        /// </summary>
        private void UpdateTriad(bool forceUpdate = false)
        {
            bool bChanged = false;
            // if we have a selection, set up the triad
            if (mPositioning.Count > 0)
            {
                // no triad modifier; start a new one
                if (mTriadModifier == null || forceUpdate)
                {
                    if (mFirstPositioner == null)
                    {
                        UpdatePositioningList(base.Document.SelectionSet, null, null);
                    }

                    // mFirstPositioner can still be null when mPositioning is non-empty, so the
                    // triad is not created in that case.
                    if (mFirstPositioner == null)
                        return; // this can happen when an instance gets dropped into a window

                    IPositioningSupport positioner = mFirstPositioner.Object as IPositioningSupport;

                    Matrix3d currentTransform = Matrix3d.Identity;

                    if (mFirstPositioner.Object is Arrow)
                    {
                        currentTransform = (mFirstPositioner.Object as Arrow).Transform;

                        LinearArrow linearArrow = mFirstPositioner.Object as LinearArrow;
                        bool isArrowShaftVisible = true;

                        if (linearArrow != null)
                        {
                            // A positive ShaftTransitionPoint.x counts as a hidden shaft. In that
                            // case the arrow's transform is used as it is, without the X/Y flip
                            // below.
                            if (linearArrow.ShaftTransitionPoint.x > 0)
                            {
                                isArrowShaftVisible = false;
                            }
                        }

                        if (isArrowShaftVisible)
                        {
                            //This reorientates the arrow so that direction is correct
                            Vector3d partner = currentTransform.getAxis(0);
                            Vector3d partnerY = currentTransform.getAxis(1);

                            // Negating X and Y together turns the frame 180 degrees about Z, so it
                            // stays right-handed.
                            currentTransform.setAxis(0, -partner);
                            currentTransform.setAxis(1, -partnerY);
                        }
                    }
                    else
                    {
                        Matrix3d? orientedTransform = positioner.GetTriadReorientTransform(FirstPositioner);

                        if (!orientedTransform.HasValue)
                        {
                            currentTransform = GetDefaultTransform();
                        }
                        else
                        {
                            currentTransform = orientedTransform.Value;
                        }
                    }

                    if (mTriadModifier == null)
                    {
                        // When a subclass supplies mCustomTraidModifier, it is reused and only its
                        // transformation is replaced.
                        if (mCustomTraidModifier != null)
                        {
                            mTriadModifier = mCustomTraidModifier;
                            mTriadModifier.CurrentTransformation = currentTransform;
                        }
                        else
                        {
                            mTriadModifier = new TriadModifier(ModelDocument, currentTransform, this);
                        }

                    }

                    if (!forceUpdate)
                    {
                        StartModifier();
                    }

                    bChanged = true;
                }
            }

            // otherwise stop the triad modifier
            else if (mTriadModifier != null && mTriadModifier.Enabled && mPositioning.Count == 0)
            {
                EndModifier();
                bChanged = true;
            }

            if (mTriadModifier != null)
            {
                mTriadModifier.UpdateGraphics();
            }

            if (bChanged)
            {
                Document.Draw();
            }
        }

        public Matrix3d GetDefaultTransform(bool bSetTranslation = true)
        {
            Matrix3d defaultTransform = Matrix3d.Identity;

            if (mFirstPositioner == null)
                return defaultTransform;

            IPositioningSupport positioner = mFirstPositioner.Object as IPositioningSupport;
            if (positioner == null)
                return defaultTransform;

            // The default frame is the positioner's reference combined with its delta, which is
            // then carried into world space by the parent-to-world transform.
            defaultTransform = positioner.DefaultReferenceDelta * positioner.DefaultReference;

            Matrix3d toParentXForm = PositionUtility.GetParentToWorld(mFirstPositioner);
            defaultTransform = toParentXForm * defaultTransform;

            if (AreWeChangingPosition())
            {
                // convert the homogeneous origin into 3d space and xform it to move it to world space.
                Point3d ptOrigin = new Point3d(0, 0, 0);
                ptOrigin = defaultTransform * ptOrigin;

                // Try to get the shallowest positioner's NodePath.
                PathedObject shallowestPathedObject =
                    PathedObjectUtility.EnsurePathForScene(mFirstPositioner);

                // Check whether first positioner is a SceneNode.
                if (shallowestPathedObject != null &&
                    shallowestPathedObject.Object is Autodesk.Catalyst.Components.Display.Scene.Node)
                {
                    // Get the bounds of the first positioner. Note that you can't get the bounds of an
                    // Instance, because the "bounding geometry" in the node graph is that of the master.
                    Bounds bounds = ((Autodesk.Catalyst.Components.Display.Scene.Node)shallowestPathedObject.Object).Bounds;
                    if (bounds != null)
                    {
                        // We want to see whether instance falls outside of bounds.
                        // Difference between this point on triad's translation and instance's bounding-sphere
                        // center should be greater than bounding-sphere's radius, if outside of bounds.
                        if ((bounds.Center - ptOrigin).length() > bounds.Radius)
                        {
                            // The triad keeps its translation in this case.
                        }
                    }
                }
            }
            else // then we're aligned to the view
            {
                Vector3d triadZAxis = ModelDocument.ActiveModelSheet.Scene.View.Target -
                    ModelDocument.ActiveModelSheet.Scene.View.Position;
                triadZAxis.normalize();

                Vector3d  triadZAxisTransformed = defaultTransform.getAxis(2);

                // The Z axis is flipped when it points along the view direction, that is from the
                // eye toward the target, so the triad Z faces the viewer. Note that a dot product
                // is compared here against an angle tolerance.
                if (triadZAxisTransformed.dotProduct(triadZAxis) > Tol.defaultTol.equalAngle)
                {
                    triadZAxisTransformed *= -1;

                    Vector3d triadXAxis = new Vector3d(1, 0, 0);
                    // World X is kept as the triad X only when it is perpendicular to the new Z.
                    // Otherwise a perpendicular vector is derived, so the basis stays orthogonal.
                    if (!triadXAxis.isPerpendicularTo(triadZAxisTransformed, Tol.defaultTol))
                    {
                        triadXAxis = triadZAxisTransformed.perpVector();
                        triadXAxis.normalize();
                    }

                    Vector3d triadYAxis = triadZAxisTransformed.crossProduct(triadXAxis);

                    defaultTransform.setCoordinateSystem(
                        defaultTransform.getTranslation(),
                        triadXAxis,
                        triadYAxis,
                        triadZAxisTransformed);
                }
            }

            if (bSetTranslation)
            {
                // The translation is only replaced when bounds are available. Otherwise the
                // reference translation is kept.
                Point3d? center = PositionUtility.GetBoundsCenter(mFirstPositioner);
                if (center.HasValue)
                {
                    defaultTransform.setTranslation(center.Value);
                }
            }

            Vector3d x = defaultTransform.getAxis(0);
            Vector3d y = defaultTransform.getAxis(1);
            Vector3d z = defaultTransform.getAxis(2);

            // After facing the triad's positive Z axis of assembly,
            // triad will face the wrong direction for the Y axis (which is opposite to what
            // it should be to match X and Z.
            // Compares the y-axis with the axis made from the crossproduct of the x and z axes. If they are the
            // same direction, flip them.
            if (y.isCodirectionalTo(x.crossProduct(z), Tol.defaultTol))
            {
                defaultTransform.setAxis(1, -y);
            }

            return defaultTransform;
        }

        private bool AreWeChangingPosition()
        {
            if (mFirstPositioner == null)
                return false;

            // Changing position means the first positioner supports IPositioningSupport. Otherwise
            // the triad aligns to the view in GetDefaultTransform.
            return mFirstPositioner.Object is IPositioningSupport ? true : false;
        }

        #endregion
        #region Move Management

        /// <summary>
        /// Notify all of our guys that we're moving to tell them to update whatever they need to
        /// </summary>
        /// <param name="bMoving"></param>
        private void NotifyMoving(bool bMoving)
        {
            // if using local driver positions, the objects move themselves.  if using the global
            // positions, add move adorners and set the positions within the OnMove function.
            if (mTriadModifier.PositionRelative)
                return;

            foreach (PathedObject pathedObj in mPositioning)
            {
                IPositioningSupport positioningSuppport = pathedObj.Object as IPositioningSupport;
                if (positioningSuppport != null)
                {
                    // notify positioners so that they know that they're being moved
                    positioningSuppport.IsPositioning = bMoving;

                    if (bMoving)
                    {
                        // The move adorner targets the path popped to the first ComponentInstances
                        // level, while it records the original path as well.
                        PathedObject moveObject = new PathedObject(pathedObj);
                        moveObject.PopToFirst(typeof(ComponentInstances), true);

                        MoveAdorner moveAdorner = new MoveAdorner(
                            moveObject,
                            pathedObj);

                        mPositioningAdorners.Add(moveAdorner);

                        Document.Adorners.Add(moveAdorner);

                    }
                }
            }

            // All move adorners are removed and cleared together when movement stops, so each
            // NotifyMoving(true) must be followed by a false call.
            if (!bMoving)
            {
                foreach (Adorner adorner in mPositioningAdorners)
                {
                    Document.Adorners.Remove(adorner);
                }

                mPositioningAdorners.Clear();
            }
        }

        /// <summary>
        /// This moves the selection based upon the change from the most recent triad position to what the triad is now.
        /// Called after PositionRelative has been turned off as well.
        /// </summary>
        private void MoveGeometry()
        {
            // In relative mode the positioned objects move themselves, so MoveGeometry does
            // nothing here. This matches the early return in NotifyMoving.
            if (mTriadModifier == null || mTriadModifier.PositionRelative)
                return;

            // calc the delta xform
            Matrix3d lastTriad = mTriadModifier.LastTransformation;
            lastTriad.invert();

            // The delta is current * inverse(last), the world-space change since the previous drag
            // event. Applying it each move keeps the movement incremental, so it must not be
            // applied twice for the same LastTransformation.
            Matrix3d deltaXform = mTriadModifier.CurrentTransformation * lastTriad;

            // move each positioner
            foreach (PathedObject path in mPositioning)
            {
                IPositioningSupport positioner = path.Object as IPositioningSupport;
                if (positioner != null)
                {
                    if (positioner is ComponentInstance)
                    {
                        ComponentInstance instance = positioner as ComponentInstance;

                        // multiply the delta by the existing offset and update that offset
                        Matrix3d offset = (Matrix3d) instance.GetTraitValue(ComponentInstanceTraitName.Transform, path);
                        // get the parent to world xform
                        Matrix3d toParent = PositionUtility.GetParentToWorld(path);

                        // invert it to get the inverse
                        Matrix3d toParentInv = toParent;
                        toParentInv.invert();

                        // collapse our delta xform into a delta offset in local space
                        Matrix3d deltaOffset = toParentInv * deltaXform * toParent * offset;

                        // update the instance
                        instance.SetTraitValue(ComponentInstanceTraitName.Transform, path, deltaOffset);
                    }
                    else if (positioner is Arrow)
                    {
                        Arrow arrow = path.Object as Arrow;
                        Matrix3d offset = arrow.Transform;
                        // get the parent to world xform
                        Matrix3d toParent = PositionUtility.GetParentToWorld(path);

                        // invert it to get the inverse
                        Matrix3d toParentInv = toParent;
                        toParentInv.invert();

                        // collapse our delta xform into a delta offset in local space
                        Matrix3d deltaOffset = toParentInv * deltaXform * toParent * offset;

                        arrow.Transform = deltaOffset;
                    }
                    else
                    {
                        // Positioners that are neither instances nor arrows take the world delta
                        // directly through MoveTo, with no parent-space conversion.
                        positioner.MoveTo(deltaXform);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds mPositioning and mFirstPositioner from scratch on every call, so callers never
        /// need to remove entries one at a time. Old longevity adorners are dropped first because
        /// AddPositioner re-adds one per object that stays.
        /// </summary>
        private void UpdatePositioningList(SelectionSet selection, PathedObject pathAdded, PathedObject pathRemoved)
        {
            mFirstPositioner = null;
            mPositioning.Clear();

            bool bAlreadyAddedPositioner = false;

            RemoveLongevityAdorners();

            //get first positioner
            Set<PathedObject> shallowestObjByOrder = PositionUtility.GetShallowestObjectsByOrder(selection);

            foreach (PathedObject path in shallowestObjByOrder)
            {
                if (path.Object is IPositioningSupport)
                {
                    // The removed object is compared by Object rather than by path, so every path
                    // that reaches that object is excluded, not just the path that was unselected.
                    if (pathRemoved == null || path.Object != pathRemoved.Object)
                    {
                        AddPositioner(path);
                        bAlreadyAddedPositioner = true;
                    }
                }
            }

            // pathAdded is only added here when the selection set does not already contain it,
            // which covers a select event that fires before the set is updated. This keeps the
            // same path from being added twice.
            if (pathAdded != null && pathAdded.Object is IPositioningSupport)
            {
                if (!selection.Contains(pathAdded))
                {
                    AddPositioner(pathAdded);
                    bAlreadyAddedPositioner = true;
                }
            }

            // Objects without IPositioningSupport are only considered when no positioner was
            // found. AddPositioner still skips them, so in that case mPositioning stays empty and
            // UpdateTriad ends the modifier.
            if (bAlreadyAddedPositioner)
                return;

            foreach (PathedObject path in shallowestObjByOrder)
            {
                if (pathRemoved == null || path.Object != pathRemoved.Object)
                    AddPositioner(path);
            }

            if (pathAdded != null)
                AddPositioner(pathAdded);
        }

        private void RemoveLongevityAdorners()
        {
            foreach (Adorner adorner in mLongevityAdorners)
            {
                Document.Adorners.Remove(adorner);
            }
            mLongevityAdorners.Clear();
        }

        /// <summary>
        /// The first path accepted becomes mFirstPositioner, which supplies the triad's reference
        /// orientation. The order of calls therefore decides which object the triad aligns to.
        /// </summary>
        private void AddPositioner(PathedObject pathObj)
        {
            if (pathObj == null) return;

            IPositioningSupport positioningInstance = pathObj.Object as IPositioningSupport;

            // weren't able to cast to move support so this object doesn't need to move
            if (positioningInstance == null)
                return;

            // only need the first positioner to get feedback about the reference axes
            if (mFirstPositioner == null)
                mFirstPositioner = pathObj;

            // add the object to the list of objects to be moved
            mPositioning.Add(pathObj);

            // add a dynamic adorner to the document to ensure that it sticks around for the
            // duration of this move
            Adorner LongevityAdorner = new DynamicActionAdorner(pathObj);

            // Each positioner gets a DynamicActionAdorner that stays in the document until
            // RemoveLongevityAdorners runs, on the next list rebuild or in EndModifier.
            mLongevityAdorners.Add(LongevityAdorner);
            Document.Adorners.Add(LongevityAdorner);
        }
    }
}
