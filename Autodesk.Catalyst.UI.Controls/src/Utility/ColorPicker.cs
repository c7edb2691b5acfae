using System.Windows.Forms;

using Autodesk.Catalyst.UI.Controls.Properties;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
    /// <summary>
    /// This delegate defines the callback for receiving a picked color
    /// </summary>
    /// <param name="e"></param>
    public delegate void ColorPickedHandler(Utility.ColorPickedEventArgs e);
}
