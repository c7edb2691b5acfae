/*
 * Maps each component instance to the entries published for it and looks one up by instance and
 * path. GetNode returns null when the instance is not a key, its collection is null or empty, or
 * no entry's path matches.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common;
using firefly_publish;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
   public class ComponentInstanceEntries
    {
        /// <summary>
        /// Callers fill this public map directly; the constructor only creates it empty, and one
        /// instance may map to several entries.
        /// </summary>
        public Dictionary<ComponentInstance, ICollection<ComponentInstanceEntry>> ComponentInstanceNodeMap;

        public ComponentInstanceEntries()
        {
            ComponentInstanceNodeMap = new System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, System.Collections.Generic.ICollection<Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common.ComponentInstanceEntry>>();
        }

        public ComponentInstanceEntry GetNode(ComponentInstance componentInstance, PathedObject pathedObject)
        {
            ComponentInstanceEntry result = null;
            ICollection<ComponentInstanceEntry> collection = null;
            if (ComponentInstanceNodeMap.TryGetValue(componentInstance, out collection) && collection != null)
            {
                // With exactly one entry, that entry is returned without comparing paths, even if
                // the given path differs from its own.
                if (collection.Count == 1)
                {
                    foreach (ComponentInstanceEntry current in collection)
                    {
                        result = current;
                    }
                    return result;
                }
                foreach (ComponentInstanceEntry current2 in collection)
                {
                    // Both sides are wrapped in new PathedObject copies before isSamePath compares
                    // them; the first matching entry wins and any later match is ignored.
                    PathedObject other = new PathedObject(pathedObject);
                    if (FireflyUtilities.isSamePath(new PathedObject(current2.PathedObject), other))
                    {
                        result = current2;
                        break;
                    }
                }
            }
            return result;
        }
    }
}
