/*
 * Lists the texture addressing modes, numbered from one, so a default zero value names no mode.
 */
namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// Texture addressing modes.
    /// </summary>
    public enum TextureAddress
    {
        Wrap = 1,
        Mirror = 2,
        Clamp = 3,
        Border = 4,
        MirrorOnce = 5,
        MirrorOnceEdge = 6
    }
}
