/*
 * Adds a new storyboard sequence entry next to the active one and records its creation in one
 * multi-transaction. The command builds the entry first. It then opens the multi-transaction on
 * the entry's document and wraps the entry in two transactions: a create-action transaction and an
 * entry transaction. Visibility is toggled around these steps so that the entry appears only at
 * the end.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Transactions;
using Document = Autodesk.Catalyst.Components.Framework.Objects.Document;


namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    /// <summary>
    /// Create a new storyboard
    /// </summary>
    public class CreateStoryboardCommand : CommandForStoryboardEditor
    {
        public CreateStoryboardCommand(Application application)
            : base(application)
        {}

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CreateStoryboardCommand; }
        }

        /// <summary>
        /// The command can be repeated, so it can be run again to create another storyboard.
        /// </summary>
        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        protected override void OnExecute()
        {
            // When the sheet has no active entry, nothing is created and no transaction is opened.
            StoryboardSequenceEntry parentStoryboard = IllustrationSheet.ActiveStoryboardSequenceEntry;
            if (parentStoryboard == null)
                return;
            string name = DefaultNameGenerator.GetDefaultStoryboardName();
            // The active entry is passed as the reference entry when the new entry is added to the
            // same sequence.
            StoryboardSequenceEntry newSBSE = parentStoryboard.Storyboard.Sequence.AddStoryboardSequenceEntry(name, parentStoryboard);

            Application.TransactionManager.StartMultiTransaction(newSBSE.Document,
                UserName, null);
            newSBSE.Storyboard.Visible = false; // To avoid triggering a create action, we need to set this off first
            // The entry transaction is built while the storyboard is hidden. The next line makes
            // it visible again.
            TransactionForStoryboardSequenceEntry transaction = new TransactionForStoryboardSequenceEntry(Application.TransactionManager, newSBSE);
            newSBSE.Storyboard.Visible = true;
            TransactionForCreateStoryboardSequenceEntry actionTransaction = new TransactionForCreateStoryboardSequenceEntry(Application.TransactionManager, newSBSE);
            // The create-action transaction is added and committed before the entry transaction
            // joins the multi-transaction.
            Application.TransactionManager.AddToMultiTransaction(actionTransaction);
            actionTransaction.Commit();
            Application.TransactionManager.AddToMultiTransaction(transaction);
            newSBSE.Visible = newSBSE.Storyboard.Visible; // and now, make the new creation pop into existence
            // The entry's visibility is set between adding and committing the entry transaction.
            transaction.Commit();
            // This closes the multi-transaction opened above, after both inner transactions have
            // been committed.
            Application.TransactionManager.EndMultiTransaction();
            IllustrationDocument.Draw();
       }
    }

}
