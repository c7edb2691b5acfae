/*
 * Lets the user drag the start and end anchor points of a linear or angular dimension, with each
 * drag recorded as one undoable transaction. OnBegin enables the points modifier and subscribes to
 * its drag events and to the application's keyboard events, and OnEnd reverses both. A drag begin
 * opens the transaction, hides the dragged component from selection, adds an adorner and pushes a
 * vertex/line/mesh selection filter. Each drag move picks the scene under the cursor and places
 * the component on the picked geometry, snapping on edges, or else on the dimension plane. Drag
 * end restores these states and commits. Every step is also forwarded to each other anchor-point
 * manipulator in the document so they drag their own active components in step, and Escape
 * discards the open transaction.
 */
namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Manipulators
{
    using System;
    using System.Collections.Generic;

    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Body.Selections;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Selections;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Adorners;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Utility;

    using Keys = System.Windows.Forms.Keys;

    /// <summary>
    ///     Represents a manipulator for anchor point.
    /// </summary>
    public class ManipulatorForAnchorPoint : Manipulator
    {
        #region Static Fields

        /// <summary>
        /// The move anchor point
        /// </summary>
        public static readonly string MOVEANCHORPOINT = Properties.Resources.MoveAnchorPoint;

        #endregion

        #region Fields

        /// <summary>
        ///     The dimension.
        /// </summary>
        private AnnotativeDimension mDimension;

        /// <summary>
        ///     The points modifier.
        /// </summary>
        private PointsModifier mPointsModifier;

        /// <summary>
        ///     The anchor point transaction.
        /// </summary>
        private TransactionForDimensionUpdate mAnchorPointTransaction;

        /// <summary>
        ///     The pushed selection model.
        /// </summary>
        private bool mPushedSelectionModel;

        /// <summary>
        ///     The filter mode.
        /// </summary>
        private SelectionMode mFilterMode;

        /// <summary>
        ///     The can operate flag.
        /// </summary>
        private bool mbCanOperate = true;

        /// <summary>
        ///     The not selectable adorner
        /// </summary>
        private NotSelectableAdorner mNotSelectableAdorner;

        /// <summary>
        /// The m show snap view.
        /// </summary>
        private bool mShowSnapView;

        /// <summary>
        /// Flag indicating if the circle snap is enabled
        /// </summary>
        private bool mEnableCircleCenterSnap;

        /// <summary>
        /// Mouse position
        /// </summary>
        private System.Drawing.Point mLastMousePosition = System.Drawing.Point.Empty;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ManipulatorForAnchorPoint" /> class.
        /// </summary>
        /// <param name="dimension">
        ///     The dimension.
        /// </param>
        public ManipulatorForAnchorPoint(AnnotativeDimension dimension)
            : base(dimension.Document)
        {
            // The dimension must be non-null, since the base constructor call already reads its
            // Document.
            this.mDimension = dimension;

            // Only linear and angular dimensions add points, each adding exactly two in
            // start-then-end order; any other dimension type gives the modifier an empty list.
            List<AnchorPoint> points = new List<AnchorPoint>();
            LinearDimension linearDim = dimension as LinearDimension;
            AngularDimension angularDim = dimension as AngularDimension;

            if (linearDim != null)
            {
                points.Add(linearDim.StartPoint);
                points.Add(linearDim.EndPoint);
            }
            else if (angularDim != null)
            {
                points.Add(angularDim.StartPoint);
                points.Add(angularDim.EndPoint);
            }

            this.mPointsModifier = new PointsModifier(dimension.Document, points);
        }
        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets a value indicating whether can operate.
        /// </summary>
        public bool CanOperate
        {
            // Read by OnEnd but not by OnBegin, which checks the field directly; both skip their
            // work when it is false, so subscribing and unsubscribing only stay paired if it is
            // not changed between them.
            get
            {
                return this.mbCanOperate;
            }

            set
            {
                this.mbCanOperate = value;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        ///     The on begin.
        /// </summary>
        public override void OnBegin()
        {
            // When operation is disabled the modifier stays disabled and no event handlers are
            // attached, so drags and keys have no effect for this manipulator.
            if (!this.mbCanOperate)
            {
                return;
            }

            this.mPointsModifier.Enabled = true;

            // Subscriptions made here are removed only by UnAdvise in OnEnd.
            this.Advise();
        }

        /// <summary>
        ///     The on suspend.
        /// </summary>
        public override void OnSuspend()
        {
            // Suspend is passed straight to the modifier with a true argument; no transaction or
            // selection state is touched here.
            this.mPointsModifier.OnSuspend(true);
        }

        /// <summary>
        ///     The on resume.
        /// </summary>
        public override void OnResume()
        {
            this.mPointsModifier.OnResume();
            // After resuming, the modifier's display node graphics are rebuilt with a
            // transform-only update and the document is redrawn, so the points appear at their
            // current positions.
            var graphicsFactory = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.mPointsModifier);
            var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(graphicsFactory, UpdateFlags.Xform);
            graphicsFactory.Object.GraphicsFactory.Update(updateRequest);
            this.Document.Draw();
        }

        /// <summary>
        ///     The on end.
        /// </summary>
        public override void OnEnd()
        {
            // Mirrors the guard in OnBegin so UnAdvise only runs when Advise would have run.
            if (!this.CanOperate)
            {
                return;
            }

            this.mPointsModifier.Enabled = false;
            this.UnAdvise();
        }

        /// <summary>
        ///     Gets Modifier.
        /// </summary>
        public override Modifier Modifier
        {
            get
            {
                return this.mPointsModifier;
            }
        }

        /// <summary>
        ///     The modifier events_ on modifier event drag begin.
        /// </summary>
        /// <param name="context">
        ///     The context.
        /// </param>
        private void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            // This manipulator handles its own point first, then the same drag begin is replayed
            // on every other anchor-point manipulator in the document.
            this.PointDragBegin(context);

            this.ForwardPointDragBegin(context);
        }

        /// <summary>
        ///     The modifier events_ on modifier event drag move.
        /// </summary>
        /// <param name="context">
        ///     The context.
        /// </param>
        private void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            // Same order as drag begin: own point first, then each other anchor-point manipulator
            // receives the same drag context.
            this.PointDragMove(context);

            this.ForwardPointDragMove(context);
        }

        /// <summary>
        ///     The modifier events_ on modifier event drag end.
        /// </summary>
        /// <param name="context">
        ///     The context.
        /// </param>
        private void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            // The end step takes no context; each manipulator finishes its own active component
            // and selection filter.
            this.PointDragEnd();

            this.ForwardPointDragEnd();
        }

        /// <summary>
        /// The key board event on key down
        /// </summary>
        /// <param name="context">the key board event context</param>
        private void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            // Escape only acts while a drag transaction is open; the manager undoes and discards,
            // and the field is cleared so the later PointDragEnd finds no transaction and
            // EndTransaction returns without committing.
            if (context.KeyEventArgs.KeyCode == Keys.Escape && this.mAnchorPointTransaction != null)
            {
                this.mDimension.Application.TransactionManager.UndoAndDiscard(null);
                this.mAnchorPointTransaction = null;
            }
        }

        /// <summary>
        /// The key board event on key press
        /// </summary>
        /// <param name="context">the key board event context</param>
        private void KeyboardEvents_OnKeyboardEventKeyPress(KeyboardPressEventContext context)
        {
            // Tab acts only when the last placement picked a circle or circular-arc edge, which
            // sets mEnableCircleCenterSnap; the toggle is applied at once by re-placing the
            // component at the last recorded mouse position.
            if (context.KeyPressEventArgs.KeyChar == '\t' && this.mEnableCircleCenterSnap)
            {
                AnnotativeDimensionUtility.ToggleCircleArcAutoSnapCenterPoint();
                this.UpdateActiveComponent(this.mLastMousePosition);
            }
        }

        /// <summary>
        ///     The point drag begin.
        /// </summary>
        /// <param name="context">
        ///     The context.
        /// </param>
        private void PointDragBegin(ModifierEventDragContext context)
        {
            // If the modifier has no active points component, no transaction, adorner or
            // selectability change happens, but the selection filter below is still pushed so that
            // PointDragEnd can pop it.
            PointsModifierComponent activeComponent = this.mPointsModifier.ActiveComponent as PointsModifierComponent;
            if (activeComponent != null)
            {
                // The transaction is opened before any state changes so the whole drag is undone
                // as one step.
                this.BeginTransaction(activeComponent.AnchorPoint);
                // Both the component and its anchor point's bounding object are switched off for
                // the drag and switched back on in PointDragEnd.
                activeComponent.Selectable = false;

                activeComponent.AnchorPoint.EnableBoundingObject(false);

                // The adorner instance is kept in a field so PointDragEnd removes this exact
                // object.
                this.mNotSelectableAdorner = new NotSelectableAdorner(this.mDimension);
                this.Document.Adorners.Add(this.mNotSelectableAdorner);

                this.Document.Draw();
            }

            this.PushSelectionMode();
        }

        /// <summary>
        ///     The forward point drag begin.
        /// </summary>
        /// <param name="context">
        ///     The context.
        /// </param>
        private void ForwardPointDragBegin(ModifierEventDragContext context)
        {
            // Only other instances of this class receive the call; the check against this keeps
            // the sender from handling the event twice.
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                ManipulatorForAnchorPoint linearDimManipulator = manipulator as ManipulatorForAnchorPoint;
                if (linearDimManipulator != null && manipulator != this)
                {
                    linearDimManipulator.PointDragBegin(context);
                }
            }
        }

        /// <summary>
        ///     The point drag move.
        /// </summary>
        /// <param name="context">
        ///     The context.
        /// </param>
        private void PointDragMove(ModifierEventDragContext context)
        {
            // Cleared on every move; GetSnapPointOnEdge sets it again only if this move lands on a
            // circle or arc, so Tab reflects the most recent pick.
            this.mEnableCircleCenterSnap = false;
            // Stored so a later Tab key press can re-place the component without a mouse event.
            this.mLastMousePosition = context.DragEventContext.MouseEventContext.MouseEventArgs.Location;
            this.UpdateActiveComponent(this.mLastMousePosition);
        }

        /// <summary>
        ///     The forward point drag move.
        /// </summary>
        /// <param name="context">
        ///     The context.
        /// </param>
        private void ForwardPointDragMove(ModifierEventDragContext context)
        {
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                ManipulatorForAnchorPoint linearDimManipulator = manipulator as ManipulatorForAnchorPoint;
                if (linearDimManipulator != null && manipulator != this)
                {
                    linearDimManipulator.PointDragMove(context);
                }
            }
        }

        /// <summary>
        ///     The point drag end.
        /// </summary>
        private void PointDragEnd()
        {
            // Restores the states changed in PointDragBegin in reverse roles: selectable again,
            // snap view cleared, transform redrawn and bounding object re-enabled before the
            // adorner is removed and the transaction committed.
            PointsModifierComponent component = this.mPointsModifier.ActiveComponent as PointsModifierComponent;
            if (component != null)
            {
                component.Selectable = true;
                component.HasSnapView = false;

                component.Update(UpdateFlags.Xform);

                component.AnchorPoint.EnableBoundingObject(true);

                this.Document.Draw();

                this.Document.Adorners.Remove(this.mNotSelectableAdorner);
                this.mNotSelectableAdorner = null;
                this.EndTransaction();
            }

            // Runs even without an active component, matching the unconditional push in
            // PointDragBegin.
            this.PopSelectionModel();
        }

        /// <summary>
        ///     The forward point drag end.
        /// </summary>
        private void ForwardPointDragEnd()
        {
            // Each other anchor-point manipulator ends its own drag in the same loop pattern used
            // for begin and move.
            foreach (Manipulator manipulator in this.Document.Manipulators)
            {
                ManipulatorForAnchorPoint linearDimManipulator = manipulator as ManipulatorForAnchorPoint;
                if (linearDimManipulator != null && manipulator != this)
                {
                    linearDimManipulator.PointDragEnd();
                }
            }
        }

        /// <summary>
        /// Get the point on the edge , it may be snapped to the mid point or quadrant point
        /// </summary>
        /// <param name="pickItem">pick item</param>
        /// <param name="curve">curve</param>
        /// <returns>cursor position point</returns>
        private Point3d GetSnapPointOnEdge(PickItem pickItem, Curve3d curve)
        {
            // Circle and circular-arc curves enable the Tab toggle for center snapping; other
            // curve types leave the flag as reset by the last move.
            if (curve.EntityType == Entity3dType.Circle || curve.EntityType == Entity3dType.CircArc)
            {
                this.mEnableCircleCenterSnap = true;
            }

            ModelDocument document = this.Document as ModelDocument;
            // The utility computes the snapped point and updates mShowSnapView through the ref
            // argument, which UpdateActiveComponent then copies to the component.
            Point3d result = AnnotativeDimensionUtility.GetSnapPointOnEdge(document, pickItem, curve, ref this.mShowSnapView);

            return result;
        }

        /// <summary>
        ///     The push selection mode.
        /// </summary>
        private void PushSelectionMode()
        {
            // Guard so repeated drag begins, including forwarded ones, push the filter only once
            // until PopSelectionModel runs.
            if (this.mPushedSelectionModel)
            {
                return;
            }

            // The filter is built lazily once and reused, so PopSelectionModel removes the same
            // instance that was pushed.
            if (this.mFilterMode == null)
            {
                LinkedList<FilterSelectionMode> filterModes = new LinkedList<FilterSelectionMode>();

                // The filter admits vertices, lines and meshes, the same three object types
                // UpdateActiveComponent accepts from its pick.
                filterModes.AddLast(VertexSelectionMode.Instance);
                filterModes.AddLast(LineSelectionMode.Instance);
                filterModes.AddLast(MeshSelectionMode.Instance);

                this.mFilterMode = new SiblingFilterSelectionMode(filterModes);
            }

            this.mPushedSelectionModel = true;
            this.Document.Application.EventManager.SelectionEvents.PushSelectionMode(this.mFilterMode);
            this.Document.Application.EventManager.SelectionEvents.EnableDragHighlight();
        }

        /// <summary>
        ///     The pop selection model.
        /// </summary>
        private void PopSelectionModel()
        {
            // Does nothing if no filter was pushed, so an unmatched pop is harmless.
            if (this.mPushedSelectionModel)
            {
                this.Document.Application.EventManager.SelectionEvents.DisableDragHighlight();
                this.Document.Application.EventManager.SelectionEvents.RemoveSelectionMode(this.mFilterMode);
                this.mPushedSelectionModel = false;
            }
        }

        /// <summary>
        ///     The begin transaction.
        /// </summary>
        /// <param name="dragPoint">
        ///     The drag point.
        /// </param>
        private void BeginTransaction(AnchorPoint dragPoint)
        {
            // The flag tells the transaction which end of the dimension moves; for example,
            // dragging a linear dimension's StartPoint gives StartPoint, and any other point given
            // here falls to EndPoint.
            DimensionUpdateFlag flag = DimensionUpdateFlag.None;
            LinearDimension linearDim = this.mDimension as LinearDimension;
            AngularDimension angularDim = this.mDimension as AngularDimension;

            if (linearDim != null)
            {
                if (linearDim.StartPoint == dragPoint)
                {
                    flag = DimensionUpdateFlag.StartPoint;
                }
                else
                {
                    flag = DimensionUpdateFlag.EndPoint;
                }

                DimensionLine dimensionLine = linearDim.DimensionLine;
            }
            else if (angularDim != null)
            {
                if (angularDim.StartPoint == dragPoint)
                {
                    flag = DimensionUpdateFlag.StartPoint;
                }
                else
                {
                    flag = DimensionUpdateFlag.EndPoint;
                }

                DimensionLine dimensionLine = angularDim.DimensionLine;
            }
            else
            {
                // Dimensions that are neither linear nor angular never get a transaction, so
                // EndTransaction later finds the field null and returns.
                return;
            }

            TransactionManager transationManager = this.mDimension.Application.TransactionManager;

            // If a transaction is already open, for example a second begin before an end, the
            // existing one is kept and no nested transaction is started.
            if (this.mAnchorPointTransaction != null)
            {
                return;
            }

            // The user-visible name comes from the localized resource held in MOVEANCHORPOINT.
            this.mAnchorPointTransaction = new TransactionForDimensionUpdate(transationManager, this.mDimension, flag)
                                                              {
                                                                  UserName =
                                                                      MOVEANCHORPOINT
                                                              };
            transationManager.StartTransaction(this.mDimension.Document, this.mAnchorPointTransaction);
        }

        /// <summary>
        ///     The end transaction.
        /// </summary>
        private void EndTransaction()
        {
            // Null when no drag started a transaction or when Escape already discarded it.
            if (this.mAnchorPointTransaction == null)
            {
                return;
            }

            // Commits the open transaction and clears the field, whether or not the manager
            // reports a multi-transaction.
            if (!this.mDimension.Application.TransactionManager.IsMultiTransaction())
            {
                this.mAnchorPointTransaction.Commit();
                this.mAnchorPointTransaction = null;
                return;
            }

            this.mAnchorPointTransaction.Commit();
            this.mAnchorPointTransaction = null;
        }

        /// <summary>
        ///     The advise.
        /// </summary>
        private void Advise()
        {
            // All three drag events and both keyboard events are paired one for one with removals
            // in UnAdvise.
            this.mPointsModifier.ModifierEvents.OnModifierEventDragBegin += this.ModifierEvents_OnModifierEventDragBegin;
            this.mPointsModifier.ModifierEvents.OnModifierEventDragEnd += this.ModifierEvents_OnModifierEventDragEnd;
            this.mPointsModifier.ModifierEvents.OnModifierEventDragMove += this.ModifierEvents_OnModifierEventDragMove;

            this.mDimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += this.KeyboardEvents_OnKeyboardEventKeyDown;
            this.mDimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress += this.KeyboardEvents_OnKeyboardEventKeyPress;
        }

        /// <summary>
        ///     The un advise.
        /// </summary>
        private void UnAdvise()
        {
            this.mPointsModifier.ModifierEvents.OnModifierEventDragBegin -= this.ModifierEvents_OnModifierEventDragBegin;
            this.mPointsModifier.ModifierEvents.OnModifierEventDragEnd -= this.ModifierEvents_OnModifierEventDragEnd;
            this.mPointsModifier.ModifierEvents.OnModifierEventDragMove -= this.ModifierEvents_OnModifierEventDragMove;

            this.mDimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= this.KeyboardEvents_OnKeyboardEventKeyDown;
            this.mDimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyPress -= this.KeyboardEvents_OnKeyboardEventKeyPress;
        }

        /// <summary>
        ///     The can resize.
        /// </summary>
        /// <returns>
        ///     The System.Boolean.
        /// </returns>
        private bool CanResize()
        {
            return false;
        }

        /// <summary>
        /// Update active component
        /// </summary>
        /// <param name="cursorPos">The cursor position.</param>
        private void UpdateActiveComponent(System.Drawing.Point cursorPos)
        {
            // Placement needs a model sheet for picking and view projection; on any other sheet
            // the move is ignored.
            ModelSheet modelSheet = this.Document.ActiveSheet as ModelSheet;
            if (modelSheet == null)
            {
                return;
            }

            PointsModifierComponent activeComponent = this.mPointsModifier.ActiveComponent as PointsModifierComponent;
            if (activeComponent == null)
            {
                return;
            }

            // Reset before each placement so a snap view shows only if this placement's edge snap
            // sets it again.
            this.mShowSnapView = false;

            Point3d worldPoint = Point3d.kOrigin;
            // Only the first item of the pick list is considered, regardless of how many objects
            // lie under the cursor.
            PickList pickList = modelSheet.Scene.Pick(cursorPos.X, cursorPos.Y, 5);
            bool isOnEdges = false;
            if (pickList != null && pickList.Count > 0)
            {
                PickItem pickItem = pickList.First.Value;
                PathedObject pathedObject = pickItem.PathedObjectFull;
                // A picked line, mesh or vertex becomes the component's associated object; on a
                // line the raw pick point is replaced by the edge snap point.
                if (pathedObject.Object is Line || pathedObject.Object is Mesh || pathedObject.Object is Vertex)
                {
                    activeComponent.AssociatedObject = pathedObject;
                    worldPoint = pickItem.PointWorld;

                    Line edge = pathedObject.Object as Line;
                    if (edge != null)
                    {
                        worldPoint = this.GetSnapPointOnEdge(pickItem, edge.Curve);
                    }

                    isOnEdges = true;
                }
            }

            // With nothing usable under the cursor the association is cleared and the cursor is
            // projected: a ray from its world position along the view direction is intersected
            // with the dimension's plane.
            if (!isOnEdges)
            {
                activeComponent.AssociatedObject = null;
                Point3d point = modelSheet.Scene.View.WindowToWorld(new Point2d(cursorPos));
                BoundedPlane plane = this.mDimension.DimensionPlane.Location;
                Line3d ray = new Line3d(point, modelSheet.Scene.View.Direction);
                bool intersect = ray.intersectWith(plane, ref worldPoint, Tol.defaultTol);
                if (!intersect)
                {
                    // If the ray misses the plane the component keeps its previous position, and
                    // mShowSnapView stays false without being applied.
                    return;
                }
            }

            // Position, snap view, transform and HUD are updated together, then the document is
            // redrawn to show the moved point.
            activeComponent.Position = worldPoint;
            activeComponent.HasSnapView = this.mShowSnapView;
            activeComponent.Update(UpdateFlags.Xform);
            activeComponent.UpdateHUD();

            this.Document.Draw();
        }

        #endregion
    }
}
