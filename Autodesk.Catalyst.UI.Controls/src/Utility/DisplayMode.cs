using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Catalyst.UI.Controls.Properties;
using Autodesk.Catalyst.UI.Controls.Utility;


namespace Autodesk.Catalyst.UI.Controls.Utility
{
    /// <summary>
    /// Indicates how items are displayed (list or thumbnails).
    /// </summary>
    public enum DisplayMode
    {
      /// <summary>
      /// The values are fixed at 0 and 1 so stored or cast values keep their meaning.
      /// </summary>
      List = 0,
      Thumbnail = 1
    }
}
