using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Storage.Base
{
    // An object table contains two explicit, non-intersecting, tables
    //   1. A table of entries for instantiated objects
    //   2. A table of entries for objects that have been written to file, but aren't currently instantiated
    //      These need to be instantiated, and then move to the former table
    // In addition, an object table contains three implicit tables (for efficiency)
    //   IEnumerable EntriesBy.... has get properties for each of these
    internal class ObjectTableEntry
    {
        /// <summary>
        /// Weak reference, so the table does not keep objects alive; Object becomes null after
        /// collection.
        /// </summary>
        System.WeakReference mObject;          // The instantiated object, if any, for this entry
        /// <summary>
        /// Zero means no marker has been assigned.
        /// </summary>
        uint mMarkerIdentifier;                 // There will be a marker, at a nonzero location
        /// <summary>
        /// Zero means the object has no unique identifier; ObjectTable skips identifier indexing
        /// for zero.
        /// </summary>
        uint mObjectIdentifier;                 // The object may have an identifier

        /// <summary>
        /// Used for an identified object that has no marker yet, so the marker identifier stays 0.
        /// </summary>
        public ObjectTableEntry(Interfaces.Storage.IStorageObjectIdentified value)
        {
            mObject = new WeakReference(value);
            mObjectIdentifier = value.Identification.UniqueIdentifier;
        }
        public ObjectTableEntry(Interfaces.Storage.IStorageObject value, MarkerTableEntry marker)
        {
            mObject = new WeakReference(value);
            mMarkerIdentifier = marker.MarkerIdentifier;

            Interfaces.Storage.IStorageObjectIdentified identified = value as Interfaces.Storage.IStorageObjectIdentified;
            if (null != identified)
            {
                mObjectIdentifier = identified.Identification.UniqueIdentifier;
            }
        }

#region Setters/Getters

        public Interfaces.Storage.IStorageObject Object
        {
            // Null once the target has been collected or is not an IStorageObject.
            get { return mObject.Target as Interfaces.Storage.IStorageObject; }
            set { mObject.Target = value; }
        }
        public uint MarkerIdentifier
        {
            get { return mMarkerIdentifier; }
            set { mMarkerIdentifier = value; }
        }
        public uint ObjectIdentifier
        {
            get { return mObjectIdentifier; }
            set { mObjectIdentifier = value; }
        }
#endregion


    }
}
