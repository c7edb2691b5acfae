/*
 * Adds a new snapshot to the active storyboard and makes it the active one. Enabled and an early
 * return in OnExecute both refuse to act while the sheet's root storyboard entry is the active
 * one. OnExecute captures the current state into a new Snapshot, adds a snapshot entry and a
 * transition entry to the active storyboard's sequence, and applies any default settings. It then
 * records creation and activation as two transactions grouped inside one multi-transaction. The
 * StoryboardEditor property finds the editor HUD, which decides how the scope edit manager is
 * switched to the new snapshot.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Novastar.Components.Documents.Transactions;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Framework.Settings;
using System.Linq;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    /// <summary>
    /// This class represents the command for create new default snapshot.
    /// </summary>
    public class CreateSnapshotCommand : CommandForStoryboardEditor
    {
        public CreateSnapshotCommand(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CreateSnapshotCommand; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        /// <summary>
        /// Returns if the command is enabled
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (IllustrationDocument == null || IllustrationSheet == null)
                {
                    return false;
                }

                // The command stays disabled while no storyboard entry is active or while the
                // active one is the sheet's own root entry.
                if (IllustrationSheet.ActiveStoryboardSequenceEntry == null ||
                    IllustrationSheet.ActiveStoryboardSequenceEntry == IllustrationSheet.StoryboardSequenceEntry)
                {
                    return false;
                }

                if (IllustrationDocument.Interactors == null)
                    return false;
                var interactor = IllustrationDocument.Interactors.ActiveInteractor;

                // Only the selection and viewing interactors enable the command; any other active
                // interactor, or none at all, disables it.
                if ((interactor is CommandSelectInteractor) || (interactor is CommandForViewingInteractor))
                    return true;

                return false;
            }
        }

        protected override void OnExecute()
        {
            // Repeats the root-entry check from Enabled, here against the active sheet's root
            // entry, so a direct call does nothing on the root.
            if (IllustrationDocument == null || IllustrationSheet == null || 
                IllustrationDocument.ActiveSheet.StoryboardSequenceEntry == IllustrationSheet.ActiveStoryboardSequenceEntry)
            {
                return;
            }

            //Snapshot creation
            Snapshot newDefaultSnapshot = new Snapshot(IllustrationDocument);

            // Records the current state into the new snapshot under a generated default name.
            newDefaultSnapshot.AddCurrentSnapshot(DefaultNameGenerator.GetDefaultSnapshotName());

            Storyboard currentStoryboard = IllustrationSheet.ActiveStoryboardSequenceEntry.Storyboard;
            // Both settings are looked up by key and cast with as, so a missing entry or one of
            // another type gives null and those defaults are skipped below.
            SnapshotDefaultSettings snapshotDefaultSettings = IllustrationDocument.Settings["Catalyst-Settings-SnapshotDefaultSettings"] as SnapshotDefaultSettings;
            TransitionDefaultSettings transitionSettings = IllustrationDocument.Settings["Catalyst-Settings-TransitionDefaultSettings"] as TransitionDefaultSettings;
            SnapshotSequenceEntry sse = null;
            TransitionSequenceEntry tse = null;

            // Everything from here to EndMultiTransaction is grouped into one multi-transaction on
            // the active document.
            Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument, UserName, null, false);

            var transactionCreateSequenceEntry = null as TransactionForCreateSequenceEntry;

            // When the active snapshot entry belongs to this storyboard's sequence, it is passed
            // as a reference entry for both additions, with 1.0 passed for the transition;
            // otherwise both entries are added with only the storyboard entry given.
            if (currentStoryboard.Sequence.Contains(IllustrationSheet.ActiveSnapshotSequenceEntry))
            {
                sse = currentStoryboard.Sequence.AddSnapshotSequenceEntry(newDefaultSnapshot, IllustrationSheet.ActiveSnapshotSequenceEntry, IllustrationSheet.ActiveStoryboardSequenceEntry);

                tse = currentStoryboard.Sequence.AddTransitionSequenceEntry(1.0, sse, IllustrationSheet.ActiveStoryboardSequenceEntry);
            }
            else
            {
                sse = currentStoryboard.Sequence.AddSnapshotSequenceEntry(newDefaultSnapshot, IllustrationSheet.ActiveStoryboardSequenceEntry);

                tse = currentStoryboard.Sequence.AddTransitionSequenceEntry(IllustrationSheet.ActiveStoryboardSequenceEntry);
            }

            // Runs on the snapshot entry that is still active, because the new entry is activated
            // only further down.
            IllustrationSheet.ActiveSnapshotSequenceEntry.Snapshot.PrepareSavedSnapshot();

            if (snapshotDefaultSettings != null)
            {
                snapshotDefaultSettings.ApplyDefault(sse.Snapshot);
            }

            if (transitionSettings != null)
            {
                transitionSettings.ApplyDefault(tse.Transition);
            }

            // Copies the visibility of the captured snapshot onto its new sequence entry.
            sse.Visible = newDefaultSnapshot.Visible;

            // The creation transaction is committed before the activation transaction is even
            // built, so the two are added to the multi-transaction as separate steps.
            transactionCreateSequenceEntry = new TransactionForCreateSequenceEntry(Application.TransactionManager, sse, tse);
            Application.TransactionManager.AddToMultiTransaction(transactionCreateSequenceEntry, false);
            transactionCreateSequenceEntry.Commit();

            // Built before ActivateSnapshotSequenceEntry so it receives the previously active
            // snapshot entry rather than the new one; it is committed only after the scope changes
            // below.
            TransactionForSnapshotActivation transactionForSnapshotActivation =
                new TransactionForSnapshotActivation(Application.TransactionManager, IllustrationSheet.ActiveSnapshotSequenceEntry);
            Application.TransactionManager.AddToMultiTransaction(transactionForSnapshotActivation, false);

            IllustrationSheet.ActivateSnapshotSequenceEntry(sse, false);

            // With the editor's action view showing, the manager stores its current scope type for
            // snapshots and the editor switches to snapshot-only editing; otherwise the manager is
            // just told a snapshot became active. Without a manager instance nothing changes.
            if (ScopeEditManager.ScopeEditManager.Instance != null)
            {
                if (StoryboardEditor != null && StoryboardEditor.ActiveView is StoryboardActionView)
                {
                    ScopeEditManager.ScopeEditManager.Instance.SetSnapshotScopeType(
                        ScopeEditManager.ScopeEditManager.Instance.CurrentScopeEditType);
                    StoryboardEditor.ScopeEditType = ScopeEditType.SnapshotOnly;
                }
                else
                {
                    ScopeEditManager.ScopeEditManager.Instance.SnapshotActive();
                }
            }

            transactionForSnapshotActivation.Commit();

            Application.TransactionManager.EndMultiTransaction(null);

            // Redraws only after the multi-transaction has been closed.
            IllustrationDocument.Draw();
        }

        /// <summary>
        /// Returns the first StoryboardEditor HUD on the active document's default window, or null
        /// when there is no active document, default window or HUD list, or when no HUD of that
        /// type is present.
        /// </summary>
        internal HUDs.StoryboardEditor StoryboardEditor
        {
            get
            {
                HUDs.StoryboardEditor result = null;

                if (Application.ActiveDocument == null
                    || Application.ActiveDocument.DefaultWindow == null
                    || Application.ActiveDocument.DefaultWindow.HeadsUpDisplays == null)
                {
                    return null;
                }

                foreach (HeadsUpDisplay hud in Application.ActiveDocument.DefaultWindow.HeadsUpDisplays)
                {
                    if (hud is HUDs.StoryboardEditor)
                    {
                        result = hud as HUDs.StoryboardEditor;
                        break;
                    }
                }

                return result;
            }
        }
    }
}
