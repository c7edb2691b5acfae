/*
 * Applies the duration override of every selected storyboard entry whose storyboard is marked as
 * an override. Enabled and OnExecute each rebuild that list from the active document's storyboard
 * selection set through GetOverridedStoryboardEntries. The command is enabled only when an
 * illustration document and sheet exist and the list is non-empty. Execution opens one
 * multi-transaction, creates and commits one apply transaction per entry inside it, and then ends
 * it.
 */
using System.Collections.Generic;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Transactions;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

    public class ApplyDurationOverrideCommand : CommandForStoryboardEditor
    {
        public ApplyDurationOverrideCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.ApplyDurationOverrideCommand;
            }
        }

        public override bool Enabled
        {
            get
            {
                if (this.IllustrationDocument == null || this.IllustrationSheet == null) 
                {
                    return false;
                }

                // The list is rebuilt every time Enabled is read, so the command's state follows
                // the current selection. Null here means there is no application, active document,
                // selection sets or non-empty storyboard set.
                List<StoryboardSequenceEntry> overridedStsList = this.GetOverridedStoryboardEntries();
                if (overridedStsList != null && overridedStsList.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }

        protected override void OnExecute()
        {
            List<StoryboardSequenceEntry> overridedStsList = this.GetOverridedStoryboardEntries();
            // The list is checked again because the selection can change between the enabled test
            // and execution. When the list is empty, no multi-transaction is opened at all.
            if (overridedStsList != null && overridedStsList.Count > 0)
            {
                TransactionManager tm = base.Application.TransactionManager;
                // The multi-transaction is opened before the loop and closed after it, so the
                // per-entry transactions are started inside it.
                tm.StartMultiTransaction(this.IllustrationDocument, this.UserName);
                foreach (StoryboardSequenceEntry sts in overridedStsList)
                {
                    TransactionForStoryboardDurationOverrideApply transObj = new TransactionForStoryboardDurationOverrideApply(tm, sts);
                    transObj.UserName = this.UserName;
                    // Each entry's transaction is started against the illustration document and
                    // committed right away, before the next entry is handled.
                    tm.StartTransaction(this.IllustrationDocument, transObj);
                    transObj.Commit();
                }
                tm.EndMultiTransaction();
            }
        }

        /// <summary>
        /// Returns null when the application, its active document or the document's selection sets
        /// are missing, or when the storyboard set is absent or empty. Otherwise it returns a list
        /// that may still be empty. It reads Application.ActiveDocument, not IllustrationDocument.
        /// </summary>
        private List<StoryboardSequenceEntry> GetOverridedStoryboardEntries()
        {
            if (this.Application == null || this.Application.ActiveDocument == null || this.Application.ActiveDocument.SelectionSets == null)
            {
                return null;
            }

            // This is a direct cast, so an object stored under this key that is not a
            // StoryboardSelectionSet throws instead of yielding null.
            StoryboardSelectionSet objSet = (StoryboardSelectionSet)this.Application.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            if (objSet == null || objSet.Count <= 0)
            {
                return null;
            }

            List<StoryboardSequenceEntry> overridedStsList = new List<StoryboardSequenceEntry>();

            foreach (Autodesk.Catalyst.Components.Core.Utility.PathedObject pathObj in objSet)
            {
                StoryboardSequenceEntry sts = pathObj.Object as StoryboardSequenceEntry;
                // Selected objects that are not storyboard entries, such as snapshots, are
                // skipped. Storyboard entries are skipped too unless their storyboard has
                // IsOverride set.
                if (sts != null && sts.Storyboard.IsOverride)
                {
                    overridedStsList.Add(sts);
                }
            }
            return overridedStsList;
        }
    }
}
