using System;

namespace Autodesk.Catalyst.Components.Storage.Base
{
    /// <summary>
    /// What a marker spans; stored as a UInt16 beside the marker table.
    /// </summary>
    [Flags]
    internal enum MarkerTableEntryFlags : ushort
    {
        None = 0,

        /// <summary>
        /// The marker spans a storage object record (identifier, type, version, data).
        /// </summary>
        Object = 1,

        /// <summary>
        /// The marker spans a named stream pushed inside an object.
        /// </summary>
        Stream = 2,
    }
}
