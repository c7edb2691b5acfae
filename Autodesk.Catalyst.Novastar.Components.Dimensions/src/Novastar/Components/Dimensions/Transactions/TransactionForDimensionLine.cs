/*
 * Captures the editable geometry of a single dimension when the transaction is created and again
 * when it is committed, so undo and redo can write either snapshot back onto the dimension. Linear
 * and angular dimensions store their anchor positions, dimension-line curves, both witness lines'
 * start and end points, and text position. Radius dimensions store the dimension-line curves, the
 * witness-line curve, the elbow flag, the radius type and text position. Any other dimension kind
 * records and restores nothing. After restoring, Undo and Redo rebuild the display geometry and
 * refresh the dimension's snapshots, while Commit only refreshes snapshots.
 */
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    /// <summary>
    /// Construct it before the dimension is edited and call Commit afterwards, because Redo relies
    /// on the final fields that only Commit fills in.
    /// </summary>
    public class TransactionForDimensionLine : Transaction
    {
        protected AnnotativeDimension mDimension;

        /// <summary>
        /// Dimension-line curves before the edit; the same two fields serve all three dimension
        /// kinds.
        /// </summary>
        Curve3d mInitialDimLineStartCurve;
        Curve3d mInitialDimLineEndCurve;
        /// <summary>
        /// Filled only by RecordFinalState, so these curves stay null until Commit.
        /// </summary>
        Curve3d mFinalDimLineStart;
        Curve3d mFinalDimLineEnd;

        /// <summary>
        /// Used only for radius dimensions, which expose a single witness line instead of a left
        /// and right pair.
        /// </summary>
        Curve3d mInitialRadiusWitnessLineCurve;
        bool mInitialRadiusElbow;
        Curve3d mFinalRadiusWitnessLineCurve;
        bool mFinalRadiusElbow;

        /// <summary>
        /// The left and right witness lines' end points go in mInitialWitnessLineStart and
        /// mInitialWitnessLineEnd, and their start points go in the Left and Right fields. All
        /// default to the origin and stay there for radius dimensions.
        /// </summary>
        Point3d mInitialWitnessLineStart = Point3d.kOrigin;
        Point3d mInitialWitnessLineEnd = Point3d.kOrigin;
        Point3d mInitialTextPosition = Point3d.kOrigin;
        Point3d mInitialStartPnt = Point3d.kOrigin;
        Point3d mInitialEndPnt = Point3d.kOrigin;
        Point3d mInitialLeftWitnessLineStart = Point3d.kOrigin;
        Point3d mInitialRightWitnessLineStart = Point3d.kOrigin;

        /// <summary>
        /// Mirror of the initial point fields, filled at Commit; until then every one is the
        /// origin.
        /// </summary>
        Point3d mFinalWitnessLineStart = Point3d.kOrigin;
        Point3d mFinalWitnessLineEnd = Point3d.kOrigin;
        Point3d mFinalTextPosition = Point3d.kOrigin;
        Point3d mFinalStartPnt = Point3d.kOrigin;
        Point3d mFinalEndPnt = Point3d.kOrigin;
        Point3d mFinalLeftWitnessLineStart = Point3d.kOrigin;
        Point3d mFinalRightWitnessLineStart = Point3d.kOrigin;

        /// <summary>
        /// Diameter is only a default and is overwritten whenever a radius dimension is recorded.
        /// </summary>
        RadiusDimension.RadiusDimensionType mInitialRadiusType = RadiusDimension.RadiusDimensionType.Diameter;
        RadiusDimension.RadiusDimensionType mFinalRadiusType = RadiusDimension.RadiusDimensionType.Diameter;

        /// <summary>
        /// The base receives the dimension's own document, cast to Document. The initial state is
        /// read here, so any change made to the dimension before construction is not covered by
        /// this transaction's undo.
        /// </summary>
        public TransactionForDimensionLine(TransactionManager transactionManager, DimensionLine dimensionLine)
            : base(transactionManager, (Document)dimensionLine.Dimension.Document)
        {
            mDimension = dimensionLine.Dimension;
            RecordInitialState();
        }

        /// <summary>
        /// Restores the construction-time state, then regenerates display geometry before the
        /// snapshots are refreshed from it.
        /// </summary>
        public override void Undo()
        {
            RecoverToInitialState();
            Refresh();
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        /// <summary>
        /// Discarding restores exactly as a normal undo does, including the refresh and snapshot
        /// update.
        /// </summary>
        public override void UndoForDiscard()
        {
            Undo();
        }

        /// <summary>
        /// Writes back the state taken at Commit. Called before Commit, it would apply null curves
        /// and origin points.
        /// </summary>
        public override void Redo()
        {
            RecoverToFinalState();
            Refresh();
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        /// <summary>
        /// Always reports zero, however many fields are held.
        /// </summary>
        public override uint Size
        {
            get { return 0; }
        }

        /// <summary>
        /// The final state must be recorded before the manager commits, so what Redo later applies
        /// matches the dimension at commit time. Unlike Undo and Redo, no Refresh is called here.
        /// </summary>
        public override void Commit()
        {
            RecordFinalState();
            TransactionManager.CommitTransaction(this);
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        /// <summary>
        /// Rolls the dimension back to its initial state, including Refresh and the snapshot
        /// update, before the manager is told of the abort.
        /// </summary>
        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// The first matching cast in the if-else chain wins. A dimension matching none of the
        /// three casts leaves every initial field at its default.
        /// </summary>
        private void RecordInitialState()
        {
            LinearDimension linearDimension = mDimension as LinearDimension;
            AngularDimension angularDimension = mDimension as AngularDimension;
            RadiusDimension radiusDimension = mDimension as RadiusDimension;

            if (linearDimension != null)
            {
                // ElementAt needs at least two witness lines or it throws
                // ArgumentOutOfRangeException. Index 0 is treated as left and index 1 as right
                // throughout this class.
                WitnessLine leftWitnessLine = linearDimension.WitnessLines.ElementAt(0);
                WitnessLine rightWitnessLine = linearDimension.WitnessLines.ElementAt(1);

                mInitialDimLineStartCurve = linearDimension.DimensionLine.StartCurve;
                mInitialDimLineEndCurve = linearDimension.DimensionLine.EndCurve;
                // The witness lines' end points are stored before their start points, but the two
                // pairs live in separate fields, so the order does not matter here.
                mInitialWitnessLineStart = leftWitnessLine.EndPoint;
                mInitialWitnessLineEnd = rightWitnessLine.EndPoint;
                mInitialTextPosition = mDimension.DimensionProperties.TextPosition;
                mInitialStartPnt = linearDimension.StartPoint.Position;
                mInitialEndPnt = linearDimension.EndPoint.Position;
                mInitialLeftWitnessLineStart = leftWitnessLine.StartPoint;
                mInitialRightWitnessLineStart = rightWitnessLine.StartPoint;
            }
            else if (angularDimension != null)
            {
                // Same fields and order as the linear branch, read from the angular dimension.
                WitnessLine leftWitnessLine = angularDimension.WitnessLines.ElementAt(0);
                WitnessLine rightWitnessLine = angularDimension.WitnessLines.ElementAt(1);

                mInitialDimLineStartCurve = angularDimension.DimensionLine.StartCurve;
                mInitialDimLineEndCurve = angularDimension.DimensionLine.EndCurve;
                mInitialWitnessLineStart = leftWitnessLine.EndPoint;
                mInitialWitnessLineEnd = rightWitnessLine.EndPoint;
                mInitialTextPosition = mDimension.DimensionProperties.TextPosition;
                mInitialStartPnt = angularDimension.StartPoint.Position;
                mInitialEndPnt = angularDimension.EndPoint.Position;
                mInitialLeftWitnessLineStart = leftWitnessLine.StartPoint;
                mInitialRightWitnessLineStart = rightWitnessLine.StartPoint;
            }
            else if (radiusDimension != null)
            {
                // No anchor points are recorded for radius dimensions; the witness-line curve,
                // elbow flag and type take their place.
                mInitialDimLineStartCurve = radiusDimension.DimensionLine.StartCurve;
                mInitialDimLineEndCurve = radiusDimension.DimensionLine.EndCurve;
                mInitialRadiusWitnessLineCurve = radiusDimension.WitnessLine.Curve;
                mInitialRadiusElbow = radiusDimension.ShowElbow;
                mInitialRadiusType = radiusDimension.Type;
                mInitialTextPosition = mDimension.DimensionProperties.TextPosition;
            }
        }

        /// <summary>
        /// Same reads as RecordInitialState, with the same branch order, but into the final fields.
        /// </summary>
        private void RecordFinalState()
        {
            LinearDimension linearDimension = mDimension as LinearDimension;
            AngularDimension angularDimension = mDimension as AngularDimension;
            RadiusDimension radiusDimension = mDimension as RadiusDimension;

            if (linearDimension != null)
            {
                WitnessLine leftWitnessLine = linearDimension.WitnessLines.ElementAt(0);
                WitnessLine rightWitnessLine = linearDimension.WitnessLines.ElementAt(1);

                mFinalDimLineStart = linearDimension.DimensionLine.StartCurve;
                mFinalDimLineEnd = linearDimension.DimensionLine.EndCurve;
                mFinalWitnessLineStart = leftWitnessLine.EndPoint;
                mFinalWitnessLineEnd = rightWitnessLine.EndPoint;
                mFinalTextPosition = mDimension.DimensionProperties.TextPosition;
                mFinalStartPnt = linearDimension.StartPoint.Position;
                mFinalEndPnt = linearDimension.EndPoint.Position;
                mFinalLeftWitnessLineStart = leftWitnessLine.StartPoint;
                mFinalRightWitnessLineStart = rightWitnessLine.StartPoint;
            }
            else if (angularDimension != null)
            {
                WitnessLine leftWitnessLine = angularDimension.WitnessLines.ElementAt(0);
                WitnessLine rightWitnessLine = angularDimension.WitnessLines.ElementAt(1);

                mFinalDimLineStart = angularDimension.DimensionLine.StartCurve;
                mFinalDimLineEnd = angularDimension.DimensionLine.EndCurve;
                mFinalWitnessLineStart = leftWitnessLine.EndPoint;
                mFinalWitnessLineEnd = rightWitnessLine.EndPoint;
                mFinalTextPosition = mDimension.DimensionProperties.TextPosition;
                mFinalStartPnt = angularDimension.StartPoint.Position;
                mFinalEndPnt = angularDimension.EndPoint.Position;
                mFinalLeftWitnessLineStart = leftWitnessLine.StartPoint;
                mFinalRightWitnessLineStart = rightWitnessLine.StartPoint;
            }
            else if (radiusDimension != null)
            {
                // Only this branch fills mFinalRadiusWitnessLineCurve, mFinalRadiusElbow and
                // mFinalRadiusType.
                mFinalDimLineStart = radiusDimension.DimensionLine.StartCurve;
                mFinalDimLineEnd = radiusDimension.DimensionLine.EndCurve;
                mFinalRadiusWitnessLineCurve = radiusDimension.WitnessLine.Curve;
                mFinalRadiusElbow = radiusDimension.ShowElbow;
                mFinalRadiusType = radiusDimension.Type;
                mFinalTextPosition = mDimension.DimensionProperties.TextPosition;
            }
        }

        /// <summary>
        /// Writes the initial fields back in a fixed order: anchor positions, dimension-line
        /// curves, witness-line end points, witness-line start points, then text position.
        /// RecoverToFinalState uses the same order with the final fields.
        /// </summary>
        private void RecoverToInitialState()
        {
            LinearDimension linearDimension = mDimension as LinearDimension;
            AngularDimension angularDimension = mDimension as AngularDimension;
            RadiusDimension radiusDimension = mDimension as RadiusDimension;

            if (linearDimension != null)
            {
                linearDimension.StartPoint.Position = mInitialStartPnt;
                linearDimension.EndPoint.Position = mInitialEndPnt;
                linearDimension.DimensionLine.StartCurve = mInitialDimLineStartCurve;
                linearDimension.DimensionLine.EndCurve = mInitialDimLineEndCurve;

                WitnessLine leftWitnessLine = linearDimension.WitnessLines.ElementAt(0);
                WitnessLine rightWitnessLine = linearDimension.WitnessLines.ElementAt(1);
                // The end points come back from mInitialWitnessLineStart for the left line and
                // mInitialWitnessLineEnd for the right line, matching how they were recorded.
                leftWitnessLine.EndPoint = mInitialWitnessLineStart;
                rightWitnessLine.EndPoint = mInitialWitnessLineEnd;
                leftWitnessLine.StartPoint = mInitialLeftWitnessLineStart;
                rightWitnessLine.StartPoint = mInitialRightWitnessLineStart;

                mDimension.DimensionProperties.TextPosition = mInitialTextPosition;
            }
            else if (angularDimension != null)
            {
                angularDimension.StartPoint.Position = mInitialStartPnt;
                angularDimension.EndPoint.Position = mInitialEndPnt;
                angularDimension.DimensionLine.StartCurve = mInitialDimLineStartCurve;
                angularDimension.DimensionLine.EndCurve = mInitialDimLineEndCurve;

                WitnessLine leftWitnessLine = angularDimension.WitnessLines.ElementAt(0);
                WitnessLine rightWitnessLine = angularDimension.WitnessLines.ElementAt(1);
                leftWitnessLine.EndPoint = mInitialWitnessLineStart;
                rightWitnessLine.EndPoint = mInitialWitnessLineEnd;
                leftWitnessLine.StartPoint = mInitialLeftWitnessLineStart;
                rightWitnessLine.StartPoint = mInitialRightWitnessLineStart;

                mDimension.DimensionProperties.TextPosition = mInitialTextPosition;
            }
            else if (radiusDimension != null)
            {
                // Only the radius-specific fields and text position are written. The point fields,
                // still at the origin for this kind, are not touched.
                radiusDimension.DimensionLine.StartCurve = mInitialDimLineStartCurve;
                radiusDimension.DimensionLine.EndCurve = mInitialDimLineEndCurve;
                radiusDimension.WitnessLine.Curve = mInitialRadiusWitnessLineCurve;
                radiusDimension.ShowElbow = mInitialRadiusElbow;
                radiusDimension.Type = mInitialRadiusType;
                mDimension.DimensionProperties.TextPosition = mInitialTextPosition;
            }
        }

        /// <summary>
        /// Counterpart of RecoverToInitialState. It is meaningful only after Commit has run
        /// RecordFinalState.
        /// </summary>
        private void RecoverToFinalState()
        {
            LinearDimension linearDimension = mDimension as LinearDimension;
            AngularDimension angularDimension = mDimension as AngularDimension;
            RadiusDimension radiusDimension = mDimension as RadiusDimension;

            if (linearDimension != null)
            {
                linearDimension.StartPoint.Position = mFinalStartPnt;
                linearDimension.EndPoint.Position = mFinalEndPnt;
                linearDimension.DimensionLine.StartCurve = mFinalDimLineStart;
                linearDimension.DimensionLine.EndCurve = mFinalDimLineEnd;

                WitnessLine leftWitnessLine = linearDimension.WitnessLines.ElementAt(0);
                WitnessLine rightWitnessLine = linearDimension.WitnessLines.ElementAt(1);
                leftWitnessLine.EndPoint = mFinalWitnessLineStart;
                rightWitnessLine.EndPoint = mFinalWitnessLineEnd;
                leftWitnessLine.StartPoint = mFinalLeftWitnessLineStart;
                rightWitnessLine.StartPoint = mFinalRightWitnessLineStart;

                mDimension.DimensionProperties.TextPosition = mFinalTextPosition;
            }
            else if (angularDimension != null)
            {
                angularDimension.StartPoint.Position = mFinalStartPnt;
                angularDimension.EndPoint.Position = mFinalEndPnt;
                angularDimension.DimensionLine.StartCurve = mFinalDimLineStart;
                angularDimension.DimensionLine.EndCurve = mFinalDimLineEnd;

                WitnessLine leftWitnessLine = angularDimension.WitnessLines.ElementAt(0);
                WitnessLine rightWitnessLine = angularDimension.WitnessLines.ElementAt(1);
                leftWitnessLine.EndPoint = mFinalWitnessLineStart;
                rightWitnessLine.EndPoint = mFinalWitnessLineEnd;
                leftWitnessLine.StartPoint = mFinalLeftWitnessLineStart;
                rightWitnessLine.StartPoint = mFinalRightWitnessLineStart;

                mDimension.DimensionProperties.TextPosition = mFinalTextPosition;
            }
            else if (radiusDimension != null)
            {
                radiusDimension.DimensionLine.StartCurve = mFinalDimLineStart;
                radiusDimension.DimensionLine.EndCurve = mFinalDimLineEnd;
                radiusDimension.WitnessLine.Curve = mFinalRadiusWitnessLineCurve;
                radiusDimension.ShowElbow = mFinalRadiusElbow;
                radiusDimension.Type = mFinalRadiusType;
                mDimension.DimensionProperties.TextPosition = mFinalTextPosition;
            }
        }

        /// <summary>
        /// Wraps the dimension in a pathed display-node object and asks its graphics factory for a
        /// geometry-only update, so restored curves and points are redrawn.
        /// </summary>
        protected void Refresh()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> pathedDimension = new TypedPathedObject<IDisplayNode, IDisplayNode>(mDimension);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pathedDimension, UpdateFlags.Geometry);
            // The update goes through the pathed object's Object, which is the dimension passed to
            // the constructor.
            pathedDimension.Object.GraphicsFactory.Update(request);
        }
    }
}
