/*
 * Lets the user pick components, annotations and annotative dimensions that become the new
 * contents of one or more saved selections. While it is begun or resumed, the interactor listens
 * to select, unselect and select-empty events and replaces the status bar text. Suspending or
 * ending undoes both, so Advise and UnAdvise must stay paired. Each pick turns the valid selected
 * objects into PathedStorageObject values through GetSelection. CommitTransactions then applies
 * them to every saved selection inside one multi-transaction. Holding Ctrl keeps the interactor
 * open for more picks, and releasing Ctrl after a commit ends it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandRedefineSavedSelectionInteractor : AreaSelectionInteractor
    {
        /// <summary>
        /// These are the targets supplied by the launching command. If the list is null or empty,
        /// every commit does nothing and returns false.
        /// </summary>
        protected List<SavedSelection> SavedSelections { get; set; }
        /// <summary>
        /// Set after the first successful commit, so releasing Ctrl ends the interactor only once
        /// something has been written.
        /// </summary>
        protected bool IsChanged { get; set; }

        public CommandRedefineSavedSelectionInteractor(Autodesk.Catalyst.Components.Framework.Objects.Application app, ModelDocument doc, CommandForModel command, List<SavedSelection> savedSelections)
            : base(app, doc, command)
        {
            // Turns on area picking, whose completion is handled in OnSelectionEventSelectAreaEnd.
            AreaSeletion = true;
            SavedSelections = savedSelections;
        }

        public override void OnBegin()
        {
            base.OnBegin();
            Advise();
            SetDefaultCursor(Resources.CursorAddComponent);
        }

        public override void OnEnd(Interactor.ReasonsForEnding reason)
        {
            base.OnEnd(reason);
            UnAdvise();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscriptions are dropped on suspend, so they are taken again here. The status text
            // is also saved afresh, capturing whatever text is showing at resume.
            Advise();
            ActiveCursor = DefaultCursor;
        }

        public override void OnSuspend()
        {
            base.OnSuspend();
            UnAdvise();
        }

        /// <summary>
        /// Returning false leaves the picked objects selected when the interactor ends instead of
        /// clearing them.
        /// </summary>
        public override bool ClearSelectionOnEnd()
        {
            return false;
        }

        public override bool ShowMouseTooltips
        {
            get
            {
                return true;
            }
        }

        void SelectionEvents_OnSelectionEventSelectEmpty(SelectionEventContext context)
        {
            // Clicking empty space ends the interactor without committing anything.
            End();
        }

        protected override void OnSelectionEventSelectAreaEnd(SelectAreaEventContext context)
        {
            base.OnSelectionEventSelectAreaEnd(context);

            // An area pick reads the document's whole selection set, and a successful commit ends
            // the interactor whether or not Ctrl is held.
            if (CommitTransactions(GetSelection(ModelDocument.SelectionSet)))
            {
                End();
            }
        }

        void SelectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            if ((context.SelectionSet as ModelSelectionSet) != null)
            {
                // Single-pick events are ignored while an area pick is in progress, because
                // OnSelectionEventSelectAreaEnd commits that result once.
                if (IsAreaSelectionActive || context == null || context.Selection == null
                    || !IsSelectedObjectValid(context.Selection.PathedObject))
                    return;

                if (CommitTransactions(GetSelection(context.SelectionSet)))
                {
                    // Example: Ctrl+click commits and stays open for another pick, while a plain
                    // click commits and ends.
                    var control = (System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control;
                    if (!control)
                        End();
                }                
            }
        }

        void SelectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            if (IsAreaSelectionActive || context == null || context.Selection == null
                || !IsSelectedObjectValid(context.Selection.PathedObject))
                return;

            // Unselecting also recommits, so the saved selections shrink to what remains selected.
            if (CommitTransactions(GetSelection(context.SelectionSet)))
            {
                var control = (System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control;
                if (!control)
                    End();
            }
        }

        protected override void KeyboardEvents_OnKeyboardEventKeyUp(KeyboardEventContext context)
        {
            base.KeyboardEvents_OnKeyboardEventKeyUp(context);

            // Releasing Ctrl closes a Ctrl-click sequence only after at least one commit. Without
            // the IsChanged check, a Ctrl tap before any pick would end the tool.
            if (IsChanged && context.KeyEventArgs.KeyData == Keys.ControlKey)
            {
                End();
            }
        }

        /// <summary>
        /// Holds the text that was shown before Advise replaced it; UnAdvise puts it back.
        /// </summary>
        private string mStatusBackup = string.Empty;

        /// <summary>
        /// Keeps the status bar text, to put it back when the interactor stops listening.
        /// </summary>
        private void SaveStatus()
        {
            mStatusBackup = Application.StatusBarText;
        }

        private void RestoreStatus()
        {
            Application.StatusBarText = mStatusBackup;
        }

        private void Advise()
        {
            SaveStatus();

            Application.StatusBarText = Resources.RedefineSavedSelStatusText;

            Application.EventManager.SelectionEvents.OnSelectionEventSelect += SelectionEvents_OnSelectionEventSelect;
            Application.EventManager.SelectionEvents.OnSelectionEventSelectEmpty += SelectionEvents_OnSelectionEventSelectEmpty;
            Application.EventManager.SelectionEvents.OnSelectionEventUnSelect += SelectionEvents_OnSelectionEventUnSelect;
        }

        private void UnAdvise()
        {
            Application.EventManager.SelectionEvents.OnSelectionEventSelect -= SelectionEvents_OnSelectionEventSelect;
            Application.EventManager.SelectionEvents.OnSelectionEventSelectEmpty -= SelectionEvents_OnSelectionEventSelectEmpty;
            Application.EventManager.SelectionEvents.OnSelectionEventUnSelect -= SelectionEvents_OnSelectionEventUnSelect;

            RestoreStatus();
        }

        protected List<PathedStorageObject> GetSelection(SelectionSet selectionSet)
        {
            var retList = new List<PathedStorageObject>();

            // Objects that fail the type test, or that cannot be mapped to storage on the active
            // sheet, are dropped, so the list may be empty.
            foreach (PathedObject selectedObj in selectionSet)
            {
                if (IsSelectedObjectValid(selectedObj))
                {
                    var pathedStorageObject = PathedStorageObject.FromPathedObject(ModelDocument.ActiveSheet, selectedObj);
                    if (pathedStorageObject != null)
                        retList.Add(pathedStorageObject);
                }
            }

            return retList;
        }

        protected virtual bool CommitTransactions(List<PathedStorageObject> selection)
        {
            // With no targets there is nothing to refine, and returning false keeps callers from
            // ending the interactor.
            if (SavedSelections == null || SavedSelections.Count == 0)
                return false;

            TransactionManager transactionMgr = Application.TransactionManager;
            // The multi-transaction opened under the command's user name groups all the
            // per-selection refinements that follow into one unit.
            transactionMgr.StartMultiTransaction(ModelDocument, Command.UserName, null, false);

            foreach (SavedSelection savedSelection in SavedSelections)
            {
                var transaction = new Autodesk.Catalyst.Components.Framework.Transactions.TransactionForRefineSavedSelection(transactionMgr, savedSelection, selection);
                transactionMgr.StartTransaction(ModelDocument, transaction);
                // Each saved selection gets its own transaction, started and committed in turn,
                // all with the same selection list.
                transaction.Commit();
            }

            transactionMgr.EndMultiTransaction(null);

            // Records that a commit has happened, which enables the exit on Ctrl release.
            IsChanged = true;
            return true;
        }

        protected virtual bool IsSelectedObjectValid(PathedObject pathedObj)
        {
            if (null == pathedObj)
                return false;

            // Annotations must also be selectable, while components and annotative dimensions pass
            // on type alone. Example: an annotation whose IsSelectable is false is rejected, and
            // any ComponentInstance is accepted.
            if (pathedObj.Object is ComponentInstance
                || pathedObj.Object is Annotation
                || pathedObj.Object is AnnotativeDimension)
            {
                Annotation annotation = pathedObj.Object as Annotation;
                if (annotation != null)
                {
                    if (!annotation.IsSelectable)
                        return false;
                }

                return true;
            }
            return false;
        }
    }
}
