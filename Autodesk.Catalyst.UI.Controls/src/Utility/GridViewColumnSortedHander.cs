/*
 * Declares a sender-plus-EventArgs callback type for grid view column-sorted notifications.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
   public delegate void GridViewColumnSortedHander(object sender, EventArgs e);
}
