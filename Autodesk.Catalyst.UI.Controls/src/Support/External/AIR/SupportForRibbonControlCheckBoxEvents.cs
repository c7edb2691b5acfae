/*
 * Serves as a shared WPF command for ribbon check boxes. CanExecute and Execute both resolve the
 * incoming parameter to the logical RibbonControlCheckBox through GetLogicalCheckBoxFromParameter.
 * CanExecute then reports that object's Enabled flag, and Execute forwards the click to its
 * Handler. One instance is created lazily through Instance.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Windows;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    internal class SupportForRibbonControlCheckBoxEvents : ICommand
    {
        #region Members
        /// <summary>
        /// Stores the subscribers that the explicit CanExecuteChanged add and remove accessors
        /// combine or remove.
        /// </summary>
        EventHandler mEventCanExecuateChanged;
        #endregion
        #region Statics
        internal static SupportForRibbonControlCheckBoxEvents mInstance;
        internal static SupportForRibbonControlCheckBoxEvents Instance
        {
            get
            {
                // The instance is built on first access, so later calls return the same object.
                if (mInstance == null)
                {
                    mInstance = new SupportForRibbonControlCheckBoxEvents();
                }
                return mInstance;
            }
        }
        #endregion

        #region Constructor
        internal SupportForRibbonControlCheckBoxEvents()
        {

        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Accepts either the logical check box itself or the WPF RibbonCheckBox whose
        /// CommandParameter holds it; any other input, including null, yields null.
        /// </summary>
        private RibbonControlCheckBox GetLogicalCheckBoxFromParameter(object parameter)
        {
            RibbonControlCheckBox logicalCheckBox = null;
            logicalCheckBox = parameter as RibbonControlCheckBox;
            if (logicalCheckBox == null)
            {
                RibbonCheckBox actualCheckBox = parameter as RibbonCheckBox;
                if (actualCheckBox != null)
                {
                    // The as-cast also yields null when the CommandParameter is not a logical
                    // check box.
                    logicalCheckBox = actualCheckBox.CommandParameter as RibbonControlCheckBox;
                }
            }

            return logicalCheckBox;
        }
        #endregion
        #region ICommand Properties
        bool ICommand.CanExecute(object parameter)
        {
            RibbonControlCheckBox logicalCheckBox = GetLogicalCheckBoxFromParameter(parameter);
            // An unresolvable parameter reports the command as not executable, so the bound
            // control shows as disabled.
            if (logicalCheckBox == null)
            {
                return false;
            }
            return logicalCheckBox.Enabled;
        }

        event EventHandler ICommand.CanExecuteChanged
        {
            add { this.mEventCanExecuateChanged = (EventHandler)Delegate.Combine(this.mEventCanExecuateChanged, value); }
            remove { this.mEventCanExecuateChanged = (EventHandler)Delegate.Remove(this.mEventCanExecuateChanged, value); }
        }

        void ICommand.Execute(object parameter)
        {
            RibbonControlCheckBox logicalCheckBox = GetLogicalCheckBoxFromParameter(parameter);
            // With no logical check box or no Handler to notify, the click is silently ignored.
            if (logicalCheckBox == null || logicalCheckBox.Handler == null)
                return;
            logicalCheckBox.Handler.OnClick(logicalCheckBox);
        }
        #endregion
    }
}
