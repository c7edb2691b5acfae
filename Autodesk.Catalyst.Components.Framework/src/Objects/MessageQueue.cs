using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Messages;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The messages a window works through between user input: animations and the like run side
    /// by side (Add), other work runs one message at a time in order (the series). A message is
    /// processed on each pump until its Process returns true. While the queue runs, a timer
    /// pumps it; it can also be pumped directly.
    /// </summary>
    public class MessageQueue : IEnumerable<Message>
    {
        public const int PumpInterval = 15;

        private Window mWindow;
        private List<Message> mParallel = new List<Message>();
        private LinkedList<Message> mSeries = new LinkedList<Message>();
        private System.Windows.Forms.Timer mTimer;
        private int mPauses;
        private bool mPumping;

        public MessageQueue(Window window)
        {
            mWindow = window;
        }

        public Window Window
        {
            get { return mWindow; }
        }

        /// <summary>
        /// The messages waiting to run one after the other.
        /// </summary>
        public LinkedList<Message> QueueSeries
        {
            get { return mSeries; }
        }

        public int Count
        {
            get { return mParallel.Count + mSeries.Count; }
        }

        /// <summary>
        /// The waiting messages: those that run together, then those that run one after the other.
        /// </summary>
        public IEnumerator<Message> GetEnumerator()
        {
            List<Message> messages = new List<Message>(mParallel);
            messages.AddRange(mSeries);
            return messages.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool IsRunning
        {
            get { return mTimer != null; }
        }

        public void Start()
        {
            if (mTimer == null)
            {
                mTimer = new System.Windows.Forms.Timer();
                mTimer.Interval = PumpInterval;
                mTimer.Tick += (sender, e) => Pump();
                mTimer.Start();
            }
        }

        public void Stop()
        {
            if (mTimer != null)
            {
                mTimer.Stop();
                mTimer.Dispose();
                mTimer = null;
            }
        }

        public void IncrementPauses()
        {
            mPauses++;
        }

        public void DecrementPauses()
        {
            if (mPauses > 0)
            {
                mPauses--;
            }
        }

        /// <summary>
        /// Adds a message that runs beside the others; one that cannot coexist with a queued
        /// message is dropped.
        /// </summary>
        public void Add(Message message)
        {
            if (CanAdd(message))
            {
                mParallel.Add(message);
                Added(message);
            }
        }

        /// <summary>
        /// Adds a message to run before the other series messages.
        /// </summary>
        public void AddSeriesUrgent(Message message)
        {
            if (CanAdd(message))
            {
                mSeries.AddFirst(message);
                Added(message);
            }
        }

        /// <summary>
        /// Adds a message to run after the other series messages.
        /// </summary>
        public void AddSeriesNonUrgent(Message message)
        {
            AddSeries(message);
        }

        public void AddSeries(Message message)
        {
            if (CanAdd(message))
            {
                mSeries.AddLast(message);
                Added(message);
            }
        }

        /// <summary>
        /// Asks for the document to be drawn once the queue runs.
        /// </summary>
        public void AddDraw()
        {
            AddSeries(new DrawMessage(mWindow));
        }

        public void Remove(Message message)
        {
            if (!mParallel.Remove(message))
            {
                mSeries.Remove(message);
            }
        }

        public void Clear()
        {
            mParallel.Clear();
            mSeries.Clear();
        }

        /// <summary>
        /// Processes each side-by-side message and the first series message once; those that are
        /// done leave the queue.
        /// </summary>
        public void Pump()
        {
            if (mPauses > 0 || mPumping)
            {
                return;
            }
            mPumping = true;
            try
            {
                foreach (Message message in mParallel.ToArray())
                {
                    if (!message.IsSuspended && message.Process())
                    {
                        mParallel.Remove(message);
                    }
                }
                if (mSeries.Count > 0)
                {
                    Message first = mSeries.First.Value;
                    if (!first.IsSuspended && first.Process())
                    {
                        mSeries.Remove(first);
                    }
                }
            }
            finally
            {
                mPumping = false;
            }
        }

        private bool CanAdd(Message message)
        {
            foreach (Message existing in mParallel)
            {
                if (!message.CanCoexist(existing))
                {
                    return false;
                }
            }
            foreach (Message existing in mSeries)
            {
                if (!message.CanCoexist(existing))
                {
                    return false;
                }
            }
            return true;
        }

        private void Added(Message message)
        {
            MessageQueueEvents events = mWindow.Application.EventManager.MessageQueueEvents;
            if (events != null)
            {
                events.FireMessageAdded(new MessageQueueEventContext(mWindow, message));
            }
        }

        /// <summary>
        /// Draws the window's document; one draw waiting is enough.
        /// </summary>
        private class DrawMessage : Message
        {
            private Window mTarget;

            public DrawMessage(Window target)
            {
                mTarget = target;
            }

            public override bool CanCoexist(Message existingMessage)
            {
                return !(existingMessage is DrawMessage);
            }

            public override bool Process()
            {
                if (mTarget.Document != null)
                {
                    mTarget.Document.Draw();
                }
                return true;
            }
        }
    }

    /// <summary>
    /// The framework's clipboard: what was copied or cut inside the application, and from
    /// which document.
    /// </summary>
    public class Clipboard
    {
        private Autodesk.Catalyst.Components.Core.Utility.Set<object> mContents = new Autodesk.Catalyst.Components.Core.Utility.Set<object>();
        private bool mIsCut;
        private Document mSourceDocument;

        public Autodesk.Catalyst.Components.Core.Utility.Set<object> Contents
        {
            get { return mContents; }
        }

        public bool IsCut
        {
            get { return mIsCut; }
            set { mIsCut = value; }
        }

        public Document SourceDocument
        {
            get { return mSourceDocument; }
            set { mSourceDocument = value; }
        }

        public bool Contains(object item)
        {
            return mContents.Contains(item);
        }

        /// <summary>
        /// Puts copies on the clipboard in place of what was there.
        /// </summary>
        public void Copy(Autodesk.Catalyst.Components.Core.Utility.Set<object> contents)
        {
            mContents = contents ?? new Autodesk.Catalyst.Components.Core.Utility.Set<object>();
            mIsCut = false;
            mSourceDocument = Application.ApplicationInstance == null ? null : Application.ApplicationInstance.ActiveDocument;
        }

        /// <summary>
        /// Puts the items on the clipboard to be moved by the next paste.
        /// </summary>
        public void Cut(Autodesk.Catalyst.Components.Core.Utility.Set<object> contents)
        {
            Copy(contents);
            mIsCut = true;
        }

        public void Clear()
        {
            mContents = new Autodesk.Catalyst.Components.Core.Utility.Set<object>();
            mIsCut = false;
        }
    }
}
