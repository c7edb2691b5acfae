/*
 * Undo record for the picture of an image annotation. The constructor captures the current
 * texture, and Commit captures the texture after the change and hands the record to the
 * transaction manager. Undo, Redo and Abort each set one of the two textures back and refresh the
 * annotation's snapshots. Commit must come after the change, because Redo uses the texture that
 * was read at commit time.
 */
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Transactions
{
    /// <summary>
    /// Records the picture of an image annotation before and after a change: undo shows the old
    /// one again, redo the new one.
    /// </summary>
    internal class TransactionForImageChange : Transaction
    {
        private readonly IRasterAnnotation mRaster;
        private readonly Texture mInitialTexture;
        /// <summary>
        /// This texture is set by Commit, not by the constructor.
        /// </summary>
        private Texture mFinalTexture;

        public TransactionForImageChange(TransactionManager transactionManager, IRasterAnnotation raster)
            : base(transactionManager, (Document)raster.Document)
        {
            mRaster = raster;
            mInitialTexture = raster.GetTexture();
        }

        public override void Undo()
        {
            mRaster.SetImage(mInitialTexture);
            AnnotationUtility.UpdateSnapshotsForAnnotation(mRaster.Annotation);
        }

        public override void UndoForDiscard()
        {
            // Discarding also puts the initial picture back.
            Undo();
        }

        public override void Redo()
        {
            mRaster.SetImage(mFinalTexture);
            AnnotationUtility.UpdateSnapshotsForAnnotation(mRaster.Annotation);
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            mFinalTexture = mRaster.GetTexture();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // The initial image is restored before the record is handed back to the manager as
            // aborted.
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }
}
