using System.IO;

namespace Autodesk.Catalyst.Components.Storage.Base
{
    /// <summary>
    /// An entry of a <see cref="Pool{T}"/>: it carries the identifier the pool handed out and
    /// persists itself with the pool's table.
    /// </summary>
    internal interface IPoolEntry
    {
        /// <summary>
        /// True when the entry is written with the pool's table.
        /// </summary>
        bool Saved { get; }

        /// <summary>
        /// True when the entry holds a live identifier.
        /// </summary>
        bool Used { get; }

        uint Identifier { get; }

        void Save(BinaryWriter writer);

        void Load(BinaryReader reader, ulong fileVersion);
    }
}
