// Stand-in for the renderer: the named client ids, priorities and depth layers that callers pass as
// the byte arguments of the attribute setters.

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    public static class Clients
    {
        public const byte Catalyst = 150;
        public const byte DrawingManagement = 151;
        public const byte AppDrawingManagement = 152;
    }

    public static class NodeAttributeGroups
    {
        public const byte None = 0;
        public const byte Selectable = 160;
        public const byte All = 161;
    }

    public static class DepthLayers
    {
        public const byte PlmOnlyDim = 140;
    }

    /// <summary>
    /// Client ids of the attributes the model's factories set (its 3D view's visibility).
    /// </summary>
    public enum DisplayAttributeClientResourceSetDescription : byte
    {
        VisibilityAttribute = 21
    }
}

namespace Autodesk.Catalyst.Components.Display.Common
{
    /// <summary>
    /// Scopes an override applies to; they combine with |.
    /// </summary>
    public static class OverrideScopes
    {
        public const byte Geometry = 0x01;
        public const byte Shading = 0x02;
        public const byte RenderState = 0x04;
    }
}

namespace Autodesk.Catalyst.Components.Display.Style
{
    public static class ClientId
    {
        public const byte ModelDocument = 170;
    }

    public static class PriorityId
    {
        public const byte LinesConstruction = 100;
        public const byte AdornerHover = 200;
        public const byte HighestPriority = 255;
    }

    /// <summary>
    /// Node kinds a qualified attribute may be limited to.
    /// </summary>
    public enum VisibilityQualifier : ushort
    {
        None = 0,
        Points = 0x01,
        Lines = 0x02,
        PointsLines = Points | Lines,
        Triangles = 0x04
    }

    /// <summary>
    /// The paths a scene is drawn through.
    /// </summary>
    public enum DisplayRenderPath : byte
    {
        None = 0,
        Realtime = 1,
        Realistic = 2
    }
}
