/*
 * Tracks an external edit of a file on a background thread and reports whether the edit finished
 * or was abandoned. StartWatch runs StartWatcher on a new thread. StartWatcher finds the process
 * by ProcessId, subscribes to document-close, application-close and annotation-removed events,
 * then polls every 100 ms. Depending on Mode it checks for process exit, file change or both,
 * comparing the file's UTC write time with ModifyDate: equal means Aborted, different means
 * Completed. Any of the subscribed events also sets Aborted; once State leaves Watching,
 * OnWatchComplete runs and the handlers are detached.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.UI;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands
{
    /// <summary>
    /// Values are distinct bits so modes can be combined, for example WatchProcess | WatchFile
    /// checks both on each pass.
    /// </summary>
    [Flags]
    public enum WatchMode
    {
        Blocking = 1,
        WatchProcess = 2,
        WatchFile = 4,
    }

    public class EditWatcher
    {
        public enum StateEnum
        {
            NotStarted,
            Watching,
            Completed,
            Aborted,
        }

        public delegate void WatchCompleteDelegate(
            EditWatcher watcher
            );

        /// <summary>
        /// Called on the watcher thread after polling ends, for both Completed and Aborted, so the
        /// callee reads State to tell them apart.
        /// </summary>
        public WatchCompleteDelegate OnWatchComplete;

        public WatchMode Mode { get; private set; }

        public object Data { get; set; }
        public string TargetFilePath { get; private set; }
        public int ProcessId { get; private set; }
        public StateEnum State { get; set; }
        /// <summary>
        /// Has to hold the file's UTC last-write time from before the edit; an exact match after
        /// the edit is treated as no change.
        /// </summary>
        public DateTime ModifyDate { get; private set; }
        public IRemoteEditForm CancelForm { get; set; }
        public Application Application { get; set; }

        public EditWatcher(
            WatchMode mode,
            Application application,
            string targetFile,
            WatchCompleteDelegate completeDelegate,
            int processId,
            DateTime modifyDate
            )
        {
            Mode = mode;
            Application = application;
            TargetFilePath = targetFile;
            OnWatchComplete = completeDelegate;
            ProcessId = processId;
            ModifyDate = modifyDate;
        }

        /// <summary>
        /// Runs StartWatcher on a new thread with the watcher itself as thread data and returns at
        /// once; results arrive only through OnWatchComplete.
        /// </summary>
        public static EditWatcher StartWatch(EditWatcher watcher)
        {
            var thread = new System.Threading.Thread(watcher.StartWatcher);
            thread.Start(watcher);
            return watcher;
        }

        public void StartWatcher(object threadData)
        {
            var watcher = threadData as EditWatcher;
            if (watcher == null)
                return;

            // If no running process has ProcessId, the method returns without subscribing to
            // anything or calling OnWatchComplete.
            var processes = Process.GetProcesses();
            var process =
                processes.FirstOrDefault(process1 => process1.Id == watcher.ProcessId);
            if (process == null)
                return;

            State = StateEnum.Watching;
            watcher.Application.EventManager.DocumentEvents.OnDocumentEventClosed
                        += DocumentEvents_OnDocumentEventClosed;
            watcher.Application.ApplicationEvents.OnApplicationClose
                += ApplicationEvents_OnApplicationClose;
            var annotationEvents =
                watcher.Application.EventManager["Catalyst-Events-Annotation"]
                    as AnnotationEvents;
            if (annotationEvents == null)
                return;

            annotationEvents.OnRemoved += annotationEvents_OnRemoved;

            // From here on, the finally block detaches all three handlers on every exit, including
            // the early return for a missing file, which leaves State at Watching without a
            // callback.
            try
            {
                var watchFile = ((Mode & WatchMode.WatchFile) == WatchMode.WatchFile);
                var watchProcess = ((Mode & WatchMode.WatchProcess) == WatchMode.WatchProcess);

                var fileInfo = new FileInfo(watcher.TargetFilePath);
                if (!fileInfo.Exists)
                    return;

                while (State == StateEnum.Watching)
                {
                    if (watchProcess)
                    {
                        process.Refresh();
                        if (process.HasExited)
                        {
                            // An exited process is not judged until more than 2 seconds have
                            // passed since it started, e.g. started at 10:00:00, polled at
                            // 10:00:01.5 gives no decision, polled at 10:00:02.1 decides.
                            if ((DateTime.Now - process.StartTime).TotalSeconds > 2.0)
                            {
                                fileInfo.Refresh();
                                State = (fileInfo.LastWriteTimeUtc == watcher.ModifyDate)
                                    ? StateEnum.Aborted
                                    : StateEnum.Completed;
                            }
                        }
                    }

                    if (watchFile)
                    {
                        fileInfo.Refresh();
                        State = (fileInfo.LastWriteTimeUtc == watcher.ModifyDate)
                            ? StateEnum.Aborted
                            : StateEnum.Completed;
                    }

                    // The event handlers only set State, so they take effect at the next loop
                    // check, within about 100 ms.
                    System.Threading.Thread.Sleep(100);
                }

                if (OnWatchComplete != null)
                    OnWatchComplete(this);
            }
            finally
            {
                watcher.Application.EventManager.DocumentEvents.OnDocumentEventClosed
                            -= DocumentEvents_OnDocumentEventClosed;
                watcher.Application.ApplicationEvents.OnApplicationClose
                    -= ApplicationEvents_OnApplicationClose;
                annotationEvents.OnRemoved
                    -= annotationEvents_OnRemoved;
            }
        }

        void annotationEvents_OnRemoved(AnnotationEventContexts context)
        {
            State = StateEnum.Aborted;
        }

        void ApplicationEvents_OnApplicationClose(ApplicationEventContext context)
        {
            State = StateEnum.Aborted;
        }

        void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            State = StateEnum.Aborted;
        }
    }
}
