using System;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Components.Display;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    /// <summary>
    /// Operations for display in diagnostics operations drop down menu
    /// </summary>
    public struct DiagnosticNodeOperation
    {
        // the text displayed in the menu
        public string DisplayText;
        // the event handler called when the operation is clicked on in the UI
        public EventHandler Callback;
    }

    /// <summary>
    /// Whether a clip applies in 3D or 2D.
    /// </summary>
    public enum ClipDimension
    {
        ThreeD,
        TwoD
    }

    /// <summary>
    /// Outline used for a clip.
    /// </summary>
    public enum ClipShape
    {
        Rectangle,
        Circle
    }
}
