using System;
using System.Windows.Forms;
using System.Threading;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.UI.Controls;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.PlugIns.LandeLia.UI
{
    /// <summary>
    /// Singleton controler for Progress dialog
    /// </summary>
    public class ProgressDialogControler
    {
        /// <summary>
        /// Bit flags, so Interrupted can stay set while ShowProgress is cleared.
        /// </summary>
        [Flags]
        enum MigrationStates : byte
        {
            None = 0,
            ShowProgress = 0x1,
            Interrupted = 0x2,
        }
        
        public string Message { get; set; }
        public string ButtonText { get; set; }
        public int Maximun { get; set; }

        ProgressDialog mProgressDlg;
        double mProgressParam;
        MigrationStates mStates;
        private readonly object mlockObject = new object();

        /// <summary>
        /// Null whenever no dialog is shown, and also briefly after ShowProgress is set to true but
        /// before the worker thread has created the dialog.
        /// </summary>
        public Form Window
        {
            get { return mProgressDlg; }
        }
        public bool ShowProgress
        {
            get { return ((mStates & MigrationStates.ShowProgress) > 0); }
            // Setting true starts the dialog on a new thread, and only if it is not already shown.
            // Setting false closes it on the dialog's own thread, or, before that thread has made
            // it, keeps it from being shown. Any exception resets every flag and drops the dialog
            // reference.
            set
            {
                lock (mlockObject)
                {
                    try 
                    {
                        if (value)
                        {
                            //start progress bar
                            if (!ShowProgress)
                            {
                                IClientMDIParent parent = null;
                                Application app = Application.ApplicationInstance;
                                if (app != null)
                                {
                                    parent = app.MDIParent;
                                }
                                mProgressParam = 0;
                                // This assignment replaces the whole state, so it clears an
                                // earlier Interrupted flag when a new run starts.
                                mStates = MigrationStates.ShowProgress;
                                // ShowDialog blocks, so the modal dialog gets its own thread with
                                // its own message loop. That keeps this caller free to go on and
                                // report progress.
                                Thread dialogThread = new Thread(Progress);
                                dialogThread.Start(parent);
                            }
                        }
                        else if ( mProgressDlg == null )
                        {
                            mStates = (MigrationStates)((byte)(mStates) & ~(byte)MigrationStates.ShowProgress);
                        }
                        else
                        {
                            //close progress bar
                            mProgressParam = 2;
                            if (mProgressDlg.InvokeRequired)
                            {
                                // The dialog must be closed on the thread that created it.
                                // EndInvoke waits until Close has finished, so the flag below is
                                // cleared only once the dialog is gone.
                                IAsyncResult r=mProgressDlg.BeginInvoke(new InvokeDelegate(Close));
                                mProgressDlg.EndInvoke(r);
                                mProgressParam = 0;
                                mStates = (MigrationStates)((byte)(mStates) & ~(byte)MigrationStates.ShowProgress);
                            }
                            else
                            {
                                this.Close();
                                mProgressParam = 0;
                                mStates = (MigrationStates)((byte)(mStates) & ~(byte)MigrationStates.ShowProgress);
                            }
                        }
                    }
                    catch
                    {
                        mStates = MigrationStates.None;
                        mProgressDlg = null;
                    }
                }
            }
        }

        /// <summary>
        /// Setting true records the interruption and closes the dialog. Setting false does nothing,
        /// and a new ShowProgress=true is what resets the flag.
        /// </summary>
        public bool Interrupted
        {
            get {return ((mStates & MigrationStates.Interrupted) > 0);}
            set
            {
                if(value)
                {
                    mStates |= MigrationStates.Interrupted;
                    ShowProgress = false;
                }
            }
        }
        
        /// <summary>
        /// Gets the ProgressDialogControler singleton instance.
        /// </summary>
        /// <returns>The singleton instance of ProgressDialogControler class</returns>
        public static ProgressDialogControler Singleton()
        {
            // This lazy creation is not locked, so two threads making the first call at the same
            // time could each create an instance.
            if(s_ProgressDialogControler==null)
            {
                s_ProgressDialogControler=new ProgressDialogControler();
            }
            return s_ProgressDialogControler;
        }

        protected ProgressDialogControler()
        {
        }

        private static ProgressDialogControler s_ProgressDialogControler = null;

        /// <summary>
        /// The getter returns the last value stored; a dialog made later starts at it.
        /// </summary>
        public double CurrentProgress
        {
            get { return mProgressParam; }
            set 
            {
                Update(value);
            }
        }

        public delegate void InvokeDelegate();
        
        /// <summary>
        /// Has to run on the dialog's thread. Clearing Owner before Close detaches the dialog from
        /// its parent window first. Closing it ends its ShowDialog (the windows it disabled are
        /// enabled again), after which its thread disposes it.
        /// </summary>
        void Close()
        {
            mProgressDlg.Owner = null;
            mProgressDlg.Close();
            mProgressDlg = null;
        }

        /// <summary>
        /// The double is cut to int, so 42.9 shows as 42.
        /// </summary>
        void UpdateProgress()
        {
            ((IProgressDialog)mProgressDlg).UpdateValue((Int32)mProgressParam);
        }

        void Update(double value)
        {
            lock(this.mlockObject)
            {
                mProgressParam = value;
                if (mProgressDlg == null)
                    return;
                if (mProgressDlg.InvokeRequired)
                {
                    // This call does not wait. The dialog reads mProgressParam when the queued
                    // call runs, so if several updates are queued, each of them shows the latest
                    // value.
                    mProgressDlg.BeginInvoke(new InvokeDelegate(UpdateProgress));
                }
                else
                {
                    UpdateProgress();
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread and blocks in ShowDialog until the dialog is closed. obj is the
        /// MDI parent, or null when there is no application instance, and in that case the dialog
        /// has no owner. Nothing is shown when ShowProgress was set to false before this thread ran.
        /// </summary>
        internal void Progress(Object obj)
        {
            ProgressDialog dialog;
            lock (mlockObject)
            {
                if (mProgressDlg != null || !ShowProgress)
                    return;
                dialog = mProgressDlg = new ProgressDialog(Message, ButtonText, Maximun);
                mProgressDlg.StartPosition = FormStartPosition.CenterParent;
                UpdateProgress();
                // The handle is made on this thread, so that a close asked from another thread
                // is invoked here, in the dialog's loop.
                IntPtr handle = mProgressDlg.Handle;
            }
            IClientMDIParent client = obj == null ? null : obj as IClientMDIParent;
            dialog.ShowDialog(client == null ? null : client.Window);
            dialog.Dispose();
        }
    }
}
