namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// Determines which material is used.
    /// </summary>
    public enum MaterialResolution
    {
        /// <summary>
        /// Zero means the parent material, so a default-initialised value inherits it.
        /// </summary>
        UseParentMaterial = 0,
        UseLocalMaterial = 1
    }

    /// <summary>
    /// Determines which protein material is used.
    /// </summary>
    public enum ProteinMaterialResolution
    {
        /// <summary>
        /// Same values as MaterialResolution, but kept as a separate type for protein materials.
        /// </summary>
        UseParentMaterial = 0,
        UseLocalMaterial = 1
    }
}
