using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    /// <summary>
    /// Specifies the display mode for the control.
    /// </summary>
    public enum PaneDisplayMode
    {
        /// <summary>
        /// None is 0, so an unset field means no display mode.
        /// </summary>
        None = 0,
        List,
        Thumbnail
    }
}
