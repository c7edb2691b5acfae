/*
 * Records one image being added to or deleted from the image collection of the active 3D sheet's
 * component definition, so the change can be undone and redone. The constructor captures the image
 * and the direction of the change. Undo applies the opposite collection change, and Redo applies
 * the original one. Each collection change is followed by the matching add or remove notification.
 * Commit and Abort hand the transaction back to its manager.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
    /// <summary>
    /// The document given to the constructor is read back through Document in Undo and Redo, so it
    /// must be a ModelDocument whose active sheet is a ModelSheet3D.
    /// </summary>
    public class ApplyCanvasTransaction : Transaction
    {
        //-------------------------------------------------------------------------
        // Data
        //-------------------------------------------------------------------------
        public enum ECanvasAddedOrDeleted { Added, Deleted };
        /// <summary>
        /// The same image instance is removed and re-added on every undo and redo, so it must keep
        /// its state between them.
        /// </summary>
        private Autodesk.Catalyst.Components.Model.Objects.Image mImage;
        /// <summary>
        /// Tells whether the recorded action was an addition or a deletion, and so which of Undo
        /// and Redo removes the image.
        /// </summary>
        private ECanvasAddedOrDeleted mEAddedOrDeleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyCanvasTransaction"/> class.
        /// </summary>
        public ApplyCanvasTransaction(TransactionManager txnMgr, Document doc, Autodesk.Catalyst.Components.Model.Objects.Image image, ECanvasAddedOrDeleted eAddedOrDeleted)
            : base(txnMgr, doc)
        {
            mImage = image;
            mEAddedOrDeleted = eAddedOrDeleted;
        }

        /// <summary>
        /// Reverses the recorded action. An addition is undone by removing the image, and a
        /// deletion by putting the image back. Each step changes the collection first and then
        /// raises the event, so listeners see the updated collection. If the casts below give null,
        /// the next member access throws NullReferenceException.
        /// </summary>
        public override void Undo()
        {
            ModelDocument modelDoc = Document as ModelDocument;

            ModelSheet3D modelSheet3D = modelDoc.ActiveModelSheet as ModelSheet3D;
            ComponentDefinition mCompDef = modelSheet3D.Model.ComponentDefinition;
            if (mEAddedOrDeleted == ECanvasAddedOrDeleted.Added)
            {
                mCompDef.Images.Remove(mImage);
                mCompDef.Images.FireRemoveEvent(mImage);
            }
            else
            {
                mCompDef.Images.Add(mImage);
                mCompDef.Images.FireAddEvent(mImage);
                if (mImage.Visible == false)
                {
                    mImage.Visible = false;
                }
            }
            

        }

        /// <summary>
        /// Discarding rolls back the same way an ordinary undo does.
        /// </summary>
        public override void UndoForDiscard()
        {
            Undo();
        }

        /// <summary>
        /// Replays the recorded action in its original direction, mirroring Undo branch for branch.
        /// </summary>
        public override void Redo()
        {
            ModelDocument modelDoc = Document as ModelDocument;

            ModelSheet3D modelSheet3D = modelDoc.ActiveModelSheet as ModelSheet3D;
            ComponentDefinition mCompDef = modelSheet3D.Model.ComponentDefinition;

            if (mEAddedOrDeleted == ECanvasAddedOrDeleted.Added)
            {
                mCompDef.Images.Add(mImage);
                mCompDef.Images.FireAddEvent(mImage);
            }
            else
            {
                mCompDef.Images.Remove(mImage);
                mCompDef.Images.FireRemoveEvent(mImage);
            }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            TransactionManager.AbortTransaction(this);
        }

        /// <summary>
        /// A fixed size, independent of the image's data.
        /// </summary>
        public override uint Size
        {
            get { return 100; }
        }
    }
}
