/*
 * Undoable transaction that snapshots a linear dimension's plane, both witness-line end points,
 * text position, dimension-line start and end curves and arrowheads. The initial snapshot is taken
 * in the constructor and the final one in Commit. Undo and Abort write the initial values back,
 * and Redo writes the final ones. Each of these is followed by a temporary-graphics refresh and a
 * snapshot update through DimensionUtility. Commit must run before Redo, because the final fields
 * are filled only there.
 */
namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    #region Using Directives
    using Components = Autodesk.Catalyst.Components;
    using System.Linq;

    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
    #endregion

    public class TransactionForDimensionPlane : Transaction
    {
        /// <summary>
        /// The live dimension that every recovery step mutates in place.
        /// </summary>
        protected LinearDimension mDimension;
        private BoundedPlane mInitialDimensionPlane;
        /// <summary>
        /// Point fields hold the origin until the matching Record method overwrites them.
        /// </summary>
        private Point3d mInitialWitness1End = Point3d.kOrigin;
        private Point3d mInitialWitness2End = Point3d.kOrigin;
        private Point3d mInitialTextPosition = Point3d.kOrigin;
        private Curve3d mInitialStartCurve;
        private Curve3d mInitialEndCurve;
        private ArrowHead mInitialStartHead;
        private ArrowHead mInitialEndHead;
        private BoundedPlane mFinalDimensionPlane;
        private Point3d mFinalWitness1End = Point3d.kOrigin;
        private Point3d mFinalWitness2End = Point3d.kOrigin;
        private Point3d mFinalTextPosition = Point3d.kOrigin;
        private Curve3d mFinalStartCurve;
        private Curve3d mFinalEndCurve;
        private ArrowHead mFinalStartHead;
        private ArrowHead mFinalEndHead;

        /// <summary>
        /// Captures the before-state immediately, so the dimension must still be unmodified when
        /// the transaction is created.
        /// </summary>
        public TransactionForDimensionPlane(TransactionManager transactionManager, LinearDimension dimension)
            : base(transactionManager, (Document) dimension.Document)
        {
            this.mDimension = dimension;

            RecordInitialState();
        }

        public override void Undo()
        {
            // Values are restored first, then the display is refreshed, then snapshots are
            // updated, so the snapshots see the restored geometry.
            RecoverToInitialState();
            Refresh();
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            RecoverToFinalState();
            Refresh();
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // The final state is recorded before the manager receives the transaction, so Redo has
            // values to restore.
            RecordFinalState();

            TransactionManager.CommitTransaction(this);
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        public override void Abort()
        {
            // Rolls the dimension back to its initial state before the manager is told to abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        private void RecordInitialState()
        {
            mInitialDimensionPlane = mDimension.DimensionPlane.Location;
            // ElementAt(0) and ElementAt(1) require at least two witness lines; with fewer,
            // ElementAt throws ArgumentOutOfRangeException.
            mInitialWitness1End = mDimension.WitnessLines.ElementAt(0).EndPoint;
            mInitialWitness2End = mDimension.WitnessLines.ElementAt(1).EndPoint;
            mInitialTextPosition = mDimension.DimensionProperties.TextPosition;
            mInitialStartCurve = mDimension.DimensionLine.StartCurve;
            mInitialEndCurve = mDimension.DimensionLine.EndCurve;
            mInitialStartHead = mDimension.DimensionLine.StartLineArrowHead;
            mInitialEndHead = mDimension.DimensionLine.EndLineArrowHead;
        }

        private void RecordFinalState()
        {
            mFinalDimensionPlane = mDimension.DimensionPlane.Location;
            mFinalWitness1End = mDimension.WitnessLines.ElementAt(0).EndPoint;
            mFinalWitness2End = mDimension.WitnessLines.ElementAt(1).EndPoint;
            mFinalTextPosition = mDimension.DimensionProperties.TextPosition;
            mFinalStartCurve = mDimension.DimensionLine.StartCurve;
            mFinalEndCurve = mDimension.DimensionLine.EndCurve;
            mFinalStartHead = mDimension.DimensionLine.StartLineArrowHead;
            mFinalEndHead = mDimension.DimensionLine.EndLineArrowHead;
        }

        private void RecoverToInitialState()
        {
            // Writes back the plane, witness end points, text position and curves from the initial
            // snapshot.
            mDimension.DimensionPlane.Location = mInitialDimensionPlane;
            WitnessLine witness1Line = mDimension.WitnessLines.ElementAt(0);
            WitnessLine witness2Line = mDimension.WitnessLines.ElementAt(1);
            witness1Line.EndPoint = mInitialWitness1End;
            witness2Line.EndPoint = mInitialWitness2End;
            mDimension.DimensionProperties.TextPosition = mInitialTextPosition;
            mDimension.DimensionLine.StartCurve = mInitialStartCurve;
            mDimension.DimensionLine.EndCurve = mInitialEndCurve;
        }

        private void RecoverToFinalState()
        {
            // Mirror of RecoverToInitialState using the values captured at Commit.
            mDimension.DimensionPlane.Location = mFinalDimensionPlane;
            WitnessLine witness1Line = mDimension.WitnessLines.ElementAt(0);
            WitnessLine witness2Line = mDimension.WitnessLines.ElementAt(1);
            witness1Line.EndPoint = mFinalWitness1End;
            witness2Line.EndPoint = mFinalWitness2End;
            mDimension.DimensionProperties.TextPosition = mFinalTextPosition;
            mDimension.DimensionLine.StartCurve = mFinalStartCurve;
            mDimension.DimensionLine.EndCurve = mFinalEndCurve;
        }

        protected void Refresh()
        {
            // Wraps the dimension as a display-node pathed object and asks its graphics factory to
            // rebuild only temporary graphics.
            TypedPathedObject<IDisplayNode, IDisplayNode> dimensionPo = new TypedPathedObject<IDisplayNode, IDisplayNode>(mDimension);
            var request = new DisplayNodeGraphicsFactoryUpdateRequest(dimensionPo, Components.Interfaces.Display.UpdateFlags.TemporaryGraphics);
            dimensionPo.Object.GraphicsFactory.Update(request);
        }
    }
}
