/*
 * Wraps one ToolboxPane in a WinForms TabPage, captioned with the pane's display name and tagged
 * with the pane object.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.UI.Controls.Support.Internal
{
    class SupportForToolboxPane
        : ISupportForToolboxPane
    {
        Support mSupport;

        internal SupportForToolboxPane(Support support)
        {
            mSupport = support;
        }

        internal TabPage CreateToolboxPane(ToolboxPane toolboxPane)
        {
            TabPage page = new TabPage
            {
                Text = toolboxPane.DisplayName,
                UseVisualStyleBackColor = true,
                Tag = toolboxPane
            };

            var control = toolboxPane.Control;
            // A pane without a control still gets an empty page.
            if (control == null)
                return page;

            // The control is made to fill the page and shown before it is added.
            control.Dock = DockStyle.Fill;
            control.Visible = true;

            page.Controls.Add(control);

            return page;
        }
    }
}
