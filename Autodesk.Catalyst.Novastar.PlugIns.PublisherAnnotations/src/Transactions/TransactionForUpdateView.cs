/*
 * Records an undoable replacement of a View2DAsset's block, layers, source file path and
 * timestamp. The constructor captures both the old and the new values from two ViewDataModel
 * objects. Undo and Redo mirror each other: inside a suspended draw, each pushes one set of values
 * into the asset's model and then resets every top-level TwoDViewInstance that refers to the
 * asset. Abort reverts through Undo before reporting to the TransactionManager, while Commit only
 * reports.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Transactions
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;
    using System;
    using System.Collections.Generic;

    public class TransactionForUpdateView : Transaction
    {
        #region Constructors
        /// <summary>
        /// Both data models must be non-null, since members of each are read here.
        /// </summary>
        public TransactionForUpdateView (
            TransactionManager transactionManager,
            Document document,
            View2DAsset asset,
            ViewDataModel oldDataModel,
            ViewDataModel newDataModel):
            base(transactionManager, document)
        {
            mAsset = asset;
            mNewLayers = newDataModel.GetCopyOfLayers();
            mNewBlock = newDataModel.Block;
            newFilePath = newDataModel.FilePath;
            newFileDate = newDataModel.TimeStamp;
            mOldLayers = oldDataModel.GetCopyOfLayers ();
            mOldBlock = oldDataModel.Block;
            oldFilePath = oldDataModel.FilePath;
            oldFileDate = oldDataModel.TimeStamp;
        }
        #endregion Constructors

        #region Fields
        protected readonly View2DAsset mAsset;
        protected readonly ViewBlockData mNewBlock;
        protected readonly IList<ViewLayerData> mNewLayers;
        protected readonly ViewBlockData mOldBlock;
        protected readonly IList<ViewLayerData> mOldLayers;
        protected readonly String oldFilePath;
        protected readonly String newFilePath;
        protected readonly DateTime oldFileDate;
        protected readonly DateTime newFileDate;
        #endregion Fields

        #region Properties
        public override uint Size
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return 0;
            }
        }
        #endregion Properties

        #region Methods
        public override void Undo()
        {
            // Outside an IllustrationDocument nothing is changed and drawing is never suspended.
            IllustrationDocument document = Document as IllustrationDocument;
            if (document == null)
            {
                return;
            }
            Document.DrawSuspend();
            List<TwoDViewInstance> instances = new List<TwoDViewInstance> ();
            // Only annotations of the top-level component definition are scanned, and an instance
            // is matched when its Asset == mAsset.
            foreach (Annotation annotation in document.GetTopLevelComponentDefinition().Annotations)
            {
                TwoDViewInstance instance = annotation as TwoDViewInstance;
                if (instance != null && instance.Asset == mAsset)
                {
                    instances.Add (instance);
                }
            }
            // The old path and timestamp are restored together with the block and layers.
            mAsset.Model.UpdateBlock (mOldBlock, mOldLayers, oldFilePath, oldFileDate);
            foreach (TwoDViewInstance instance in instances)
            {
                // Instances are reset after the model update, with the same block and layers that
                // were passed to UpdateBlock.
                instance.ResetInstance (mOldBlock, mOldLayers);
            }
            Document.Draw();
            Document.DrawResume(true);
        }
        /// <summary>
        /// Discarding reverts exactly as Undo does.
        /// </summary>
        public override void UndoForDiscard ()
        {
            Undo();
        }
        public override void Redo()
        {
            IllustrationDocument document = Document as IllustrationDocument;
            if (document == null)
            {
                return;
            }
            Document.DrawSuspend();
            List<TwoDViewInstance> instances = new List<TwoDViewInstance> ();
            foreach (Annotation annotation in document.GetTopLevelComponentDefinition().Annotations)
            {
                TwoDViewInstance instance = annotation as TwoDViewInstance;
                if (instance != null && instance.Asset == mAsset)
                {
                    instances.Add (instance);
                }
            }

            // Mirror of Undo, applying the new values instead.
            mAsset.Model.UpdateBlock (mNewBlock, mNewLayers, newFilePath, newFileDate);
            foreach (TwoDViewInstance instance in instances)
            {
                instance.ResetInstance (mNewBlock, mNewLayers);
            }
            Document.Draw();
            Document.DrawResume(true);
        }
        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }
        public override void Abort()
        {
            // Reverting first puts the asset and its instances back on the old data before the
            // manager is told of the abort.
            Undo();
            TransactionManager.AbortTransaction(this);
        }
        #endregion Methods
    }
}
