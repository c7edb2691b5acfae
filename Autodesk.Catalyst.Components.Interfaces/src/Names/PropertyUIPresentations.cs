using System;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Names
{

    /// <summary>
    /// PropertyUIPresentations provide Guid values for predefined property user interface presentations.
    /// </summary>
    public class PropertyUIPresentations
    {
        /// <summary>
        /// POPULAR Presentation value of the Direction trait of the proxy view.
        /// </summary>
        public const string Popular = "ef54d83c-337e-459b-b897-897f2dac3c3b";

        /// <summary>
        ///TOOLS Presentation value of the Direction trait of the proxy view.
        /// </summary>
        public const string Tools = "e487fc40-c66b-4649-a4dc-2d2a535a43c3";        
    }
}
