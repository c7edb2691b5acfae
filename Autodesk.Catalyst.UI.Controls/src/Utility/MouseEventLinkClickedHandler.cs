using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    /// <summary>
    /// This delegate defines the callback for clicking table link.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void MouseEventLinkClickedHandler(object sender, 
                                                      ToolStripItemClickedEventArgs e);
}
