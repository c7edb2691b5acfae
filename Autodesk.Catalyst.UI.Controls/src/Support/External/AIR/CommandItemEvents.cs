using System;
using System.Windows.Input;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// The command of the list buttons (split, menu and check list buttons). A click on the face of
    /// the button runs the handler of the logical button; a button without a handler runs the item
    /// chosen last (CurrentIndex) instead. The items of the list run their own commands.
    /// </summary>
    internal class CommandItemEvents : ICommand
    {
        private static CommandItemEvents sInstance = new CommandItemEvents();

        private CommandItemEvents()
        {
        }

        internal static CommandItemEvents Instance
        {
            get { return sInstance; }
        }

        /// <summary>
        /// Accepts the logical list button or an actual list button whose CommandParameter is one.
        /// </summary>
        private RibbonControlListButton GetLogicalListButtonFromParameter(object parameter)
        {
            RibbonControlListButton logicalButton = parameter as RibbonControlListButton;
            if (logicalButton == null)
            {
                RibbonListButton actualButton = parameter as RibbonListButton;
                if (actualButton != null)
                {
                    logicalButton = actualButton.CommandParameter as RibbonControlListButton;
                }
            }
            return logicalButton;
        }

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            RibbonControlListButton logicalButton = GetLogicalListButtonFromParameter(parameter);
            return logicalButton != null && logicalButton.Enabled;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            RibbonControlListButton logicalButton = GetLogicalListButtonFromParameter(parameter);
            if (logicalButton == null)
            {
                return;
            }

            if (logicalButton.Handler != null)
            {
                logicalButton.Handler.OnClick(logicalButton);
                return;
            }

            int index = logicalButton.CurrentIndex;
            if (0 <= index && index < logicalButton.Items.Count)
            {
                RibbonControlButton currentButton = logicalButton.Items[index] as RibbonControlButton;
                RibbonControlMenuItem currentMenuItem = logicalButton.Items[index] as RibbonControlMenuItem;
                if (currentButton != null && currentButton.Handler != null)
                {
                    currentButton.Handler.OnClick(currentButton);
                }
                else if (currentMenuItem != null && currentMenuItem.Handler != null)
                {
                    currentMenuItem.Handler.OnClick(currentMenuItem);
                }
            }
        }

        #endregion
    }
}
