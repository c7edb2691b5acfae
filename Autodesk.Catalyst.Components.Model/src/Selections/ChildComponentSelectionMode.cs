/*
 * Selection filter mode that accepts only ComponentInstance path entries; null or any other object
 * fails the as-cast in IsAllowed. GetSupportedTypes builds a new list holding just
 * typeof(ComponentInstance) on every call, so one caller's changes to it never reach another
 * caller.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    public class ChildComponentSelectionMode : FilterSelectionMode
    {
        public static ChildComponentSelectionMode Instance = new ChildComponentSelectionMode();

        public ChildComponentSelectionMode()
        {
        }

        public override Boolean IsAllowed(Object pathEntry)
        {
            Objects.ComponentInstance instance = pathEntry as Objects.ComponentInstance;
            return (null != instance);
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            List<Type> supportedTypes = new List<Type>();
            supportedTypes.Add(typeof(Objects.ComponentInstance));

            return supportedTypes;
        }
    }
}
