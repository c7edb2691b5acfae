namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Interface for a LineMesh
    /// </summary>
    public interface ILineMesh : IBaseMesh
    {
        /// <summary>
        /// Gets the type of line defined by this mesh.
        /// </summary>
        LineFormat Format { get; }
    }
}
