using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// The quick access toolbar: the standard commands (new, open, save, undo, redo) with their
    /// handlers and tooltips, and the items added beside them. Every change is handed on to the
    /// host's support, when there is one.
    /// </summary>
    public class QuickAccessToolBar : Control
    {
        private Dictionary<QuickAccessStandardCommands, IRibbonControlButtonHandler> mStandardCommands = new Dictionary<QuickAccessStandardCommands, IRibbonControlButtonHandler>();
        private Dictionary<QuickAccessStandardCommands, IToolTip> mStandardToolTips = new Dictionary<QuickAccessStandardCommands, IToolTip>();
        private List<IRibbonControl> mStandardItems = new List<IRibbonControl>();

        public QuickAccessToolBar()
            : base("Catalyst-QuickAccessToolBar")
        {
        }

        /// <summary>
        /// The items added beside the standard commands, in order.
        /// </summary>
        public IList<IRibbonControl> StandardItems
        {
            get { return mStandardItems.AsReadOnly(); }
        }

        /// <summary>
        /// Sets the handler that runs when the standard command is clicked.
        /// </summary>
        public void SetStandardCommand(QuickAccessStandardCommands commandId, IRibbonControlButtonHandler handler)
        {
            mStandardCommands[commandId] = handler;
            ISupportForQuickAccessToolBar support = QuickAccessSupport;
            if (support != null)
            {
                support.SetStandardCommand(commandId, handler);
            }
        }

        /// <summary>
        /// The handler of the standard command, or null when none was set.
        /// </summary>
        public IRibbonControlButtonHandler GetStandardCommand(QuickAccessStandardCommands commandId)
        {
            IRibbonControlButtonHandler handler;
            return mStandardCommands.TryGetValue(commandId, out handler) ? handler : null;
        }

        public void SetStandardItemTooltip(QuickAccessStandardCommands commandId, IToolTip toolTip)
        {
            mStandardToolTips[commandId] = toolTip;
            ISupportForQuickAccessToolBar support = QuickAccessSupport;
            if (support != null)
            {
                support.SetStandardItemTooltip(commandId, toolTip);
            }
        }

        /// <summary>
        /// The tooltip last set for the standard command, or null.
        /// </summary>
        public IToolTip GetStandardItemTooltip(QuickAccessStandardCommands commandId)
        {
            IToolTip toolTip;
            return mStandardToolTips.TryGetValue(commandId, out toolTip) ? toolTip : null;
        }

        /// <summary>
        /// Adds an item after the standard commands and the items added before it.
        /// </summary>
        public void AddStandardItem(IRibbonControl item)
        {
            mStandardItems.Add(item);
            ISupportForQuickAccessToolBar support = QuickAccessSupport;
            if (support != null)
            {
                support.AddStandardItem(item);
                support.UpdateUI();
            }
        }

        public void RemoveStandardItem(IRibbonControl item)
        {
            if (mStandardItems.Remove(item))
            {
                ISupportForQuickAccessToolBar support = QuickAccessSupport;
                if (support != null)
                {
                    support.RemoveStandardItem(item);
                    support.UpdateUI();
                }
            }
        }

        private ISupportForQuickAccessToolBar QuickAccessSupport
        {
            get { return Support as ISupportForQuickAccessToolBar; }
        }
    }
}
