/*
 * Abstract unit of work whose subclasses implement Process. It records its creation time, can
 * report whether it may sit alongside another message of the same type, and carries a suspended
 * flag.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Framework.Messages
{
	public abstract class Message
	{
        public abstract bool Process();

        public Message()
        {
            // DateTime.Now is local wall-clock time, so TimeCreated values can move backwards if
            // the system clock or time zone changes.
            mTimeCreated = DateTime.Now;
        }

        /// <summary>
        /// check any message with the same type to see
        /// if the 2 messages can coexist in the queue
        /// </summary>
        public virtual bool CanCoexist(Message existingMessage)
        {
            // The default allows any two messages to coexist; subclasses override it to refuse a
            // duplicate.
            return true;
        }

        public virtual void Suspend()
        {
            // The base version only sets the flag. Since the setter is protected, only this class
            // and its subclasses can change suspension state.
            IsSuspended = true;
        }

        public virtual void Resume()
        {
            IsSuspended = false;
        }

        #region properties

        public bool IsSuspended
        {
            get { return mIsSuspended; } 
            protected set { mIsSuspended = value; }
        }

        public DateTime TimeCreated
        {
            get { return mTimeCreated; }
        }

        #endregion

        #region private

        private DateTime mTimeCreated;
        private bool mIsSuspended;

        #endregion
	}
}
