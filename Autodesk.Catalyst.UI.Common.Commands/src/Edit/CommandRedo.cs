/*
 * Redoes the closest transaction through the application's transaction manager and is enabled only
 * while redo items exist. On each UI update it rebuilds a tooltip (title, shortcut, content) and
 * gives it to the quick-access toolbar and, when one exists, the toolbar manager.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Common.Properties;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
  internal class CommandRedo : Command
  {
    /// <summary>
    /// Starts true, so the tooltip is still rebuilt when nothing is left to redo and then falls
    /// back to the default content.
    /// </summary>
    private bool bRestoreToolTip = true;

    public CommandRedo(Application application) : base(application) { }
    ~CommandRedo() { }

    public override string UniqueIdentifier
    {
      get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandRedo; }
    }

    protected override void OnExecute()
    {
      Application.TransactionManager.Redo();
    }

    public override bool Enabled
    {
      get
      {
        return (0 < Application.TransactionManager.RedoItems.Count);
      }
    }

    /// <summary>
    /// Interrupts other work except while the transaction manager reports a multi-transaction in
    /// progress.
    /// </summary>
    public override bool IsInterrupting()
    {
      return !Application.TransactionManager.IsMultiTransaction();
    }

    public override void OnUpdateUI()
    {
      if (Application.TransactionManager.RedoItems.Count > 0 || bRestoreToolTip)
      {
        FullToolTip fullToolTip = new FullToolTip();
        fullToolTip.Title = Resources.RedoDefaultTitle;

        string shortcutText = Application.HotKeyManager.GetHotkey(UniqueIdentifier);
        if (string.Empty != shortcutText)
        {

          // Keys.Control.ToString() is "Control", so every occurrence of that word in the hotkey
          // text is shortened to "Ctrl".
          fullToolTip.Shortcut = shortcutText.Replace(Keys.Control.ToString(), "Ctrl");

        }
        
        // PeekClosest only looks at the next redo entry and does not remove it from the redo
        // items.
        Transaction redoTransaction = Application.TransactionManager.RedoItems.PeekClosest();

        //get the name of the transaction unit 
        if (null != redoTransaction)
        {
            // A null unit name becomes an empty string, so the content line is cleared rather than
            // left unset.
            fullToolTip.Content = (Application.TransactionManager.GetRedoTransactingUnitName() != null) ?
                        Application.TransactionManager.GetRedoTransactingUnitName() : string.Empty;
            
        }
        else if (bRestoreToolTip)
        {
            fullToolTip.Content = Resources.RedoDefaultContent;
        }

        //give the standard toolbar the tooltip
        Application.QuickAccessToolBar.SetStandardItemTooltip(QuickAccessStandardCommands.Redo, fullToolTip);
  
        if (Application.ToolBarManager != null)
        {
          Application.ToolBarManager.UpdateToolTip(UniqueIdentifier, fullToolTip);
        }
      }
    }
  }
}
