using System;
using System.Linq;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Windows;
using System.Windows.Input;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    using AdWindows = Autodesk.Windows;

    /// <summary>
    /// Contains information for a Ribbon button.
    /// </summary>
    internal class SupportForRibbonControlButtonEvents : ICommand
    {
        /// <summary>
        /// The singleton instance for the RibbonControlButtonEvents object.
        /// </summary>
        internal static SupportForRibbonControlButtonEvents mInstance = null;
        /// <summary>
        /// The event handler to handle the event if the object can execute.
        /// </summary>
        private EventHandler mEventCanExecuteChanged;

        /// <summary>
        /// Lazily created with no locking, so first access is expected on one thread only.
        /// </summary>
        internal static SupportForRibbonControlButtonEvents Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new SupportForRibbonControlButtonEvents();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        internal SupportForRibbonControlButtonEvents()
        {
        }

        /// <summary>
        /// Gets the button from a radioButton or ribbonButton parameter.
        /// </summary>
        private RibbonControlButton GetLogicalButtonFromParameter(object parameter)
        {
            // Accepts either the logical button itself or a ribbon button whose CommandParameter
            // is the logical button; anything else gives null.
            RibbonControlButton logicalButton = parameter as RibbonControlButton;
            if (logicalButton == null)
            {
                Autodesk.Windows.RibbonButton actualButton = parameter as Autodesk.Windows.RibbonButton;
                if (actualButton != null)
                {
                    logicalButton = actualButton.CommandParameter as RibbonControlButton;
                }
            }
            return logicalButton;
        }

        #region ICommand Members

        /// <summary>
        /// The ICommand CanExecute.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            // Without a logical button the command reports it cannot run, which leaves the ribbon
            // button disabled.
            RibbonControlButton logicalButton = GetLogicalButtonFromParameter(parameter);

            if (logicalButton == null)
            {
                return false;
            }
            else
            {
                return logicalButton.Enabled;
            }
        }

        /// <summary>
        /// The event listener for objects to listen to this command whether it is
        /// in a state to execute or not.
        /// </summary>
        event EventHandler ICommand.CanExecuteChanged
        {
            // Subscribers are stored, but this class never raises the event, so the ribbon only
            // re-reads CanExecute when it chooses to.
            add { mEventCanExecuteChanged += value; }
            remove { mEventCanExecuteChanged -= value; }
        }

        /// <summary>
        /// The execute method called when executing the command.
        /// </summary>
        /// <param name="parameter">The parameter to execture in the command.</param>
        void ICommand.Execute(object parameter)
        {
            RibbonControlButton logicalButton = GetLogicalButtonFromParameter(parameter);

            // Clicks with no logical button or no handler are dropped without error.
            if (logicalButton == null || logicalButton.Handler == null)
            {
                return;
            }

            logicalButton.Handler.OnClick(logicalButton);
        }

        #endregion
    }
  
}
