using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Framework.Transactions
{
    /// <summary>
    /// The adding of an item to a saved selection: the removal's steps the other way round.
    /// </summary>
    public class TransactionForAddSavedSelectionItem : TransactionForRemoveSavedSelecionItem
    {
        public TransactionForAddSavedSelectionItem(TransactionManager transactionManager, SavedSelection savedSelection, PathedStorageObject item)
            : base(transactionManager, savedSelection, item)
        {
        }

        public override void Undo()
        {
            base.Redo();
        }

        public override void Redo()
        {
            base.Undo();
        }
    }
}
