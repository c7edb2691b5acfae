using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    /// <summary>
    /// Selection mode for Selecting WorkPoint instances.
    /// </summary>
    public class WorkPointSelectionMode : FilterSelectionMode
    {
        /// <summary>
        /// Lazy instancing for this selection mode
        /// </summary>
        public static WorkPointSelectionMode Instance = new WorkPointSelectionMode();

        /// <summary>
        /// WorkPoint Selection mode.
        /// </summary>
        public WorkPointSelectionMode() { }

        /// <summary>
        /// Method that checks whether the corresponding pathEntry is allowed to be selected in this selection mode, that is, whether the pathEntry is a WorkPoint.
        /// </summary>
        /// <param name="pathEntry">Entry for which the selection should be checked if its allowed in this selection mode.</param>
        /// <returns>The corresponding entry is valid to be selected in this selection mode, which is true, otherwise false.</returns>
        public override bool IsAllowed(object pathEntry)
        {
            // Subclasses of WorkPoint also pass this check; any other object, or null, is
            // rejected.
            var workPoint = pathEntry as WorkPoint;
            return null != workPoint;
        }

        /// <summary>
        /// Gets the types supported in this mode given the particular selection filter (if any).
        /// </summary>
        /// <param name="contextSelFilter">Selection filter to determine if the selection mode is valid for filter</param>
        /// <returns></returns>
        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            // A new list is built on each call and the selection filter is ignored, so callers may
            // change the returned list.
            return (new List<Type> { typeof(WorkPoint) });
        }
    } // class WorkPointSelectionMode
}
