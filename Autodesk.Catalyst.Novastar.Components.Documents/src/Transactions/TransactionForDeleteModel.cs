using System.Linq;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Transactions
{
    /// <summary>
    /// Undoes a change of the models of an illustration document: it is made before the change,
    /// which it records (the instances of the top definition, the assets, the table views and
    /// the active storyboard and snapshot), and committed after it, recording the state again.
    /// Undo and redo bring the document back to the one or the other.
    /// </summary>
    public class TransactionForDeleteModel : Transaction
    {
        private TransactionForModelState mInitialState;
        private TransactionForModelState mFinalState;

        public TransactionForDeleteModel(TransactionManager transactionManager, Document document)
            : base(transactionManager, document)
        {
            mInitialState = Record();
        }

        private IllustrationDocument IllustrationDocument
        {
            get { return (IllustrationDocument)Document; }
        }

        private TransactionForModelState Record()
        {
            IllustrationDocument document = IllustrationDocument;
            IllustrationSheet sheet = document.ActiveModelSheet as IllustrationSheet;
            ComponentDefinition top = document.GetTopLevelComponentDefinition();
            TransactionForModelState state = new TransactionForModelState();
            state.ActiveStoryboard = sheet != null ? sheet.ActiveStoryboardSequenceEntry : null;
            state.ActiveSnapshot = sheet != null ? sheet.ActiveSnapshotSequenceEntry : null;
            state.ComponentInstances = new Set<ComponentInstance>(top != null ? top.ReferencedComponentInstances : Enumerable.Empty<ComponentInstance>());
            state.Assets = new Set<Asset>(document.Assets);
            state.TableViews = new Set<TableView>(document.TableViews);
            return state;
        }

        private void Restore(TransactionForModelState state)
        {
            IllustrationDocument document = IllustrationDocument;
            ComponentDefinition top = document.GetTopLevelComponentDefinition();
            if (top != null)
            {
                foreach (ComponentInstance instance in top.ReferencedComponentInstances.Where(i => !state.ComponentInstances.Contains(i)).ToList())
                    top.ReferencedComponentInstances.Remove(instance);
                foreach (ComponentInstance instance in state.ComponentInstances.Where(i => !top.ReferencedComponentInstances.Contains(i)))
                    top.ReferencedComponentInstances.Add(instance);
            }
            foreach (Asset asset in document.Assets.Where(a => !state.Assets.Contains(a)).ToList())
                document.Assets.Remove(asset);
            foreach (Asset asset in state.Assets.Where(a => !document.Assets.Contains(a)))
                document.Assets.Add(asset);
            foreach (TableView view in document.TableViews.Where(v => !state.TableViews.Contains(v)).ToList())
                document.TableViews.Remove(view);
            foreach (TableView view in state.TableViews.Where(v => !document.TableViews.Contains(v)))
                document.TableViews.Add(view);

            IllustrationSheet sheet = document.ActiveModelSheet as IllustrationSheet;
            if (sheet != null && state.ActiveSnapshot != null)
            {
                sheet.ActivateSnapshotSequenceEntry(state.ActiveSnapshot, false);
                sheet.ActiveStoryboardSequenceEntry = state.ActiveStoryboard;
            }
            document.Draw();
        }

        public override void Undo()
        {
            Restore(mInitialState);
        }

        public override void Redo()
        {
            Restore(mFinalState);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            mFinalState = Record();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }
    }

    /// <summary>
    /// Undoes the insertion of a file into an illustration document: the models, assets and
    /// table views it added go, and the storyboard and snapshot active before come back.
    /// </summary>
    public class TransactionForInsert : TransactionForDeleteModel
    {
        public TransactionForInsert(TransactionManager transactionManager, Document document)
            : base(transactionManager, document)
        {
        }
    }
}
