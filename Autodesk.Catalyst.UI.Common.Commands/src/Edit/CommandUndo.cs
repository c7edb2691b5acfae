/*
 * Exposes Edit Undo as a command backed by the application's transaction manager. Executing it
 * undoes the most recent transaction, and the command is enabled only while the undo stack holds
 * items. Each UI update rebuilds one tooltip from the undo stack and the hotkey table, then pushes
 * it to both the quick access toolbar and the toolbar manager.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;


namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    /// <summary>
    /// CommandUndo handles the Edit Undo command
    /// </summary>
    /// <exclude/>
    internal class CommandUndo : Command
    {
        /// <summary>
        /// Read only by OnUpdateUI; it starts true and this class never clears it, so the tooltip
        /// is rebuilt on every update, even with an empty undo stack.
        /// </summary>
        bool bRestoreToolTip = true;

        public CommandUndo( Application application )
            : base( application )
        {
        }

        ~CommandUndo()
        {
        }

        /// <exclude/>
        #region Command implementation

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandUndo;
            }
        }

        protected override void OnExecute()
        {
            Application.TransactionManager.Undo();
        }

        public override bool Enabled
        {
            get
            {
                // An empty undo stack (Count of 0) disables the command, so OnExecute is not
                // reached with nothing to undo.
                return Application.TransactionManager.UndoItems.Count > 0;
            }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsInterrupting()
        {
            // The command interrupts other activity only when the transaction manager is not
            // inside a multi-transaction.
            return !Application.TransactionManager.IsMultiTransaction();
        }

        // Called when the UI wants to update the command (e.g. check/uncheck items, change tooltips, etc.)
        public override void OnUpdateUI()
        {
            if( Application.TransactionManager.UndoItems.Count > 0 || bRestoreToolTip )
            {
                FullToolTip fullToolTip = new FullToolTip();

                fullToolTip.Title = Properties.Resources.UndoDefaultTitle;

                // Get the hotkey and convert it to a human readable string.
                string hotkeyString = Application.HotKeyManager.GetHotkey( UniqueIdentifier );  
                // Only a non-empty hotkey is shown; the Windows Forms modifier name "Control" is
                // shortened to "Ctrl" for display.
                if( string.Empty != hotkeyString )
                {
                    fullToolTip.Shortcut = hotkeyString.Replace( Keys.Control.ToString(), "Ctrl" );
                }

                Transaction topUndoItem = Application.TransactionManager.UndoItems.PeekClosest();
                if( topUndoItem != null )
                {
                    // With an item on the stack, the content names the unit that would be undone,
                    // or is empty when the manager returns no name.
                    fullToolTip.Content = ( Application.TransactionManager.GetUndoTransactingUnitName() != null ) ? Application.TransactionManager.GetUndoTransactingUnitName() : string.Empty;
                }
                else if( bRestoreToolTip )
                {
                    // With an empty stack, the resource default content is used instead.
                    fullToolTip.Content = Properties.Resources.UndoDefaultContent;
                }
 
                // Set and update the tooltips for both the QAT and the toolbar
                Application.QuickAccessToolBar.SetStandardItemTooltip( QuickAccessStandardCommands.Undo, fullToolTip );
                // The toolbar manager may be absent, while the quick access toolbar is always
                // updated.
                if( Application.ToolBarManager != null )
                {
                    Application.ToolBarManager.UpdateToolTip( UniqueIdentifier, fullToolTip );
                }
            }
        }
        #endregion
    }
}
