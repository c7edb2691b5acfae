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

        /// <summary>
        /// A modifier's handle is picked as itself, the path its modifier permits to drag.
        /// </summary>
        protected override Selection OnSelect(Window window, MouseEventContext context)
        {
            Selection selection = base.OnSelect(window, context);
            ModifierComponent component = selection.Empty ? null : selection.PathedObject.Object as ModifierComponent;
            return component == null ? selection : new Selection(selection.SelectionContext, new PathedObject(component));
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(object) };
        }
    }
}
