/*
 * Adapts a ribbon command to WPF's ICommand. Both CanExecute and Execute ignore the argument WPF
 * passes in and use the stored CommandParameter, cast to Command. CanExecute reports that
 * command's Enabled state. Execute marks the invocation as "QAT" and runs the command with the
 * stored execute context. CanExecuteChanged fires on every CommandManager.RequerySuggested and
 * whenever CommandParameter is reassigned.
 */
using System;
using System.Windows.Input;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
	/// Support for CommonCommand Handler in AIR
	/// </summary>  
    internal class SupportForCommonButtonCommandHandler : ICommand
    {
        #region Fields

        private object mCommandParameter = null;
        private object mCommandExecuteContext = null;
        /// <summary>
        /// Kept in a field because CommandManager.RequerySuggested holds its handlers weakly.
        /// </summary>
        private EventHandler mRequerySuggestedHandler = null;

        #endregion
        #region Constructor

        internal SupportForCommonButtonCommandHandler()
        {
            // The lambda passes RequerySuggested's event args through unchanged, so bound controls
            // re-query CanExecute whenever WPF suggests it.
            mRequerySuggestedHandler = (sender, e) => OnCanExecuteChanged(e);
            System.Windows.Input.CommandManager.RequerySuggested += mRequerySuggestedHandler;
        }

        internal SupportForCommonButtonCommandHandler(object commandParameter) : this()
        {
            mCommandParameter = commandParameter;
        }

        /// <summary>
        /// Chaining through this(commandParameter) and then this() means the RequerySuggested
        /// subscription is made no matter which constructor is used.
        /// </summary>
        internal SupportForCommonButtonCommandHandler(object commandParameter, object commandExecuteContext) : this(commandParameter)
        {
            mCommandExecuteContext = commandExecuteContext;
        }

        #endregion

        #region ICommand

        public object CommandParameter
        {
            get { return mCommandParameter; }
            // The event is raised after the assignment, so listeners that re-query CanExecute see
            // the new command's Enabled state.
            set { mCommandParameter = value; OnCanExecuteChanged(EventArgs.Empty); }
        }

        #region Helper Method

        private Command GetCommandFromParameter(object parameter)
        {
            // The result is null when the parameter is null or not a Command; CanExecute then
            // returns false and Execute does nothing.
            return parameter as Command;
        }
        #endregion

        #region ICommand Members

        bool ICommand.CanExecute(object parameter)
        {            
            Command command = GetCommandFromParameter(mCommandParameter);
            
            if (command == null)
            {
                return false;
            }

            return command.Enabled;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raise the CanExecuteChanged event
        /// </summary>
        private void OnCanExecuteChanged(EventArgs eventArgs)
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, eventArgs);
            }
        }

        void ICommand.Execute(object parameter)
        {
            Command command = GetCommandFromParameter(mCommandParameter);
            
            if (command == null)
            {
                return;
            }

            // InvocationMethod is set before Execute so the command sees this value while it runs.
            command.InvocationMethod = "QAT";
            command.Execute(mCommandExecuteContext);
        }

        #endregion
        #endregion
    }
}
