/*
 * Answers settings lookups by identifier. It prefers the settings of the plug-in the identifier is
 * mapped to and falls back to defaults registered at start. Add and Map fill independent tables,
 * and both overwrite on a repeated key. The indexer consults the map and the application's
 * plug-ins on every read, so a lookup gives a different answer once the plug-in appears.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Framework.Settings
{
    /// <summary>
    /// The settings of the application by settings identifier. A settings identifier is mapped
    /// to the plug-in that owns those settings; until that plug-in is there, the settings the
    /// application put in at the start answer.
    /// </summary>
    public class FrameworkSettingsCollection : IFrameworkSettingsCollection
    {
        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        private Dictionary<string, string> mMap = new Dictionary<string, string>();
        private Dictionary<string, IFrameworkSettings> mDefaults = new Dictionary<string, IFrameworkSettings>();

        public FrameworkSettingsCollection(Autodesk.Catalyst.Components.Framework.Objects.Application application)
        {
            mApplication = application;
        }

        public void Add(IFrameworkSettings settings)
        {
            mDefaults[settings.UniqueIdentifier] = settings;
        }

        public void Map(string UniqueSettingsId, string UniquePluginId)
        {
            mMap[UniqueSettingsId] = UniquePluginId;
        }

        public IFrameworkSettings this[string uniqueId]
        {
            get
            {
                string plugInId;
                Autodesk.Catalyst.Components.Framework.Objects.PlugIn plugIn;
                // Falls back when the id is unmapped, the plug-in list is null, the plug-in is
                // absent, or it has no settings. The result is null when there is no default
                // either.
                if (mMap.TryGetValue(uniqueId, out plugInId) && mApplication.PlugIns != null
                    && mApplication.PlugIns.TryGetValue(plugInId, out plugIn) && plugIn.Settings != null)
                {
                    return plugIn.Settings;
                }
                IFrameworkSettings settings;
                mDefaults.TryGetValue(uniqueId, out settings);
                return settings;
            }
        }

        public IEnumerator<IFrameworkSettings> GetEnumerator()
        {
            List<IFrameworkSettings> all = new List<IFrameworkSettings>();
            // Mapped ids come first, resolved as the indexer does them and deduplicated by
            // equality, so two ids mapped to one plug-in yield its settings once.
            foreach (string uniqueId in mMap.Keys)
            {
                IFrameworkSettings settings = this[uniqueId];
                if (settings != null && !all.Contains(settings))
                {
                    all.Add(settings);
                }
            }
            foreach (string uniqueId in mDefaults.Keys)
            {
                // Defaults of mapped ids are left out here, because the loop above already
                // returned them when no plug-in answered.
                if (!mMap.ContainsKey(uniqueId))
                {
                    all.Add(mDefaults[uniqueId]);
                }
            }
            return all.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
