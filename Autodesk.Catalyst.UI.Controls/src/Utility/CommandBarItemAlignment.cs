using System.Windows.Forms;
using Autodesk.Catalyst.UI.Controls.Properties;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    /// <summary>
    /// Indicates the alignment of the command bar item within a command bar (right or left).
    /// </summary>
    public enum CommandBarItemAlignment
    {
        /// <summary>
        /// Aligned to the left of the command bar if there is room.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Aligned to the right of the command bar if there is room.
        /// </summary>
        Right = 2,
        /// <summary>
        /// Place it in the middle of the bar.
        /// </summary>
        Middle = 4
    }
}
