using System;

namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    public class Descendants
    {
        #region Static
        /// <fordev>
        /// Refer to IVisualization for bug 1363 fix.
        /// </fordev>
        public static Guid Visualization = new Guid("ED0ED6EC-C8EB-4e9a-95E7-97658F417D34");
        #endregion
    }
}
