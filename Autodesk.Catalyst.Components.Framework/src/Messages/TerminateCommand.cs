using System;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Components.Framework.Messages
{
    /// <summary>
    /// @brief A Message class that closes an ITerminableCommand after a specific time, if the command is not set to be
    /// persistent.
    /// </summary>
    public class TerminateCommand : Message
    {
        #region Constructors

        /// <summary>
        /// Build this TerminateCommand with a command and a period of time in which it should self destruct.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="terminiatePeriod"></param>
        public TerminateCommand(ITerminableCommand command, int terminiatePeriod)
        {
            // The period is in milliseconds and counts from construction until Refresh is called.
            mCommand = command;
            mTerminiatePeriod = terminiatePeriod;
            // Local clock time is used, so a clock change can shorten or stretch the wait.
            mStartTime = DateTime.Now;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closes a command.  This means it fires the OnTermination method on the command.
        /// </summary>
        /// <param name="command"></param>
        private void Close(ITerminableCommand command)
        {
            // A null command is skipped, but Process still reports the message as done.
            if (command != null)
            {
                command.OnTermination();
            }
        }

        /// <summary>
        /// Two TerminateCommand messages for the same command cannot coexist, so each command has
        /// at most one pending timeout. Any other message type never conflicts.
        /// </summary>
        public override bool CanCoexist(Message existingMessage)
        {
            TerminateCommand terminateCommand = existingMessage as TerminateCommand;
            if (terminateCommand == null)
            {
                return true;
            }

            return terminateCommand.Command != Command;
        }

        /// <summary>
        /// Attempts to close the associated command.
        /// </summary>
        /// <returns></returns>
        public override bool Process()
        {
            bool close = false;

            DateTime currentTime = DateTime.Now;

            // The comparison is strict, so a period of 0 closes on the first Process call made
            // after any time has passed.
            if ((currentTime - mStartTime).TotalMilliseconds > mTerminiatePeriod)
            {
                    Close(Command);
                    close = true;
            }

            return close;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the command associated with this message.
        /// </summary>
        public ITerminableCommand Command
        {
            get
            {
                return mCommand;
            }
        }

        /// <summary>
        /// Restarts the countdown so an active command is not closed while still in use.
        /// </summary>
        public void Refresh()
        {
            mStartTime = DateTime.Now;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// The amount of milliseconds that should occur between start time of the command and when it can close.  After this
        /// period passes the TerminateCommand attempts to close the associated command.
        /// </summary>
        private int mTerminiatePeriod;

        /// <summary>
        /// The command that is registered through the message manager to process/time out this command.
        /// </summary>
        private ITerminableCommand mCommand;

        /// <summary>
        /// The time this message was registered to the message manager.
        /// </summary>
        private DateTime mStartTime;

        #endregion
    }
}
