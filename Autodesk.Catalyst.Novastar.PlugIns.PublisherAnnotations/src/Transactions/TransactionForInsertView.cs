namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Transactions
{
  using Autodesk.Catalyst.Components.Framework.Objects; // TransactionManager
  using Autodesk.Catalyst.Components.Model.Objects; // Annotations, Annotation
  using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects; // TwoDViewInstance
  using Autodesk.Catalyst.Components.Annotations.Transactions; // TransactionForCreateAnnotation
  using Autodesk.Catalyst.Novastar.Components.Documents.Objects; // IllustrationDocument, Assets


    /// <summary>
    /// This class represents a specific transaction for the insert 2d view command.  
    /// </summary>
    public class TransactionForInsertView : TransactionForCreateAnnotation
    {
        /// <summary>
        /// A holder for the view instance. 
        /// </summary>
        protected readonly TwoDViewInstance mViewInstance;

        /// <summary>
        /// This is the constructor for the transaction for insert view class. 
        /// This class requires the TransactionManager to do and undo, a class that is either an Annotations or a Sketch2D
        /// depending on whether the object is on a annotation sheet or a model sheet, and the instance of the 2d view being inserted.
        /// </summary>
        /// <param name="transactionManager"></param>
        /// <param name="anotations"></param>
        /// <param name="annotation"></param>
        /// <param name="instance"></param>
        public TransactionForInsertView(TransactionManager transactionManager, Annotations anotations, Annotation annotation, TwoDViewInstance instance) : base(transactionManager, anotations, annotation)
        {
            // Stored for the lifetime of the transaction. The base class is given the annotations
            // collection and the annotation.
            mViewInstance = instance;
        }

        /// <summary>
        /// Reverts the changes that took place during the creation of the a view 
        /// from both the model and the annotation sheet. This event happens when you perform an 'undo' command.
        /// </summary>
        public override void Undo()
        {
            // The base undo runs first, so the annotation created by the base is reverted before
            // the document is examined.
            base.Undo();

            // Undo is a no-op beyond the base when the transaction's document is not an
            // illustration document.
            IllustrationDocument illustrationDocument = Document as IllustrationDocument;
            if (illustrationDocument == null)
            {
                return;
            }

            // See if we have a three dee sheet. Since you can put a view anywhere.
            ModelSheet3D sheet3d = illustrationDocument.ActiveModelSheet as ModelSheet3D;
            // The active sheet may not be a 3d model sheet, since a view can be placed on any
            // sheet. The component definition is read only when it is a 3d sheet.
            if (sheet3d != null)
            {
                // Get the component definition.
                var componentDefinition = sheet3d.Model.ComponentDefinition;

                // Loop through all annotations.
                foreach (Annotation annotation in componentDefinition.Annotations)
                {
                }
            }

            // Go through the assets.
            foreach (Asset asset in illustrationDocument.Assets)
            {
            }
        }

        /// <summary>
        /// This method reverts the changes that took place during the creation of the a view 
        /// from both the model and the annotation sheet. This method removes an unreached transaction.
        /// </summary>
        public override void UndoForDiscard()
        {
            // Only delegates to the base; nothing of the view instance is handled separately when
            // the transaction is discarded.
            base.UndoForDiscard();
        }

        /// <summary>
        /// This method that redoes the changes that took place in the programming. This event happens
        /// when we call the Redo() command.
        /// </summary>
        public override void Redo()
        {
            // The base redo runs first, restoring the annotation before the document is examined.
            base.Redo();

            // As in Undo, a document that is not an illustration document ends Redo after the base
            // call.
            IllustrationDocument illustrationDocument = Document as IllustrationDocument;
            if (illustrationDocument == null)
            {
                return;
            }

            // See if we have a three dee sheet. Since you can put a view anywhere.
            ModelSheet3D sheet3d = illustrationDocument.ActiveModelSheet as ModelSheet3D;
            // The 3d model sheet branch is skipped when the active sheet is of another kind.
            if (sheet3d != null)
            {
                // Get the component definition.
                var componentDefinition = sheet3d.Model.ComponentDefinition;

                // Loop through all annotations.
                foreach (var annotation in componentDefinition.Annotations)
                {
                }
            }

            // Go through the assets.
            foreach (Asset asset in illustrationDocument.Assets)
            {
            }
        }

        /// <summary>
        /// This is the method that commits the changes that took place from the undo and redo functions. 
        /// This commits the changes that disables the undo and redo functions.
        /// </summary>
        public override void Commit()
        {
            // The base commit runs before the document is read. As in Undo and Redo, this method
            // checks that the document is an illustration document and that the active
            // sheet is a 3d model sheet before reading from them.
            base.Commit();
            // Grab the illustration document.
            var illustrationDocument = Document as IllustrationDocument;
            if (illustrationDocument == null)
            {
                return;
            }

            // Grab the active model sheet as a 3d one.
            var modelSheet3d = illustrationDocument.ActiveModelSheet as ModelSheet3D;
            if (modelSheet3d != null)
            {
                // Grab the model.
                var componentDefinition = modelSheet3d.Model.ComponentDefinition;

                // Loop through all annotations.
                foreach (var annotation in componentDefinition.Annotations)
                {
                }
            }

            // Go through the assets.
            foreach (var asset in illustrationDocument.Assets)
            {
            }
        }

        /// <summary>
        /// Dismisses the transaction. This method is called when a transaction is an empty, which occurs
        /// when we cancel the insert 2d view command.
        /// </summary>
        public override void Abort()
        {
            // Only delegates to the base; the insert command's cancel path adds nothing here.
            base.Abort();
        }
    }
}
