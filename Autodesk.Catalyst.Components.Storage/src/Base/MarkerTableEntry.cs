/*
 * Holds one marker's identifier, start location, total length and own length (total minus
 * committed children), and exposes them to the pool. Identifier 0 means no marker, so an entry
 * counts as both used and saved only when its identifier is nonzero.
 */
using System.IO;

namespace Autodesk.Catalyst.Components.Storage.Base
{
    internal class MarkerTableEntry : IPoolEntry
    {
        private uint mLocation;
        private uint mLength;
        private int mOwnLength;
        private uint mMarkerIdentifier;
        
        /// <summary>
        /// Leaves every field zero, so the entry reads as unused until Load fills it.
        /// </summary>
        public MarkerTableEntry()
        {}

        public MarkerTableEntry(uint identifier, uint location)
        {
            mMarkerIdentifier = identifier;
            mLocation = location;
        }

        internal uint Location
        {
            get { return mLocation; }
        }
        internal uint Length
        {
            get { return mLength; }
            set { mLength = value; }
        }
        internal int OwnLength
        {
            get{return mOwnLength;}
            set{mOwnLength = value;}
        }

        internal uint MarkerIdentifier
        {
            get { return mMarkerIdentifier; }
        }
 
        public static bool IsNullMarkerIdentifier(uint identifier)
        {
            return (0 == identifier);
        }

        public static uint GetNullMarkerIdentifier()
        {
            return 0;
        }
        #region IPoolEntry Members
        bool IPoolEntry.Saved
        {
            get { return 0 != MarkerIdentifier; }
        }

        bool IPoolEntry.Used
        {
            get { return 0 != MarkerIdentifier; }
        }

        uint IPoolEntry.Identifier
        {
            get { return MarkerIdentifier; }
        }

        /// <summary>
        /// Writes identifier, location and length as three 32-bit values. OwnLength is not
        /// persisted, and Load reads the same order without using fileVersion.
        /// </summary>
        void IPoolEntry.Save(BinaryWriter writer)
        {
            writer.Write(mMarkerIdentifier);
            writer.Write(mLocation);
            writer.Write(mLength);
        }

        void IPoolEntry.Load(BinaryReader reader, ulong fileVersion)
        {
            mMarkerIdentifier = reader.ReadUInt32();
            mLocation = reader.ReadUInt32();
            mLength = reader.ReadUInt32();
        }

        #endregion

    }
}
