/*
 * Undoable edit of an annotative dimension's RTF text together with its user-override flag. The
 * constructor captures the currently resolved text and the current flag. Undo and Redo write the
 * old or new values back through DimensionProperties, whose setter also refreshes the text block;
 * they then rebuild the dimension's display geometry, redraw, and update its snapshots. Abort and
 * UndoForDiscard both fall back to Undo, while Commit only hands the transaction to the manager
 * and updates snapshots.
 */
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions
{
    public class TransactionForDimensionText : Transaction
    {
        private AnnotativeDimension mDimension;

        private string mNewRTFString = string.Empty;
        private string mOldRTFString = string.Empty;

        private bool mOldTextUserOverrided;
        private bool mNewTextUserOverrided;

        public TransactionForDimensionText(TransactionManager transactionManager, 
                                           Document document,
                                           AnnotativeDimension dimension,
                                           string newRTFString)
            : base(transactionManager, document)
        {
            mDimension = dimension;

            mNewRTFString = newRTFString;
            // This is captured through the resolving getter, so when the text has not been
            // user-edited it holds the style-generated content rather than the stored field.
            mOldRTFString = dimension.DimensionProperties.TextRTFString;

            mOldTextUserOverrided = dimension.TextUserOverrided;
            // This overload always clears the user-override flag on Redo.
            mNewTextUserOverrided = false;
        }

        public TransactionForDimensionText(TransactionManager transactionManager,
                                           Document document,
                                           AnnotativeDimension dimension,
                                           string newRTFString,
                                           bool textUserOverrided)
            : base(transactionManager, document)
        {
            mDimension = dimension;

            mNewRTFString = newRTFString;
            mOldRTFString = dimension.DimensionProperties.TextRTFString;

            mOldTextUserOverrided = dimension.TextUserOverrided;
            mNewTextUserOverrided = textUserOverrided;
        }

        public override void Undo()
        {
            // The string is restored first and the flag second. The text getter reads
            // TextUserOverrided, but the setter does not.
            mDimension.DimensionProperties.TextRTFString = mOldRTFString;
            mDimension.TextUserOverrided = mOldTextUserOverrided;

            Refresh();
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
            
        }

        public override void Redo()
        {
            mDimension.DimensionProperties.TextRTFString = mNewRTFString;
            mDimension.TextUserOverrided = mNewTextUserOverrided;

            Refresh();
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
           
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            // Commit neither redraws nor reapplies the text; it only registers the transaction
            // with the manager and refreshes the snapshots.
            TransactionManager.CommitTransaction(this);
            DimensionUtility.UpdateSnapshotsForDimension(mDimension);
        }

        public override void Abort()
        {
            // Restores the old text and flag before the manager drops the transaction.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        /// <summary>
        /// Wraps the dimension as a display node and asks its graphics factory for a geometry-only
        /// update, then redraws the document so the resized text block appears immediately.
        /// </summary>
        private void Refresh()
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> graphicsInstance = new TypedPathedObject<IDisplayNode, IDisplayNode>(mDimension);
            DisplayNodeGraphicsFactoryUpdateRequest graphicsUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(graphicsInstance, UpdateFlags.Geometry);
            graphicsInstance.Object.GraphicsFactory.Update(graphicsUpdateRequest);
            Document.Draw();
        }
    }
}
