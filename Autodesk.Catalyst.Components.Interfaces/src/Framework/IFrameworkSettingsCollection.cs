using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// A collection of settings.
    /// </summary>
    public interface IFrameworkSettingsCollection : IEnumerable<IFrameworkSettings>
    {
        /// <summary>
        /// Maps a settings identifier to a plug-in identifier.
        /// </summary>
        void Map(string UniqueSettingsId, string UniquePluginId);

        /// <summary>
        /// Gets settings by their unique identifier.
        /// </summary>
        IFrameworkSettings this[string uniqueId]
        {
            // Lookup is by the settings identifier, not by the plug-in identifier it is mapped to.
            get;
        }
    }
}
