using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Catalyst.Components.Storage.Base
{
    /// <summary>
    /// A table of entries keyed by identifiers that the pool hands out. Identifiers start at 1
    /// (0 stands for none); recycled identifiers are handed out again before new ones.
    /// </summary>
    internal class Pool<T> where T : class, IPoolEntry, new()
    {
        Dictionary<uint, T> mEntries = new Dictionary<uint, T>();
        Stack<uint> mRecycled = new Stack<uint>();
        uint mNextIdentifier = 1;

        public uint AcquireIdentifier()
        {
            if (mRecycled.Count > 0)
            {
                return mRecycled.Pop();
            }
            return mNextIdentifier++;
        }

        public void RecycleIdentifier(uint identifier)
        {
            if (0 != identifier)
            {
                mEntries.Remove(identifier);
                mRecycled.Push(identifier);
            }
        }

        public void Add(T entry)
        {
            mEntries[entry.Identifier] = entry;
        }

        public T Get(uint identifier)
        {
            T entry;
            if (mEntries.TryGetValue(identifier, out entry) && entry.Used)
            {
                return entry;
            }
            return null;
        }

        public IEnumerable<T> Entries
        {
            get { return mEntries.Values; }
        }

        /// <summary>
        /// The next identifier that a new entry gets; a pool that continues another one's
        /// numbering starts from it.
        /// </summary>
        public uint NextIdentifier
        {
            get { return mNextIdentifier; }
            set { mNextIdentifier = Math.Max(1u, value); }
        }

        /// <summary>
        /// Writes the next identifier, then the saved entries with their count.
        /// </summary>
        internal virtual void Save(BinaryWriter writer)
        {
            List<T> saved = new List<T>();
            foreach (T entry in mEntries.Values)
            {
                if (entry.Saved)
                {
                    saved.Add(entry);
                }
            }
            writer.Write(mNextIdentifier);
            writer.Write((UInt64)saved.Count);
            foreach (T entry in saved)
            {
                entry.Save(writer);
            }
        }

        internal void Load(BinaryReader reader, ulong fileVersion)
        {
            mNextIdentifier = reader.ReadUInt32();
            UInt64 count = reader.ReadUInt64();
            for (UInt64 i = 0; i < count; ++i)
            {
                T entry = new T();
                entry.Load(reader, fileVersion);
                Add(entry);
                if (entry.Identifier >= mNextIdentifier)
                {
                    mNextIdentifier = entry.Identifier + 1;
                }
            }
        }
    }
}
