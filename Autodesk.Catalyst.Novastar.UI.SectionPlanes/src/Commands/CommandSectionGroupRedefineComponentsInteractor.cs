/*
 * Lets the user redefine which component instances a section group includes. The base interactor
 * is seeded with the group's IncludedInstances saved selection. Only picks that pass
 * IsSelectedObjectValid are accepted. On commit, one section-group transaction runs inside a
 * multi-transaction on the application's transaction manager.
 */
#region

using System.Collections.Generic;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Transactions;
using Autodesk.Catalyst.UI.Common.Commands.Base;

#endregion

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    public class CommandSectionGroupRedefineComponentsInteractor :
        CommandRedefineSavedSelectionInteractor
    {
        /// <summary>
        /// This group's contents are replaced on commit. The field is set once, in the constructor.
        /// </summary>
        private readonly SectionGroup mSectionGroup;

        public CommandSectionGroupRedefineComponentsInteractor(Application app, ModelDocument doc, CommandForModel command, SectionGroup sectionGroup)
            : base(app, doc, command, new List<SavedSelection> { sectionGroup.IncludedInstances })
        {
            mSectionGroup = sectionGroup;
        }

        protected override bool CommitTransactions(List<PathedStorageObject> selection)
        {
            // If either the group or the selection is null, this returns false without touching
            // the transaction manager. An empty but non-null selection still commits.
            if (null != mSectionGroup && null != selection)
            {
                TransactionManager transactionMgr = Application.TransactionManager;
                // The multi-transaction is opened under the command's user name before the inner
                // transaction starts. It is closed only after Commit.
                transactionMgr.StartMultiTransaction(ModelDocument, Command.UserName, null, false);

                var transaction = new TransactionForSectionGroupRedefineComponents(transactionMgr, ModelDocument, mSectionGroup, selection);
                transactionMgr.StartTransaction(Document, transaction);
                transaction.Commit();

                transactionMgr.EndMultiTransaction(null);
                // IsChanged becomes true only on this commit path.
                IsChanged = true;
                return true;
            }

            return false;
        }

        protected override bool IsSelectedObjectValid(PathedObject pathedObj)
        {
            if (null == pathedObj)
            {
                // A null pick is rejected rather than being dereferenced.
                return false;
            }

            // Only component instances are accepted. Any other pathed object is refused.
            return pathedObj.Object is ComponentInstance;
        }
    }
}
