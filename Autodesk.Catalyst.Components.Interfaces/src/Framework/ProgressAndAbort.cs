/*
 * Couples a long operation to a progress UI handler: BeginProgressReporting stores the settings,
 * subscribes to the handler's user-cancel event and shows the dialog, SendProgressReport forwards
 * reports, and EndProgressReporting tells the handler to finish. A user cancel only records
 * AbortInformation; the handler's OnAbort runs when the operation calls Abort, and its answer is
 * kept in UserOperationResult. Canceled separately polls the active window's keyboard messages for
 * Escape.
 */
using System;
using System.ComponentModel;

using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Framework;

using Autodesk.Catalyst.Components.Core.Win32;

namespace Autodesk.Catalyst.Components.Interfaces.Framework {
    public class ProgressAndAbort {
        private ProgressReport mProgressReport;
        private IProgressAndAbortHandler mProgressAndAbortHandler;
        private ProgressAndAbortSettings mSettings;
        private AbortInformation mAbortInfo;

        /// <summary>
        /// Stays None until an Abort call finds AbortInfo set.
        /// </summary>
        private UserOperationResult mUserOperationResult = Autodesk.Catalyst.Components.Interfaces.Framework.UserOperationResult.None;

        public ProgressAndAbort(IProgressAndAbortHandler progressAndAbortHandler) {
            mProgressAndAbortHandler = progressAndAbortHandler;
            mProgressReport = new ProgressReport();
        }

        /// <summary>
        /// You need to call this routinely to check if user has chosen cancel
        /// </summary>
        public bool Canceled {
            get {
                MSG msg = new MSG();
                // PM_REMOVE takes the message out of the queue, so each call consumes at most one
                // message in the WM_KEYFIRST to WM_KEYLAST range, and a key message other than an
                // Escape key-down is not put back.
                bool result = User32.PeekMessage(ref msg, User32.GetActiveWindow(), (uint)WindowMessages.WM_KEYFIRST, (uint)WindowMessages.WM_KEYLAST, (uint)PeekMessageType.PM_REMOVE);
                if ((result == true) && (msg.message == (uint)WindowMessages.WM_KEYDOWN) && (msg.wParam == (uint)VirtualKeys.ESCAPE)) {
                        return true;
                }

                return false;
            }
        }

        public ProgressReport ProgressReport {
            get {
                return mProgressReport;
            }
        }

        public ProgressAndAbortSettings Settings {
            get {
                // Null until BeginProgressReporting receives non-null settings.
                return mSettings;
            }
        }

        public UserOperationResult UserOperationResult {
            get {
                return mUserOperationResult;
            }
        }

        public IProgressAndAbortHandler ProgressHandler {
            get {
                return mProgressAndAbortHandler;
            }
        }

        /// <summary>
        /// Set the Abort Information will cause the progress dialog to initiate the 
        /// abort process.
        /// </summary>
        public AbortInformation AbortInfo {
            get {
                return mAbortInfo;
            }
            set {
                mAbortInfo = value;
            }
        }

        public void SendProgressReport(ProgressReport report) {
            mProgressAndAbortHandler.OnProgressReport(report);
        }

        public void BeginProgressReporting(ProgressAndAbortSettings settings) {
            // Null settings change nothing: no subscription, no dialog, Settings unchanged.
            if (settings == null)
                return;
            mSettings = settings;

            // Subscribed before OnBeginProgressReporting and OnShowDialog run, so a cancel raised
            // from either reaches the handler below; each call adds one more subscription.
            mProgressAndAbortHandler.OnUserCancel += new EventHandler(progressDialog_UserCancelEvent);
            mProgressAndAbortHandler.OnBeginProgressReporting(settings);
            mProgressAndAbortHandler.OnShowDialog();
        }

        /// <summary>
        /// This function initiate the abort process re
        /// </summary>
        public void Abort() {
            // Uses whatever AbortInfo holds, for example one stored by a user cancel; with none
            // set this does nothing.
            DoAbort();
        }

        public void Abort(AbortInformation abortInfo) {
            AbortInfo = abortInfo;
            DoAbort();
        }

        public void EndProgressReporting() {
            mProgressAndAbortHandler.OnEndProgressReport();
        }

        /// <summary>
        /// We are assuming for now that the abort action has been agreed to by the user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void progressDialog_UserCancelEvent(object sender, EventArgs e) {
            AbortInformation abortInfo
                = new AbortInformation(ProgressAbortType.UserCancel,
                    Properties.Resource.AbortInformation_UserCancelTitle,
                    Properties.Resource.AbortInformation_UserCancelText);
            // Nothing is aborted here; OnAbort runs only at the next Abort call.
            AbortInfo = abortInfo;
        }

        private void mBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            mProgressAndAbortHandler.OnEndProgressReport(); // Exit modal loop
        }

        private void DoAbort() {
            if (AbortInfo == null)
                return;
            // Clearing AbortInfo after OnAbort makes a repeated Abort() a no-op until new
            // information is set, for example by another user cancel.
            mUserOperationResult = mProgressAndAbortHandler.OnAbort(AbortInfo);
            AbortInfo = null;
        }

    }
}
