/*
 * Lets the user drag the near or far end of a dimension's witness line and keeps every other
 * witness-line manipulator in the document moving in step. A mouse drag goes through the
 * modifier's begin, move and end events. The mouse position is projected onto the witness line and
 * clamped between the anchor point and the dimension line. The resulting signed offset is then
 * replayed on the other manipulators. Each manipulator opens its own transaction when a drag
 * begins and commits it when the drag ends. Escape undoes and discards only this manipulator's
 * open transaction.
 */
#pragma warning disable 1591

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Manipulators
{
    using System;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers;
    using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

    public class ManipulatorForWitnessLine : Manipulator
    {
        /// <summary>
        /// Set as the user name of each drag transaction, so it labels the operation for undo.
        /// </summary>
        public static readonly string DRAGWITNESSLINE = Resources.DragWitnessLine;

        /// <summary>
        /// In the mouse path this value is treated as a device size and converted to a world length
        /// at the drag point. The forwarded path multiplies it directly as a world length.
        /// </summary>
        private const double MINDISTANCE = 5.0;

        /// <summary>
        /// Gates both OnBegin and OnEnd. While it is false the modifier is neither enabled nor
        /// subscribed to events.
        /// </summary>
        private bool mCanOperate = true;

        private WitnessLineModifier mWitnessLineModifier;
        private WitnessLine mWitnessLine;
        private TransactionForWitnessLine mTransaction;

        /// <summary>
        /// The near/far origins, the anchor position and the dimension-line intersection are
        /// captured once in the constructor. Every drag clamps against these snapshots, not against
        /// the line's current ends.
        /// </summary>
        private Point3d mPntNearOrigion;
        private Point3d mPntFarOrigion;
        private Point3d mPntIntersectWithDimLine;
        private Point3d mAnchorPoint;

        /// <summary>
        /// Chooses which end of the witness line counts as near by its distance to the related
        /// anchor point. It also records the point where the witness line crosses the dimension
        /// line.
        /// </summary>
        public ManipulatorForWitnessLine(WitnessLine line)
            : base(line.Dimension.Document)
        {
            mWitnessLineModifier = new WitnessLineModifier(line.Dimension.Document, line);
            mWitnessLine = line;

            AnchorPoint anchor = mWitnessLine.RelatedAnchorPoint();
            mAnchorPoint = anchor.Position;

            double dis1, dis2;

            dis1 = line.StartPoint.distanceTo(anchor.Position);
            dis2 = line.EndPoint.distanceTo(anchor.Position);
            // On a tie the EndPoint is treated as the near end.
            if (dis1 < dis2)
            {
                mPntNearOrigion = new Point3d(line.StartPoint);
                mPntFarOrigion = new Point3d(line.EndPoint);
            }
            else
            {
                mPntNearOrigion = new Point3d(line.EndPoint);
                mPntFarOrigion = new Point3d(line.StartPoint);
            }

            mPntIntersectWithDimLine = mWitnessLine.IntersectWithDimensionLine();
        }

        /// <summary>
        /// Subscribes to drag begin, move and end and to application key-down events. It must be
        /// paired with UnAdvise so the handlers do not keep firing after OnEnd.
        /// </summary>
        private void Advise()
        {
            mWitnessLineModifier.ModifierEvents.OnModifierEventDragBegin += ModifierEvents_OnModifierEventDragBegin;
            mWitnessLineModifier.ModifierEvents.OnModifierEventDragMove += ModifierEvents_OnModifierEventDragMove;
            mWitnessLineModifier.ModifierEvents.OnModifierEventDragEnd += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragEnd);
            mWitnessLine.Dimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyDown);
        }

        /// <summary>
        /// Removing a freshly created delegate still works, because delegate equality compares the
        /// target and the method.
        /// </summary>
        private void UnAdvise()
        {
            mWitnessLineModifier.ModifierEvents.OnModifierEventDragBegin -= ModifierEvents_OnModifierEventDragBegin;
            mWitnessLineModifier.ModifierEvents.OnModifierEventDragMove -= ModifierEvents_OnModifierEventDragMove;
            mWitnessLineModifier.ModifierEvents.OnModifierEventDragEnd -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragEnd);
            mWitnessLine.Dimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyDown);
        }

        public bool CanOperate
        {
            get
            {
                return mCanOperate;
            }
            set
            {
                mCanOperate = value;
            }
        }

        public override Modifier Modifier
        {
            get
            {
                return mWitnessLineModifier;
            }
        }

        /// <summary>
        /// Enables the modifier and subscribes to events only when CanOperate is true.
        /// </summary>
        public override void OnBegin()
        {
            if (CanOperate)
            {
                mWitnessLineModifier.Enabled = true;
                Advise();
            }
        }

        public override void OnSuspend()
        {
            mWitnessLineModifier.OnSuspend(true);
        }

        /// <summary>
        /// After resuming, asks the modifier's display node to rebuild its graphics data and
        /// redraws, so the handles appear again at their current positions.
        /// </summary>
        public override void OnResume()
        {
            mWitnessLineModifier.OnResume();
            var displayNode = new TypedPathedObject<Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode>(mWitnessLineModifier);
            var request = new Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactoryUpdateRequest(displayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.kGraphicsDataFlag);
            displayNode.Object.GraphicsFactory.Update(request);
            this.Document.Draw();
        }

        /// <summary>
        /// Unsubscribes under the same CanOperate check as OnBegin, so the two calls pair up only
        /// while the flag keeps the same value.
        /// </summary>
        public override void OnEnd()
        {
            if (CanOperate)
            {
                mWitnessLineModifier.Enabled = false;
                UnAdvise();
            }
        }

        /// <summary>
        /// Escape during a drag rolls back the open transaction through the transaction manager and
        /// forgets it. The later drag end then commits nothing, because EndTransaction returns when
        /// no transaction is held.
        /// </summary>
        void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                if (mTransaction != null)
                {
                    this.mWitnessLine.Dimension.Application.TransactionManager.UndoAndDiscard();
                    this.mTransaction = null;
                }
            }
        }


        /// <summary>
        /// Opens this manipulator's transaction first, then one in each other witness-line
        /// manipulator.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            PositionDragBegin(context);
            ForwardPositionDragBegin(context);
        }

        /// <summary>
        /// The active component tells whether the near or far handle is being dragged. The offset
        /// computed for this line is replayed on the others with the same handle id.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            WitnessLineModifierComponent component = (mWitnessLineModifier.ActiveComponent as WitnessLineModifierComponent);
            double offset = 0;
            PositionDragMove(context, component.Id, ref offset);
            ForwardPositionDragMove(offset, component.Id);
        }

        private void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            PositionDragEnd();
            ForwardPositionDragEnd();
        }

        /// <summary>
        /// Moves one end of this witness line to the mouse position and clamps it. Through the ref
        /// parameter it returns the distance actually moved, negative when the end moved toward the
        /// dimension line and positive when it moved away. Example: anchor at y=0, dimension line
        /// at y=10, far origin y=12, start at y=1. Dragging Near to y=4 sets start to 4, and offset
        /// becomes -3.
        /// </summary>
        internal void PositionDragMove(ModifierEventDragContext context, WitnessLineModifierComponent.Identify editingComponentId, ref double offset)
        {
            AnnotativeDimension annotativeDim = this.mWitnessLine.Dimension;
            if (annotativeDim == null)
                return;

            var modelWindow = this.Document.DefaultWindow as ModelWindow;
            // If no ray can be built from the mouse location, or it misses the dimension plane,
            // the move is ignored and nothing is redrawn.
            Ray3d ray = modelWindow.GetRayFromDevice(new Point2d(context.DragEventContext.MouseEventContext.MouseEventArgs.Location), 0);
            if (ray == null)
                return;

            BoundedPlane measureToPlane = annotativeDim.DimensionPlane.Location;
            Point3d pointDraged = Point3d.kOrigin;
            if (!ray.intersectWith(measureToPlane, ref pointDraged))
                return;

            // The drag point is projected onto the infinite line through the current ends. Only
            // movement along the witness line counts.
            Line3d dim = new Line3d(mWitnessLine.StartPoint, mWitnessLine.EndPoint);
            Point3d verticalPoint = dim.closestPointTo(pointDraged, Tol.defaultTol);

            // Unit direction from the near origin to the far origin. It is then scaled so its
            // length in world units matches MINDISTANCE device units at the projected point. For
            // example, it is 0.5 world units if 5 device units map to 0.5.
            Vector3d dirBetweenPoints = new Vector3d(mPntFarOrigion - mPntNearOrigion);//From mPntNearOrigion to mPntFarOrigion
            dirBetweenPoints.normalize();

            var rayOfVerticalDirection = new Ray3d(verticalPoint, dirBetweenPoints);
            double sizeForDeviceSize = modelWindow.GetWorldSizeForDeviceSize(rayOfVerticalDirection, MINDISTANCE);
            dirBetweenPoints = dirBetweenPoints * sizeForDeviceSize;


            // Codirection tests use a 0.1 vector tolerance, so nearly parallel vectors count as
            // pointing the same way.
            Tol eqTol = new Tol();
            eqTol.equalVector = 1.0e-1;


            switch (editingComponentId)
            {
                // The three vectors compare the projected point with the segment from the anchor
                // to the dimension-line intersection.
                case WitnessLineModifierComponent.Identify.Near:
                    {
                        Point3d oldStartPoint = mWitnessLine.StartPoint;

                        Vector3d disDragPointToAnchorPoint = mPntIntersectWithDimLine - mAnchorPoint;
                        Vector3d disVerticalPointToAnchorPoint = verticalPoint - mAnchorPoint;
                        Vector3d disVerticalPointTodimensionLine = mPntIntersectWithDimLine - verticalPoint;

                        // When near-end dragging is not free, the start is kept between the anchor
                        // and the dimension line.
                        if (!mWitnessLineModifier.PointNearDragFree)
                        {
                            // The projected point lies between the anchor and the intersection, so
                            // it is taken as is. Example: anchor at 0, intersection at 10, point
                            // at 4.
                            if (disDragPointToAnchorPoint.isCodirectionalTo(disVerticalPointToAnchorPoint, eqTol)
                                && disDragPointToAnchorPoint.isCodirectionalTo(disVerticalPointTodimensionLine, eqTol))
                            {
                                mWitnessLine.StartPoint = verticalPoint;
                            }
                            else if (!disDragPointToAnchorPoint.isCodirectionalTo(disVerticalPointToAnchorPoint, eqTol))
                            {
                                // The projected point is on the far side of the anchor from the
                                // dimension line (for example y=-2), so the start snaps to the
                                // anchor.
                                mWitnessLine.StartPoint = mAnchorPoint;
                            }
                            else
                            {
                                // The projected point passed the dimension line (for example
                                // y=11), so the start stops MINDISTANCE device units short of it,
                                // at 9.5 in the example.
                                Point3d limitPoint = mPntIntersectWithDimLine - dirBetweenPoints;
                                mWitnessLine.StartPoint = limitPoint;
                            }
                        }
                        else
                        {
                            // In free mode the start may go past the anchor. It is only kept from
                            // crossing the dimension line.
                            if (!disDragPointToAnchorPoint.isCodirectionalTo(disVerticalPointTodimensionLine, eqTol))
                            {
                                Point3d limitPoint = mPntIntersectWithDimLine - dirBetweenPoints;
                                mWitnessLine.StartPoint = limitPoint;
                            }
                            else
                            {
                                mWitnessLine.StartPoint = verticalPoint;
                            }
                        }

                        // The offset is measured after clamping, so the other lines receive the
                        // distance this line really moved.
                        Vector3d vector3dResult = mWitnessLine.StartPoint - oldStartPoint;
                        offset = oldStartPoint.distanceTo(mWitnessLine.StartPoint); // offset is unsigned distance

                        if (disDragPointToAnchorPoint.isCodirectionalTo(vector3dResult, eqTol))
                        {
                            offset = offset * -1; // offset is now signed distance
                        }
                    }
                    break;
                case WitnessLineModifierComponent.Identify.Far:
                    {
                        Point3d oldEndPoint = mWitnessLine.EndPoint;

                        // This vector points from the far origin back toward the dimension line.
                        // The far end is valid while the projected point stays on the far origin's
                        // side of the dimension line.
                        Vector3d disDimensionLine = mPntIntersectWithDimLine - mPntFarOrigion;
                        Vector3d disVerticalPointTodimensionLine = mPntIntersectWithDimLine - verticalPoint;
                        if (disDimensionLine.isCodirectionalTo(disVerticalPointTodimensionLine, eqTol))
                        {
                            // Example: far origin at y=12 and intersection at 10. Dragging to 15
                            // sets the end to 15, a movement of +3 with a positive offset.
                            mWitnessLine.EndPoint = verticalPoint;
                        }
                        else
                        {
                            // Dragging to y=8 crosses the dimension line, so the end stops
                            // MINDISTANCE device units beyond it, at 10.5 with the 0.5 scale.
                            mWitnessLine.EndPoint = mPntIntersectWithDimLine + dirBetweenPoints;
                        }

                        Vector3d vector3dOffset = mWitnessLine.EndPoint - oldEndPoint;
                        offset = oldEndPoint.distanceTo(mWitnessLine.EndPoint); // offset is unsigned distance

                        // Moving toward the dimension line shortens the line and gives a negative
                        // offset.
                        if (disDimensionLine.isCodirectionalTo(vector3dOffset, eqTol))
                        {
                            offset = offset * -1; // offset is now signed distance
                        }
                    }
                    break;
            }

            UpdatePositionForModifier();
        }

        /// <summary>
        /// Replays another manipulator's signed offset on this line with no mouse input. It applies
        /// the same clamping rules, using world lengths of 5 for the limits. It does not forward
        /// again, so the replay never recurses.
        /// </summary>
        internal void PositionDragMove(double offset, WitnessLineModifierComponent.Identify editingComponentId)
        {
            AnnotativeDimension annotativeDim = this.mWitnessLine.Dimension;
            if (annotativeDim == null)
                return;

            Tol eqTol = new Tol();
            eqTol.equalVector = 1.0e-1;


            switch (editingComponentId)
            {
                case WitnessLineModifierComponent.Identify.Far:
                    {
                        // A positive offset moves the far end away from the near origin, which
                        // lengthens the line.
                        Vector3d dirBetweenPoints = mPntFarOrigion - mPntNearOrigion;//From mPntNearOrigion to mPntFarOrigion
                        dirBetweenPoints.normalize();

                        Point3d newFarPoint = mWitnessLine.EndPoint + (dirBetweenPoints * offset);
                        Vector3d disDimensionLine = mPntIntersectWithDimLine - mPntFarOrigion;
                        Vector3d disVerticalPointTodimensionLine = mPntIntersectWithDimLine - newFarPoint;
                        if (disDimensionLine.isCodirectionalTo(disVerticalPointTodimensionLine, eqTol))
                        {
                            mWitnessLine.EndPoint = newFarPoint;
                        }
                        else
                        {
                            // If the new far point would cross the dimension line, the end stays 5
                            // world units past it.
                            mWitnessLine.EndPoint = mPntIntersectWithDimLine + (dirBetweenPoints *MINDISTANCE);
                        }
                    }
                    break;
                case WitnessLineModifierComponent.Identify.Near:
                    {
                        // For the near end the direction is reversed, from far to near. A positive
                        // offset then moves the start away from the dimension line, matching the
                        // sign produced by the mouse path. An offset of -3 moves the start 3 units
                        // toward the line.
                        Vector3d dirBetweenPoints = mPntNearOrigion - mPntFarOrigion;
                        dirBetweenPoints.normalize();

                        Point3d newStartPoint = mWitnessLine.StartPoint + (dirBetweenPoints * offset);
                        Vector3d disDragPointToAnchorPoint = mPntIntersectWithDimLine - mAnchorPoint;
                        Vector3d disVerticalPointToAnchorPoint = newStartPoint - mAnchorPoint;
                        Vector3d disVerticalPointTodimensionLine = mPntIntersectWithDimLine - newStartPoint;
                        // The near-end checks mirror the mouse path without the free-drag option.
                        // The new start is accepted only between the anchor and the dimension
                        // line.
                        if (disDragPointToAnchorPoint.isCodirectionalTo(disVerticalPointToAnchorPoint, eqTol)
                            && disDragPointToAnchorPoint.isCodirectionalTo(disVerticalPointTodimensionLine, eqTol))
                        {
                            mWitnessLine.StartPoint = newStartPoint;
                        }
                        else if (!disDragPointToAnchorPoint.isCodirectionalTo(disVerticalPointToAnchorPoint, eqTol))
                        {
                            // A start that would pass the anchor snaps to the anchor.
                            mWitnessLine.StartPoint = mAnchorPoint;
                        }
                        else
                        {
                            // A start that would cross the dimension line stops 5 world units
                            // before it on the near side.
                            Point3d limitPoint = mPntIntersectWithDimLine + (dirBetweenPoints * 5);
                            mWitnessLine.StartPoint = limitPoint;
                        }
                    }
                    break;
            }


            UpdatePositionForModifier();
        }

        /// <summary>
        /// Each other witness-line manipulator registered in the document receives the offset. This
        /// one is skipped because its own line has already moved.
        /// </summary>
        internal void ForwardPositionDragMove(double offset, WitnessLineModifierComponent.Identify editingComponentId)
        {
            foreach (Manipulator m in this.Document.Manipulators)
            {
                ManipulatorForWitnessLine manipulatorForWitnessLine = m as ManipulatorForWitnessLine;
                if ((manipulatorForWitnessLine != null) && (m != this))
                {
                    manipulatorForWitnessLine.PositionDragMove(offset, editingComponentId);
                }
            }
        }


        /// <summary>
        /// Starts this manipulator's transaction. BeginTransaction returns early if one is already
        /// open, so repeated calls still leave one transaction per manipulator.
        /// </summary>
        internal void PositionDragBegin(ModifierEventDragContext context)
        {
            this.BeginTransaction();
        }

        /// <summary>
        /// Each other manipulator opens its own transaction. Each line's change is therefore
        /// recorded separately.
        /// </summary>
        internal void ForwardPositionDragBegin(ModifierEventDragContext context)
        {
            foreach (Manipulator m in this.Document.Manipulators)
            {
                ManipulatorForWitnessLine manipulatorForWitnessLine = m as ManipulatorForWitnessLine;
                if ((manipulatorForWitnessLine != null) && (m != this))
                {
                    manipulatorForWitnessLine.PositionDragBegin(context);
                }
            }
        }

        /// <summary>
        /// Commits this manipulator's transaction, if it still holds one.
        /// </summary>
        internal void PositionDragEnd()
        {
            EndTransaction();
        }

        /// <summary>
        /// Commits the transactions of the other witness-line manipulators, mirroring
        /// ForwardPositionDragBegin.
        /// </summary>
        internal void ForwardPositionDragEnd()
        {
            foreach (Manipulator m in this.Document.Manipulators)
            {
                ManipulatorForWitnessLine manipulatorForWitnessLine = m as ManipulatorForWitnessLine;
                if ((manipulatorForWitnessLine != null) && (m != this))
                {
                    manipulatorForWitnessLine.PositionDragEnd();
                }
            }
        }

        /// <summary>
        /// Refreshes the display after a move. It updates the modifier's cached graphics when a
        /// cache exists, then rebuilds the witness line's graphics data, then redraws the document.
        /// </summary>
        internal void UpdatePositionForModifier()
        {
            // With no graphics cache the modifier update is skipped, but the witness line is still
            // refreshed.
            if (mWitnessLineModifier.GraphicsCache != null)
            {
                var displayNode = new TypedPathedObject<Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode>(mWitnessLineModifier);
                var request = new Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactoryUpdateRequest(displayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.kCacheFlag);
                displayNode.Object.GraphicsFactory.Update(request);
            }

            var dimLineDisplayNode = new TypedPathedObject<Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode>(mWitnessLine);
            var dimLineRequest = new Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactoryUpdateRequest(dimLineDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.kGraphicsDataFlag);
            dimLineDisplayNode.Object.GraphicsFactory.Update(dimLineRequest);

            this.Document.Draw();
        }

        /// <summary>
        /// Starts a transaction on the dimension's document that records changes to this witness
        /// line.
        /// </summary>
        private void BeginTransaction()
        {
            TransactionManager manager = this.mWitnessLine.Dimension.Application.TransactionManager;
            // An open transaction is reused, so overlapping begin calls do not nest.
            if (this.mTransaction != null)
                return;

            this.mTransaction = new TransactionForWitnessLine(manager, mWitnessLine);
            this.mTransaction.UserName = DRAGWITNESSLINE;
            manager.StartTransaction(this.mWitnessLine.Dimension.Document, this.mTransaction);
        }

        /// <summary>
        /// Does nothing when no transaction is held, for example after Escape has already discarded
        /// it.
        /// </summary>
        private void EndTransaction()
        {
            if (this.mTransaction == null)
                return;

            // The field is cleared after committing, so the next drag opens a new transaction.
            this.mTransaction.Commit();
            this.mTransaction = null;

        }

    }
}
#pragma warning restore 1591
