/*
 * Narrows a selection so that only WorkPlane entries pass, and tells the filter that WorkPlane is
 * the one type it handles.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    /// <summary>
    /// Lets only work planes be picked.
    /// </summary>
    public class WorkplaneSelectionMode : FilterSelectionMode
    {
        public static WorkplaneSelectionMode Instance = new WorkplaneSelectionMode();

        public override bool IsAllowed(object pathEntry)
        {
            // A null entry fails, and any subclass of WorkPlane passes.
            return pathEntry is WorkPlane;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type> { typeof(WorkPlane) };
        }
    }
}
