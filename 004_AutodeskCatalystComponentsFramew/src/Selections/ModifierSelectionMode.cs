using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Selections
{
    /// <summary>
    /// The selection mode of the application when no command asks for another: everything may
    /// be picked, the components of the shown modifiers included.
    /// </summary>
    public class ModifierSelectionMode : FilterSelectionMode
    {
        public static ModifierSelectionMode Instance = new ModifierSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            return pathEntry != null;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(object) };
        }
    }
}
