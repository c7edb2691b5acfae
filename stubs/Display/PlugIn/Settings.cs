// Stand-in for the renderer's settings: kept by name, as the framework stores plug-in settings.

using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names.Settings;

namespace Autodesk.Catalyst.Components.Display.PlugIn
{
    public class Settings : IFrameworkSettings
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public Settings()
        {
            RenderingQuality = 0.5;
            HideRetainedRenders = false;
            TryWithSoftware = false;
        }

        public string UniqueIdentifier
        {
            get { return DisplaySettings.UniqueIdentifier; }
        }

        public object this[string settingName]
        {
            get
            {
                object value;
                return mValues.TryGetValue(settingName, out value) ? value : null;
            }
            set { mValues[settingName] = value; }
        }

        /// <summary>
        /// From 0 (rough) to 1 (smooth).
        /// </summary>
        public double RenderingQuality
        {
            get { return (double)this["RenderingQuality"]; }
            set { this["RenderingQuality"] = value; }
        }

        public bool HideRetainedRenders
        {
            get { return (bool)this["HideRetainedRenders"]; }
            set { this["HideRetainedRenders"] = value; }
        }

        public bool TryWithSoftware
        {
            get { return (bool)this["TryWithSoftware"]; }
            set { this["TryWithSoftware"] = value; }
        }
    }
}
