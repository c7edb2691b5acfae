/*
 * Names each settings group with a string key. Each class here has a public static
 * UniqueIdentifier; RenderingSettings has two, and EnvironmentSettings also gives a default
 * environment name. The string, not the class name, is the key. Because these are static fields
 * and not const, each value is read from this assembly where it is used rather than copied into
 * the calling assembly.
 */
using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    /// <summary>
    /// Key of the application-wide group. It uses the Catalyst-Settings- prefix that most of the
    /// keys here share.
    /// </summary>
    public class ApplicationSettings
    {
        #region Static
        /// <summary>
        /// The settings identifiers below are public mutable statics, so they can be reassigned at
        /// run time; each group's string must stay distinct.
        /// </summary>
        public static string UniqueIdentifier = "Catalyst-Settings-Application";
        #endregion
    }

}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class VisualizationSettings
    {
        #region Static
        /// <summary>
        /// Key of the visualization group. It is a separate key from the two rendering style keys
        /// below.
        /// </summary>
        public static string UniqueIdentifier = "Catalyst-Settings-Visualization";
        #endregion
    }

}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class NavigationToolSettings
    {
        #region Static
        /// <summary>
        /// The key ends in NavigationTools rather than the class name, so renaming the class does
        /// not change the key.
        /// </summary>
        public static string UniqueIdentifier = "Catalyst-Settings-NavigationTools";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class ModelSettings
    {
        #region Static
        /// <summary>
        /// As above, ModelSettings is keyed as ModelTools.
        /// </summary>
        public static string UniqueIdentifier = "Catalyst-Settings-ModelTools";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class HomeViewSettings
    {
        #region Static
        public static string UniqueIdentifier = "Catalyst-Settings-HomeView";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class CameraSettings
    {
        #region Static
        public static string UniqueIdentifier = "Catalyst-Settings-Camera";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class GeneralCatalystAppSettings
    {
        #region Static
        /// <summary>
        /// GeneralCatalystAppSettings keys its group as just General.
        /// </summary>
        public static string UniqueIdentifier = "Catalyst-Settings-General";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class RenderingSettings
    {
        #region Static
        /// <summary>
        /// The rendering style group has two identifiers: UniqueIdentifierOld holds the previous
        /// one and UniqueIdentifier the current one.
        /// </summary>
        public static string UniqueIdentifierOld = "Catalyst-Settings-RenderingStyle";
        /// <summary>
        /// The current rendering style key. It differs from UniqueIdentifierOld, so each of the two
        /// strings names a separate group.
        /// </summary>
        public static string UniqueIdentifier = "Catalyst-Settings-RenderingStyle-PeristFix";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class CatalystAppPortSettings
    {
        #region Static
        /// <summary>
        /// This is the only key here without the Catalyst-Settings- prefix, so matching on that
        /// prefix would miss this group.
        /// </summary>
        public static string UniqueIdentifier = "Catalyst-App-Port-Settings";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
	public class IdentityAndStorageSettings
	{
        #region Static
		public static string UniqueIdentifier = "Catalyst-Settings-IdentityAndStorage";
        #endregion
	}
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class YouTubeStorageSettings
    {
        #region Static
        /// <summary>
        /// Each of the two storage groups has its own key, which must differ from the other's and
        /// from every other key here.
        /// </summary>
        public static string UniqueIdentifier = "Catalyst-Settings-YouTubeStorage";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class FacebookStorageSettings
    {
        #region Static
        public static string UniqueIdentifier = "Catalyst-Settings-FacebookStorage";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class EnvironmentSettings
    {
        #region Static
        public static string UniqueIdentifier = "Catalyst-Settings-Environments";
        /// <summary>
        /// Environment identifier used as the default, kept next to the settings group identifier.
        /// </summary>
        public static string DefaultEnvironmentIdentifier = "GreyRoom";
        #endregion
    }
}
namespace Autodesk.Catalyst.Components.Interfaces.Names.Settings
{
    public class DisplaySettings
    {
        #region Static
        /// <summary>
        /// Key of the display group. Like the rest, it is a string field that can be reassigned, so
        /// any new value must keep it distinct from the other keys.
        /// </summary>
        public static string UniqueIdentifier = "Catalyst-Settings-Display";
        #endregion
    }
}
