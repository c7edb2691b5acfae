using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The base of a plug-in's user settings: kept under the plug-in's settings identifier, with
    /// named values beside the properties it adds.
    /// </summary>
    public abstract class FrameworkSettings : IFrameworkSettings
    {
        private Dictionary<string, object> mValues = new Dictionary<string, object>();

        public abstract string UniqueIdentifier { get; }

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
