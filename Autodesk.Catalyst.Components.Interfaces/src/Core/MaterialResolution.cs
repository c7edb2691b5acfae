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
        UseLocalMaterial = 1,

        /// <summary>
        /// The node's own material replaces those of the bodies below it.
        /// </summary>
        One = UseLocalMaterial,
        OverrideBody = UseLocalMaterial,

        /// <summary>
        /// The material is the node's own, given to it when it was read in.
        /// </summary>
        Embedded = UseLocalMaterial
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
        UseLocalMaterial = 1,

        /// <summary>
        /// The node's own material replaces those of the bodies below it.
        /// </summary>
        One = UseLocalMaterial,
        OverrideBody = UseLocalMaterial
    }
}
