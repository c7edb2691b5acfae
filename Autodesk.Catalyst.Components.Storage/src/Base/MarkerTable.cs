/*
 * Tracks nested byte ranges, called markers, in an output stream. BeginMarker takes an identifier
 * from the pool and pushes a marker at a start location. CommitMarker closes the innermost marker,
 * stores it in the pool and charges its length against its parent, while AbortMarker drops it and
 * returns its identifier. Begin and Commit or Abort calls must nest like brackets, because both of
 * the closing calls pop whatever is on top of the stack. Per-marker flags live in a separate map
 * that is saved after the pool.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Catalyst.Components.Storage.Base
{
    internal class MarkerTable : Pool<MarkerTableEntry>
    {
        Stack<MarkerTableEntry> mMarkerStack;
        /// <summary>
        /// Only identifiers whose flags are not None are kept here: setting None removes the key,
        /// and GetMarkerFlags reports None for any missing key.
        /// </summary>
        Dictionary<uint, MarkerTableEntryFlags> mMarkerFlagsMap;

        public MarkerTable()
        {
            mMarkerStack = new Stack<MarkerTableEntry>();
            mMarkerFlagsMap = new Dictionary<uint, MarkerTableEntryFlags>();
        }

        public MarkerTableEntryFlags GetMarkerFlags(MarkerTableEntry entry)
        {
            if (mMarkerFlagsMap.ContainsKey(entry.MarkerIdentifier))
            {
                return mMarkerFlagsMap[entry.MarkerIdentifier];
            }
            return MarkerTableEntryFlags.None;
        }

        public void SetMarkerFlags(MarkerTableEntry entry, MarkerTableEntryFlags flags)
        {
            if (flags == MarkerTableEntryFlags.None)
            {
                mMarkerFlagsMap.Remove(entry.MarkerIdentifier);
            }
            else
            {
                mMarkerFlagsMap[entry.MarkerIdentifier] = flags;
            }
        }

        public MarkerTableEntry BeginMarker(uint location)
        {
            uint identifier = AcquireIdentifier();
            MarkerTableEntry entry = new MarkerTableEntry(identifier, location);
            mMarkerStack.Push(entry);
            return entry;
        }

        public void CommitMarker(MarkerTableEntry marker, uint currentLocation)
        {
            // OwnLength ends as the bytes not covered by committed children. For example, a parent
            // opened at 100 with a child from 120 to 150 gets -30 when the child commits, then
            // +100 when the parent commits at 200, leaving 70. currentLocation must not be below
            // Location, as this subtraction is unsigned.
            marker.Length = currentLocation - marker.Location;
            marker.OwnLength += (int)marker.Length;
            Add(marker);
            mMarkerStack.Pop();
            if (mMarkerStack.Count > 0)
            {
                MarkerTableEntry parent = mMarkerStack.Peek();
                parent.OwnLength -= (int)marker.Length;
            }
        }

        public void AbortMarker(MarkerTableEntry marker)
        {
            RecycleIdentifier(marker.MarkerIdentifier);
            SetMarkerFlags(marker, MarkerTableEntryFlags.None);
            mMarkerStack.Pop();
        }

        internal override void Save(BinaryWriter writer)
        {
            // Load checks for this leading zero before reading anything else; any other value
            // makes Load read nothing more.
            writer.Write((UInt64)(0));
            base.Save(writer);
            writer.Write((UInt64)(mMarkerFlagsMap.Count));
            foreach (KeyValuePair<uint, MarkerTableEntryFlags> pair in mMarkerFlagsMap)
            {
                writer.Write(pair.Key);
                writer.Write((UInt16)pair.Value);
            }
        }

        internal void Load(BinaryReader reader)
        {
            UInt64 identifier = reader.ReadUInt64();
            if (0 == identifier)
            {
                Load(reader, identifier);
                UInt64 length = reader.ReadUInt64();
                for (UInt64 i = 0; i < length; ++i)
                {
                    uint key = reader.ReadUInt32();
                    MarkerTableEntryFlags value = (MarkerTableEntryFlags)reader.ReadUInt16();
                    mMarkerFlagsMap.Add(key, value);
                }
            }
        }
    }
}
