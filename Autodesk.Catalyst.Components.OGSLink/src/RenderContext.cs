using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// The unmanaged render context of this link's native part, which the overlay context holds
    /// only through a pointer: an opaque block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct RenderContext
    {
        private long data;
    }
}
