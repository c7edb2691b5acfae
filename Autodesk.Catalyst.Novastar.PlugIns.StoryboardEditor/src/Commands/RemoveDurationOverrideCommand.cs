/*
 * Removes the duration override from every storyboard sequence entry in the active document's
 * storyboard selection whose Storyboard reports IsOverride. Enabled and OnExecute both call
 * GetOverridedStoryboardEntries, so the command is enabled exactly when running it would find work
 * to do. OnExecute opens one multi-transaction, then starts and commits a separate removal
 * transaction for each entry, and ends the multi-transaction only after the loop.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    public class RemoveDurationOverrideCommand : CommandForStoryboardEditor
    {
        public RemoveDurationOverrideCommand(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Novastar.PlugIns.StoryboardEditor.PlugIn.Globals.RemoveDurationOverrideCommand; }
        }

        public override bool Enabled
        {
            get
            {
                // With no document or sheet, the command is disabled whatever the selection holds.
                if(IllustrationDocument == null || IllustrationSheet == null)
                {
                    return false;
                }

                List<StoryboardSequenceEntry> storyboardSequenceEntrys = GetOverridedStoryboardEntries();

                // A null list (missing application, document, selection sets or empty selection)
                // and an empty list (nothing overridden) both disable the command.
                return storyboardSequenceEntrys != null && storyboardSequenceEntrys.Count > 0;
            }
        }

        protected override void OnExecute()
        {
            List<StoryboardSequenceEntry> storyboardSequenceEntrys = GetOverridedStoryboardEntries();
            if(storyboardSequenceEntrys != null && storyboardSequenceEntrys.Count > 0)
            {
                TransactionManager transactionManager = Application.TransactionManager;
                // Every per-entry transaction below runs between this call and
                // EndMultiTransaction.
                transactionManager.StartMultiTransaction(IllustrationDocument, UserName, null, false);

                foreach(StoryboardSequenceEntry nextStoryboardSequenceEntry in storyboardSequenceEntrys)
                {
                    // Each transaction targets the entry's Storyboard, not the entry itself, and
                    // is committed at once after it is started.
                    TransactionForStoryboardDurationOverrideRemove transaction = new TransactionForStoryboardDurationOverrideRemove(transactionManager, nextStoryboardSequenceEntry.Storyboard);
                    transaction.UserName = UserName;
                    Application.TransactionManager.StartTransaction(IllustrationDocument, transaction);
                    transaction.Commit();
                }

                transactionManager.EndMultiTransaction(null, Catalyst.Components.Framework.Objects.TransactionManager.TransactingUnitLevel.NoneSelected);
            }
        }

        /// <summary>
        /// Returns null when the application, active document or selection sets are missing, or the
        /// storyboard set is null or empty; otherwise returns a list that may be empty. For
        /// example, a selection of three objects, one not a sequence entry, one entry without an
        /// override and one with, yields a list of one.
        /// </summary>
        private List<StoryboardSequenceEntry> GetOverridedStoryboardEntries()
        {
            if(Application == null || Application.ActiveDocument == null || Application.ActiveDocument.SelectionSets == null)
            {
                return null;
            }

            // The set under this key must be a StoryboardSelectionSet, because a direct cast
            // throws on any other type.
            StoryboardSelectionSet storyboardSelectionSet = (StoryboardSelectionSet)Application.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"];

            if(storyboardSelectionSet == null || storyboardSelectionSet.Count <= 0)
            {
                return null;
            }

            List<StoryboardSequenceEntry> returnList = new List<StoryboardSequenceEntry>();

            foreach(var TypedPathedObject in storyboardSelectionSet)
            {
                // The as cast gives null for selected objects that are not sequence entries, and
                // those are skipped.
                StoryboardSequenceEntry entry = TypedPathedObject.Object as StoryboardSequenceEntry;

                if(entry != null && entry.Storyboard.IsOverride)
                {
                    returnList.Add(entry);
                }
            }

            return returnList;
        }
    }
}
