/*
 * Builds the plug-in's identifier strings. The executing assembly's simple name is the prefix, and
 * each command, menu item and publisher key adds a dot and a fixed suffix to it. Static field
 * initializers run in textual order, so UniqueIdentifier must stay declared above every field that
 * uses it, or those fields would start with an empty prefix.
 */
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile
{
    #region Synopsis
    /// <summary>
    /// This cluster of classes is used to provide concise identification to the other internal
    /// elements of this plug-in.
    /// </summary>
    #endregion
    // Class for identifying package-specific globals
    public class Globals
    {
        // plugin Identifier
        public static string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        // Command names
        public static string CommandPublishWeb = UniqueIdentifier + ".CommandPublishWeb";
        /// <summary>
        /// With an assembly named Sample, this is "Sample.AppMenuItemPublishWeb".
        /// </summary>
        public static string AppMenuItemPublishWeb = UniqueIdentifier + ".AppMenuItemPublishWeb";
        public static string WebPublisher = UniqueIdentifier + ".WebPublisher";
        public static string CommandPublishMobile = UniqueIdentifier + ".CommandPublishMobile";  
        public static string AppMenuItemPublishMobile = UniqueIdentifier + ".AppMenuItemPublishMobile";
        public static string MobilePublisher = UniqueIdentifier + ".MobilePublisher";
        

        #region Reserved

        #region TypeFactories

        /// <summary>
        /// Holds only an empty constructor, like the other two nested Registered classes.
        /// </summary>
        public class RegisteredTypeFactories
        {
            public RegisteredTypeFactories()
            {
            }
        }

        #endregion

        #region Types

        public class RegisteredTypes
        {
            public RegisteredTypes()
            {
            }
        }
        #endregion

        #region TypeVersions

        public class RegisteredTypeVersions
        {
            public RegisteredTypeVersions()
            {
            }
        }

        #endregion

        #endregion
    }
}
