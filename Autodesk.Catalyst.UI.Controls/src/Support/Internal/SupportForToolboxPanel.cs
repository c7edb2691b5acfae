using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.UI.Controls.Support.Internal
{
    /// <summary>
    /// Shows a toolbox panel as a Utility.Panel holding a tab for each of its panes.
    /// </summary>
    class SupportForToolboxPanel
    {
        Support mSupport;

        internal SupportForToolboxPanel(Support support)
        {
            mSupport = support;
        }

        internal UI.Controls.Utility.Panel CreateToolboxPanel(ToolboxPanel toolboxPanel)
        {
            UI.Controls.Utility.Panel actualPanel = new UI.Controls.Utility.Panel { Dock = DockStyle.Fill };
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            actualPanel.Content.Controls.Add(tabs);
            UpdateToolboxPanel(actualPanel, toolboxPanel);
            return actualPanel;
        }

        /// <summary>
        /// Rebuilds the tabs from the panes that have a control now, by their order; the caption
        /// is the name of the first.
        /// </summary>
        internal void UpdateToolboxPanel(UI.Controls.Utility.Panel actualPanel, ToolboxPanel toolboxPanel)
        {
            TabControl tabs = (TabControl)actualPanel.Content.Controls[0];
            tabs.TabPages.Clear();
            foreach (ToolboxPane pane in toolboxPanel.Panes.AllowablePanes)
            {
                tabs.TabPages.Add(mSupport.RawSupportForToolboxPane.CreateToolboxPane(pane));
            }
            if (tabs.TabPages.Count > 0)
            {
                actualPanel.CaptionText = tabs.TabPages[0].Text;
            }
        }
    }
}
