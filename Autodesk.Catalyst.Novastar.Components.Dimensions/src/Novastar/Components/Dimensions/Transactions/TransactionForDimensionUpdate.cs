/*
 * Undoable transaction for one kind of change to a linear or angular dimension, selected by a
 * DimensionUpdateFlag. The live dimension is cloned with NewInstance(true) at construction and
 * again at Commit. Undo and Abort copy from the first clone back into the live dimension, and Redo
 * copies from the second. RecoverToTargetState copies only the properties tied to the flag and
 * then asks for a display update at the level that change needs. Commit must run before Redo,
 * since the final clone is made there.
 */
namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    #region Using Directives
    using Components = Autodesk.Catalyst.Components;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
    #endregion

    public class TransactionForDimensionUpdate : Transaction
    {
        /// <summary>
        /// Clone taken at construction; null when the dimension is neither linear nor angular.
        /// </summary>
        private AnnotativeDimension mInitialDimension;
        /// <summary>
        /// Clone taken at Commit; stays null until Commit runs.
        /// </summary>
        private AnnotativeDimension mFinalDimension;
        /// <summary>
        /// Chooses which properties RecoverToTargetState copies; fixed for the lifetime of the
        /// transaction.
        /// </summary>
        private DimensionUpdateFlag mFlag;
        /// <summary>
        /// The live dimension that undo and redo write into, as opposed to the two detached clones.
        /// </summary>
        private AnnotativeDimension mCurrentDimension;

        public TransactionForDimensionUpdate(TransactionManager tm, AnnotativeDimension dimension, DimensionUpdateFlag flag)
            : base(tm, (Document) dimension.Document)
        {
            this.mFlag = flag;
            this.mCurrentDimension = dimension;
            // The before-state is cloned now, so the dimension must be unchanged when this
            // transaction is built.
            mInitialDimension = RecordDimensionState(dimension);
        }

        public override void Undo()
        {
            // Restore comes before the snapshot update so the snapshots reflect the restored
            // values.
            RecoverToTargetState(mInitialDimension);
            DimensionUtility.UpdateSnapshotsForDimension(mCurrentDimension);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            RecoverToTargetState(mFinalDimension);
            // Snapshots are refreshed for the live dimension here, as in Undo.
            DimensionUtility.UpdateSnapshotsForDimension(mCurrentDimension);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // Cloning the live dimension here captures every change made since construction,
            // whichever properties the flag will later use.
            mFinalDimension = RecordDimensionState(mCurrentDimension);
            TransactionManager.CommitTransaction(this);
            DimensionUtility.UpdateSnapshotsForDimension(mCurrentDimension);
        }

        public override void Abort()
        {
            // Restores the initial clone before the manager is told to abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// LinearDimension is tested before AngularDimension, and the clone is cast back to the
        /// same type. Any other AnnotativeDimension subtype yields null.
        /// </summary>
        private AnnotativeDimension RecordDimensionState(AnnotativeDimension dimension)
        {
            AnnotativeDimension newDimension = null;
            var linearDimension = dimension as LinearDimension;
            if (linearDimension != null)
            {
                newDimension = linearDimension.NewInstance(true) as LinearDimension;
            }
            else
            {
                var angularDimension = dimension as AngularDimension;
                if (angularDimension != null)
                {
                    newDimension = angularDimension.NewInstance(true) as AngularDimension;
                }
            }
            return newDimension;
        }

        /// <summary>
        /// Copies the associated object and the association flag in every call, but copies the
        /// position only when it differs beyond Tol.defaultTol. Returns true only in that case. For
        /// example, positions equal within tolerance return false, and the caller then skips
        /// rebuilding witness lines, dimension line and text.
        /// </summary>
        private bool UpdateAnchorPoint(AnchorPoint sourcePnt, AnchorPoint targetPnt)
        {
            var isUpdated = false;
            targetPnt.AssociatedObject = sourcePnt.AssociatedObject;
            if (!targetPnt.Position.isEqualTo(sourcePnt.Position, Tol.defaultTol))
            {
                targetPnt.Position = sourcePnt.Position;
                isUpdated = true;
            }
            targetPnt.Associated = sourcePnt.Associated;
            return isUpdated;
        }

        /// <summary>
        /// targetDimension is one of the clones; values always flow from it into mCurrentDimension.
        /// </summary>
        private void RecoverToTargetState(AnnotativeDimension targetDimension)
        {
            LinearDimension linearDimension, targetLinearDimension;
            bool getStartPoint, isUpdated;
            AnchorPoint sourcePnt, targetPnt;
            AngularDimension angularDimension, targetAngularDimension;
            switch (mFlag)
            {
                case DimensionUpdateFlag.StartAnchorPoint:
                case DimensionUpdateFlag.EndAnchorPoint:
                    linearDimension = mCurrentDimension as LinearDimension;
                    targetLinearDimension = targetDimension as LinearDimension;
                    if (linearDimension != null && targetLinearDimension != null)
                    {
                        // StartAnchorPoint pairs the two start points, and any other flag reaching
                        // here pairs the end points. For example, EndAnchorPoint copies the
                        // clone's EndPoint into the live EndPoint.
                        getStartPoint = mFlag == DimensionUpdateFlag.StartAnchorPoint;
                        sourcePnt = getStartPoint? targetLinearDimension.StartPoint : targetLinearDimension.EndPoint;
                        targetPnt = getStartPoint ? linearDimension.StartPoint : linearDimension.EndPoint;
                        isUpdated = UpdateAnchorPoint(sourcePnt, targetPnt);

                        // Dependent geometry and text are copied, and a full update requested,
                        // only when the anchor position actually moved.
                        if (isUpdated)
                        {
                            linearDimension.WitnessLines.UpdateData(targetLinearDimension.WitnessLines);
                            linearDimension.DimensionLine.UpdateData(targetLinearDimension.DimensionLine);

                            linearDimension.DimensionProperties.TextRTFString  = targetLinearDimension.DimensionProperties.TextRTFString;
                            linearDimension.DimensionProperties.TextPosition = targetLinearDimension.DimensionProperties.TextPosition;

                            linearDimension.Update(Components.Interfaces.Display.UpdateFlags.GeometryAndAttributes);
                        }
                    }
                    else
                    {
                        // Reached whenever either dimension is not linear; follows the same steps
                        // for angular dimensions.
                        angularDimension = mCurrentDimension as AngularDimension;
                        targetAngularDimension = targetDimension as AngularDimension;

                        if (angularDimension != null && targetAngularDimension != null)
                        {
                            getStartPoint = mFlag == DimensionUpdateFlag.StartAnchorPoint;
                            sourcePnt = getStartPoint ? targetAngularDimension.StartPoint : targetAngularDimension.EndPoint;
                            targetPnt = getStartPoint ? angularDimension.StartPoint : angularDimension.EndPoint;
                            isUpdated = UpdateAnchorPoint(sourcePnt, targetPnt);

                            if (isUpdated)
                            {
                                angularDimension.WitnessLines.UpdateData(targetAngularDimension.WitnessLines);
                                angularDimension.DimensionLine.UpdateData(targetAngularDimension.DimensionLine);

                                angularDimension.DimensionProperties.TextRTFString = targetAngularDimension.DimensionProperties.TextRTFString;
                                angularDimension.DimensionProperties.TextPosition = targetAngularDimension.DimensionProperties.TextPosition;

                                angularDimension.Update(Components.Interfaces.Display.UpdateFlags.GeometryAndAttributes);
                            }
                        }
                    }
                    break;

                case DimensionUpdateFlag.Arrowhead:
                    // The style is copied and then applied through UpdateArrowHeadStyle; this case
                    // makes no separate Update call.
                    mCurrentDimension.DimensionProperties.ArrowHeadStyle = targetDimension.DimensionProperties.ArrowHeadStyle;
                    mCurrentDimension.UpdateArrowHeadStyle();
                    break;
                case DimensionUpdateFlag.DimensionLine:
                    // Copies witness lines, dimension line and text position but not the text
                    // string. The GeometryAndAttributes update after the branch runs for either
                    // dimension kind.
                    linearDimension = mCurrentDimension as LinearDimension;
                    var targetDimensionLinear = targetDimension as LinearDimension;
                    if (linearDimension != null && targetDimension != null)
                    {
                        linearDimension.WitnessLines.UpdateData(targetDimensionLinear.WitnessLines);
                        linearDimension.DimensionLine.UpdateData(targetDimensionLinear.DimensionLine);
                        linearDimension.DimensionProperties.TextPosition = targetDimensionLinear.DimensionProperties.TextPosition;
                    }
                    else
                    {
                        var angularDimension2 = mCurrentDimension as AngularDimension;
                        var targetAngularDimension2 = targetDimension as AngularDimension;

                        if (angularDimension2 != null && targetAngularDimension2 != null)
                        {
                            angularDimension2.WitnessLines.UpdateData(targetAngularDimension2.WitnessLines);
                            angularDimension2.DimensionLine.UpdateData(targetAngularDimension2.DimensionLine);
                            angularDimension2.DimensionProperties.TextPosition = targetAngularDimension2.DimensionProperties.TextPosition;
                        }
                    }
                    mCurrentDimension.Update(Components.Interfaces.Display.UpdateFlags.GeometryAndAttributes);
                    break;
                case DimensionUpdateFlag.DimensionPlane:
                    // Only the linear branch is handled. For an angular live dimension nothing is
                    // copied and no update is requested.
                    linearDimension = mCurrentDimension as LinearDimension;
                    var dimensionLinear2 = targetDimension as LinearDimension;
                    if (linearDimension != null && targetDimension != null)
                    {
                        linearDimension.DimensionPlane.Location = dimensionLinear2.DimensionPlane.Location;
                        linearDimension.WitnessLines.UpdateData(dimensionLinear2.WitnessLines);
                        linearDimension.DimensionLine.UpdateData(dimensionLinear2.DimensionLine);
                        linearDimension.DimensionProperties.TextPosition = dimensionLinear2.DimensionProperties.TextPosition;
                        linearDimension.Update(Components.Interfaces.Display.UpdateFlags.GeometryAndAttributes);
                    }
                    break;
                case DimensionUpdateFlag.LineColor:
                    // Colour and line-weight changes request only a Graphics update, while
                    // precision, text, text style and unit changes request GeometryAndAttributes.
                    mCurrentDimension.DimensionProperties.DimensionLineColor = targetDimension.DimensionProperties.DimensionLineColor;
                    mCurrentDimension.Update(Components.Interfaces.Display.UpdateFlags.Graphics);
                    break;

                case DimensionUpdateFlag.LineWeight:
                    // Arrowhead size is recomputed after the thickness has been restored, then the
                    // graphics are redrawn.
                    mCurrentDimension.DimensionProperties.LineThickness = targetDimension.DimensionProperties.LineThickness;
                    mCurrentDimension.UpdateArrowHeadSize();
                    mCurrentDimension.Update(Components.Interfaces.Display.UpdateFlags.Graphics);
                    break;

                case DimensionUpdateFlag.Precision:
                    mCurrentDimension.DimensionProperties.UnitPrecision = targetDimension.DimensionProperties.UnitPrecision;
                    mCurrentDimension.Update(Components.Interfaces.Display.UpdateFlags.GeometryAndAttributes);
                    break;

                case DimensionUpdateFlag.Text:
                    // The text string and its TextUserOverrided flag are copied together so both
                    // come from the same clone.
                    mCurrentDimension.DimensionProperties.TextRTFString = targetDimension.DimensionProperties.TextRTFString;
                    mCurrentDimension.TextUserOverrided = targetDimension.TextUserOverrided;
                    mCurrentDimension.Update(Components.Interfaces.Display.UpdateFlags.GeometryAndAttributes);
                    break;

                case DimensionUpdateFlag.TextStyle:
                    // No property is copied; this only rebuilds the live dimension from its
                    // current properties.
                    mCurrentDimension.Update(Components.Interfaces.Display.UpdateFlags.GeometryAndAttributes);
                    break;

                case DimensionUpdateFlag.UnitType:
                    mCurrentDimension.DimensionProperties.UnitType = targetDimension.DimensionProperties.UnitType;
                    mCurrentDimension.Update(Components.Interfaces.Display.UpdateFlags.GeometryAndAttributes);
                    break;
                case DimensionUpdateFlag.DistancePointToLine:
                    // Copies the widest set of any case: plane, witness lines, dimension line,
                    // text string and position, and the dimension Type. Linear dimensions only.
                    var dimension1 = mCurrentDimension as LinearDimension;
                    var dimension2 = targetDimension as LinearDimension;
                    if (dimension1 != null && targetDimension != null)
                    {
                        dimension1.DimensionPlane.Location = dimension2.DimensionPlane.Location;
                        dimension1.WitnessLines.UpdateData(dimension2.WitnessLines);
                        dimension1.DimensionLine.UpdateData(dimension2.DimensionLine);
                        dimension1.DimensionProperties.TextRTFString = dimension2.DimensionProperties.TextRTFString;
                        dimension1.DimensionProperties.TextPosition = dimension2.DimensionProperties.TextPosition;
                        dimension1.Type = dimension2.Type;
                        dimension1.Update(Components.Interfaces.Display.UpdateFlags.GeometryAndAttributes);
                    }
                    break;
            }
        }
    }
}
