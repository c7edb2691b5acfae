using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    /// <summary>
    /// Base for commands that swap the rendering style adorner on the active 3D sheet; subclasses
    /// supply the replacement through GetAdorner.
    /// </summary>
    public abstract class CommandRenderingStyle : CommandForModel
    {
        /// <summary>
        /// These recorders are set only between BeginTransaction and EndTransaction; a non-null
        /// adorner recorder marks an edit as open.
        /// </summary>
        TransactionForTraitSystemState mTransactionForTraitSystemState = null;
        TransactionForAdorner mTransactionForAdorner = null;
        TransactionForSnapshot mTransactionForSnapshot = null;

        public CommandRenderingStyle(Application application)
            : base(application)
        {
            // listen for snapshot updates
            if (application != null && application.EventManager != null && application.EventManager.SnapshotEvents != null)
            {
                // Snapshot activation changes which layer is active, so the command state is
                // refreshed to match the new layer.
                application.EventManager.SnapshotEvents.OnSnapshotActivated += SnapshotEvents_OnSnapshotActivated;
            }
        }

        ~CommandRenderingStyle()
        {
            // stop listening for snapshot updates
            if (Application != null && Application.EventManager != null && Application.EventManager.SnapshotEvents != null)
            {
                Application.EventManager.SnapshotEvents.OnSnapshotActivated -= SnapshotEvents_OnSnapshotActivated;
            }
        }

        private void SnapshotEvents_OnSnapshotActivated(SnapshotEventContext context)
        {
            // update this command UI to reflect the current mode of the current scope
            OnUpdateUI();
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }
        
        public override bool IsInterrupting()
        {
            return false;
        }

        protected override void OnExecute()
        {
            // Existing rendering style adorners are collected first and removed in a second pass,
            // because removing them while enumerating ModelDocument.Adorners would change the
            // collection being iterated.
            LinkedList<Adorner> existingRenderingStyles = new LinkedList<Adorner>();

            // find any existing rendering style adorners
            foreach (Adorner adorner in ModelDocument.Adorners)
            {
                if (adorner is RenderingStyleAdorner)
                {
                    existingRenderingStyles.AddLast(adorner);
                }
            }

            // remove them from for now
            foreach (Adorner adorner in existingRenderingStyles)
            {
                ModelDocument.Adorners.Remove(adorner);
            }

            // create the new rendering style adorner to apply, if any
            Adorner newRenderingStyle = GetAdorner();

            // even if we don't have a new adorner, we still might have found existing adorners we want to remove.
            // remove always, whether we add a new one or not...
            if (newRenderingStyle == null && existingRenderingStyles.Count == 0)
            {
                return;
            }

            // The transaction records both the removed adorners and the new one, if any, so one
            // undo restores the previous set of styles.
            BeginTransaction(this, existingRenderingStyles, newRenderingStyle);

            if (newRenderingStyle != null)
            {
                // add new ones
                ModelDocument.Adorners.Add(newRenderingStyle);
            }

            // commit the transaction
            EndTransaction();
        }

        public override bool Enabled
        {
            get
            {
                // NOTE - only works on model sheets
                if (base.Enabled && ModelDocument != null && ModelDocument.ActiveSheet != null && ModelDocument.ActiveSheet is ModelSheet3D)
                {
                    // If nothing is selected and the active trait layer is a preview detail view snapshot,
                    // the command is disabled
                    if (ModelDocument.SelectionSet.Count == 0 && ModelDocument.ActiveModelSheet.TraitSystem != null && ModelDocument.ActiveModelSheet.TraitSystem.ActiveTraitLayer is PreviewDetailViewSnapshot)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns a pathed object that represents the entry in the selection set (the sheet...etc..)
        /// </summary>
        protected PathedObject GetPathedObject()
        {
            // Entries are pushed outermost first: the scene's top node, the sheet, the model's
            // root instance, then its child.
            PathedObject pathedObject = new PathedObject();

            ModelSheet3D activeSheet = ModelDocument.ActiveSheet as ModelSheet3D;

            pathedObject.Push(activeSheet.Scene.TopNode);
            pathedObject.Push(activeSheet);
            pathedObject.Push(activeSheet.Model.ComponentInstance);
            pathedObject.Push(activeSheet.Model.ComponentInstance.Child);

            return pathedObject;
        }

        /// <summary>
        /// Begins an edit that changes traits only: no rendering style adorner is removed or added.
        /// </summary>
        public void BeginTransaction(Command command)
        {
            BeginTransaction(command, new LinkedList<Adorner>(), null);
        }

        /// <summary>
        /// Called when a scope edit event begins - we'll record the existing states of traits affected by the scope edit command.
        /// </summary>
        public void BeginTransaction(Command command, LinkedList<Adorner> existingRenderingStyles, Adorner newAdorner)
        {

            // A second call while an edit is open does nothing, so the recorders captured by the
            // first call are the ones committed.
            if (mTransactionForAdorner == null)
            {
                // start a transaction
                TransactionManager transactionManager = Application.TransactionManager;
                // The multi-transaction groups the adorner, trait system and snapshot transactions
                // so that one undo or redo covers all of them.
                transactionManager.StartMultiTransaction(ModelDocument, UserName, null);

                LinkedList<Adorner> addedRenderingStyles = new LinkedList<Adorner>();
                if (newAdorner != null)
                    addedRenderingStyles.AddLast(newAdorner);

                // create an adorner transaction
                mTransactionForAdorner = new TransactionForAdorner(transactionManager, existingRenderingStyles, addedRenderingStyles, ModelDocument);

                TraitSystem traitSystem = ModelDocument.ActiveSheet.TraitSystem;

                if (traitSystem != null)
                {
                    // Create a trait system transaction recorder for undo/redo. this will create a memento of the traitsystem that will be restored 
                    // on undo and re-restored on a redo.
                    mTransactionForTraitSystemState = new TransactionForTraitSystemState(transactionManager, ModelDocument, traitSystem);

                    // Create a snapshot transaction recorder for undo/redo. this will create a memento of the snapshot that will be restored 
                    // on undo and re-restored on a redo.
                    Snapshot snapshot = traitSystem.ActiveTraitLayer as Snapshot;
                    mTransactionForSnapshot = new TransactionForSnapshot(transactionManager, snapshot);

                    // notify listeners
                    ScopeEditEventContext previewScopeEditEventContext = new ScopeEditEventContext(ModelDocument, this, snapshot, false, EventContextTiming.Immediate);
                    ScopeEditEvents previewScopeEditEvents = Application.EventManager.ScopeEditEvents;
                    // The matching end event is fired in EndTransaction only when the active layer
                    // is a Snapshot.
                    previewScopeEditEvents.FireScopeEditEventBegin(previewScopeEditEventContext);
                }
            }
        }

        /// <summary>
        /// Called when a scope edit event ends (from the UI or an intrusive redo):
        /// compares the pre-edited values with the current values and then records the change as
        /// a transaction (which goes into the transaction manager and gets shown in the history).
        /// </summary>
        public void EndTransaction()
        {
            // Does nothing unless BeginTransaction has opened an edit.
            if (mTransactionForAdorner != null)
            {
                // get the trait system of the active sheet
                TraitSystem traitSystem = ModelDocument.ActiveSheet.TraitSystem;
                TransactionManager transactionManager = Application.TransactionManager;

                // start the adorner transaction
                transactionManager.StartTransaction(ModelDocument, mTransactionForAdorner);
                mTransactionForAdorner.Commit();

                if (traitSystem != null)
                {
                    Snapshot snapshot = traitSystem.ActiveTraitLayer as Snapshot;

                    if (snapshot != null)
                    {
                        // notify listeners
                        ScopeEditEventContext previewScopeEditEventContext = new ScopeEditEventContext(ModelDocument, this, snapshot, false, EventContextTiming.Immediate);
                        ScopeEditEvents previewScopeEditEvents = Application.EventManager.ScopeEditEvents;
                        previewScopeEditEvents.FireScopeEditEventEnd(previewScopeEditEventContext);

                        // prepare snapshot for save
                        snapshot.PrepareSavedSnapshot();
                    }

                    // Create a transaction that recorded the state after the edit and do it once again
                    // so it becomes part of the undo manager. Do so for the snapshot as well
                    transactionManager.StartTransaction(ModelDocument, mTransactionForTraitSystemState);
                    mTransactionForTraitSystemState.Commit();
                    transactionManager.StartTransaction(ModelDocument, mTransactionForSnapshot);
                    mTransactionForSnapshot.Commit();
                }

                // end transaction
                transactionManager.EndMultiTransaction(null);

                // clear temps
                mTransactionForAdorner = null;
                mTransactionForSnapshot = null;
                mTransactionForTraitSystemState = null;
            }
        }
        
        /// <summary>
        /// A null result leaves the sheet without a rendering style adorner.
        /// </summary>
        protected abstract Adorner GetAdorner();
    }
}
