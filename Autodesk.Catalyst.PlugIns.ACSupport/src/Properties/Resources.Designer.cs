namespace Autodesk.Catalyst.PlugIns.ACSupport.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.PlugIns.ACSupport.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The angle of north must be between -360 and 360 degrees.
        /// </summary>
        internal static string CompassAngelValueWarning
        {
            get { return ResourceManager.GetString("CompassAngelValueWarning"); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon Help
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Help"); }
        }
    }
}
