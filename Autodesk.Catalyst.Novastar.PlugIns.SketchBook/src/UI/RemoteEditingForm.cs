using System;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.UI
{
    /// <summary>
    /// Shown while the editing program works on the temporary file: it closes with OK once the
    /// program has ended after saving the file (or when the user says it is saved), and with
    /// Cancel when the edit was left unsaved or the user leaves the program open.
    /// </summary>
    public class RemoteEditingForm : Form, IRemoteEditForm
    {
        private readonly Application mApplication;
        private readonly Process mProcess;
        private readonly TemporaryFile mFile;
        private readonly DateTime mModifyDate;
        private readonly IWin32Window mOwner;
        private EditWatcher mWatcher;

        public RemoteEditingForm(Application application, Process process, Texture texture, TemporaryFile file, DateTime modifyDate,
            string message, string message2, string appName, IWin32Window owner)
        {
            mApplication = application;
            mProcess = process;
            mFile = file;
            mModifyDate = modifyDate;
            mOwner = owner;

            Text = appName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(420, 120);
            Controls.Add(new Label { Text = message + Environment.NewLine + message2, Left = 10, Top = 10, Width = 400, Height = 60 });
            Button saved = new Button { Text = Properties.Resources.RemoteEditDlgSwitchButton, DialogResult = DialogResult.OK, Left = 10, Top = 80, Width = 195 };
            Button leave = new Button { Text = string.Format(Properties.Resources.RemoteEditDlgCancelButton, appName), DialogResult = DialogResult.Cancel, Left = 215, Top = 80, Width = 195 };
            Controls.Add(saved);
            Controls.Add(leave);
            AcceptButton = saved;
            CancelButton = leave;
        }

        /// <summary>
        /// Watches the program until the edit ends; OK when the file was saved.
        /// </summary>
        public DialogResult Watch()
        {
            mWatcher = new EditWatcher(WatchMode.WatchProcess, mApplication, mFile, OnWatchComplete, mProcess.Id, mModifyDate);
            mWatcher.CancelForm = this;
            ShowWindow(mWatcher);
            mWatcher.OnWatchComplete = null;
            // A watch that ended without a callback (the program or file already gone) stops here too.
            mWatcher.State = mWatcher.State == EditWatcher.StateEnum.Completed || DialogResult == DialogResult.OK ? EditWatcher.StateEnum.Completed : EditWatcher.StateEnum.Aborted;
            return mWatcher.State == EditWatcher.StateEnum.Completed ? DialogResult.OK : DialogResult.Cancel;
        }

        private void OnWatchComplete(EditWatcher watcher)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                DialogResult = watcher.State == EditWatcher.StateEnum.Completed ? DialogResult.OK : DialogResult.Cancel;
                CloseForm();
            }));
        }

        public void CloseForm()
        {
            Close();
        }

        public bool IsVisble()
        {
            return Visible;
        }

        public void ShowWindow(EditWatcher watcher)
        {
            Shown += (sender, e) => EditWatcher.StartWatch(watcher);
            ShowDialog(mOwner);
        }

        /// <summary>
        /// The editing program keeps its own window; nothing is brought forward from here.
        /// </summary>
        public void ShowEditApplication()
        {
        }
    }
}
