/*
 * Drives the interactive creation of a linear dimension between two picked points, stepping
 * through the workflow stages held by a CreatingWorkflowManager: first anchor, second anchor,
 * plane, witness-line offset, text position and ready to end. Mouse moves go through Pick and
 * PreviewSelection to update a live preview, while clicks go through HandleSelection, which feeds
 * each OperationData to the workflow manager so it can advance the stage. The dimension object is
 * built by CreateDimension on the first preview after the first anchor is fixed, and later stages
 * reshape its plane, witness lines, dimension line and text. Tab toggles circle and arc auto-snap
 * while anchors are picked and cycles candidate planes afterwards, and EndDimension and OnEnd
 * remove the adorner and write or restore the anchor state.
 */
namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Body.Selections;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Adorners;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Utility;
    using Autodesk.Catalyst.UI.Common.Commands.Base;

    using Point2d = Autodesk.Catalyst.Components.Core.Math.Point2d;
    using Point3d = Autodesk.Catalyst.Components.Core.Math.Point3d;
    using Vector3d = Autodesk.Catalyst.Components.Core.Math.Vector3d;

    /// <summary>
    /// Represents the ability to create a linear dimension.
    /// </summary>
    public class CommandCreateLinearDimensionInteractor : CommandCreateDimensionInteractor
    {
        #region Local  Variables

        // Default length (in pixels) of the witness lines perpendicular to the vertical assumption
        private const double DEFAULT_WITNESS_PIXEL_LENGTH = 30;

        // Default tail length (in pixels) of the witness lines
        private const double DEFAULT_WITNESS_TAIL_PIXEL_LENGTH = 8;

        // Minimal gap (in pixels) between start/end point of linear dimension
        // and its witness lines
        private const double MINIMUM_GAP_TO_ANCHORPOINT = 4;

        /// <summary>
        /// Holds the stage and the recorded operations of the dimension being created; it is
        /// created in BeginDimension and set back to null in EndDimension, and most handlers return
        /// early while it is null.
        /// </summary>
        private CreatingWorkflowManager mWorkflowManager;

        /// <summary>
        /// Re-entrancy guard for UpdateForPlaneChanged(Point3d), which is set for the length of
        /// that update so a nested call returns at once.
        /// </summary>
        private bool mUpdatingPlane;

        /// <summary>
        /// Indicator currently shown for the start anchor; AddStartPointIndicator replaces it, and
        /// OnMouseDown hides its snap marker while the first anchor is pending.
        /// </summary>
        private PointsModifier mOriginStartPntModifer;

        /// <summary>
        /// Indicator currently shown for the end anchor; AddEndPointIndicator replaces it, and
        /// EndDimension drops the reference.
        /// </summary>
        private PointsModifier mOriginEndPntModifer;

        /// <summary>
        /// Adorner built around the new dimension in CreateDimension, so the dimension's own
        /// geometry is not picked while it is being placed; EndDimension and OnEnd both remove it.
        /// </summary>
        private NotSelectableAdorner mNotSelectableAdorner;

        /// <summary>
        /// Preview anchor that follows the cursor while the first anchor is pending;
        /// PreviewSelection reuses it instead of creating a new one on each move.
        /// </summary>
        private AnchorPoint mTempAnchorPoint;

        /// <summary>
        /// Last world location seen by OnMouseMove, which the Tab handlers reuse because a key
        /// press carries no mouse position.
        /// </summary>
        private Point3d mLastMousePostition = Point3d.kOrigin;

        #endregion

        /// <summary>
        /// True only while the cursor is over a circle or ellipse curve during anchor picking; it
        /// gates ToggleAutoSnapSwitch and the extra status-bar hint.
        /// </summary>
        private bool mEnableToggleAutoSnap;

        /// <summary>
        /// Reset to false on each mouse move and possibly set by GetSnapPointOnEdge through its ref
        /// argument; new indicators read it to decide whether to show the snap marker.
        /// </summary>
        private bool mShowSnapView;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the CommandCreateLinearDimensionInteractor class.
        /// </summary>
        /// <param name="application">Application instance.</param>
        /// <param name="document">ModelDocument instance.</param>
        /// <param name="command">Command.</param>
        public CommandCreateLinearDimensionInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
        }
        #endregion

        /// <summary>
        /// Typed view of the base Dimension; it is null both before CreateDimension runs and when
        /// Dimension is not a LinearDimension.
        /// </summary>
        private LinearDimension LinearDimension
        {
            get
            {
                return this.Dimension as LinearDimension;
            }
        }

        private bool EnableToggleAutoSnap
        {
            get
            {
                return mEnableToggleAutoSnap;
            }
            // Refreshes the status bar only when the value changes, so repeated mouse moves over
            // the same kind of object do not rewrite the text.
            set
            {
                if (mEnableToggleAutoSnap == value)
                {
                    return;
                }

                mEnableToggleAutoSnap = value;
                UpdateStatusBarInfo();
            }
        }

        /// <summary>
        /// Hint appended to the anchor-stage status messages, which is empty unless auto-snap can
        /// be toggled; the text chosen depends on whether the arc-center auto-snap setting is
        /// currently on.
        /// </summary>
        private string ExtraToolTip
        {
            get
            {
                string result = string.Empty;
                if (EnableToggleAutoSnap)
                {
                    if (Components.Dimensions.PlugIn.DimensionStyleSettings.Instance.AutoSnapToCenterPointForArc)
                    {
                        result = Properties.Resources.ToolTipForOffOnAutoSnapToCenterPointForArc;
                    }
                    else
                    {
                        result = Properties.Resources.ToolTipForTurnOnAutoSnapToCenterPointForArc;
                    }
                }

                return result;
            }
        }

        #region Overriders
        /// <summary>
        /// Called when [select empty].
        /// </summary>
        /// <param name="context">SelectionEventContext.</param>
        protected override void OnSelectEmpty(SelectionEventContext context)
        {
            // if we don't need selection, ignore mouse click
            if (!NeedSelection)
            {
                return;
            }

            // if already creating dimension, ignore
            // CreateDimension() already handled plane, witness line and text position prompt
            if (mWorkflowManager.Status >= WorkflowStatus.PromptPlane)
            {
                return;
            }

            // The mouse coordinates are in window pixels and are turned into a world point, so a
            // click on empty space still yields an anchor with no associated object.
            var screenPoint = new Point2d(context.MouseEventContext.MouseEventArgs.X, context.MouseEventContext.MouseEventArgs.Y);
            var location = ModelSheet3D.Scene.View.WindowToWorld(screenPoint);

            //// When user click empty, create project point on X-Y plane
            OperationData operation = new OperationData(location, null);
            // With no picked object, the operation carries only a position, which lets
            // CreateDimension treat it as a free point and project it onto the dimension plane.
            this.HandleSelection(operation);
        }

        /// <summary>
        /// Called when [selection].
        /// </summary>
        /// <param name="context">SelectionEventContext.</param>
        protected override void OnSelect(SelectionEventContext context)
        {
            // if we don't need selection, ignore mouse click
            if (!NeedSelection)
            {
                return;
            }

            // if already creating dimension, ignore
            // CreateDimension() already handled plane, witness line and text position prompt
            if (mWorkflowManager.Status >= WorkflowStatus.PromptPlane)
            {
                return;
            }

            // Each guard below drops the click when the picked item cannot be turned into a model
            // pick, leaving the event unhandled for other listeners.
            if (context.Selection == null || context.Selection.PathedObject == null)
            {
                return;
            }

            ModelSelection pickedModelSelection = context.Selection as ModelSelection;
            if (pickedModelSelection == null)
            {
                return;
            }

            PickItem pickItem = pickedModelSelection.PickItem;

            if (pickItem == null)
            {
                return;
            }

            PathedObject pathedObject = pickItem.PathedObjectFull;

            // Only lines and meshes are turned into anchors here; clicks on any other object type
            // fall through without being handled.
            Line lineOfAssociatedObject = pathedObject.Object as Line;

            if (lineOfAssociatedObject != null)
            {
                // autosnap for circle, arc, ellipse only. others use filtered intersection points
                if (mWorkflowManager.Status == WorkflowStatus.PromptFirstAnchor ||
                    mWorkflowManager.Status == WorkflowStatus.PromptSecondAnchor)
                {
                    // For a line the anchor is the snap point computed from its curve, which may
                    // differ from the raw hit point.
                    Point3d selectedPoint = this.GetSelectedPointOnLine(pickItem, lineOfAssociatedObject.Curve);
                    this.HandleSelection(new OperationData(selectedPoint, pathedObject));

                    // select the object itself does not representation the XDimension, so remove the object from selection
                    this.ModelDocument.SelectionSet.Remove(pathedObject);

                    // Marking the event handled stops the picked object from being treated as an
                    // ordinary selection.
                    context.Handled = true;
                }

                return;
            }

            // For mesh, also autosnap to center
            Mesh faceOfAssociatedObject = pathedObject.Object as Mesh;

            if (faceOfAssociatedObject != null)
            {
                if (mWorkflowManager.Status == WorkflowStatus.PromptFirstAnchor ||
                    mWorkflowManager.Status == WorkflowStatus.PromptSecondAnchor)
                {
                    // For a mesh the raw world hit point is used as the anchor without any curve
                    // snapping.
                    this.HandleSelection(new OperationData(pickItem.PointWorld, pathedObject));

                    // select the object itself does not representation the XDimension, so remove the object from selection
                    this.ModelDocument.SelectionSet.Remove(pathedObject);

                    context.Handled = true;
                }

                return;
            }
        }

        /// <summary>
        /// Begin creating dimension.
        /// </summary>
        protected override void BeginDimension()
        {
            base.BeginDimension();
            // A fresh workflow manager per dimension resets the stage to the start and discards
            // any operations and planes recorded for the previous dimension.
            mWorkflowManager = new CreatingWorkflowManager();
            this.Creating = true;
            this.UpdateStatusBarInfo();
        }

        /// <summary>
        /// End creating dimension.
        /// </summary>
        protected override void EndDimension()
        {
            // Add association between dimension and created geometry
            if (mWorkflowManager != null)
            {
                // The picks are written to the anchors as associations here, when creation
                // finishes, so the finished dimension stays tied to the geometry it measures.
                if (mWorkflowManager.FirstOperation != null && mWorkflowManager.FirstOperation.PickItem != null)
                {
                    this.LinearDimension.StartPoint.AssociatedObject = mWorkflowManager.FirstOperation.PickItem;
                }

                if (mWorkflowManager.SecondOperation != null && mWorkflowManager.SecondOperation.PickItem != null)
                {
                    this.LinearDimension.EndPoint.AssociatedObject = mWorkflowManager.SecondOperation.PickItem;
                }

                if (this.LinearDimension != null && this.LinearDimension.EndPoint != null)
                {
                    // it seems enabled triggers association
                    this.LinearDimension.EndPoint.Enabled = true;
                }
            }

            // The base cleanup runs before the workflow manager is cleared, and that order matters
            // because the association steps above read the manager's recorded operations.
            base.EndDimension();

            mWorkflowManager = null;
            this.Creating = false;
            this.mOriginEndPntModifer = null;

            // Removing the adorner restores normal picking of the dimension once it is placed.
            if (mNotSelectableAdorner != null)
            {
                this.ModelDocument.Adorners.Remove(mNotSelectableAdorner);
                mNotSelectableAdorner = null;
            }

            this.UpdateStatusBarInfo();
        }

        /// <summary>
        /// On every move the hovered object is picked again, the preview is updated, and auto-snap
        /// toggling is enabled or disabled to match what is under the cursor.
        /// </summary>
        protected override void OnMouseMove(Point3d location)
        {
            base.OnMouseMove(location);

            mLastMousePostition = location;

            if (mWorkflowManager == null)
            {
                return;
            }

            // Cleared before Pick so that only a snap found on this move turns the snap marker on.
            mShowSnapView = false;

            OperationData operation = this.Pick(location);

            this.PreviewSelection(operation);

            bool enableToggleAutoSnap = false;

            // the auto snap toggle is available for circle and ellipse curves only
            if (operation.PickItem != null)
            {
                var lineOfAssociatedObject = operation.PickItem.Object as Line;
                if (lineOfAssociatedObject != null)
                {
                    if (lineOfAssociatedObject.Curve.EntityType == Entity3dType.Circle ||
                        lineOfAssociatedObject.Curve.EntityType == Entity3dType.Ellipse)
                    {
                        enableToggleAutoSnap = true;
                    }
                }
            }

            // The setter refreshes the status bar, so the Tab hint appears or disappears as the
            // cursor enters or leaves a circle or ellipse.
            EnableToggleAutoSnap = enableToggleAutoSnap;
        }

        /// <summary>
        /// Called when [mouse down].
        /// </summary>
        /// <param name="location">Screen location.</param>
        protected override void OnMouseDown(Point3d location)
        {
            base.OnMouseDown(location);
            
            if (mWorkflowManager == null)
            {
                return;
            }

            // During anchor picking a press only hides the snap marker on the current indicator;
            // the anchor itself is fixed by OnSelect or OnSelectEmpty.
            if (mWorkflowManager.Status == WorkflowStatus.PromptFirstAnchor)
            {
                mOriginStartPntModifer.ShowSnap(false);
                mOriginStartPntModifer.Update(UpdateFlags.Style);
            }

            if (mWorkflowManager.Status == WorkflowStatus.PromptSecondAnchor)
            {
                if (this.Dimension == null)
                {
                    return;
                }

                mOriginEndPntModifer.ShowSnap(false);
                mOriginEndPntModifer.Update(UpdateFlags.Style);
            }

            // From the plane stage onward selection is switched off, so the press itself carries
            // the click straight into the workflow with the raw location and no associated object.
            if (mWorkflowManager.Status == WorkflowStatus.PromptPlane || mWorkflowManager.Status == WorkflowStatus.PromptWitnessLine
                || mWorkflowManager.Status == WorkflowStatus.PromptTextPosition)
            {
                this.HandleSelection(new OperationData(location, null));
            }
        }

        /// <summary>
        /// Called when [can finish create].
        /// </summary>
        protected override bool CanFinishCreate
        {
            get
            {
                // Finishing requires both a built dimension and a workflow that has passed every
                // prompt.
                return this.Dimension != null && mWorkflowManager.Status == WorkflowStatus.ReadyForEnd;
            }
        }

        /// <summary>
        /// Called when [active].
        /// </summary>
        public override void OnResume()
        {
            this.UpdateStatusBarInfo();

            base.OnResume();
        }

        /// <summary>
        /// Called when [escape].
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
        {
            // The adorner is removed here as well as in EndDimension, because the command can end
            // while a dimension is still being placed.
            if (this.mNotSelectableAdorner != null)
            {
                this.ModelDocument.Adorners.Remove(mNotSelectableAdorner);
                this.mNotSelectableAdorner = null;
            }

            // Clears the preview anchor's association so it no longer refers to the geometry that
            // was under the cursor.
            if (this.mTempAnchorPoint != null)
            {
                this.DestroyTempAnchorPoint(this.mTempAnchorPoint);
            }

            if (this.LinearDimension != null && this.LinearDimension.EndPoint != null)
            {
                // Enable the end point again for proper cleanup.
                this.LinearDimension.EndPoint.Enabled = true;
            }

            base.OnEnd(reason);
        }

        /// <summary>
        /// KeyDown pass to workflow.
        /// </summary>
        /// <param name="context">context</param>
        protected override void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            base.keyboardEvents_OnKeyboardEventKeyDown(context);

            // Tab toggles the auto snap or switches the default plane
            if (context.KeyEventArgs.KeyCode != System.Windows.Forms.Keys.Tab)
            {
                return;
            }

            if (mWorkflowManager == null)
            {
                return;
            }

            // Only one of the two Tab actions applies at a time: toggling snap during anchor
            // picking, or cycling planes once the plane stage is reached.
            if (mWorkflowManager.Status == WorkflowStatus.PromptFirstAnchor ||
                mWorkflowManager.Status == WorkflowStatus.PromptSecondAnchor)
            {
                this.ToggleAutoSnapSwitch();
            }

            if (mWorkflowManager.Status >= WorkflowStatus.PromptPlane)
            {
                this.SwitchDefaultPlanes();
            }

            // Tab is consumed whenever a workflow is active, even if neither action applied.
            context.Handled = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds the dimension from two operations; the plane comes from the document's default
        /// dimension plane, and with no default plane nothing is built.
        /// </summary>
        private void CreateDimension(OperationData firstOperation, OperationData secondOperation)
        {
            this.BeginCreate();

            if (firstOperation == null || secondOperation == null)
            {
                return;
            }

            if (ModelSheet3D == null || ModelSheet3D.Model.ComponentDefinition.Dimensions == null)
            {
                return;
            }

            Point3d firstPoint = firstOperation.PickPoint;
            Point3d secondPoint = secondOperation.PickPoint;

            BoundedPlane defaultPlane = AnnotativeDimensionUtility.GetDefaultDimensionPlane(ModelDocument);

            // A free point (no picked object) is moved onto the default plane, while a point on
            // picked geometry keeps its position.
            if (defaultPlane != null && firstOperation.Type == OperationType.Point)
            {
                this.GetProjectionPoint(defaultPlane, firstPoint, out firstPoint);
            }

            // Without a default plane there is no normal for the dimension plane, so nothing is created.
            if (defaultPlane == null)
            {
                return;
            }

            // The dimension plane passes through the first point and takes the default plane's
            // normal, so both anchors lie on one plane.
            BoundedPlane dimensionPlane = new BoundedPlane(firstPoint, defaultPlane.normal);

            if (secondOperation.Type == OperationType.Point)
            {
                // projection second operation point to plane
                this.GetProjectionPoint(dimensionPlane, secondPoint, out secondPoint);
            }

            // generate the origin position of linearDimension's textPosition which is middle of the origin first and second point.
            Point3d dimensionPositioin = new Point3d((secondPoint.x + firstPoint.x) / 2, (secondPoint.y + firstPoint.y) / 2, (secondPoint.z + firstPoint.z) / 2);

            // create middle points
            AnchorPoint startPoint = new AnchorPoint(ModelSheet3D.ModelDocument, firstPoint);
            AnchorPoint endPoint = new AnchorPoint(ModelSheet3D.ModelDocument, secondPoint);

            LinearDimension newDimension = new LinearDimension(ModelSheet3D.Model.ComponentDefinition, startPoint, endPoint, dimensionPlane, dimensionPositioin);

            // add the dimension into database
            ModelSheet3D.Model.ComponentDefinition.Dimensions.Add(newDimension);

            // Storing the dimension here is what makes later preview stages reshape it instead of
            // calling CreateDimension again.
            this.Dimension = newDimension;

            // The end point stays disabled while it follows the cursor and is enabled again in
            // EndDimension or OnEnd.
            this.LinearDimension.EndPoint.Enabled = false;

            // Disable the snap while creating the linear dimension
            mNotSelectableAdorner = new NotSelectableAdorner(this.Dimension);
            this.ModelDocument.Adorners.Add(mNotSelectableAdorner);

            // Once the real dimension exists, the preview anchor's association is cleared because
            // it is no longer needed.
            if (mTempAnchorPoint != null)
            {
                this.DestroyTempAnchorPoint(mTempAnchorPoint);
            }
        }

        /// <summary>
        /// Determines which object is under the mouse, and returns the closest point on it.
        /// </summary>
        /// <param name="location">Location on screen</param>
        /// <returns>OperationData</returns>
        private OperationData Pick(Point3d location)
        {
            // Past the anchor stages no object is picked; the raw location drives the plane,
            // offset and text previews.
            if (mWorkflowManager.Status > WorkflowStatus.PromptSecondAnchor)
            {
                return new OperationData(location, null);
            }

            Point3d selectedPoint = location;

            Point2d screenPoint = ModelSheet3D.Scene.View.WorldToWindow(location);

            const int DurationPickTolerance = 5;
            // Picks at the cursor's window position with a 5-pixel tolerance, and only the first
            // hit is considered.
            PickList pickList = this.ModelDocument.ActiveModelSheet.Scene.Pick((int)screenPoint.x, (int)screenPoint.y, DurationPickTolerance);

            PathedObject associatedObject = null;
            if (pickList != null && pickList.Count > 0)
            {
                PickItem hitPickItem = pickList.First.Value;

                var item = hitPickItem.PathedObjectFull.Object;

                // If line, odl, or mesh, or point selected, create a XDimension.
                if (item is Line || item is Mesh || item is Vertex)
                {
                    associatedObject = hitPickItem.PathedObjectFull;

                    // The hit's world point is the default position, and for lines it is replaced
                    // below by the curve snap point.
                    selectedPoint = hitPickItem.PointWorld;

                    Line line = associatedObject.Object as Line;

                    // select the point of association object (circle/arc/ellipse) closest to selected pick item.
                    if (line != null)
                    {
                        selectedPoint = this.GetSelectedPointOnLine(hitPickItem, line.Curve);
                    }
                }
            }

            OperationData hitOperation = new OperationData(selectedPoint, associatedObject);
            return hitOperation;
        }

        /// <summary>
        /// Preview the both selection
        /// To show the start point association preview
        /// </summary>
        /// <param name="operation">Operation data</param>
        private void PreviewSelection(OperationData operation)
        {
            // create original starting point when wait user pick object
            if (mWorkflowManager.Status == WorkflowStatus.PromptFirstAnchor)
            {
                if (mTempAnchorPoint == null)
                {
                    // The preview anchor is created once and then moved on later moves, so preview
                    // does not build a new anchor per move.
                    mTempAnchorPoint = new AnchorPoint(ModelSheet3D.ModelDocument, operation.PickPoint);
                }

                mTempAnchorPoint.Position = operation.PickPoint;
                // The preview anchor stays disabled so it only shows the start indicator and takes
                // no part in the model.
                mTempAnchorPoint.Enabled = false;
                mTempAnchorPoint.AssociatedObject = operation.PickItem;

                // The stack of end point indicators is not cleared, It should effect the display
                this.AddStartPointIndicator(mTempAnchorPoint);
            }

            if (mWorkflowManager.Status == WorkflowStatus.PromptSecondAnchor)
            {
                // If mouse move ( < 1 pixel ) on the first profile edge select point, just temporary ignoring it
                if (mWorkflowManager.FirstOperation.PickPoint.isEqualTo(operation.PickPoint, Tol.defaultTol))
                {
                    return;
                }

                if (this.Dimension == null)
                {
                    // start point of linearDimension.WitnessLine.startPoint will always be where first pick happen if no offset adjustment by AdjustWitnessLines
                    this.CreateDimension(mWorkflowManager.FirstOperation, new OperationData(operation.PickPoint, null));

                    // link second operation pickItem with linearDimension.WitnessLine.startPoint
                    if (mWorkflowManager.FirstOperation.PickItem != null)
                    {
                        this.LinearDimension.StartPoint.AssociatedObject = mWorkflowManager.FirstOperation.PickItem;
                    }
                }
            }

            // Before the dimension exists (first anchor still pending) there is nothing to
            // reshape.
            if (this.Dimension == null)
            {
                return;
            }

            // Each stage reshapes a different part of the dimension from the same cursor
            // operation; ReadyForEnd and the first anchor stage change nothing here.
            switch (mWorkflowManager.Status)
            {
                case WorkflowStatus.PromptSecondAnchor:
                    this.UpdateForSecondAnchorChanged(operation);
                    break;
                case WorkflowStatus.PromptPlane:
                    this.UpdateForPlaneChanged(operation.PickPoint);
                    break;
                case WorkflowStatus.PromptWitnessLine:
                    this.UpdateForWitnessLineChanged(operation.PickPoint);
                    break;
                case WorkflowStatus.PromptTextPosition:
                    this.UpdateForTextPositionChanged(operation.PickPoint);
                    break;
            }
        }

        /// <summary>
        /// Fixes the current stage's choice and advances the workflow, then may skip the plane
        /// stage, pick a starting plane, and switch selection off once both anchors are set.
        /// </summary>
        private void HandleSelection(OperationData operation)
        {
            // The first anchor gets a fresh indicator anchor; the workflow manager records the
            // operation itself when Process runs below.
            if (mWorkflowManager.Status == WorkflowStatus.PromptFirstAnchor)
            {
                // create original start point when wait user pick object
                AnchorPoint g2StartPoint = new AnchorPoint(ModelSheet3D.ModelDocument, operation.PickPoint);
                g2StartPoint.Position = operation.PickPoint;
                g2StartPoint.Enabled = false;
                g2StartPoint.AssociatedObject = operation.PickItem;

                // The stack of end point indicators is not cleared, It should effect the display
                this.AddStartPointIndicator(g2StartPoint);
            }
            else if (mWorkflowManager.Status == WorkflowStatus.PromptSecondAnchor)
            {
                // Without a built dimension the second anchor cannot be fixed, so the click is
                // dropped before the workflow advances.
                if (this.LinearDimension == null)
                {
                    // Such as double clicking too fast to cause FirstOperation/SecondOperation null
                    return;
                }

                // create origin end point
                AnchorPoint g2EndPont = new AnchorPoint(ModelSheet3D.ModelDocument, operation.PickPoint);
                g2EndPont.Position = operation.PickPoint;
                g2EndPont.Enabled = false;
                g2EndPont.AssociatedObject = operation.PickItem;

                // Create endpoint indicator on G2 object
                this.AddEndPointIndicator(g2EndPont);

                // The end point is moved only if the preview left it somewhere else, for example
                // when the click position differs from the last previewed position.
                if (!this.LinearDimension.EndPoint.Position.isEqualTo(operation.PickPoint))
                {
                    // have to adjust the end point
                    this.LinearDimension.EndPoint.SetPosition(operation.PickPoint);
                }

                this.LinearDimension.StartPoint.AssociatedObject = mWorkflowManager.FirstOperation.PickItem;
                this.LinearDimension.EndPoint.AssociatedObject = operation.PickItem;
                // Both anchors are bound to their geometry only now that both picks are final.
                this.LinearDimension.StartPoint.EnableBoundingObject(true);
                this.LinearDimension.EndPoint.EnableBoundingObject(true);
            }

            // Process records the operation and moves the workflow to its next stage.
            mWorkflowManager.Process(operation);

            // If the dimension line lies in the view plane, there is no plane to choose,
            // so skip the PromptPlane step.
            if (mWorkflowManager.Status == WorkflowStatus.PromptPlane && this.CanSkipPromptPlaneStep)
            {
                // A second Process call with the same operation passes the plane stage without
                // user input.
                mWorkflowManager.Process(operation);                
            }

            // Switch default planes if creating manual
            if (mWorkflowManager.BoundedPlane == null && mWorkflowManager.BoundedPlanes.Count > 0)
            {
                var result = mWorkflowManager.BoundedPlanes.Where(plane => !plane.normal.isPerpendicularTo(ModelSheet3D.Scene.View.Direction));
                BoundedPlane defaultBoundedPlane = null;
                if (result != null)
                {
                    defaultBoundedPlane = result.FirstOrDefault();
                }

                if (defaultBoundedPlane == null)
                {
                    defaultBoundedPlane = mWorkflowManager.BoundedPlanes.FirstOrDefault();
                }

                if (defaultBoundedPlane != null)
                {
                    this.UpdateForPlaneChanged(defaultBoundedPlane);
                }
            }

            // The code relies on the status values being ordered, so that anything above
            // PromptSecondAnchor means both anchors are fixed; from then on clicks reach the
            // workflow through OnMouseDown instead of selection.
            if (mWorkflowManager.Status > WorkflowStatus.PromptSecondAnchor)
            {
                this.NeedSelection = false;
                this.PushNoSelectionMode();
            }

            this.UpdateStatusBarInfo();
        }

        /// <summary>
        /// True only in the plane stage, when the vector from start to end anchor is perpendicular
        /// to the view direction.
        /// </summary>
        private bool CanSkipPromptPlaneStep
        {
            get
            {
                if (this.LinearDimension == null || this.LinearDimension.StartPoint == null || this.LinearDimension.EndPoint == null)
                {
                    return false;
                }

                if (mWorkflowManager == null || mWorkflowManager.Status != WorkflowStatus.PromptPlane)
                {
                    return false;
                }

                return (this.LinearDimension.EndPoint.Position - this.LinearDimension.StartPoint.Position).isPerpendicularTo(ModelSheet3D.Scene.View.Direction);
            }
        }

        /// <summary>
        /// Moves to the candidate plane after the current one and wraps around; for example, with
        /// three planes and the third current, the first is chosen. If the current plane is not in
        /// the list by reference, nothing changes.
        /// </summary>
        private void SwitchDefaultPlanes()
        {
            if (mWorkflowManager == null || mWorkflowManager.BoundedPlanes.Count <= 0)
            {
                return;
            }

            BoundedPlane defaultBoundedPlane = null;

            for (int index = 0; index < mWorkflowManager.BoundedPlanes.Count; index++)
            {
                if (object.ReferenceEquals(mWorkflowManager.BoundedPlanes[index], mWorkflowManager.BoundedPlane))
                {
                    defaultBoundedPlane = (index < mWorkflowManager.BoundedPlanes.Count - 1) ?
                        mWorkflowManager.BoundedPlanes[index + 1] : mWorkflowManager.BoundedPlanes[0];
                    break;
                }
            }

            if (defaultBoundedPlane != null)
            {
                //always update witness line length based on the latest mouse postion
                this.ModelDocument.DrawSuspend();
                this.UpdateForPlaneChanged(defaultBoundedPlane);
                this.UpdateForWitnessLineChanged(mLastMousePostition);
                this.ModelDocument.DrawResume(true);
            }
        }

        private void ToggleAutoSnapSwitch()
        {
            if (!EnableToggleAutoSnap)
            {
                return;
            }

            // Flips the global arc-center auto-snap setting, then picks again at the last cursor
            // position so the preview shows the new snap point at once.
            AnnotativeDimensionUtility.ToggleCircleArcAutoSnapCenterPoint();

            OperationData operation = this.Pick(mLastMousePostition);

            this.PreviewSelection(operation);

            UpdateStatusBarInfo();
        }

        private void UpdateStatusBarInfo()
        {
            // With no active workflow the start message is shown, as it is for the first anchor
            // stage and after the workflow reaches ReadyForEnd.
            if (mWorkflowManager == null)
            {
                Application.StatusBarText = string.Format(Properties.Resources.StatusBarLinearDimensionStart, ExtraToolTip);
                return;
            }

            switch (mWorkflowManager.Status)
            {
                case WorkflowStatus.PromptFirstAnchor:
                case WorkflowStatus.ReadyForEnd:
                    Application.StatusBarText = string.Format(Properties.Resources.StatusBarLinearDimensionStart, ExtraToolTip);
                    break;
                case WorkflowStatus.PromptSecondAnchor:
                    Application.StatusBarText = string.Format(Properties.Resources.StatusBarLinearDimensionEnd, ExtraToolTip);
                    break;
                case WorkflowStatus.PromptPlane:
                    Application.StatusBarText = Properties.Resources.StatusBarDimensionPromptPlane;
                    break;
                case WorkflowStatus.PromptWitnessLine:
                    // The plane hint is shown only when there is more than one candidate plane,
                    // because Tab can only switch planes in that case.
                    if (mWorkflowManager.BoundedPlanes.Count > 1)
                    {
                        Application.StatusBarText = Properties.Resources.StatusBarDimensionPromptPlaneAndTextPoistion;
                    }
                    else
                    {
                        Application.StatusBarText = Properties.Resources.StatusBarDimensionTextPosition;
                    }

                    break;
                case WorkflowStatus.PromptTextPosition:
                    Application.StatusBarText = Properties.Resources.StatusBarDimensionTextPosition;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves the end anchor to the cursor during the second anchor stage and rebuilds the whole
        /// dimension around it with the default witness length.
        /// </summary>
        private void UpdateForSecondAnchorChanged(OperationData operation)
        {
            Point3d secondPosition = operation.PickPoint;

            //In analysis mode, center point is not the part of the roi, and snap preview should be projected to roi so that it could show curectly.
            if (operation.Type == OperationType.Point)
            {
                this.GetProjectionPoint(this.Dimension.DimensionPlane.Location, operation.PickPoint, out secondPosition);
            }

            LinearDimension.EndPoint.Position = secondPosition;
            LinearDimension.EndPoint.AssociatedObject = operation.PickItem;
            
            // The witness lines use the default 30-pixel length measured at the start anchor, and
            // the dimension line and text are then rebuilt from them.
            this.AdjustWitnessLines(this.GetDefaultWitnessLength(this.LinearDimension.StartPoint.Position));
            this.AdjustDimensionLine();
            this.AdjustTextToMiddleOfDimensionLine();
            this.LinearDimension.UpdateText();
            
            this.AddEndPointIndicator(LinearDimension.EndPoint);
            this.UpdateDisplay();
        }

        /// <summary>
        /// Lets the cursor choose the dimension plane: the plane comes from the shared utility, and
        /// the witness length equals the distance from the anchor line to the cursor projected onto
        /// that plane.
        /// </summary>
        private void UpdateForPlaneChanged(Point3d location)
        {
            // sometime dimension is null ( such as double clicking too fast )
            if (this.Dimension == null
                || mWorkflowManager.Status != WorkflowStatus.PromptPlane
                || this.mUpdatingPlane)
            {
                return;
            }

            this.mUpdatingPlane = true;

            // The chosen plane is stored in the workflow manager too, so SwitchDefaultPlanes and
            // HandleSelection treat it as the current plane.
            var adjustPlane = this.GetAdjustDimensionPlane(location);
            mWorkflowManager.BoundedPlane = adjustPlane;
            this.Dimension.DimensionPlane.Location = adjustPlane;

            Line3d line = new Line3d(LinearDimension.StartPoint.Position, LinearDimension.EndPoint.Position);

            Point3d projectedPoint;
            this.GetProjectionPoint(adjustPlane, location, out projectedPoint);

            // The offset is measured to the infinite line through both anchors; for example,
            // anchors (0,0,0) and (10,0,0) with a projected cursor at (4,2,0) give a length of 2.
            double distance = line.distanceTo(projectedPoint);

            this.AdjustWitnessLines(distance);
            this.AdjustDimensionLine();

            // update the dimension text
            this.AdjustTextToMiddleOfDimensionLine();
            this.UpdateDisplay();

            this.mUpdatingPlane = false;
        }

        /// <summary>
        /// Adjust the plane of dimension by boundedPlane.
        /// </summary>
        /// <param name="boundedPlane">The bounded plane to fix the dimension plane with.</param>
        private void UpdateForPlaneChanged(BoundedPlane boundedPlane)
        {
            // sometime dimension is null ( such as double clicking too fast )
            if (this.Dimension == null || mWorkflowManager.Status < WorkflowStatus.PromptPlane)
            {
                return;
            }

            // to get the adjust endpoint height
            LinearDimension.EndPoint.Position = mWorkflowManager.SecondOperation.PickPoint;

            // Create endpoint indicator on adjusted g2EndPoint
            AddEndPointIndicator(LinearDimension.EndPoint);

            // Overwrite the plane location
            this.Dimension.DimensionPlane.Location = boundedPlane;
            mWorkflowManager.BoundedPlane = boundedPlane;

            this.AdjustWitnessLines(this.GetDefaultWitnessLength(this.LinearDimension.StartPoint.Position));
            this.AdjustDimensionLine();
            AdjustTextToMiddleOfDimensionLine();
            this.UpdateDisplay();
        }

        /// <summary>
        /// Sets the witness-line offset from the cursor and flips the plane normal when the cursor
        /// lies on the other side of the anchor line, so the witness lines always grow toward the
        /// cursor.
        /// </summary>
        private void UpdateForWitnessLineChanged(Point3d location)
        {
            Point3d projectedPoint;
            bool getProjectionSucceed = this.GetProjectionPoint(this.Dimension.DimensionPlane.Location, location, out projectedPoint);

            if (!getProjectionSucceed)
            {
                return;
            }

            Line3d line = new Line3d(LinearDimension.StartPoint.Position, LinearDimension.EndPoint.Position);

            double distance = line.distanceTo(projectedPoint);

            Vector3d end2projection = (projectedPoint - LinearDimension.EndPoint.Position);

            // For example, anchors (0,0,0) and (10,0,0), a line direction of (1,0,0) and a
            // projected cursor at (5,-3,0) give a normal of (0,0,-1); a plane normal of (0,0,1) is
            // then 180 degrees away and gets flipped.
            Vector3d normalDirection = -end2projection.crossProduct(line.direction);
            normalDirection.normalize();

            if (Dimension.DimensionPlane.Location.normal.angleTo(normalDirection) > System.Math.PI / 2)
            {
                Dimension.DimensionPlane.Location = new BoundedPlane(Dimension.DimensionPlane.Location.Center, -Dimension.DimensionPlane.Location.normal);
            }

            // The witness direction is the plane normal crossed with the anchor direction, so
            // after the flip above it points toward the cursor, with a length equal to the
            // cursor's distance from the line.
            this.AdjustWitnessLines(distance);
            this.AdjustDimensionLine();

            this.AdjustTextToMiddleOfDimensionLine();

            this.UpdateDisplay();
        }

        /// <summary>
        /// Slides the text along the dimension line: the cursor is projected onto the plane and
        /// then onto the infinite line through the first dimension-line segment.
        /// </summary>
        private void UpdateForTextPositionChanged(Point3d location)
        {
            Point3d projectedPoint;
            bool getProjectionSucceed = this.GetProjectionPoint(this.Dimension.DimensionPlane.Location, location, out projectedPoint);

            if (!getProjectionSucceed)
            {
                return;
            }

            // revert back the tranformate of DimensonLine from translation without rotation.
            // So, the background computation of projectedPoint from mouse is same as origin computation from textProperty.
            LineSeg3d startCurve = this.LinearDimension.DimensionLine.StartCurve as LineSeg3d;
            // Using the infinite line lets the text move past the ends of the dimension line.
            Line3d line = new Line3d(startCurve.pointOnLine, startCurve.direction);

            var destPoint = line.closestPointTo(projectedPoint);

            this.Dimension.DimensionProperties.TextPosition = destPoint;
            this.UpdateDisplay();
        }

        /// <summary>
        /// Adjust the length of witness lines.
        /// </summary>
        /// <param name="length">distance from Dimension line to point.</param>
        private void AdjustWitnessLines(double length)
        {
            Vector3d unitDirection = LinearDimension.EndPoint.Position - LinearDimension.StartPoint.Position;
            unitDirection.normalize();
            var normal = this.Dimension.DimensionPlane.Location.normal;
            // The normal crossed with the anchor direction gives the in-plane perpendicular; for
            // example, normal (0,0,1) and direction (1,0,0) give (0,1,0).
            Vector3d direction2Projection = normal.crossProduct(unitDirection);
            direction2Projection.normalize();

            // add empty space from start/end point of Dimension for better looking
            double gap = this.PixelLengthToWorld(LinearDimension.StartPoint.Position, MINIMUM_GAP_TO_ANCHORPOINT);
            // The code expects at least two witness lines, using the first for the start anchor
            // and the second for the end anchor.
            WitnessLine witnessLine = LinearDimension.WitnessLines.ElementAt(0);
            witnessLine.StartPoint = LinearDimension.StartPoint.Position + gap * direction2Projection;
            witnessLine.EndPoint = witnessLine.StartPoint + direction2Projection * length;

            var endWitnessLine = LinearDimension.WitnessLines.ElementAt(1);      
            endWitnessLine.StartPoint = LinearDimension.EndPoint.Position + gap * direction2Projection;
            endWitnessLine.EndPoint = endWitnessLine.StartPoint + direction2Projection * length;
        }

        /// <summary>
        /// Adjust the length of dimension lines.
        /// </summary>
        private void AdjustDimensionLine()
        {
            WitnessLine firstWitnessLine = LinearDimension.WitnessLines.ElementAt(0);
            WitnessLine endWitnessLine = LinearDimension.WitnessLines.ElementAt(1);

            // set up the first  position of dimension-line.
            Vector3d direction = (firstWitnessLine.EndPoint - firstWitnessLine.StartPoint).normal();
            // For example, witness ends at (0,5,0) and (10,5,0), with 8 pixels equal to 0.8 units,
            // give tails at (0,4.2,0) and (10,4.2,0) and a midpoint of (5,4.2,0).
            Point3d tail = firstWitnessLine.EndPoint - direction * this.PixelLengthToWorld(firstWitnessLine.EndPoint, DEFAULT_WITNESS_TAIL_PIXEL_LENGTH);
            Point3d tailEnd = endWitnessLine.EndPoint - direction * this.PixelLengthToWorld(endWitnessLine.EndPoint, DEFAULT_WITNESS_TAIL_PIXEL_LENGTH);

            // calculate the middle point of dimension line.
            Point3d middle = new Point3d((tail.x + tailEnd.x) / 2, (tail.y + tailEnd.y) / 2, (tail.z + tailEnd.z) / 2);

            this.LinearDimension.DimensionLine.StartCurve = new LineSeg3d(tail, middle);
            this.LinearDimension.DimensionLine.EndCurve = new LineSeg3d(tailEnd, middle);
        }

        /// <summary>
        /// Puts the text at the midpoint of the two points read from the dimension line's start and
        /// end curves, and it runs after AdjustDimensionLine so it uses the updated curves.
        /// </summary>
        private void AdjustTextToMiddleOfDimensionLine()
        {
            Point3d firstPoint = this.LinearDimension.DimensionLine.StartPntOfStartCurve;
            Point3d endPoint = this.LinearDimension.DimensionLine.StartPntOfEndCurve;

            // calculate the middle point of dimension line.
            Point3d middle = new Point3d((firstPoint.x + endPoint.x) / 2, (firstPoint.y + endPoint.y) / 2, (firstPoint.z + endPoint.z) / 2);

            this.Dimension.DimensionProperties.TextPosition = middle;
        }

        /// <summary>
        /// Uses the current view direction so the plane chosen depends on how the model is seen and
        /// where the cursor is.
        /// </summary>
        private BoundedPlane GetAdjustDimensionPlane(Point3d location)
        {
            View currentView = ModelDocument.ActiveModelSheet.Scene.View;

            BoundedPlane result = AnnotativeDimensionUtility.GetAdjustDimensionPlane(LinearDimension, location, currentView.Direction);
            return result;
        }

        /// <summary>
        /// Converts the 30-pixel default length to world units at the given point, so the witness
        /// lines keep the same length on screen at any zoom.
        /// </summary>
        private double GetDefaultWitnessLength(Point3d worldPoint)
        {
            return this.PixelLengthToWorld(worldPoint, DEFAULT_WITNESS_PIXEL_LENGTH);
        }

        /// <summary>
        /// Each call builds a new single-anchor indicator with the current snap visibility and
        /// replaces the indicator stored before.
        /// </summary>
        private void AddStartPointIndicator(AnchorPoint point)
        {
            List<AnchorPoint> points = new List<AnchorPoint> { point };

            PointsModifier modifier = new PointsModifier(this.ModelDocument, points);
            modifier.Enabled = true;
            modifier.ShowSnap(this.mShowSnapView);

            this.AddIndicator(modifier);

            if (this.mOriginStartPntModifer != modifier)
            {
                if (this.mOriginStartPntModifer != null)
                {
                    this.RemoveIndicator(this.mOriginStartPntModifer);
                }

                this.mOriginStartPntModifer = modifier;
            }
        }

        /// <summary>
        /// Does the same as AddStartPointIndicator for the end anchor, and the stored modifier is
        /// what OnMouseDown hides the snap on.
        /// </summary>
        private void AddEndPointIndicator(AnchorPoint point)
        {
            List<AnchorPoint> points = new List<AnchorPoint> { point };

            PointsModifier modifier = new PointsModifier(this.ModelDocument, points);
            modifier.Enabled = true;
            modifier.ShowSnap(this.mShowSnapView);
            this.AddIndicator(modifier);

            if (this.mOriginEndPntModifer != modifier)
            {
                if (this.mOriginEndPntModifer != null)
                {
                    this.RemoveIndicator(this.mOriginEndPntModifer);
                }

                this.mOriginEndPntModifer = modifier;
            }
        }

        private Point3d GetSelectedPointOnLine(PickItem pickItem, Curve3d curve)
        {
            // The snap utility may set mShowSnapView through the ref argument, which controls
            // whether the next indicator shows a snap marker.
            Point3d selectedPoint = AnnotativeDimensionUtility.GetSnapPointOnEdge(ModelDocument, pickItem, curve, ref mShowSnapView);

            return selectedPoint;
        }

        /// <summary>
        /// Destroy the temp.
        /// </summary>
        /// <param name="anchorPoint">The anchor point.</param>
        private void DestroyTempAnchorPoint(AnchorPoint anchorPoint)
        {
            if (anchorPoint == null)
            {
                return;
            }
            
            // Clearing the association detaches the preview anchor from the geometry it was
            // hovering.
            anchorPoint.AssociatedObject = null;

            anchorPoint = null;
        }
        #endregion
    }
}
