/*
 * Toggles the focal-point lock on every detail view in the model document's selection. OnUpdateUI
 * reduces the selection to a tri-state value: true or false when all selected detail views agree,
 * and null when they differ. That value drives the checked state and, when a detail view is
 * present, the shared detail-view style settings. OnExecute reuses the value from the last update
 * and flips it. It then writes the result inside one document transaction with drawing suspended,
 * opening a per-view transaction only for views whose lock actually changes.
 */
using System;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    class CommandLockDetailViewFocalPoint : CommandForModel
    {
        public CommandLockDetailViewFocalPoint(Application application) : base(application)
        {
            UserName = Properties.Resources.LockDetailViewFocalPointCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get { return PlugIn.Globals.CommandLockDetailViewFocalPoint; }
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
            // flag marks the first detail view found, whose lock state seeds the comparison with
            // later views.
            bool flag = true;
            // Reset first so that a selection without detail views ends up as false.
            mLockFocalPoint = false;
            if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
                return;

            bool detailViewExistInSelectionSet = false;
            foreach (var po in ModelDocument.SelectionSet)
            {
                DetailView dv = po.Object as DetailView;
                if (dv != null)
                {
                    detailViewExistInSelectionSet = true;
                    if (flag)
                    {
                        mLockFocalPoint = dv.FocalLocked;
                        flag = false;
                    }
                    else
                    {
                        if (mLockFocalPoint != dv.FocalLocked)
                        {
                            // For example, a locked first view and an unlocked second view give
                            // null, meaning mixed, and the loop stops because no later view can
                            // change that result.
                            mLockFocalPoint = null;
                            break;
                        }
                    }
                }
            }

            if (detailViewExistInSelectionSet)
            {
                // LockFocalPoint maps the mixed null to false, so a mixed selection pushes false
                // into the shared settings.
                global::Autodesk.Catalyst.Components.Annotations.PlugIn.DVStyleSettings.Instance.FocalLocked = LockFocalPoint;
            }

            Checked = mLockFocalPoint;
        }

        protected override void OnExecute()
        {
            if (ModelDocument == null || ModelDocument.SelectionSet == null || ModelDocument.SelectionSet.Count == 0)
                return;

            IllustrationDocument illDoc = Application.ActiveDocument as IllustrationDocument;
            // A mixed selection resolves to unlocking all views, because null becomes false;
            // otherwise the last displayed state is inverted, so all locked (true) becomes false.
            if (mLockFocalPoint.HasValue)
                mLockFocalPoint = !mLockFocalPoint;
            else
                mLockFocalPoint = false;
            illDoc.BeginTransaction(this, true);
            var cursor = new AnimatedBusyCursor( ModelDocument );
            cursor.Start();
            ModelDocument.DrawSuspend();
            foreach (var po in ModelDocument.SelectionSet)
            {
                DetailView dv = po.Object as DetailView;
                if (dv != null)
                {
                    // Views already in the target state get no transaction, so only real changes
                    // are recorded.
                    bool changed = dv.FocalLocked != LockFocalPoint;
                    if (changed)
                    {
                        TransactionForDetailView dvt = new TransactionForDetailView(illDoc.Application.TransactionManager, dv);
                        illDoc.Application.TransactionManager.StartTransaction(illDoc, dvt);
                        dv.FocalLocked = LockFocalPoint;
                        dvt.Commit();
                    }
                }
            }
            // Drawing resumes before the outer transaction ends, and the busy cursor stops last.
            ModelDocument.DrawResume(true);
            illDoc.EndTransaction();
            cursor.Stop();
        }

        private bool LockFocalPoint
        {
            get
            {
                if (mLockFocalPoint == null)
                    return false;

                return (Boolean)mLockFocalPoint;
            }
        }

        /// <summary>
        /// Tri-state lock shown by the command: true, false, or null for a mixed selection.
        /// OnUpdateUI fills it and OnExecute consumes it.
        /// </summary>
        private bool? mLockFocalPoint = false;
    }
}
