/*
 * Drives the interactive creation of an angular dimension between two picked line objects whose
 * curves are straight segments. Picks and clicks become OperationData records that a nested
 * workflow manager stores while it steps from first line, to second line, to text placement, to
 * ready-to-finish, setting the shared AngularDimensionSelectionMode singleton's status at each
 * step. Once both lines are known, their intersection is the vertex: CreateDimension builds the
 * dimension there, and each later mouse move recomputes the witness lines and the two half arcs of
 * the dimension line from the cursor. EndDimension then links the dimension's end points to the
 * picked objects, and temporary point markers shown during picking are removed once the dimension
 * exists or the command ends.
 */
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Selections;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using System;
using System.Linq;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
	public class CommandCreateAngularDimensionInteractor : CommandCreateDimensionInteractor
	{
		/// <summary>
		/// Null whenever Dimension is not an AngularDimension; the layout methods below use it
		/// without a check, after CreateDimension has set Dimension.
		/// </summary>
		private AngularDimension AngularDimension => Dimension as AngularDimension;

		/// <summary>
		/// Screen pixels by which a witness line runs past the dimension arc; PixelLengthToWorld
		/// turns it into world units at the line's end.
		/// </summary>
		private const double DEFAULT_WITNESS_TAIL_PIXEL_LENGTH = 8.0;
		/// <summary>
		/// Screen pixels left open between the witness line's start and the picked geometry.
		/// </summary>
		private const double GAP_FOR_WITNESSLINE = 4.0;

		/// <summary>
		/// One user action: the world point and, for a line pick, the picked object and its segment
		/// in world coordinates. For a text-placement click the pick item is null, Line stays null
		/// and the point is kept as given.
		/// </summary>
		internal class OperationData
		{
			private PathedObject mPickItem;
			private Point3d mPickPoint = Point3d.kOrigin;
			private LineSeg3d mLine;

			public OperationData(Point3d point, PathedObject pickItem)
			{
				mPickPoint = point;
				mPickItem = pickItem;

				if (pickItem != null)
				{
					Line body = pickItem.Object as Line;
					LineSeg3d curve = body.Curve as LineSeg3d;

					// The segment is moved from the object's path into world space so both picked
					// lines can be intersected in one frame.
					Matrix3d transform = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(PickItem);
					var start = transform * curve.start;
					var end = transform * curve.end;
					mLine = new LineSeg3d(start, end);

					// The pick point is snapped onto the infinite line through the segment, so
					// later angle math uses points exactly on the line even when the pick lies
					// past the segment's ends.
					var line = new Line3d(start, end);
					mPickPoint = line.closestPointTo(point);
				}
			}

			public Point3d PickPoint { get { return mPickPoint; } }
			public PathedObject PickItem { get { return mPickItem; } }
			public LineSeg3d Line { get { return mLine; } }
		}

		/// <summary>
		/// The numeric order matters: HandleSelection tests status with &gt; to know that both
		/// lines have been picked.
		/// </summary>
		internal enum WorkflowStatus
		{
			PromptFirstAnchor = 1,
			PromptSecondAnchor,
			PromptTextPosition,
			ReadyForEnd
		}

		/// <summary>
		/// Constructing a manager resets the shared selection-mode status, so the filter expects a
		/// first line again.
		/// </summary>
		internal class CreatingWorkflowManager
		{
			public CreatingWorkflowManager()
			{
				AngularDimensionSelectionMode.Instance.Status = AngularDimensionSelectionStatus.PromptingFirstLineSelection;
			}

			private OperationData mFirstOperation;
			private OperationData mSecondOperation;

			private WorkflowStatus mStatus = WorkflowStatus.PromptFirstAnchor;
			public WorkflowStatus Status { get { return mStatus; } }

			public OperationData FirstOperation { get { return mFirstOperation; } }
			public OperationData SecondOperation { get { return mSecondOperation; } }

			/// <summary>
			/// Stores the operation in the slot for the current step and then advances one step; in
			/// the text-position step the operation itself is dropped and only the step change
			/// counts.
			/// </summary>
			public void Process(OperationData operation)
			{
				switch (mStatus)
				{
					case WorkflowStatus.PromptFirstAnchor:
						mFirstOperation = operation;
						break;
					case WorkflowStatus.PromptSecondAnchor:
						mSecondOperation = operation;
						break;
					case WorkflowStatus.PromptTextPosition:
						break;
					default:
						break;
				}
				PromptToNextStep(mStatus);
			}

			/// <summary>
			/// Recomputed on each access from the infinite lines through both segments. Null until
			/// both lines are picked, and also when intersectWith reports no intersection within
			/// default tolerance, e.g. for parallel lines.
			/// </summary>
			public Point3d? CenterPoint
			{
				get
				{
					if (mFirstOperation == null || mFirstOperation.Line == null)
					{ return null; }
					if (mSecondOperation == null || mSecondOperation.Line == null)
					{ return null; }

					var firstLine = new Line3d(mFirstOperation.Line.start, mFirstOperation.Line.end);
					var secondLine = new Line3d(mSecondOperation.Line.start, mSecondOperation.Line.end);
					var center = Point3d.kOrigin;
					var result = firstLine.intersectWith(secondLine, ref center, Tol.defaultTol);
					if (!result)
					{ return null; }
					return center;
				}
			}

			/// <summary>
			/// Advances First -&gt; Second -&gt; TextPosition -&gt; ReadyForEnd, where ReadyForEnd
			/// stays put. From the second step on the filter status is set so that no further line
			/// is accepted.
			/// </summary>
			private void PromptToNextStep(WorkflowStatus currentStatus)
			{
				switch (currentStatus)
				{
					case WorkflowStatus.PromptFirstAnchor:
						AngularDimensionSelectionMode.Instance.Status = AngularDimensionSelectionStatus.PromptingSecondLineSelction;
						mStatus = WorkflowStatus.PromptSecondAnchor;
						break;
					case WorkflowStatus.PromptSecondAnchor:
						AngularDimensionSelectionMode.Instance.Status = AngularDimensionSelectionStatus.PromptingInvalidSelection;
						mStatus = WorkflowStatus.PromptTextPosition;
						break;
					case WorkflowStatus.PromptTextPosition:
						mStatus = WorkflowStatus.ReadyForEnd;
						AngularDimensionSelectionMode.Instance.Status = AngularDimensionSelectionStatus.PromptingInvalidSelection;
						break;
					case WorkflowStatus.ReadyForEnd:
						break;
					default:
						mStatus = WorkflowStatus.PromptFirstAnchor;
						AngularDimensionSelectionMode.Instance.Status = AngularDimensionSelectionStatus.PromptingFirstLineSelection;
						break;
				}
			}
		}

		/// <summary>
		/// Null outside a begin/end cycle; the event handlers treat null as not creating.
		/// </summary>
		CreatingWorkflowManager mWorkflowManager;
		/// <summary>
		/// The markers currently shown for the first and second pick, kept so a new pick replaces
		/// the old marker and ClearIndicators can remove both.
		/// </summary>
		PointsModifier mOriginStartPntModifer = null;
		PointsModifier mOriginEndPntModifer = null;

		public CommandCreateAngularDimensionInteractor(Application application,
													   ModelDocument document,
													   CommandForModel command)
			: base(application, document, command)
		{
		}

		/// <summary>
		/// A fresh manager discards the picks from any previous dimension.
		/// </summary>
		protected override void BeginDimension()
		{
			base.BeginDimension();
			mWorkflowManager = new CreatingWorkflowManager();

			Creating = true;
			UpdateStatusBarInfo();
		}

		/// <summary>
		/// The picked objects are attached and bounding enabled before base.EndDimension runs; an
		/// end whose pick item is missing keeps no association.
		/// </summary>
		protected override void EndDimension()
		{
			if (mWorkflowManager != null && AngularDimension != null)
			{
				if (mWorkflowManager.FirstOperation != null && mWorkflowManager.FirstOperation.PickItem != null)
				{
					AngularDimension.StartPoint.AssociatedObject = mWorkflowManager.FirstOperation.PickItem;
					AngularDimension.StartPoint.EnableBoundingObject(true);
				}

				if (mWorkflowManager.SecondOperation != null && mWorkflowManager.SecondOperation.PickItem != null)
				{
					AngularDimension.EndPoint.AssociatedObject = mWorkflowManager.SecondOperation.PickItem;
					AngularDimension.EndPoint.EnableBoundingObject(true);
				}
			}
			base.EndDimension();

			mWorkflowManager = null;
			Creating = false;
			UpdateStatusBarInfo();
		}

		/// <summary>
		/// Finishing needs the text-placement click, which moves the workflow to ReadyForEnd.
		/// </summary>
		protected override bool CanFinishCreate => Dimension != null && mWorkflowManager.Status == WorkflowStatus.ReadyForEnd;

		public override void OnResume()
		{
			UpdateStatusBarInfo();

			base.OnResume();
		}

		/// <summary>
		/// Pick markers are removed before the base class ends the interaction.
		/// </summary>
		public override void OnEnd(Interactor.ReasonsForEnding reason)
		{
			ClearIndicators();
			base.OnEnd(reason);
		}

		/// <summary>
		/// A pick is used only while selection is still needed, is a ModelSelection with a pick
		/// item, and passes ValidateSelection.
		/// </summary>
		protected override void OnSelect(SelectionEventContext context)
		{
			if (!NeedSelection)
			{ return; }
			if (context.Selection == null || context.Selection.PathedObject == null)
			{ return; }

			ModelSelection selection = context.Selection as ModelSelection;
			if (selection == null)
			{ return; }

			PickItem item = selection.PickItem;
			if (item == null)
			{ return; }

			PathedObject pathedObject = item.PathedObjectFull;
			if (!ValidateSelection(pathedObject))
			{ return; }

			HandleSelection(new OperationData(item.PointWorld, pathedObject));

			// remove from selection
			ModelDocument.SelectionSet.Remove(pathedObject);
		}

		/// <summary>
		/// Only in the text-placement step does the cursor drive the layout; earlier moves only
		/// reach the base class.
		/// </summary>
		protected override void OnMouseMove(Point3d location)
		{
			base.OnMouseMove(location);

			if (mWorkflowManager == null || mWorkflowManager.Status != WorkflowStatus.PromptTextPosition)
			{ return; }

			UpdateForTextPositionChanged(location);
		}

		/// <summary>
		/// During text placement a click becomes an OperationData without a pick item, which
		/// advances the workflow to ReadyForEnd.
		/// </summary>
		protected override void OnMouseDown(Point3d location)
		{
			base.OnMouseDown(location);

			if (mWorkflowManager == null)
			{ return; }
			if (mWorkflowManager.Status == WorkflowStatus.PromptTextPosition)
			{ HandleSelection(new OperationData(location, null)); }
		}

		/// <summary>
		/// The single filter mode's Status, set by the workflow manager, decides what can be
		/// picked.
		/// </summary>
		protected override System.Collections.Generic.LinkedList<FilterSelectionMode> FilterSelectionModes
		{
			get
			{
				var result = new System.Collections.Generic.LinkedList<FilterSelectionMode>();
				result.AddLast(AngularDimensionSelectionMode.Instance);

				return result;
			}
		}

		/// <summary>
		/// ReadyForEnd shows the same start message as before the first pick.
		/// </summary>
		private void UpdateStatusBarInfo()
		{
			if (mWorkflowManager == null)
			{
				Application.StatusBarText = Resources.StatusBarAngularDimensionStart;
				return;
			}

			switch (mWorkflowManager.Status)
			{
				case WorkflowStatus.PromptFirstAnchor:
				case WorkflowStatus.ReadyForEnd:
					Application.StatusBarText = Resources.StatusBarAngularDimensionStart;
					break;
				case  WorkflowStatus.PromptSecondAnchor:
					Application.StatusBarText = Resources.StatusBarAngularDimensionEnd;
					break;
				case WorkflowStatus.PromptTextPosition:
					Application.StatusBarText = Resources.StatusBarAngularDimensionTextPosition;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// With no manager or no object the pick passes; otherwise the object must be a Line whose
		/// Curve is a LineSeg3d, which OperationData's constructor relies on.
		/// </summary>
		private bool ValidateSelection(PathedObject pathedObject)
		{
			if (mWorkflowManager == null || pathedObject == null)
			{ return true; }

			Line line = pathedObject.Object as Line;
			if (line == null)
			{ return false; }

			LineSeg3d lineSeg = line.Curve as LineSeg3d;
			if (lineSeg == null)
			{ return false; }

			return true;
		}

		/// <summary>
		/// Markers are placed using the status before Process advances it.
		/// </summary>
		private void HandleSelection(OperationData operation)
		{
			if (mWorkflowManager.Status == WorkflowStatus.PromptFirstAnchor)
			{
				AddStartPointIndicator(new AnchorPoint(ModelSheet3D.ModelDocument, operation.PickPoint));
			}
			if (mWorkflowManager.Status == WorkflowStatus.PromptSecondAnchor)
			{
				AddEndPointIndicator(new AnchorPoint(ModelSheet3D.ModelDocument, operation.PickPoint));
			}

			mWorkflowManager.Process(operation);

			// After the second pick the status is PromptTextPosition, so the dimension is built
			// once, guarded by the Dimension null check, and the markers are removed.
			if (mWorkflowManager.Status == WorkflowStatus.PromptTextPosition)
			{
				if (Dimension == null)
				{
					CreateDimension();
				}
				ClearIndicators();
			}

			// On every call past the second-line step, picking is switched off and a no-selection
			// mode is pushed.
			if (mWorkflowManager.Status > WorkflowStatus.PromptSecondAnchor)
			{
				NeedSelection = false;
				PushNoSelectionMode();
			}

			UpdateStatusBarInfo();
		}

		/// <summary>
		/// BeginCreate runs first; the method then returns with no dimension if the sheet or
		/// dimension collection is missing or the lines do not meet. Example: vertex (0,0,0), picks
		/// (2,0,0) and (0,3,0) give unit directions (1,0,0) and (0,1,0), plane normal (0,0,-1),
		/// extension point (3,0,0), arc midpoint about (2.121,2.121,0) and angle pi/2.
		/// </summary>
		private void CreateDimension()
		{
			BeginCreate();

			if (ModelSheet3D == null || ModelSheet3D.Model.ComponentDefinition.Dimensions == null)
			{ return; }

			var center = mWorkflowManager.CenterPoint;
			if (!center.HasValue)
			{ return; }

			Point3d centerPt = mWorkflowManager.CenterPoint.Value;
			Point3d firstPt = mWorkflowManager.FirstOperation.PickPoint;
			Point3d secondPt = mWorkflowManager.SecondOperation.PickPoint;

			var firstNormal = (firstPt - centerPt).normal();
			var secondNormal = (secondPt - centerPt).normal();
			var planeInDirection = secondNormal.crossProduct(firstNormal);
			planeInDirection.normalize();
			var boundedPlane = new BoundedPlane(centerPt, planeInDirection);

			var secondRadius = secondPt.distanceTo(centerPt);
			// A point on the first line's ray at the second pick's radius, so both ends of the
			// initial arc share one radius.
			var extensionPoint = centerPt + firstNormal * secondRadius;// on extension line
			var fakeMiddlePoint = GetMiddlePointOfCircArc(extensionPoint, secondPt, centerPt);

			var anchorFirstPnt = new AnchorPoint(ModelSheet3D.ModelDocument, firstPt);
			var anchorSecondPnt = new AnchorPoint(ModelSheet3D.ModelDocument, secondPt);
			var dimension = new AngularDimension(ModelSheet3D.Model.ComponentDefinition, anchorFirstPnt, anchorSecondPnt, boundedPlane, fakeMiddlePoint, centerPt);
			var angle = firstNormal.angleTo(secondNormal);
			dimension.SetInitialValue(angle);
			dimension.UpdateText();

			ModelSheet3D.Model.ComponentDefinition.Dimensions.Add(dimension);
			this.Dimension = dimension;
		}

		/***************************************************
		given location, calculate dimension line start and end curve
		the start is vertical to start witness line
		the end is vertical to end witness line
		*/
		private void UpdateForTextPositionChanged(Point3d location)
		{
			// Cursor positions projected onto the dimension plane that lie on either picked line
			// are ignored, since the side to measure is then unclear.
			var center = mWorkflowManager.CenterPoint;
			if (!center.HasValue)
			{ return; }

			Point3d projPt;
			bool ret = GetProjectionPoint(Dimension.DimensionPlane.Location, location, out projPt);
			if (!ret)
			{ return; }

			Line3d firstLine = new Line3d(mWorkflowManager.FirstOperation.Line.start, mWorkflowManager.FirstOperation.Line.end);
			if (firstLine.distanceTo(projPt) < Tol.defaultTol.equalPoint)
			{ return; }

			Line3d secondLine = new Line3d(mWorkflowManager.SecondOperation.Line.start, mWorkflowManager.SecondOperation.Line.end);
			if (secondLine.distanceTo(projPt) < Tol.defaultTol.equalPoint)
			{ return; }

			var centerPt = mWorkflowManager.CenterPoint.Value;
			Point3d firstCrossPt = Point3d.kOrigin;
			Point3d secondCrossPt = Point3d.kOrigin;
			// Both ends are placed at the cursor's distance from the vertex; witness lines are
			// updated before the radius check below.
			GetDimensionLineEndpoints(projPt, out firstCrossPt, out secondCrossPt);
			UpdateWitnessLines(firstCrossPt, secondCrossPt);

			var radius1 = firstCrossPt.distanceTo(centerPt);
			var radius2 = Math.Abs(secondCrossPt.distanceTo(centerPt) - radius1);
			// The arcs below assume one radius, so the layout stops if the two ends differ in
			// distance from the vertex by more than tolerance.
			if (radius2 > Tol.defaultTol.equalPoint)
			{
				return;
			}

			var firstNormal = firstCrossPt - centerPt;
			var secondNormal = secondCrossPt - centerPt;
			var planeInDirection = secondNormal.crossProduct(firstNormal);
			// Measured with the reference axis second x first, the same order CreateDimension uses
			// for the plane normal.
			var angle = Vector3d.getAngleBetweenVectors(firstNormal, secondNormal, planeInDirection);
			// The arc is split at its midpoint into two halves built through three points each,
			// and the text sits at that midpoint.
			var middlePoint = GetMiddlePointOfCircArc(firstCrossPt, secondCrossPt, centerPt);
			var firstArcMiddle = GetMiddlePointOfCircArc(firstCrossPt, middlePoint, centerPt);
			var secondArcMiddle = GetMiddlePointOfCircArc(secondCrossPt, middlePoint, centerPt);
			CircArc3d arc1 = new CircArc3d(firstCrossPt, firstArcMiddle, middlePoint);
			CircArc3d arc2 = new CircArc3d(secondCrossPt, secondArcMiddle, middlePoint);

			AngularDimension.DimensionLine.StartCurve = arc1;
			AngularDimension.DimensionLine.EndCurve = arc2;

			AngularDimension.SetInitialValue(angle);
			AngularDimension.DimensionProperties.TextPosition = middlePoint;
			AngularDimension.UpdateText();

			UpdateDisplay();
		}

		/// <summary>
		/// Pushes the chord midpoint out from the center to the radius of startPt, giving the
		/// midpoint of the shorter arc. Example: center origin, ends (3,0,0) and (0,3,0): chord
		/// midpoint (1.5,1.5,0), scaled to radius 3 gives about (2.121,2.121,0).
		/// </summary>
		private Point3d GetMiddlePointOfCircArc(Point3d startPt, Point3d endPt, Point3d centerPt)
		{
			Point3d middlePt = new Point3d((startPt.x + endPt.x) / 2, (startPt.y + endPt.y) / 2, (startPt.z + endPt.z) / 2);
			var v1 = (middlePt - centerPt).normal();
			var radius = startPt.distanceTo(centerPt);
			return centerPt + v1 * radius;
		}

		private void UpdateWitnessLines(Point3d crossPtOnFirstWitnessLine, Point3d crossPtOnSecondWitnessLine)
		{
			var center = mWorkflowManager.CenterPoint;
			if (!center.HasValue)
			{ return; }

			var centerPt = mWorkflowManager.CenterPoint.Value;

			WitnessLine firstWitnessLine = AngularDimension.WitnessLines.ElementAt(0);
			LineSeg3d witnessInfo = GetWitnessLineInfo(mWorkflowManager.FirstOperation.Line, centerPt, crossPtOnFirstWitnessLine);
			UpdateWitnessLine(firstWitnessLine, witnessInfo);

			WitnessLine secondWitnessLine = AngularDimension.WitnessLines.ElementAt(1);
			witnessInfo = GetWitnessLineInfo(mWorkflowManager.SecondOperation.Line, centerPt, crossPtOnSecondWitnessLine);
			UpdateWitnessLine(secondWitnessLine, witnessInfo);
		}

		/********************************
		 by default show a little bit longer than the original witness line <usually longer>
		 Set the startpoint and endpoint with this extendedness
		 However, when user reposition the text to be on top of witness line,
		 need to cancel the 'extendedness'
		*********************************/
		private void UpdateWitnessLine(WitnessLine witnessLine, LineSeg3d line)
		{
			var start = line.start;
			var end = line.end;
			var direction = (end - start).normal();
			if (!start.isEqualTo(end, Tol.defaultTol))
			{
				var length = PixelLengthToWorld(end, DEFAULT_WITNESS_TAIL_PIXEL_LENGTH);
				end = end + direction * length;

				length = PixelLengthToWorld(start, GAP_FOR_WITNESSLINE);
				start = start + direction * length;
			}

			witnessLine.StartPoint = start;
			witnessLine.EndPoint = end;
		}

		/// <summary>
		/// Orders the segment ends so start is the one nearer the vertex along the ray, then spans
		/// from the segment to the arc crossing. Example with vertex at origin and segment
		/// (2,0,0)-(5,0,0): crossing (7,0,0) gives (5,0,0)-(7,0,0); crossing (1,0,0) gives
		/// (2,0,0)-(0,0,0); crossing (3,0,0) gives the point (3,0,0); crossing (-4,0,0) gives
		/// (2,0,0)-(-4,0,0).
		/// </summary>
		private LineSeg3d GetWitnessLineInfo(LineSeg3d lineSeg3d, Point3d centerPt, Point3d crossPt)
		{
			LineSeg3d result = null;
			var midPt = lineSeg3d.evalPoint(0.5);
			var witnessLineVector = midPt - centerPt;
			var normal = witnessLineVector.normal();

			var start = Point3d.kOrigin;
			var end = Point3d.kOrigin;
			if (normal.isCodirectionalTo(lineSeg3d.direction, Tol.defaultTol))
			{
				start = lineSeg3d.evalPoint(0);
				end = lineSeg3d.evalPoint(1);
			}
			else
			{
				start = lineSeg3d.evalPoint(1);
				end = lineSeg3d.evalPoint(0);
			}
			if (!(crossPt - centerPt).isCodirectionalTo(normal, Tol.defaultTol))
			{
				result = new LineSeg3d(start, crossPt);
			}
			else
			{
				if (start.distanceTo(centerPt) >= crossPt.distanceTo(centerPt))
				{
					result = new LineSeg3d(start, centerPt);
				}
				else if (crossPt.distanceTo(centerPt) > end.distanceTo(centerPt))
				{
					result = new LineSeg3d(end, crossPt);
				}
				else
				{
					result = new LineSeg3d(crossPt, crossPt);
				}
			}

			return result;
		}

		/***********************************
		base on center point and first line's center point and second line's center point
		(we are not sure if firstline center point relative to center point is clockwise
		or counter-clockwise)
		find the dimension line's endpoints
		*********************************/
		private void GetDimensionLineEndpoints(Point3d thirdPt, out Point3d firstCrossPt, out Point3d secondCrossPt)
		{
			Point3d centerPt = mWorkflowManager.CenterPoint.Value;

			var middlePointOfFirstLine = mWorkflowManager.FirstOperation.Line.evalPoint(0.5);
			var firstDirection = (middlePointOfFirstLine - centerPt).normal();
			// When a segment's midpoint is the vertex the normalized vector has zero length, so
			// the segment's own direction is used.
			if (firstDirection.length() == 0)
			{
				firstDirection = mWorkflowManager.FirstOperation.Line.direction.normal();
			}

			var middlePointOfSecondLine = mWorkflowManager.SecondOperation.Line.evalPoint(0.5);
			var secondDirection = (middlePointOfSecondLine - centerPt).normal();
			if (secondDirection.length() == 0)
			{
				secondDirection = mWorkflowManager.SecondOperation.Line.direction.normal();
			}

			var textDirection = (thirdPt - centerPt).normal();
			// A negative product means the cursor is not between the two rays, so the second ray
			// is flipped to the opposite side of the vertex.
			if (firstDirection.crossProduct(textDirection).dotProduct(textDirection.crossProduct(secondDirection)) < 0)
			{
				secondDirection = -secondDirection;
			}

			//in case text angle is larger than two direction's angle, swap them
			if (textDirection.angleTo(firstDirection) + textDirection.angleTo(secondDirection) > Math.PI)
			{
				firstDirection = -firstDirection;
				secondDirection = -secondDirection;
			}

			var length = thirdPt.distanceTo(centerPt);
			firstCrossPt = centerPt + firstDirection * length;
			secondCrossPt = centerPt + secondDirection * length;
		}

		/// <summary>
		/// A new one-point modifier is shown, then the previous start marker, if any, is removed
		/// and replaced by it.
		/// </summary>
		private void AddStartPointIndicator(AnchorPoint point)
		{
			System.Collections.Generic.List<AnchorPoint> vertices = new System.Collections.Generic.List<AnchorPoint>();
			vertices.Add(point);

			var modifier = new PointsModifier(ModelDocument, vertices);
			modifier.Enabled = true;

			AddIndicator(modifier);

			if (mOriginStartPntModifer != modifier)
			{
				if (mOriginStartPntModifer != null)
				{
					RemoveIndicator(mOriginStartPntModifer);
				}

				mOriginStartPntModifer = modifier;
			}
		}

		/// <summary>
		/// Same as the start marker, for the second pick's marker.
		/// </summary>
		private void AddEndPointIndicator(AnchorPoint point)
		{
			System.Collections.Generic.List<AnchorPoint> vertices = new System.Collections.Generic.List<AnchorPoint>();
			vertices.Add(point);

			var modifier = new PointsModifier(ModelDocument, vertices);
			modifier.Enabled = true;

			AddIndicator(modifier);

			if (mOriginEndPntModifer != modifier)
			{
				if (mOriginEndPntModifer != null)
				{
					RemoveIndicator(mOriginEndPntModifer);
				}

				mOriginEndPntModifer = modifier;
			}
		}

		/// <summary>
		/// Fields are nulled after removal, so repeated calls remove nothing twice.
		/// </summary>
		private void ClearIndicators()
		{
			if (mOriginStartPntModifer != null)
			{
				RemoveIndicator(mOriginStartPntModifer);
				mOriginStartPntModifer = null;
			}

			if (mOriginEndPntModifer != null)
			{
				RemoveIndicator(mOriginEndPntModifer);
				mOriginEndPntModifer = null;
			}
		}
	}
}
