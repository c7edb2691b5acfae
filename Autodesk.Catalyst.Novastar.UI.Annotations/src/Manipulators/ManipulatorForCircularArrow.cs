/*
 * Lets the user edit a CircularArrow interactively through two modifiers: one for resize and
 * control-point handles, and one for moving the arrow. OnBegin enables both modifiers when
 * CanOperate is set and subscribes the drag and keyboard handlers; OnEnd undoes both steps. Each
 * drag-begin handler opens a document-level undo transaction and a per-arrow TransactionForArrow,
 * records snapshots of the arrow, and repeats the same call on every other
 * ManipulatorForCircularArrow in Document.Manipulators. Drag-move handlers compute new values from
 * those snapshots, so a begin must come before any move. Drag-end handlers commit both
 * transactions, and Escape aborts the document transaction while one is open.
 */
using System ;
using System.Collections.Generic ;
using System.Drawing ;
using System.Windows.Forms ;

using Autodesk.Catalyst.Components.Annotations.Events ;
using Autodesk.Catalyst.Components.Annotations.Objects ;
using Autodesk.Catalyst.Components.Annotations.Transactions ;
using Autodesk.Catalyst.Components.Core.Math ;
using Autodesk.Catalyst.Components.Core.Utility ;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Events ;
using Autodesk.Catalyst.Components.Framework.Objects ;
using Autodesk.Catalyst.Components.Interfaces.Display ;
using Autodesk.Catalyst.Components.Model.Objects ;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects ;
using Ann =  Autodesk.Catalyst.Novastar.UI.Annotations;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;
using View = Autodesk.Catalyst.Components.Display.Common.View;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators
{
	public class ManipulatorForCircularArrow : Manipulator
	{
		#region Constructor
		/// <summary>
		/// Both modifiers wrap the same arrow and document; neither is enabled here, since OnBegin
		/// does that only when CanOperate is true.
		/// </summary>
		public ManipulatorForCircularArrow(CircularArrow arrow) : base(arrow.Document)
		{
			mArrow = arrow;
			mArrowModifier = new CircularArrowModifier(arrow.Document, arrow);

			mDragModifier  = new DragModifier(arrow.Document, arrow);
		}
		#endregion

		/// <summary>
		/// Read in both OnBegin and OnEnd, so changing it between those calls leaves the modifiers'
		/// Enabled state as OnBegin set it.
		/// </summary>
		public bool CanOperate
		{
			get
			{
				return mCanOperate ;
			}

			set
			{
				mCanOperate = value ;
			}
		}

		#region Event Handling
		/// <summary>
		/// Each call adds another delegate to every event, so it must be paired one-to-one with
		/// UnAdvise, or the handlers run once per extra subscription.
		/// </summary>
		private void Advise()
		{
			mArrow.ArrowEvents.OnPositionUpdated += ArrowEvents_OnPositionUpdated;

			mArrowModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin;
			mArrowModifier.ModifierEvents.OnModifierEventDragEnd   += ModifierEvents_OnModifierEventDragEnd;
			mArrowModifier.ModifierEvents.OnModifierEventDragMove  += ModifierEvents_OnModifierEventDragMove;
            
			mDragModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin_mDragModifier;
			mDragModifier.ModifierEvents.OnModifierEventDragEnd   += ModifierEvents_OnModifierEventDragEnd_mDragModifier;
            mDragModifier.ModifierEvents.OnModifierEventDragMove  += ModifierEvents_OnModifierEventDragMove_mDragModifier;

			// This is the application-wide keyboard event, so Escape pressed anywhere reaches this
			// manipulator while it is subscribed.
			mArrow.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += KeyboardEvents_OnKeyboardEventKeyDown ;
		}
        /// <summary>
        /// Removes exactly the delegates Advise added; the two lists must stay in step when
        /// handlers are added or renamed.
        /// </summary>
        private void UnAdvise()
		{
			mArrow.ArrowEvents.OnPositionUpdated -= ArrowEvents_OnPositionUpdated;

			mArrowModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin;
			mArrowModifier.ModifierEvents.OnModifierEventDragEnd   -= ModifierEvents_OnModifierEventDragEnd;
			mArrowModifier.ModifierEvents.OnModifierEventDragMove  -= ModifierEvents_OnModifierEventDragMove;

			mDragModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin_mDragModifier;
			mDragModifier.ModifierEvents.OnModifierEventDragEnd   -= ModifierEvents_OnModifierEventDragEnd_mDragModifier;
			mDragModifier.ModifierEvents.OnModifierEventDragMove  -= ModifierEvents_OnModifierEventDragMove_mDragModifier;

			mArrow.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= KeyboardEvents_OnKeyboardEventKeyDown ;

		}
		#endregion


		#region ReSize
		private bool CanResize()
		{
			return true ;
		}
		#endregion
        
        /// <summary>
        /// Only the resize modifier is exposed; the drag modifier is reached only through the
        /// handlers wired in Advise.
        /// </summary>
        public override Modifier Modifier 
        {
            get
            {
                return mArrowModifier ;
            }
        }
      
		/// <summary>
		/// Subscription happens whether or not CanOperate is set; only enabling the modifiers
		/// depends on it.
		/// </summary>
		public override void OnBegin()
		{
            if (mCanOperate)
            {
                mArrowModifier.Enabled = true;
                mDragModifier.Enabled = true;
            }

			Advise();
		}

		/// <summary>
		/// Only the resize modifier is suspended; the drag modifier is left untouched.
		/// </summary>
		public override void OnSuspend()
		{
			mArrowModifier.OnSuspend(true) ;
		}

		public override void OnResume()
		{
			mArrowModifier.OnResume() ;
			if(mArrowModifier.Enabled)
			{
				// When the modifier is enabled, its handles are redrawn (kDraw) and the document
				// repainted so they show again after the resume.
				TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mArrowModifier);
				DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.kDraw);
				path.Object.GraphicsFactory.Update(request);
				
				Document.Draw();
			}
		}

		public override void OnEnd()
		{
            // Handlers are removed before the modifiers are disabled.
            UnAdvise();
            if (CanOperate)
            {
                mArrowModifier.Enabled = false;
                mDragModifier.Enabled = false;
            }
		}

		#region Event Handling

        #region Modifier Event Handling
        // Arrow's modifier
        private void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            // The current deltas are applied to this arrow, then the same deltas are sent to every
            // other circular-arrow manipulator in the document, so they all resize together.
            ReSizeDragMove(mArrowModifier.SizeDelta, mArrowModifier.PositionDelta, mArrowModifier.OperatingIdentify);
			ForwardReSizeDragMove(mArrowModifier.SizeDelta, mArrowModifier.PositionDelta, mArrowModifier.OperatingIdentify);
        }

        private void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
			// The per-arrow transactions of this and the other manipulators are committed before
			// the document transaction ends, so they finish inside it.
			Document.Application.CommandManager.UpdateUI();

			ReSizeDragEnd();
			ForwardReSizeDragEnd();

			DocumentEndTransaction();
        }

        private void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
			// The document transaction is opened first, so the per-arrow transactions started by
			// ReSizeDragBegin begin inside it.
			DocumentBeginTransaction(UNDOFORSIZE);

            ReSizeDragBegin();
            ForwardReSizeDragBegin();
		}

		// Position
		private void ModifierEvents_OnModifierEventDragBegin_mDragModifier(ModifierEventDragContext context)
		{
			// Same sequence as the resize handler, but recorded under the reposition undo label.
			DocumentBeginTransaction(UNDOFORPOSITION);

			PositionDragBegin(context);
			ForwardPositionDragBegin(context);
		}

		private void ModifierEvents_OnModifierEventDragMove_mDragModifier(ModifierEventDragContext context)
		{
			PositionDragMove(context);
			ForwardPositionDragMove(context);
		}

		private void ModifierEvents_OnModifierEventDragEnd_mDragModifier(ModifierEventDragContext context)
		{
			PositionDragEnd();
			ForwardPositionDragEnd();

            DocumentEndTransaction();
		}
        #endregion

		private void ArrowEvents_OnPositionUpdated(ArrowEventContext context)
		{
		}

		/// <summary>
		/// Only the document-level transaction is aborted; this handler leaves mArrowTransaction
		/// and mIsDraging as they are until a drag-end handler runs.
		/// </summary>
		private void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
		{
			if(context.KeyEventArgs.KeyCode == Keys.Escape && mDocumentTransactionBegun)
			{
				DocumentAbortTransaction();
			}
		}

        /// <summary>
        /// Skips this instance and any manipulator of another type; each remaining one applies the
        /// same deltas against its own drag-begin snapshots.
        /// </summary>
        internal void ForwardReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, ArrowModifierComponent.Identify operatingId)
        {
            foreach (Manipulator m in Document.Manipulators)
            {
                if (m is ManipulatorForCircularArrow && m != this)
                {
                    (m as ManipulatorForCircularArrow).ReSizeDragMove(sizeDelta, positionDelta, operatingId);
                }
            }
        }

        /// <summary>
        /// Control-point handles set the matching control point to its drag-begin value plus
        /// sizeDelta, clamped to half the modifier size on each axis, and refresh the modifier
        /// geometry. All other handles resize the whole arrow through UpdateSize.
        /// </summary>
        internal void ReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, ArrowModifierComponent.Identify operatingId)
        {
            if( operatingId == ArrowModifierComponent.Identify.TailInner ||
                operatingId == ArrowModifierComponent.Identify.HeadInner ||
                operatingId == ArrowModifierComponent.Identify.MidPointInner ||
                operatingId == ArrowModifierComponent.Identify.Tip ||
                operatingId == ArrowModifierComponent.Identify.HeadExtentInner)
            {
                // HeadInner has no branch of its own below, so it keeps this head snapshot.
                Point2d preValue = mDragBeginTransHeadPos ;
                if (operatingId == ArrowModifierComponent.Identify.TailInner)
                {
                    preValue = mDragBeginTransTailPos;
                }
                else if (operatingId == ArrowModifierComponent.Identify.MidPointInner)
                {
                    preValue = mDragBeginTransMidPntPos;
                }
                else if (operatingId == ArrowModifierComponent.Identify.Tip)
                {
                    preValue = mDragBeginTipPos;
                }
                else if (operatingId == ArrowModifierComponent.Identify.HeadExtentInner)
                {
                    preValue = mDragBeginHeadExtentInnerPos;
                }

                // Either branch keeps the value between minus and plus half the width. With Width
                // 100, a start of 30 plus a delta of 40 gives 70, clamped to 50. With Width -100,
                // 70 fails the first test (70 <= -50) and is cut to 50 by the second.
                float distanceX = (float)(preValue.x + sizeDelta.x);
                if (mArrowModifier.Size.Width < 0)
                {
					if (distanceX <= mArrowModifier.Size.Width / 2)
					{
						distanceX = mArrowModifier.Size.Width / 2 ;
					}

					if(distanceX > -mArrowModifier.Size.Width / 2)
					{
						distanceX = - mArrowModifier.Size.Width / 2 ;
					}
                }
                else
                {
					if ( System.Math.Abs(distanceX) >= mArrowModifier.Size.Width / 2)
					{
						if(distanceX > 0)
							distanceX = mArrowModifier.Size.Width / 2 ;
						else
							distanceX = -mArrowModifier.Size.Width / 2;
					}
                }


                // Same clamp as for X, using the modifier height.
                float distanceY = (float)(preValue.y + sizeDelta.y);
                if (mArrowModifier.Size.Height < 0)
                {
                    if (distanceY <= mArrowModifier.Size.Height / 2)
                    {
						distanceY = mArrowModifier.Size.Height / 2 ;
                    }

                    if (distanceY > - mArrowModifier.Size.Height / 2)
                    {
						distanceY = - mArrowModifier.Size.Height / 2 ;
                    }
                }
                else
                {
					if (System.Math.Abs(distanceY) >= mArrowModifier.Size.Height / 2)
					{
						if(distanceY > 0)
							distanceY = mArrowModifier.Size.Height / 2;
						else
							distanceY =  -mArrowModifier.Size.Height / 2;
					}

                }

                // Despite its name, this is the clamped new control-point location measured from
                // the snapshot, not a delta.
                Point2d deltaPosition = new Point2d(distanceX, distanceY);
                if (operatingId == ArrowModifierComponent.Identify.TailInner)
				{
					mArrow.UpdateData(deltaPosition, CircularArrow.ControlPoints.ControlPointType.kTail);
				}
				else if (operatingId == ArrowModifierComponent.Identify.HeadInner)
				{
					mArrow.UpdateData(deltaPosition, CircularArrow.ControlPoints.ControlPointType.kHead);
				}
				else if (operatingId == ArrowModifierComponent.Identify.MidPointInner)
				{
					mArrow.UpdateData(deltaPosition, CircularArrow.ControlPoints.ControlPointType.kMid);
				}
				else if (operatingId == ArrowModifierComponent.Identify.Tip)
				{
					mArrow.UpdateData(deltaPosition, CircularArrow.ControlPoints.ControlPointType.kTip);
				}
				else if (operatingId == ArrowModifierComponent.Identify.HeadExtentInner)
				{
					mArrow.UpdateData(deltaPosition, CircularArrow.ControlPoints.ControlPointType.kHeadExtent);
				}

                // Returns at once, so control-point drags never reach UpdateSize.
                UpdateModifier(UpdateFlags.kGeometry);
                return;
            }
            else
            {
                // The active components are captured before resizing; if UpdateSize changes them,
                // the modifier is redrawn (kDraw) rather than only having its geometry updated.
                ModifierComponents activeComponents = mArrowModifier.ActiveComponents;
                UpdateSize(sizeDelta, positionDelta, operatingId);
                if (mArrowModifier.ActiveComponents != activeComponents)
                {
                    UpdateModifier(UpdateFlags.kDraw);
                    return;
                }
            }
            UpdateModifier(UpdateFlags.kGeometry);
        }

        /// <summary>
        /// Edge handles pass the deltas unchanged; every other handle first has them made
        /// proportional by AdjustToKeepAspectRatio.
        /// </summary>
        private void UpdateSize(Vector2d sizeDelta, Vector2d positionDelta, ArrowModifierComponent.Identify operatingId)
        {
            switch (operatingId)
            {
				case ArrowModifierComponent.Identify.Top:      break;
				case ArrowModifierComponent.Identify.Bottom:   break;
				case ArrowModifierComponent.Identify.Left:     break;        
				case ArrowModifierComponent.Identify.Right:    break;
                default:
                    {
                        AdjustToKeepAspectRatio(ref sizeDelta, ref positionDelta, operatingId);
                    }
                    break;
            }

			// Edge and corner handles also shift the arrow's origin. The delta is turned into world space
			// with the arrow's transform and added to the position saved at drag begin.
			switch (operatingId)
			{
				case ArrowModifierComponent.Identify.Top:
				case ArrowModifierComponent.Identify.Bottom:
				case ArrowModifierComponent.Identify.Left:
				case ArrowModifierComponent.Identify.Right:
				case ArrowModifierComponent.Identify.TopLeft:
				case ArrowModifierComponent.Identify.TopRight:
				case ArrowModifierComponent.Identify.BottomLeft:
				case ArrowModifierComponent.Identify.BottomRight:
					{
						Vector3d deltaPosition = new Vector3d(positionDelta.x, positionDelta.y, 0);
						deltaPosition = mArrow.Transform * deltaPosition;

						Point3d newPosition = mDragBeginPos + deltaPosition;
						mArrow.Position = newPosition;
					}
					break;

				default:
					break;
			}

            // The new size always comes from the drag-begin size plus the total delta, so repeated
            // move events do not build up rounding error in the size.
            float newWidth  = (float)(mDragBeginSize.Width + sizeDelta.x);
            float newHeight = (float)(mDragBeginSize.Height + sizeDelta.y);

			float boundingBoxWidth  = mArrow.BoundingBox.Width;
			float boundingBoxHeight = mArrow.BoundingBox.Height;

            // The ratios compare the new size with the current bounding box, not the drag-begin
            // one, so each is a step factor. With a begin width of 100, a delta of 10 gives
            // 110/100 = 1.1, and a later delta of 20 gives 120/110. Float division by a zero box
            // dimension gives infinity or NaN; it does not throw.
            float widthRatio = newWidth / boundingBoxWidth;
            float heightRatio = newHeight / boundingBoxHeight;
			mArrow.UpdateHeadInfo(widthRatio, heightRatio);

			mArrow.BoundingBox = new SizeF(newWidth, newHeight);
			// Radius and major width scale by the width factor only, so over the whole drag they
			// grow by the total width ratio.
			mArrow.MajorRadius *= widthRatio;
			mArrow.MajorWidth *= widthRatio;
        }

        /// <summary>
        /// Makes sizeDelta keep the width-to-height ratio of the drag-begin size. For corner
        /// handles it also makes positionDelta proportional to that ratio: TopLeft and BottomRight
        /// use the negated ratio, which gives their x and y opposite signs, while TopRight and
        /// BottomLeft keep the same signs.
        /// </summary>
        private void AdjustToKeepAspectRatio(ref Vector2d sizeDelta, ref Vector2d positionDelta, ArrowModifierComponent.Identify operatingId)
        {
            float whRatio = mDragBeginSize.Width / mDragBeginSize.Height;

            SizeF orignalSize = new SizeF((float)sizeDelta.x, (float)sizeDelta.y);
            // Ratio 2 with a delta of (10, 3) becomes (10, 5), and a delta of (4, 3) becomes (6,
            // 3).
            orignalSize = ComputerSizeUsingAspectRatioExpand(whRatio, orignalSize);
            sizeDelta.x = orignalSize.Width;
            sizeDelta.y = orignalSize.Height;

            SizeF orignalPosision = new SizeF((float)positionDelta.x, (float)positionDelta.y);

            // With ratio -2, a position delta of (4, 3) becomes (-6, 3); with ratio 2 it becomes
            // (6, 3).
            float positionRatio = whRatio;
     
			bool keepAspectRatioForResize = false;
            switch (operatingId)
            {
                case ArrowModifierComponent.Identify.TopLeft:
                case ArrowModifierComponent.Identify.BottomRight:
                    keepAspectRatioForResize = true;
                    positionRatio = -whRatio;
                    break;
                case ArrowModifierComponent.Identify.TopRight:
                case ArrowModifierComponent.Identify.BottomLeft:
					keepAspectRatioForResize = true;
					break;
				default:
					break;
            }

			// Handles that are neither corners nor edges get a proportional size delta, but their
			// position delta is left unchanged.
			if(keepAspectRatioForResize)
			{
				orignalPosision = ComputerSizeUsingAspectRatioExpand(positionRatio, orignalPosision);
            
				positionDelta.x = orignalPosision.Width;
				positionDelta.y = orignalPosision.Height;
			}
        }

        /// <summary>
        /// Keeps the component that is larger relative to the ratio and derives the other from it,
        /// so the result fits the ratio and covers the input. The derived component takes its sign
        /// from the kept one divided by the ratio. A zero height always keeps the width.
        /// </summary>
        private SizeF ComputerSizeUsingAspectRatioExpand(float whRatio, SizeF orignalSize)
        {
            float width = orignalSize.Width;
            float height = orignalSize.Height;

            if (orignalSize.Height == 0)
            {
                return new SizeF(orignalSize.Width, width / whRatio);
            }

            float curWhRatio = ((float)(orignalSize.Width)) / orignalSize.Height;
            if (System.Math.Abs(curWhRatio) > System.Math.Abs(whRatio))
            {
                height = width / whRatio;
            }
            else
            {
                width = height * whRatio;
            }

            return new SizeF(width, height);
        }

        /// <summary>
        /// BeginTransaction does nothing if a per-arrow transaction is already open. The position,
        /// bounding box and five control points saved here are the bases that ReSizeDragMove and
        /// UpdateSize add deltas to.
        /// </summary>
        internal void ReSizeDragBegin()
        {
            BeginTransaction();
            mIsDraging = true;
            mDragBeginPos = mArrow.Position;
            mDragBeginSize = mArrow.BoundingBox;

            CircularArrow.ControlPoints controlPoints = mArrow.GetControlPoints();
            mDragBeginTransHeadPos = controlPoints.Head;
            mDragBeginTransTailPos = controlPoints.Tail;
            mDragBeginTransMidPntPos = controlPoints.Mid;
            mDragBeginTipPos = controlPoints.Tip;
            mDragBeginHeadExtentInnerPos = controlPoints.HeadExtent;
        }

        internal void ForwardReSizeDragBegin()
        {
            foreach (Manipulator m in Document.Manipulators)
            {
                if (m is ManipulatorForCircularArrow && m != this)
                {
                    (m as ManipulatorForCircularArrow).ReSizeDragBegin();
                }
            }
        }

        /// <summary>
        /// The arrow's geometry is rebuilt once at the end of the drag, before the per-arrow
        /// transaction is committed.
        /// </summary>
        internal void ReSizeDragEnd()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mArrow);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.kGeometry);
            path.Object.GraphicsFactory.Update(request);

            mIsDraging = false;

            EndTransaction();
        }

        /// <summary>
        /// Only other circular-arrow manipulators are called, and each one commits its own
        /// transaction.
        /// </summary>
        internal void ForwardReSizeDragEnd()
        {
            foreach (Manipulator m in Document.Manipulators)
            {
                if (m is ManipulatorForCircularArrow && m != this)
                {
                    (m as ManipulatorForCircularArrow).ReSizeDragEnd();
                }
            }
        }

        /// <summary>
        /// Does nothing while the modifier or its graphics cache is null.
        /// </summary>
        private void UpdateModifier(UpdateFlags flag)
        {
            if (mArrowModifier != null && mArrowModifier.GraphicsCache != null)
            {
                TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mArrowModifier);
                DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(path, flag);
                path.Object.GraphicsFactory.Update(request);
            }
        }

        /// <summary>
        /// Casts a ray from the mouse, maps it into the arrow's local space with the inverse
        /// transform, and stores where it hits the local XY plane as the drag start point. If the
        /// ray misses the plane, the previous start point stays.
        /// </summary>
        internal void PositionDragBegin(ModifierEventDragContext context)
        {
            BeginTransaction();
            mIsDraging = true;

            ModelSheet currentSheet = Document.ActiveSheet as ModelSheet;
            View currentView = currentSheet.Scene.View;


			// PositionDragMove inverts this saved matrix, not the current mArrow.Transform, so
			// every move maps the mouse into the frame the arrow had at drag begin.
			mTransform = mArrow.Transform;

			Matrix3d localTransform = new Matrix3d(mTransform) ;
			Matrix3d inverseLocalTransform = new Matrix3d(localTransform);
			inverseLocalTransform.invert();

			ModelWindow defaultWindow = Document.DefaultWindow as ModelWindow;
			Ray3d ray = defaultWindow.GetRayFromDevice(new Point2d(context.DragEventContext.MouseEventContext.MouseEventArgs.Location));
			Ray3d localRay = (Ray3d)ray.transformBy(inverseLocalTransform);

			Point3d intersectPoint = Point3d.kOrigin;
			Plane plane = Plane.kXYPlane;
			if (localRay.intersectWith(plane, ref intersectPoint, Tol.defaultTol))
            {
                mDragBeginLocalPos = intersectPoint;
            }

            mDragBeginPos = mArrow.Position;
            // Resetting the direction lets the first non-zero movement of this drag pick the axis.
            mDragDirection = ArrowDirection.Unset;
        }

        internal void ForwardPositionDragBegin(ModifierEventDragContext context)
        {
            foreach (Manipulator m in Document.Manipulators)
            {
                if (m is ManipulatorForCircularArrow && m != this)
                {
                    (m as ManipulatorForCircularArrow).PositionDragBegin(context);
                }
            }
		}

        /// <summary>
        /// Maps the mouse onto the local plane the same way as at drag begin, then moves the arrow
        /// from its drag-begin position by the mouse offset along a single local axis.
        /// </summary>
        internal void PositionDragMove(ModifierEventDragContext context)
        {
            ModelSheet currentSheet = Document.ActiveSheet as ModelSheet;
            View currentView = currentSheet.Scene.View;

            ModelWindow defaultWindow = Document.DefaultWindow as ModelWindow;
            Ray3d ray = defaultWindow.GetRayFromDevice(new Point2d(context.DragEventContext.MouseEventContext.MouseEventArgs.Location));
			Matrix3d inverseLocalTransform = new Matrix3d(mTransform) ;
			inverseLocalTransform.invert();
            Ray3d localRay = (Ray3d)ray.transformBy(inverseLocalTransform);

			Plane plane = Plane.kXYPlane;
			Point3d intersectPoint = Point3d.kOrigin;
			if (localRay != null && localRay.intersectWith(plane, ref intersectPoint))
			{
				Point2d localPrePos = new Point2d(mDragBeginLocalPos.x, mDragBeginLocalPos.y);
				Point2d localCurPos = new Point2d(intersectPoint.x, intersectPoint.y);
				
				Vector2d deltaMove = localCurPos - localPrePos;
				
				Vector2d axisX = Vector2d.kAxisX;
				Vector2d axisY = Vector2d.kAxisY;
				// The axis is locked once per drag on the first non-zero delta; ties go to Y. A
				// first delta of (5, 2) locks X, and a later delta of (3, 8) then moves the arrow
				// by (3, 0).
				if (mDragDirection == ArrowDirection.Unset && !deltaMove.Equals(Vector2d.kZeroVec))
				{
					double axisXDistance = System.Math.Abs(deltaMove.dotProduct(axisX));
					double axisYDistance = System.Math.Abs(deltaMove.dotProduct(axisY));

					if(axisXDistance > axisYDistance)
					{
						mDragDirection = ArrowDirection.X;
					}
					else
					{
						mDragDirection = ArrowDirection.Y;
					}
				}

				Vector2d adsorptionDeltaMove = deltaMove;
				if(mDragDirection == ArrowDirection.X)
				{
					adsorptionDeltaMove = deltaMove.dotProduct(axisX) * axisX;
				}
				else
				{
					// While the direction is still Unset the delta is zero, so projecting it onto
					// Y here also gives zero.
					adsorptionDeltaMove = deltaMove.dotProduct(axisY) * axisY;
				}

				Vector3d localDeltaMove = new Vector3d(adsorptionDeltaMove.x, adsorptionDeltaMove.y, 0);
				// The local offset is turned into world space with the arrow's current transform
				// and added to the drag-begin position, not the previous one.
				localDeltaMove = mArrow.Transform * localDeltaMove;

				Point3d newPosition = mDragBeginPos + localDeltaMove;
				mArrow.Position = newPosition;

			}
            // The refresh runs even when the ray misses the plane and the position is unchanged.
            UpdatePositionForModifier();
        }

        internal void ForwardPositionDragMove(ModifierEventDragContext context)
        {
            foreach (Manipulator m in Document.Manipulators)
            {
                if (m is ManipulatorForCircularArrow && m != this)
                {
                    (m as ManipulatorForCircularArrow).PositionDragMove(context);
                }
            }
        }

        internal void PositionDragEnd()
        {
            mIsDraging = false;
			// Clearing the direction here as well as at drag begin leaves no stale axis lock
			// between drags.
			mDragDirection = ArrowDirection.Unset ;

            EndTransaction();
        }

        internal void ForwardPositionDragEnd()
        {
            // The manipulators are copied into a list first, so changes made to
            // Document.Manipulators while the loop runs do not affect it.
            List<Manipulator> list = new List<Manipulator>();
            foreach (Manipulator m in Document.Manipulators)
            {
                list.Add(m);
            }

            foreach (Manipulator m in list)
            {
                if (m is ManipulatorForCircularArrow && m != this)
                {
                    (m as ManipulatorForCircularArrow).PositionDragEnd();
                }
            }
        }

        /// <summary>
        /// Arrow geometry is rebuilt first, then the modifier geometry, then the document is
        /// repainted.
        /// </summary>
        internal void UpdatePositionForModifier()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(mArrow);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.kGeometry);
            path.Object.GraphicsFactory.Update(request);

			UpdateModifier(UpdateFlags.kGeometry);

            Document.Draw();
        }

        /// <summary>
        /// Chooses the undo command by comparing commandName with the two resource labels. An
        /// unknown name, or a document that is not an IllustrationDocument, opens nothing and
        /// leaves mDocumentTransactionBegun false.
        /// </summary>
        private void DocumentBeginTransaction(string commandName)
        {
            IllustrationDocument doc = mArrow.Document as IllustrationDocument;
            if (doc != null)
            {
                if (commandName == UNDOFORPOSITION)
                {
					doc.BeginTransaction(mArrow.Application.CommandManager.Commands[Novastar.UI.Annotations.PlugIn.Globals.CommandArrowPosition], true);
                }
                else if (commandName == UNDOFORSIZE)
                {
					doc.BeginTransaction(mArrow.Application.CommandManager.Commands[Novastar.UI.Annotations.PlugIn.Globals.CommandReSize], true);
				}
				else
				{
					return ;
				}

                mDocumentTransactionBegun = true;
            }
        }
        /// <summary>
        /// Clears the flag before ending, so the Escape handler no longer sees an open transaction.
        /// </summary>
        private void DocumentEndTransaction()
        {
            IllustrationDocument doc = mArrow.Document as IllustrationDocument;
            if (doc != null)
            {
                mDocumentTransactionBegun = false;
                doc.EndTransaction();
            }
        }

        /// <summary>
        /// Called only from the Escape handler, and only when mDocumentTransactionBegun is true.
        /// </summary>
        private void DocumentAbortTransaction()
        {
            IllustrationDocument doc = mArrow.Document as IllustrationDocument;
            if (doc != null)
            {
                mDocumentTransactionBegun = false;
                doc.AbortTransaction();
            }
        }

        /// <summary>
        /// Allows at most one open per-arrow transaction. The resize and position paths share it,
        /// and a second begin is ignored until EndTransaction commits it.
        /// </summary>
        private void BeginTransaction()
        {
            TransactionManager transactionManager = mArrow.Application.TransactionManager;

            if (mArrowTransaction != null)
            {
                return;
            }

            mArrowTransaction = new TransactionForArrow(transactionManager, mArrow);

            transactionManager.StartTransaction(mArrow.Document, mArrowTransaction);
        }

        /// <summary>
        /// Committing and clearing the field lets the next drag begin open a new transaction; it
        /// does nothing when none is open.
        /// </summary>
        private void EndTransaction()
        {
            if (mArrowTransaction == null)
            {
                return;
            }

            mArrowTransaction.Commit();

            mArrowTransaction = null;
        }

		/// <summary>
		/// Compared by string value in DocumentBeginTransaction, so if both resources held the same
		/// text, the reposition command would be chosen.
		/// </summary>
		public static readonly string UNDOFORPOSITION = Ann.Properties.Resources.UndoReposition ;
        public static readonly string UNDOFORSIZE = Ann.Properties.Resources.UndoReSize ;
		#endregion

		#region Member Variables
        /// <summary>
        /// True by default, so a new manipulator enables its modifiers in OnBegin unless told
        /// otherwise.
        /// </summary>
        private bool mCanOperate = true;

        private CircularArrowModifier mArrowModifier = null;

		private DragModifier mDragModifier = null;

		private bool mIsDraging = false;
		internal enum ArrowDirection
		{
			X,
			Y,
			Unset
		}

		/// <summary>
		/// Holds the axis lock for the current position drag; Unset means no non-zero movement has
		/// been seen yet.
		/// </summary>
		private ArrowDirection mDragDirection = ArrowDirection.Unset;

		private CircularArrow mArrow;
		private bool mDocumentTransactionBegun = false;
        private TransactionForArrow mArrowTransaction = null;
        /// <summary>
        /// Arrow position at drag begin; both resize and position moves add their world-space
        /// offsets to it.
        /// </summary>
        private Point3d mDragBeginPos = Point3d.kOrigin;
        /// <summary>
        /// Local-space point under the mouse at drag begin; PositionDragMove measures the offset
        /// from here.
        /// </summary>
        private Point3d mDragBeginLocalPos = Point3d.kOrigin;
        private Point2d mDragBeginTransPos = Point2d.kOrigin;
        /// <summary>
        /// Size.Empty converts to a zero-sized SizeF, so AdjustToKeepAspectRatio gets a zero height
        /// until a resize drag begin sets this.
        /// </summary>
        private SizeF mDragBeginSize = Size.Empty ;
        /// <summary>
        /// Arrow transform saved at position drag begin; resize drags do not update it.
        /// </summary>
        private Matrix3d mTransform = Matrix3d.Identity;
        /// <summary>
        /// Control-point snapshots taken in ReSizeDragBegin; ReSizeDragMove adds sizeDelta to the
        /// one that matches the handle being dragged.
        /// </summary>
        private Point2d mDragBeginTransTailPos = Point2d.kOrigin;
        private Point2d mDragBeginTransHeadPos = Point2d.kOrigin;
        private Point2d mDragBeginTransMidPntPos = Point2d.kOrigin;
        private Point2d mDragBeginTipPos = Point2d.kOrigin;
        private Point2d mDragBeginHeadExtentInnerPos = Point2d.kOrigin;
        #endregion
    }
}
