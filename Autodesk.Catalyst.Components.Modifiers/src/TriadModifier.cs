/*
 * Provides an interactive transform handle made of one origin plus three axes, three planes and
 * three rotation rings, built in X, Y, Z order by the constructor and exposed through indexed
 * accessors and the ModifierComponents list. While enabled, it listens to pre-selection and
 * context-menu events. Hovering a component it owns records that component as contextual and
 * queues fade and phase animation messages, and the context menu is then rebuilt around that
 * component's kind. Each drag callback is filtered to this document, forwarded to the active
 * component, rebroadcast as a modifier drag event and wrapped in inferencing begin and end calls.
 * Most state changes end by asking the shared graphics factory to rebuild this node.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Modifiers.Triad.Contexts;
using Autodesk.Catalyst.Components.Modifiers.Triad.Graphics;
using Autodesk.Catalyst.Components.Modifiers.Triad.Messages;
using Autodesk.Catalyst.Components.Modifiers.Triad.Menus;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Windows;

namespace Autodesk.Catalyst.Components.Modifiers.Triad.Objects
{
    // A triad - a group of axes associated with a modifier.
    public class TriadModifier : TransformationModifier, IDisplayNode
    {
        /// <summary>
        /// Indexed 0, 1, 2 for X, Y, Z, as filled by the constructor. Axis, Plane and Rotation
        /// index these arrays directly, so an index outside 0..2 throws IndexOutOfRangeException.
        /// </summary>
        private TriadAxis[] mAxis = new TriadAxis[3];
        private TriadPlane[] mPlane = new TriadPlane[3];
        private TriadRotation[] mRotation = new TriadRotation[3];
        private TriadOrigin mOrigin;
        /// <summary>
        /// When true, drag begin and drag end skip the loop over the document's selection set.
        /// Setting it triggers a redraw.
        /// </summary>
        private bool mPositionRelative;
        /// <summary>
        /// Set only after OnDragBegin's filters pass, and cleared in OnDragEnd. OnDragMove and
        /// OnDragEnd return early while it is false, and OnDisabled uses it to close a drag still
        /// in progress.
        /// </summary>
        private bool mDragging;
        private IStorageObject mGraphicsCache;
        /// <summary>
        /// Both start at their resting values of 1. OnActiveComponentEnd restores them, and their
        /// setters redraw only when the value actually changes.
        /// </summary>
        private double mAnimatedOpacity = 1.0;
        private int mAnimatedPhase = 1;
        /// <summary>
        /// The phase animation message currently queued on the default model window, or null. At
        /// most one is held: the old one is removed before a replacement is queued, and it is also
        /// removed on un-preselect and on disable.
        /// </summary>
        private TriadModifierPhaseMessage mPhaseMessage;
        /// <summary>
        /// The component of this triad currently under the cursor. It is set on pre-select, cleared
        /// on un-preselect, and decides which triad-specific menu source replaces a selection
        /// source.
        /// </summary>
        private TriadComponent mContextualComponent;
        /// <summary>
        /// Switches drag handling. When true, drag-enabled and drag-disabled callbacks are honoured
        /// and moves are accepted only for the object captured in mDragObj. When false, a drag
        /// starts only if every selection is a TriadComponent.
        /// </summary>
        private bool mReorientTriadOrigin;
        private bool mSnapGeometry;
        /// <summary>
        /// Pairs OnDragEnabled with OnDragDisabled, so the disabled path runs at most once after
        /// each accepted enabled call.
        /// </summary>
        private bool mDragEnabled;
        /// <summary>
        /// The pathed object of the selection captured at drag begin in reorient mode. OnDragMove
        /// compares it by reference.
        /// </summary>
        private PathedObject mDragObj;
        private bool mAlignGlobalSpace;

        /// <summary>
        /// Subscribes two selection handlers and three context-menu handlers. OnDisabled removes
        /// the same five with new delegate instances, which works because delegates bound to the
        /// same method and target compare equal.
        /// </summary>
        public override void OnEnabled()
        {
            SelectionEvents lSelectionEvents = Application.EventManager.SelectionEvents;
            {
                lSelectionEvents.OnSelectionEventPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
            }
            {
                lSelectionEvents.OnSelectionEventUnPreSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
            }
            ContextMenuEvents lContextMenuEvents = Application.EventManager.ContextMenuEvents;
            {
                lContextMenuEvents.OnContextMenuEventQuerySource += new ContextMenuEventQuerySourceContextHandler(contextMenuEvents_OnContextMenuEventQuerySource);
            }
            {
                lContextMenuEvents.OnContextMenuEventQueryContents += new ContextMenuEventQueryContentsContextHandler(contextMenuEvents_OnContextMenuEventQueryContents);
            }
            {
                lContextMenuEvents.OnContextMenuEventShow += new ContextMenuEventShowContextHandler(contextMenuEvents_OnContextMenuEventShow);
            }
        }

        public override void OnDisabled()
        {
            // Closes a drag still in progress before detaching, so the active component and
            // modifier listeners still receive their end notification.
            if (mDragging)
            {
                // Stops the selection system's drag, then builds an end context from the current
                // selection, drag targets and mouse context so that OnDragEnd runs its normal
                // path, which also clears mDragging.
                Application.EventManager.SelectionEvents.DisableDrag();
                DragEventEndContext lDragEvtContext = new DragEventEndContext(Application, Application.ActiveDocument, Application.EventManager.SelectionEvents.ActiveSelection, Application.EventManager.SelectionEvents.DragTargets, Application.EventManager.MouseEvents.ActiveMouseEventContext);
                this.OnDragEnd(lDragEvtContext);
            }
            SelectionEvents lSelectionEvents = Application.EventManager.SelectionEvents;
            {
                lSelectionEvents.OnSelectionEventPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
            }
            {
                lSelectionEvents.OnSelectionEventUnPreSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
            }
            ContextMenuEvents lContextMenuEvents = Application.EventManager.ContextMenuEvents;
            {
                lContextMenuEvents.OnContextMenuEventQuerySource -= new ContextMenuEventQuerySourceContextHandler(contextMenuEvents_OnContextMenuEventQuerySource);
            }
            {
                lContextMenuEvents.OnContextMenuEventQueryContents -= new ContextMenuEventQueryContentsContextHandler(contextMenuEvents_OnContextMenuEventQueryContents);
            }
            {
                lContextMenuEvents.OnContextMenuEventShow -= new ContextMenuEventShowContextHandler(contextMenuEvents_OnContextMenuEventShow);
            }
            // Removes any pending phase message so that none stays queued on the model window
            // after the triad is disabled.
            if (null != mPhaseMessage)
            {
                ModelDocument.DefaultModelWindow.MessageQueue.Remove(mPhaseMessage);
                mPhaseMessage = null;
            }
        }

        /// <summary>
        /// Runs at the priority given in the attribute. It swaps a plain selection source for a
        /// triad-specific source when one of this triad's components is under the cursor.
        /// </summary>
        [EventHandlerPriority(192)]
        private void contextMenuEvents_OnContextMenuEventQuerySource(ContextMenuEventQuerySourceContext context)
        {
            // Events for other documents are ignored, since the handler is attached to
            // application-wide event managers.
            if (context.Document != this.Document)
            {
                return;
            }

            // Only a selection-based source is replaced. Any other source, or a null contextual
            // component, leaves context.Source unchanged, and so does a component that is none of
            // the four tested types.
            ContextMenuSelectionSource lSelectionSource = context.Source as ContextMenuSelectionSource;
            if ((null != lSelectionSource) && (null != mContextualComponent))
            {
                if (mContextualComponent is TriadAxis)
                {
                    context.Source = new ContextMenuTriadAxisSource(mContextualComponent as TriadAxis);
                }
                else
                {
                    if (mContextualComponent is TriadPlane)
                    {
                        context.Source = new ContextMenuTriadPlaneSource(mContextualComponent as TriadPlane);
                    }
                    else
                    {
                        if (mContextualComponent is TriadRotation)
                        {
                            context.Source = new ContextMenuTriadRotationSource(mContextualComponent as TriadRotation);
                        }
                        else
                        {
                            if (mContextualComponent is TriadOrigin)
                            {
                                context.Source = new ContextMenuTriadOriginSource(mContextualComponent as TriadOrigin);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses a menu window from the source type, then asks every query-contents listener to
        /// fill a fresh control collection. The menu is shown only if at least one control was
        /// added, so an empty menu is not displayed.
        /// </summary>
        private void contextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
        {
            MenuWindow lMenuWindow = null;
            if (context.Source is ContextMenuTriadAxisSource)
            {
                // Each menu opens at the mouse location recorded in the triggering mouse event,
                // inside the window the event came from.
                lMenuWindow = new TriadAxisMenu(context.MouseEventContext.MouseEventArgs.Location, context.Window);
            }
            else
            {
                if (context.Source is ContextMenuTriadOriginSource)
                {
                    lMenuWindow = new TriadOriginMenu(context.MouseEventContext.MouseEventArgs.Location, context.Window);
                }
                else
                {
                    if (context.Source is ContextMenuTriadPlaneSource)
                    {
                        lMenuWindow = new TriadPlaneMenu(context.MouseEventContext.MouseEventArgs.Location, context.Window);
                    }
                    else
                    {
                        if (context.Source is ContextMenuTriadRotationSource)
                        {
                            lMenuWindow = new TriadRotationMenu(context.MouseEventContext.MouseEventArgs.Location, context.Window);
                        }
                    }
                }
            }
            if (null != lMenuWindow)
            {
                ContextMenuEvents lContextMenuEvents = Application.EventManager.ContextMenuEvents;
                Autodesk.Catalyst.Components.Controls.Objects.RibbonControls lRibbonControls = new Autodesk.Catalyst.Components.Controls.Objects.RibbonControls();
                // The contents query reuses this show event's source, trigger and window, so
                // listeners see the triad-specific source chosen during the source query.
                ContextMenuEventQueryContentsContext lMenuContentsContext = new ContextMenuEventQueryContentsContext(lRibbonControls, context.Source, context.Trigger, context.Window);
                lContextMenuEvents.FireQueryContents(lMenuContentsContext);
                if (0 < lRibbonControls.Count)
                {
                    lMenuWindow.SetRibbonControls(lRibbonControls);
                    lMenuWindow.Show();
                }
            }
        }

        private void contextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
        {
            if (context.Source is ContextMenuTriadAxisSource)
            {
                return;
            }
            if (context.Source is ContextMenuTriadOriginSource)
            {
                return;
            }
            if (context.Source is ContextMenuTriadPlaneSource)
            {
                return;
            }
        }

        /// <summary>
        /// Only components whose Modifier is this instance count, so several triads sharing the
        /// same selection events do not react to each other's hover.
        /// </summary>
        private void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
        {
            TriadComponent lTriadComponent = context.Selection.PathedObject.Object as TriadComponent;
            if ((null != lTriadComponent) && (lTriadComponent.Modifier == this))
            {
                // Recorded before the animation starts, so ContextualComponent and the menu source
                // query already see the hovered component.
                mContextualComponent = lTriadComponent;
                OnActiveComponentBegin();
            }
        }

        private void selectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
        {
            // The un-preselect clears the contextual component only for this triad's own
            // components. Hovering off unrelated objects leaves any recorded component in place.
            TriadComponent lTriadComponent = context.Selection.PathedObject.Object as TriadComponent;
            if ((null != lTriadComponent) && (lTriadComponent.Modifier == this))
            {
                mContextualComponent = null;
                OnActiveComponentEnd();
            }
        }

        /// <summary>
        /// Queues a fade message and a fresh phase message on the default model window. Any earlier
        /// phase message is removed first, so repeated hovers hold only one. The fade message is
        /// not stored in a field.
        /// </summary>
        protected virtual void OnActiveComponentBegin()
        {
            TriadModifierFadeMessage lFadeMessage = new TriadModifierFadeMessage(this);
            if (null != mPhaseMessage)
            {
                ModelDocument.DefaultModelWindow.MessageQueue.Remove(mPhaseMessage);
                mPhaseMessage = null;
            }
            mPhaseMessage = new TriadModifierPhaseMessage(this);
            ModelDocument.DefaultModelWindow.MessageQueue.Add(lFadeMessage);
            ModelDocument.DefaultModelWindow.MessageQueue.Add(mPhaseMessage);
        }

        /// <summary>
        /// Removes the phase message and resets phase and opacity to 1. Each reset redraws only
        /// when it changes the value, so ending a hover with phase and opacity already at 1 causes
        /// no redraw.
        /// </summary>
        protected virtual void OnActiveComponentEnd()
        {
            if (null != mPhaseMessage)
            {
                ModelDocument.DefaultModelWindow.MessageQueue.Remove(mPhaseMessage);
            }
            AnimatedPhase = 1;
            AnimatedOpacity = 1;
            mPhaseMessage = null;
        }

        /// <summary>
        /// Only stored and returned; no code in this class reads it.
        /// </summary>
        public bool AlignGlobalSpace
        {
            get { return mAlignGlobalSpace; }
            set { mAlignGlobalSpace = value; }
        }

        /// <summary>
        /// Setting a different value builds a path to this node and asks its graphics factory to
        /// rebuild. Assigning the current value, for example 1 when the phase is already 1, does
        /// nothing.
        /// </summary>
        internal int AnimatedPhase
        {
            get
            {
                return mAnimatedPhase;
            }
            set
            {
                if (mAnimatedPhase != value)
                {
                    mAnimatedPhase = value;
                    TypedPathedObject<IDisplayNode, IDisplayNode> lNodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    DisplayNodeGraphicsFactoryUpdateRequest lUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(lNodePath);
                    lNodePath.Object.GraphicsFactory.Update(lUpdateRequest);
                }
            }
        }

        /// <summary>
        /// Same pattern as AnimatedPhase. The change test uses exact double equality, so any
        /// difference, however small, triggers a redraw.
        /// </summary>
        internal double AnimatedOpacity
        {
            get
            {
                return mAnimatedOpacity;
            }
            set
            {
                if (value != mAnimatedOpacity)
                {
                    mAnimatedOpacity = value;
                    TypedPathedObject<IDisplayNode, IDisplayNode> lNodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    DisplayNodeGraphicsFactoryUpdateRequest lUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(lNodePath);
                    lNodePath.Object.GraphicsFactory.Update(lUpdateRequest);
                }
            }
        }

        /// <summary>
        /// The public, overridable form of the redraw request that the setters issue. Because the
        /// path's object is this node, the request goes to this node's GraphicsFactory.
        /// </summary>
        public virtual void UpdateGraphics()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> lNodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryUpdateRequest lUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(lNodePath);
            lNodePath.Object.GraphicsFactory.Update(lUpdateRequest);
        }

        public bool Dragging
        {
            get
            {
                return mDragging;
            }
        }

        /// <summary>
        /// Unlike the animation properties, this redraws on every assignment, even when the value
        /// is unchanged.
        /// </summary>
        public bool PositionRelative
        {
            get
            {
                return mPositionRelative;
            }
            set
            {
                mPositionRelative = value;
                TypedPathedObject<IDisplayNode, IDisplayNode> lNodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest lUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(lNodePath);
                lNodePath.Object.GraphicsFactory.Update(lUpdateRequest);
            }
        }

        public TriadAxis Axis(int nAxis)
        {
            return (mAxis[nAxis]);
        }

        public TriadOrigin Origin
        {
            get
            {
                return mOrigin;
            }
        }

        public TriadPlane Plane(int nPlane)
        {
            return (mPlane[nPlane]);
        }

        public TriadRotation Rotation(int nAxis)
        {
            return (mRotation[nAxis]);
        }

        //= DELEGATES ====================================================================

        private delegate void SourceAction(object obj);

        //= CONSTRUCTORS =================================================================

        public TriadModifier(ModelDocument document, Matrix3d Xform, Interactor interactor)
            : base(document, Xform)
        {
            // Each array is filled in X, Y, Z order, so index 0 is X, 1 is Y and 2 is Z for axes,
            // planes and rotations alike. Every component receives this modifier as its owner.
            mOrigin = new TriadOrigin(this);
            mAxis[0] = new TriadAxis(this, TriadComponent.Dir.X);
            mAxis[1] = new TriadAxis(this, TriadComponent.Dir.Y);
            mAxis[2] = new TriadAxis(this, TriadComponent.Dir.Z);
            mPlane[0] = new TriadPlane(this, TriadComponent.Dir.X);
            mPlane[1] = new TriadPlane(this, TriadComponent.Dir.Y);
            mPlane[2] = new TriadPlane(this, TriadComponent.Dir.Z);
            mRotation[0] = new TriadRotation(this, TriadComponent.Dir.X);
            mRotation[1] = new TriadRotation(this, TriadComponent.Dir.Y);
            mRotation[2] = new TriadRotation(this, TriadComponent.Dir.Z);
            mDragging = false;
        }

        /// <summary>
        /// Acts only in reorient mode and for this document. It marks mDragEnabled, lets the base
        /// run, then starts an origin drag and redraws the triad when the active component is the
        /// origin.
        /// </summary>
        public override void OnDragEnabled(DragEventContext context)
        {
            if (!ReorientTriadOrigin)
            {
                return;
            }

            if (context.Document != this.Document)
            {
                return;
            }

            mDragEnabled = true;
            base.OnDragEnabled(context);
            if (ActiveComponent is TriadOrigin)
            {
                ((TriadComponent)ActiveComponent).OnDragBegin(context);
            }
            if (ActiveComponent is TriadOrigin)
            {
                TypedPathedObject<IDisplayNode, IDisplayNode> lNodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest lUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(lNodePath);
                lNodePath.Object.GraphicsFactory.Update(lUpdateRequest);
            }
        }

        /// <summary>
        /// Mirrors OnDragEnabled: it runs only after an accepted enabled call in reorient mode. It
        /// clears the flag, calls the base and fires a modifier drag-end event to listeners.
        /// </summary>
        public override void OnDragDisabled(DragEventContext context)
        {
            if (!ReorientTriadOrigin || !mDragEnabled)
            {
                return;
            }

            if (context.Document != this.Document)
            {
                return;
            }

            mDragEnabled = false;
            base.OnDragDisabled(context);

            ModifierEventDragContext lModifierDragEventContext = new ModifierEventDragContext(Application, Application, context, this);
            ModifierEvents.FireDragEnd(lModifierDragEventContext);
        }

        /// <summary>
        /// The filters run first, so a rejected drag leaves mDragging false and later moves and
        /// ends are ignored. After that, the base begins the drag, the inference evaluator is
        /// configured, and then the component and modifier listeners are notified.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            if (context.Document != this.Document)
            {
                return;
            }

            // Outside reorient mode, one selection with no pathed object, or whose object is not a
            // triad component, cancels the whole drag. An empty selection list passes.
            if (!ReorientTriadOrigin)
            {
                // if any of the selections isn't a TriadComponent, ignore drag
                foreach (Selection sel in context.Selections)
                {
                    if (null == sel.PathedObject || !(sel.PathedObject.Object is TriadComponent))
                    {
                        return;
                    }
                }
            }
            else
            {
                // In reorient mode, the primary selection's pathed object is remembered, and moves
                // reported for any other object are ignored later.
                mDragObj = context.Selection.PathedObject;
            }

            mDragging = true;
            base.OnDragBegin(context);

            // The evaluator is reset at each drag begin. An axis drag then adds axis inferencing,
            // snaps relative to OriginalPosition, and constrains to a ray from CurrentPosition
            // along the direction picked by the axis's Dir value cast to int.
            ResetInferenceEvaluator();
            if (ActiveComponent is TriadAxis)
            {
                TriadAxis lTriadAxis = ActiveComponent as TriadAxis;
                // The |= keeps any inference types already active after the reset and adds axis
                // inferencing to them.
                InferenceEvaluator.ActiveInferenceTypes |= InferenceType.Axis;
                InferenceEvaluator.SnappingEnabled = true;
                InferenceEvaluator.SnappingReference = OriginalPosition;
                InferenceEvaluator.ConstrainedWorldRay = new Ray3d(CurrentPosition, CurrentDirection((int)lTriadAxis.Axis));
            }

            // Add the selected objects as sources if not position relative
            if (!mPositionRelative)
            {
                // Each object in the document's selection set is passed to UpdateEvaluatorSource
                // with bAdd true. OnDragEnd repeats the loop with false.
                foreach (PathedObject lPathedObject in context.Document.SelectionSet)
                {
                    UpdateEvaluatorSource(lPathedObject.Object, true);
                }
            }

            // Inferencing begins only after the evaluator is configured and its sources are
            // passed.
            BeginInferencing();

            // The component is told after inferencing has begun, and the modifier drag-begin event
            // fires last.
            if (ActiveComponent is TriadComponent)
            {
                ((TriadComponent)ActiveComponent).OnDragBegin(context);
            }
            {
                ModifierEventDragContext lModifierDragEventContext = new ModifierEventDragContext(Application, Application, context, this);
                ModifierEvents.FireDragBegin(lModifierDragEventContext);
            }
        }

        private void UpdateEvaluatorSource(object obj, bool bAdd)
        {
        }

        /// <summary>
        /// Ignores moves from other documents and moves when no drag was begun here. The base still
        /// sees every accepted move, even in reorient mode for a different object, because the
        /// object filter comes after it.
        /// </summary>
        public override void OnDragMove(DragEventContext context)
        {
            if (context.Document != this.Document)
            {
                return;
            }

            if (!mDragging)
            {
                return;
            }
            base.OnDragMove(context);
            // Reference comparison against the object captured at drag begin.
            if (ReorientTriadOrigin && (context.Selection.PathedObject != mDragObj))
            {
                return;
            }
            TriadComponent lActive = ActiveComponent as TriadComponent;
            if (null != lActive)
            {
                lActive.OnDragMove(context);
                // Listeners are notified and the triad redrawn only when the component marked the
                // context handled, so a move the component declines changes nothing here.
                if (context.Handled)
                {
                    ModifierEventDragContext lModifierDragEventContext = new ModifierEventDragContext(Application, Application, context, this);
                    ModifierEvents.FireDragMove(lModifierDragEventContext);

                    // This makes the triad redraw.
                    TypedPathedObject<IDisplayNode, IDisplayNode> lNodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    DisplayNodeGraphicsFactoryUpdateRequest lUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(lNodePath);
                    lNodePath.Object.GraphicsFactory.Update(lUpdateRequest);
                }
            }
        }

        /// <summary>
        /// Runs in roughly the reverse order of begin: component end, modifier drag-end event, base
        /// end, then the evaluator-source loop and EndInferencing. Clearing mDragging first makes a
        /// repeated end call return early.
        /// </summary>
        public override void OnDragEnd(DragEventEndContext context)
        {
            if (context.Document != this.Document)
            {
                return;
            }

            if (!mDragging)
            {
                return;
            }
            mDragging = false;
            if (ActiveComponent is TriadComponent)
            {
                ((TriadComponent)ActiveComponent).OnDragEnd(context);
            }
            {
                ModifierEventDragContext lModifierDragEventContext = new ModifierEventDragContext(Application, Application, context, this);
                ModifierEvents.FireDragEnd(lModifierDragEventContext);
            }
            base.OnDragEnd(context);

            // If we were position relative, then we haven't added anything to InferenceEvaluator
            // and don't have to remove anything
            if (!mPositionRelative)
            {
                foreach (PathedObject lPathedObject in context.Document.SelectionSet)
                {
                    UpdateEvaluatorSource(lPathedObject.Object, false);
                }
            }
            EndInferencing();
        }

        /// <summary>
        /// Keeps the triad drawn even while the modifier is disabled.
        /// </summary>
        public override bool IsVisibleWhileDisabled()
        {
            return true;
        }

        //= PROPERTIES ===================================================================

        public override ModifierComponents ModifierComponents
        {
            // Builds a new list on each read with ten entries: the origin, then the X, Y and Z
            // axes, planes and rotations. Adding to or removing from the list does not change the
            // triad's arrays.
            get
            {
                ModifierComponents lModifierComponents = new ModifierComponents();
                lModifierComponents.Add(mOrigin);
                foreach (TriadAxis lTriadAxis in mAxis)
                {
                    lModifierComponents.Add(lTriadAxis);
                }
                foreach (TriadPlane lTriadPlane in mPlane)
                {
                    lModifierComponents.Add(lTriadPlane);
                }
                foreach (TriadRotation lTriadRotation in mRotation)
                {
                    lModifierComponents.Add(lTriadRotation);
                }
                return lModifierComponents;
            }
        }

        public TriadComponent ContextualComponent
        {
            get
            {
                // Null whenever none of this triad's components is pre-selected.
                return mContextualComponent;
            }
        }

        public bool ReorientTriadOrigin
        {
            get
            {
                return mReorientTriadOrigin;
            }
            set
            {
                mReorientTriadOrigin = value;
            }
        }

        public bool SnapGeometry
        {
            get
            {
                return mSnapGeometry;
            }
            set
            {
                // Redraws on every set; nothing else in this class reads the stored value.
                mSnapGeometry = value;
                TypedPathedObject<IDisplayNode, IDisplayNode> lNodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                DisplayNodeGraphicsFactoryUpdateRequest lUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(lNodePath);
                lNodePath.Object.GraphicsFactory.Update(lUpdateRequest);
            }
        }

        //= IDisplayNode IMPLEMENTATION =================================================

        public override IStorageObject GraphicsCache
        {
            get
            {
                return mGraphicsCache;
            }
            set
            {
                // Only stored and returned for the display system; this class does not read it
                // itself.
                mGraphicsCache = value;
            }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // Every triad returns the same factory instance, and each redraw request carries a
                // path to the node that asked for it.
                return TriadModifierGraphicsFactory.Instance;
            }
        }
    }
}
