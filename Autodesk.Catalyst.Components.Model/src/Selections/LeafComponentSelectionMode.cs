/*
 * Narrows a selection to component instances that are parts: an entry passes only if it is a
 * ComponentInstance whose Child is null or holds no referenced instances.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    /// <summary>
    /// Selects only the instances of parts: instances whose definition holds no instances.
    /// </summary>
    public class LeafComponentSelectionMode : FilterSelectionMode
    {
        public static LeafComponentSelectionMode Instance = new LeafComponentSelectionMode();

        public LeafComponentSelectionMode()
        {
        }

        public override Boolean IsAllowed(Object pathEntry)
        {
            Objects.ComponentInstance instance = pathEntry as Objects.ComponentInstance;
            // Anything other than a ComponentInstance fails, null included, and so does an
            // instance whose Child holds one or more referenced instances.
            return null != instance && (instance.Child == null || instance.Child.ReferencedComponentInstances.Count == 0);
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            List<Type> supportedTypes = new List<Type>();
            supportedTypes.Add(typeof(Objects.ComponentInstance));

            return supportedTypes;
        }
    }
}
