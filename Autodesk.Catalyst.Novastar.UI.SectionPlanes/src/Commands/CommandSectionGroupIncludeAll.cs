/*
 * Runs the include-all operation on a section group by wrapping one model transaction inside a
 * multi-transaction. GetSectionGroup finds the group from the execute context, and
 * CommitTransaction picks an include-all or exclude-all transaction from its flag. The calls must
 * run in order: start the multi-transaction, start the transaction, commit, then end the
 * multi-transaction. OnExecute always asks for include-all. If no group is found, nothing is
 * started.
 */
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Transactions;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands {
    public class CommandSectionGroupIncludeAll : CommandForModel {
        public CommandSectionGroupIncludeAll(Autodesk.Catalyst.Components.Framework.Objects.Application app)
            : base(app) {
        }

        public override string UniqueIdentifier {
            get {
                // Must return the unique identifier for the type of command.
                return Globals.CommandSectionGroupIncludeAll;
            }
        }

        /// <summary>
        /// Takes the context itself as the group first, and only then looks at a ribbon button's
        /// Tag. It returns null when neither holds a SectionGroup, so callers must check before
        /// use.
        /// </summary>
        protected SectionGroup GetSectionGroup() {
            SectionGroup sectionGroup = this.ExecuteContext as SectionGroup;
            if (null == sectionGroup && this.ExecuteContext is RibbonControlButton) {
                sectionGroup = (this.ExecuteContext as RibbonControlButton).Tag as SectionGroup;
            }

            return sectionGroup;
        }

        /// <summary>
        /// With false it builds TransactionForSectionGroupExcludeAll, and with true
        /// TransactionForSectionGroupIncludeAll. Being protected, a subclass can reuse the same
        /// sequence with false.
        /// </summary>
        protected void CommitTransaction(bool isIncludeAll) {
            SectionGroup sectionGroup = this.GetSectionGroup();
            if (null != sectionGroup) {
                // Get the TransactionManager object
                Autodesk.Catalyst.Components.Framework.Objects.TransactionManager transactionManager =
                    this.Application.TransactionManager;

                // Create a new Transaction 
                transactionManager.StartMultiTransaction(ModelDocument, UserName);
                Transaction transaction = null;
                if (false == isIncludeAll) {
                    transaction = new TransactionForSectionGroupExcludeAll(transactionManager,
                        this.ModelDocument, sectionGroup);
                }
                else {
                    transaction = new TransactionForSectionGroupIncludeAll(transactionManager,
                        this.ModelDocument, sectionGroup);
                }

                // Start the Transaction 
                transactionManager.StartTransaction(ModelDocument, transaction);

                // Commit the Transaction to the Model 
                transaction.Commit();

                // Complete the multi-transaction.
                transactionManager.EndMultiTransaction();
            }
        }

        /// <summary>
        /// Passing true always selects the include-all transaction for this command.
        /// </summary>
        protected override void OnExecute() {
            this.CommitTransaction(true);
        }
    }  // CommandSectionGroupIncludeAll
} // Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
