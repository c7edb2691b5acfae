using System;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    /// <summary>
    /// Drill down selection mode.
    /// </summary>
    public class DrillDownSelectionMode : Framework.Objects.SelectionMode
    {
        /// <summary>
        /// Lazy instancing for the DrillDownSelectionMode class
        /// </summary>
        public static DrillDownSelectionMode Instance = new DrillDownSelectionMode();

        /// <summary>
        /// DrillDownSelectionMode constructor
        /// </summary>
        public DrillDownSelectionMode() { }
    }
}
