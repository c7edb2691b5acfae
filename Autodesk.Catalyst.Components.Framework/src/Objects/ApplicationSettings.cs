using System.Collections.Generic;
using System.IO;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The framework's settings ("Catalyst-Settings-Application"): where the plug-ins are.
    /// Named settings are kept as values by name.
    /// </summary>
    public class ApplicationSettings : IFrameworkSettings
    {
        private Dictionary<string, object> mValues = new Dictionary<string, object>();
        private string mPlugInLocation;
        private string mPlatformSpecificPluginLocation;

        public ApplicationSettings()
        {
            // The plug-ins sit beside the framework's assembly; platform-specific ones in the
            // folder of the platform below it.
            mPlugInLocation = Configuration.ApplicationLocation.FullName;
            mPlatformSpecificPluginLocation = Path.Combine(mPlugInLocation, System.Environment.Is64BitProcess ? "x64" : "x86");
        }

        public string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Settings.ApplicationSettings.UniqueIdentifier; }
        }

        public string PlugInLocation
        {
            get { return mPlugInLocation; }
            set { mPlugInLocation = value; }
        }

        public string PlatformSpecificPluginLocation
        {
            get { return mPlatformSpecificPluginLocation; }
            set { mPlatformSpecificPluginLocation = value; }
        }

        public object this[string settingName]
        {
            get
            {
                object value;
                mValues.TryGetValue(settingName, out value);
                return value;
            }
            set
            {
                mValues[settingName] = value;
            }
        }
    }
}
