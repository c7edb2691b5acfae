using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Geometry = Autodesk.Catalyst.Components.Display.Geometry;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers.Data
{
    /// <summary>
    /// The mesh every flip handle instances: an arrow of unit length along X, which the handle's
    /// transform sizes and turns.
    /// </summary>
    public static class FlipHandle
    {
        public static readonly Geometry.Triangles gPartMesh =
            Geometry.Geometry.CreateCone(GlobalStorageProvider.Instance, Point3d.kOrigin, Vector3d.kAxisX, 0.25, 1.0, 32, true);
    }
}
