/*
 * Makes a change to a witness line's start and end points undoable and redoable. The constructor
 * saves the points before an edit, and Commit saves the points after it and passes the transaction
 * to the manager. Undo and Redo write one saved pair back, redraw the line and update the owning
 * dimension's snapshots. Abort restores the first pair, then tells the manager to abort.
 */
using System;
using Autodesk.Catalyst.Components.Display;

using ACCF = Autodesk.Catalyst.Components.Core.Framework;
using ACCU = Autodesk.Catalyst.Components.Core.Utility;
using ACCM = Autodesk.Catalyst.Components.Core.Math;
using ACCO = Autodesk.Catalyst.Components.Framework.Objects;
using ACII = Autodesk.Catalyst.Components.Interfaces;
using ACIF = Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Display;



namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    public class TransactionForWitnessLine : ACCO.Transaction
    {
        private Novastar.Components.Dimensions.Objects.WitnessLine mWitnessLine;
        private ACCM.Point3d mInitialNearPnt = ACCM.Point3d.kOrigin;
        private ACCM.Point3d mInitialFarPnt = ACCM.Point3d.kOrigin;
        /// <summary>
        /// The final points stay at the origin until Commit reads them from the line.
        /// </summary>
        private ACCM.Point3d mFinalNearPnt = ACCM.Point3d.kOrigin;
        private ACCM.Point3d mFinalFarPnt = ACCM.Point3d.kOrigin;

        public TransactionForWitnessLine(ACCO.TransactionManager transManager, Novastar.Components.Dimensions.Objects.WitnessLine witnessLine)
                : base(transManager, (ACCO.Document)witnessLine.Dimension.Document)
        {
            // Store...
            mWitnessLine = witnessLine;
            // The points are saved when the transaction is built, so it must be created before the
            // witness line is edited.
            mInitialNearPnt = witnessLine.StartPoint;
            mInitialFarPnt = witnessLine.EndPoint;
        }

        public override void Undo()
        {
            // Revert to snapshot...
            mWitnessLine.StartPoint = mInitialNearPnt;
            mWitnessLine.EndPoint = mInitialFarPnt;

            Refresh();
            Novastar.Components.Dimensions.Utility.DimensionUtility.UpdateSnapshotsForDimension(mWitnessLine.Dimension);
        }

        /// <summary>
        /// Discarding restores the same starting points as Undo.
        /// </summary>
        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            mWitnessLine.StartPoint = mFinalNearPnt;
            mWitnessLine.EndPoint = mFinalFarPnt;

            Refresh();
            Novastar.Components.Dimensions.Utility.DimensionUtility.UpdateSnapshotsForDimension(mWitnessLine.Dimension);
        }

        public override void Commit()
        {
            // These are read before the manager commits, so they hold the line's edited state.
            mFinalNearPnt = mWitnessLine.StartPoint;
            mFinalFarPnt = mWitnessLine.EndPoint;

            // Commit...
            this.TransactionManager.CommitTransaction(this);

            Novastar.Components.Dimensions.Utility.DimensionUtility.UpdateSnapshotsForDimension(mWitnessLine.Dimension);
        }

        public override void Abort()
        {
            // The line is restored before the manager is told, so the abort sees the original
            // geometry.
            Undo();
            this.TransactionManager.AbortTransaction(this);
        }

        public override uint Size
        {
            get { return 0; }
        }

        private void Refresh()
        {
            // The witness line must also be a display node, or this cast throws; its graphics
            // factory receives an Input update so the line is redrawn at its restored points.
            ACCU.TypedPathedObject<ACII.Display.IDisplayNode, ACII.Display.IDisplayNode> vPathNode = new ACCU.TypedPathedObject<ACII.Display.IDisplayNode, ACII.Display.IDisplayNode>((ACII.Display.IDisplayNode)mWitnessLine);
            DisplayNodeGraphicsFactoryUpdateRequest vUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(vPathNode, UpdateFlags.Input);
            vPathNode.Object.GraphicsFactory.Update(vUpdateRequest);
        }
        
    }
}
