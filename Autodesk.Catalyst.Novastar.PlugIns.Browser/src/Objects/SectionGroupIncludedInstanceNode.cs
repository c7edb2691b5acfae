/*
 * A browser tree node for an included instance; deleting it removes its pathed storage object from
 * the owning section group's included instances inside a transaction, then drops the node from the
 * tree. A multi-transaction is opened and closed only when none is already active, so the delete
 * can also join a larger batched operation.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    #region Using Directives

    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Transactions;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;

    #endregion Using Directives

    /// <summary>
    /// Object that tracks a reference to an included instance in a section
    /// </summary>
    public class SectionGroupIncludedInstanceNode : SavedSelectionItemNode
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SectionGroupIncludedInstanceNode(BrowserHUD brower, PathedStorageObject pathedObject)
            : base(brower, pathedObject)
        {
        }
        #endregion

        #region InheritedMethods
        /// <summary>
        /// method to delete
        /// </summary>
        protected override void OnDelete()
        {
            // The section group is read from the grandparent node's Tag, so this node must sit two
            // levels below its section group node.
            SectionGroup sg = Parent.Parent.Tag as SectionGroup;
            // If the list is null or lacks this object, nothing changes, not even the tree.
            if (null != sg.IncludedInstances && sg.IncludedInstances.Contains(this.PathedStroageObject))
            {
                // Paired with PopSuspend below; both must run to resume browser behavior.
                Browser.BrowserBehavior.PushSuspend();
                TransactionManager tm = this.Browser.Application.TransactionManager;

                // Start a transaction only if it was not already started
                bool wasInTransaction = tm.IsMultiTransaction();
                if (false == wasInTransaction)
                {
                    tm.StartMultiTransaction(sg.Document, Resource.DeleteNodeCommandUserName, null, false);
                }

                // Triggers persistent delete
                TransactionForRemoveSavedSelecionItem tSelectionItem = new TransactionForRemoveSavedSelecionItem(tm, sg.IncludedInstances, this.PathedStroageObject);
                // The removal is done between starting this transaction and committing it, so the
                // transaction object built from the same list and object covers it.
                tm.StartTransaction(sg.Document, tSelectionItem);
                {
                    sg.IncludedInstances.Remove(this.PathedStroageObject);
                    tSelectionItem.Commit();
                }

                if (false == wasInTransaction)
                {
                    // Ends only a multi-transaction this method started, leaving a caller's outer
                    // one open.
                    tm.EndMultiTransaction(null, (TransactionManager.TransactingUnitLevel)(-1));
                }

                Browser.BrowserBehavior.PopSuspend();

                // Remove the node from the Tree UI
                if (null != Parent)
                {
                    // The tree node is removed only after the persistent removal and resume.
                    Parent.RemoveChild(this);
                }
            }
        }
        #endregion
    }
}
