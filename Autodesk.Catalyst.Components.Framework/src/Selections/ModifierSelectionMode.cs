using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Selections
{
    /// <summary>
    /// The components of the shown modifiers (their handles) may be picked; beside the filter
    /// modes of a command or of the select filter, it adds the handles to what they allow.
    /// </summary>
    public class ModifierSelectionMode : FilterSelectionMode
    {
        public static ModifierSelectionMode Instance = new ModifierSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            return pathEntry is ModifierComponent;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(object) };
        }
    }
}
