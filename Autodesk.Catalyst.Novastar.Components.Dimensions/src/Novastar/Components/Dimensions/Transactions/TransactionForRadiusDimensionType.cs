/*
 * Records a radius dimension's type, dimension-line start and end curves, elbow flag, text
 * position and the shared diameter-type setting, so a type change can be undone and redone. The
 * initial values are taken when the transaction is constructed and the final values when it
 * commits. Undo and Redo write one of these sets back, then Refresh rebuilds the text and graphics
 * and redraws the document, and the dimension's snapshots are updated. Abort runs Undo before
 * handing the transaction back to the manager.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    public class TransactionForRadiusDimensionType : Transaction
    {
        #region Member Variables

        private RadiusDimension mDimension;

        private RadiusDimension.RadiusDimensionType mInitialType;
        private Curve3d mInitialDimLineStartCurve;
        private Curve3d mInitialDimLineEndCurve;
        private bool mInitialShowElbow;
        private Point3d mInitialTextPosition = Point3d.kOrigin;

        private RadiusDimension.RadiusDimensionType mFinalType;
        private Curve3d mFinalDimLineStartCurve;
        private Curve3d mFinalDimLineEndCurve;
        private bool mFinalShowElbow;
        private Point3d mFinalTextPosition = Point3d.kOrigin;

        /// <summary>
        /// Value of the shared DimensionStyleSettings diameter-type flag when the transaction was
        /// created; Undo writes it back.
        /// </summary>
        private bool mStickDiameterType;
        #endregion Member Variables

        public TransactionForRadiusDimensionType(TransactionManager transactionManager, Document document, RadiusDimension dimension)
            : base(transactionManager, document)
        {
            mDimension = dimension;
            // The "before" state is captured here, so the transaction must be created before the
            // dimension is modified.
            RecordInitialState();
        }

        public override void Undo()
        {
            RecoverToInitialState();

            // Restored fields only change data; Refresh makes the text and drawn graphics match
            // them.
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
            // Reports zero size, like the delete-dimension transaction.
            get { return 0; }
        }

        public override void Commit()
        {
            // The final values exist only after this call, and Redo writes them back, so Redo
            // depends on Commit having run first.
            RecordFinalState();

            base.TransactionManager.CommitTransaction(this);

            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        public override void Abort()
        {
            // Undo also refreshes the display and updates snapshots, so an aborted change is
            // visibly rolled back before the manager is told.
            Undo();

            base.TransactionManager.AbortTransaction(this);
        }

        #region Private Methods
        private void RecordInitialState()
        {
            mInitialType = mDimension.Type;
            mInitialDimLineStartCurve = mDimension.DimensionLine.StartCurve;
            mInitialDimLineEndCurve = mDimension.DimensionLine.EndCurve;
            mInitialShowElbow = mDimension.ShowElbow;
            mInitialTextPosition = mDimension.DimensionProperties.TextPosition;

            mStickDiameterType = DimensionStyleSettings.Instance.DiameterType;
        }

        private void RecordFinalState()
        {
            mFinalType = mDimension.Type;
            mFinalDimLineStartCurve = mDimension.DimensionLine.StartCurve;
            mFinalDimLineEndCurve = mDimension.DimensionLine.EndCurve;
            mFinalShowElbow = mDimension.ShowElbow;
            mFinalTextPosition = mDimension.DimensionProperties.TextPosition;
        }

        private void RecoverToInitialState()
        {
            // Type is restored before the curves, elbow and text position, so the geometry values
            // written afterwards are the ones left in place.
            mDimension.Type = mInitialType;
            mDimension.ShowElbow = mInitialShowElbow;
            mDimension.DimensionProperties.TextPosition = mInitialTextPosition;
            mDimension.DimensionLine.StartCurve = mInitialDimLineStartCurve;
            mDimension.DimensionLine.EndCurve = mInitialDimLineEndCurve;

            // The global setting is shared beyond this dimension, so it is put back alongside the
            // dimension's own state.
            DimensionStyleSettings.Instance.DiameterType = mStickDiameterType;
        }

        private void RecoverToFinalState()
        {
            mDimension.Type = mFinalType;
            mDimension.ShowElbow = mFinalShowElbow;
            mDimension.DimensionProperties.TextPosition = mFinalTextPosition;
            mDimension.DimensionLine.StartCurve = mFinalDimLineStartCurve;
            mDimension.DimensionLine.EndCurve = mFinalDimLineEndCurve;

            // Instead of a recorded value, the setting is derived from the final type: true only
            // when that type is Diameter.
            DimensionStyleSettings.Instance.DiameterType = (mDimension.Type == RadiusDimension.RadiusDimensionType.Diameter);
        }

        protected void Refresh()
        {
            mDimension.UpdateText();

            // A model-level update request makes the dimension's graphics factory rebuild its
            // graphics before the document redraws.
            TypedPathedObject<IDisplayNode, IDisplayNode> pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(mDimension);
            DisplayNodeGraphicsFactoryUpdateRequest updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, UpdateFlags.kUpdateFlagModel);
            pathedObject.Object.GraphicsFactory.Update(updateRequest);

            base.Document.Draw();
        }
        #endregion
    }
}
