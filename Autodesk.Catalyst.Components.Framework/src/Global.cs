using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework
{
    /// <summary>
    /// The running application and its active document, for code that has no other way to them.
    /// </summary>
    public static class Global
    {
        public static Application Application
        {
            get { return Application.ApplicationInstance; }
        }

        /// <summary>
        /// The active document; null when none is open.
        /// </summary>
        public static Document Document
        {
            get { return Application.ApplicationInstance != null ? Application.ApplicationInstance.ActiveDocument : null; }
        }
    }
}
