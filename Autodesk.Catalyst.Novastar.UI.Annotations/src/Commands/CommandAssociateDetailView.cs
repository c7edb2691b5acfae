/*
 * Toggles the associated flag on the selected detail views as one undoable step, and shows a
 * tri-state check when the selection is mixed. OnUpdateUI derives the shared nullable field from
 * the selection. OnExecute flips that field and writes it to each detail view whose value differs,
 * so execution relies on a preceding UI update.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Components.Annotations.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    // This is the Associate command.
    internal class CommandAssociateDetailView : CommandForModel
    {
        public CommandAssociateDetailView(Application application)
            : base(application)
        {
            UserName = Resources.AssociateDetailViewCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.CommandAssociateDetailView; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            bool first = true;
            // Reset before the early return, so an empty selection shows unchecked.
            mAssociated = false;

            if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
                return;

            bool valid = false;
            // Objects that are not detail views are skipped. Example: an associated view followed
            // by an unassociated one gives true, then a mismatch, so the state becomes null and
            // the loop stops; all-associated views keep true.
            foreach (var selected in ModelDocument.SelectionSet)
            {
                var dv = selected.Object as DetailView;

                if (dv != null)
                {
                    valid = true;

                    if (first)
                    {
                        mAssociated = dv.Associated;
                        first = false;
                        continue;
                    }
                    else
                    {
                        if (mAssociated != dv.Associated)
                        {
                            mAssociated = null;
                            break;
                        }
                    }
                }
            }

            // The default style setting changes only when a detail view was selected, and a mixed
            // state is stored as false.
            if (valid)
            {
                DVStyleSettings.Instance.Associated = Associated;
            }

            // A null value shows the indeterminate check state.
            base.Checked = mAssociated;
        }

        protected override void OnExecute()
        {
            if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
                return;

            var doc = this.Application.ActiveDocument as IllustrationDocument;
            // true becomes false, false becomes true, and mixed (null) becomes false, so clicking
            // on a mixed selection unassociates every view.
            if (mAssociated != null)
                mAssociated = !mAssociated;
            else
                mAssociated = false;

            // The outer transaction groups the per-view transactions into one step and closes only
            // after drawing resumes.
            doc.BeginTransaction(this, true);

            var busyCursor = new AnimatedBusyCursor(ModelDocument);
            busyCursor.Start();
            ModelDocument.DrawSuspend();
            foreach (var selected in ModelDocument.SelectionSet)
            {
                var dv = selected.Object as DetailView;

                if (dv != null)
                {
                    // Views that already hold the target value get no transaction.
                    if (dv.Associated != Associated)
                    {
                        TransactionForDetailView t = new TransactionForDetailView(doc.Application.TransactionManager, dv);
                        doc.Application.TransactionManager.StartTransaction(doc, t);
                        dv.Associated = Associated;
                        t.Commit();
                    }
                }
            }
            ModelDocument.DrawResume(true);
            doc.EndTransaction();
            busyCursor.Stop();
        }

        /// <summary>
        /// Collapses the nullable state to a bool, reading null as false.
        /// </summary>
        private bool Associated
        {
            get
            {
                if (mAssociated == null)
                    return false;

                return (bool)mAssociated;
            }
        }

        /// <summary>
        /// null means the selected detail views disagree.
        /// </summary>
        private bool? mAssociated = false;
    }
}
