/*
 * Removes one item from a SavedSelection as a transaction on the active document. Callers pass the
 * SavedSelection and the PathedStorageObject to drop through a
 * RemoveSavedSelectionItemCommandContext set as ExecuteContext. The command reports itself as
 * non-exclusive and as not using the selection.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;

using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class RemoveSavedSelectionItemCommandContext
    {
        public RemoveSavedSelectionItemCommandContext()
        {

        }

        public SavedSelection SavedSelection { get; set; }
        public PathedStorageObject Item { get; set; }
    }

    /// <summary>
    /// 从已保存的选择集中移除一项
    /// </summary>
    public class CommandRemoveSavedSelectionItem : Command
    {
        public CommandRemoveSavedSelectionItem(Application application)
            :base(application)
        {
            
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return false;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandRemoveSavedSelectionItem; }
        }

        protected override void OnExecute()
        {
            // If ExecuteContext is null or of another type, the cast yields null and the command
            // does nothing.
            RemoveSavedSelectionItemCommandContext context = ExecuteContext as RemoveSavedSelectionItemCommandContext;
            if (context != null)
            {
                SavedSelection selection = context.SavedSelection;
                PathedStorageObject selectionItem = context.Item;

                TransactionManager transManager = Application.TransactionManager;
                // The transaction receives the same selection and item that are removed below.
                TransactionForRemoveSavedSelecionItem transaction
                    = new TransactionForRemoveSavedSelecionItem(
                    transManager,
                    selection,
                    selectionItem
                    );

                // The transaction is started before selection.Remove and committed after it, so
                // the removal happens between the two calls.
                transManager.StartTransaction(
                    Application.ActiveDocument,
                    transaction);

                //Remove the item from the saved selection
                selection.Remove(selectionItem);

                transaction.Commit();
            }
        }
    }
}
