using Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    /// <summary>
    /// The depth layer annotations are drawn in; tables go above it when active or on top.
    /// </summary>
    internal static class Constants
    {
        public const byte ANNOTATIONS_DEPTH_LAYER_ID = DepthLayer.MainPage1;
    }
}
