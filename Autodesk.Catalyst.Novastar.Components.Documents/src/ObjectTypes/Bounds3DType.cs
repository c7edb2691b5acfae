namespace Autodesk.Catalyst.Novastar.Components.Documents.ObjectTypes
{
    /// <summary>
    /// The kinds of bounds an exploding step may take of a part.
    /// </summary>
    public enum Bounds3DType
    {
        Sphere,
        OBB,
        OrthoOBB,
        BoundBlock3d,
        SystemBoundBlock3d,
        ObjectPathToWorldBoundingBox,
        Both
    }
}
