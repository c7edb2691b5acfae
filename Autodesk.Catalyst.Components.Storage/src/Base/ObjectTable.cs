using Autodesk.Catalyst.Components.Interfaces.Storage;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

namespace Autodesk.Catalyst.Components.Storage.Base
{
    //an object table contains two explicit, non-intersecting, tables
    //   1. A table of entries for instantiated objects
    //   2. A table of entries for objects that have been written to file, but aren't currently instantiated (must be instantiated, and then move to the former table)
    //an object table also contains three implicit tables (for efficiency)
    //   EntriesByObject, EntriesByMarker, and EntriesByIdentifier properties each lazily look up one of those three tables... allowing synchronization of the explicit tables 
    //   (e.g. an entry added to mEntriesByObject is, by definition synchronized with EntriesByObject and will appear when it is next queried)

    // Entries are corrected between the explicit tables and the implicit tables when necessary 
    //  and the explicit tables are merged when the state on disk changes.  
    //    e.g. principal responsibility to move an entry from the ObjectsToBeRead table to the EntriesByObject table is in GetEntryForObject()
    //        saving an object will fix it regardless of how it was previously rectified
    internal class ObjectTable
    {
        /// <summary>
        /// All three maps can share one entry object, so changing an entry's identifiers without
        /// updating the keys leaves stale lookups.
        /// </summary>
        Dictionary<ulong, ObjectTableEntry> mEntriesByObject;        //key ObjectID = the runtime identification of a StorageObject
        Dictionary<ulong, ObjectTableEntry> mEntriesByMarker;        //key MarkerIdentifier 
        Dictionary<ulong, ObjectTableEntry> mEntriesByIdentifier;    //key ObjectIdentifier = global identification of the StorageObject (-- is StorageObjectIredentified)

        /// <summary>
        /// Table size after the last collection; CollectObjectTableEntry uses it to measure growth.
        /// </summary>
        ulong mObjectCountAtLastCollect;                             //for tracking when to collect unused entries from the table.

        #region Constructors

        public ObjectTable()
        {
            mEntriesByObject = new Dictionary<ulong, ObjectTableEntry>();
            mEntriesByMarker = new Dictionary<ulong, ObjectTableEntry>();
            mEntriesByIdentifier = new Dictionary<ulong, ObjectTableEntry>();    
        }

        #endregion

        #region Getters


        public IEnumerable<ObjectTableEntry> EntriesByObject //ObjectID/Object
        {
            get
            {
                return mEntriesByObject.Values;
            }
        }
        public ulong EntriesByObjectCount
        {
            get
            {
                return (ulong)mEntriesByObject.Count;
            }
        }

        public IEnumerable<ObjectTableEntry> EntriesByMarker //MarkerIdentifier/Object
        {
            get
            {
                return mEntriesByMarker.Values;
            }
        }
        public ulong EntriesByMarkerCount
        {
            get
            {
                return (ulong)mEntriesByMarker.Count;
            }
        }

        public IEnumerable<ObjectTableEntry> EntriesByIdentifier //ObjectIdentifier/Object (only for IStorageObjectIdentified objects)
        {
            get
            {
                return mEntriesByIdentifier.Values;
            }
        }
        public ulong EntriesByIdentifierCount
        {
            get
            {
                return (ulong)mEntriesByIdentifier.Count;
            }
        }
        
        #endregion

        #region Getters and Setters For a single entry

        /// <summary>
        /// Handles are unwrapped to their target first. A lookup by identifier or object scan also
        /// re-indexes the entry by ObjectID, so a read can mutate the table.
        /// </summary>
        internal ObjectTableEntry GetEntryForObject(object value, bool bForSave=false) //maps from an object to its ObjectTableEntry
                                                                                       //  if bForSave, create an entry that is NOT retrievable based on ObjectID (if one does not exist)
        {
            ObjectTableEntry entry = null;

            //extract the object and locate 
            if (value is IStorageObjectHandle)
            {
                IStorageObjectHandle handle = value as IStorageObjectHandle;

                value = handle.Target; //locate by the target ignoring holders
            }

            IStorageObject obj = value as IStorageObject;
            if (null == obj)
            {
                throw new System.ArgumentException("Query from mEntriesByObject needs a IStrorageObject");
            }


            //two conditions to find an object... either by ObjectID or by looking into the table an entry containing this instance.

            if (!mEntriesByObject.TryGetValue(obj.ObjectID, out entry)
                && !bForSave) //don't do a linear search based on Object, when bForSave is true
            {
                if (value is IStorageObjectIdentified)  //make an attempt to locate by IStorageObjectIdentified.Identification.UniqueIdentifier
                {
                    entry = this.GetEntryForIdentifier((value as IStorageObjectIdentified).Identification.UniqueIdentifier);
                } 

                ///if that wasn't successful, iterate over the look for a matching .Object member among the mEntriesByMarker entries
                if (null == entry)
                {
                    foreach (ObjectTableEntry entryByMarker in mEntriesByMarker.Values)
                    {
                        if (entryByMarker.Object == value)
                        {
                            entry = entryByMarker;
                            break;
                        }
                    }
                }
                if (null != entry) //either by Identifier or by recognizing an existing Object... the entry is not in mEntriesByObject... add it based on ObjectID
                {
                    // entry.Object may not be live here, so key by the passed object's
                    // ObjectID.
                    mEntriesByObject[obj.ObjectID] = entry;
                }
            }

            return entry;
        }
        internal ObjectTableEntry GetEntryForMarker(MarkerTableEntry marker) //maps from a marker to its ObjectTableEntry
        {
            ObjectTableEntry entry = null;

            mEntriesByMarker.TryGetValue((ulong)(marker.MarkerIdentifier), out entry);

            return entry;
        }
        internal ObjectTableEntry GetEntryForIdentifier(uint identifier)
        {
            ObjectTableEntry entry = null;

            mEntriesByIdentifier.TryGetValue((ulong)identifier, out entry);
            
            return entry;
        }
 
        /// <summary>
        /// With bForRead a fresh entry always replaces any ObjectID entry; otherwise an existing
        /// entry keeps its old marker identifier and is only re-indexed under it.
        /// </summary>
        internal ObjectTableEntry SetMarkerForObject(object value, MarkerTableEntry marker, bool bForRead) //assigns a MarkerTableEntry with a location to be read from to an object that hasn't been read
        {
            //extract the object and locate 
            if (value is IStorageObjectHandle)
            {
                IStorageObjectHandle handle = value as IStorageObjectHandle;

                value = handle.Target; //locate by the target ignoring holders
            }

            IStorageObject obj = value as IStorageObject;
            if (null == obj)
            {
                throw new System.ArgumentException("Query from mEntriesByObject needs a IStrorageObject");
            }


            ObjectTableEntry entry = null;

            if (!bForRead)//for read, a new entry always replaces the one in mEntriesByObject 
            {
                mEntriesByObject.TryGetValue(obj.ObjectID, out entry);
            }
            if (null == entry)
            {
                entry = new ObjectTableEntry(obj, marker);
                // Keys by the live object's ObjectID; the weak target is still reachable because
                // obj holds it.
                mEntriesByObject[entry.Object.ObjectID] = entry;
            }

            mEntriesByMarker[(ulong)(entry.MarkerIdentifier)] = entry;

            if (0 < entry.ObjectIdentifier)
            {
                mEntriesByIdentifier[(ulong)entry.ObjectIdentifier] = entry;
            }
            return entry;
        }
        internal ObjectTableEntry SetMarkerForObject(object value, MarkerTableEntry marker)
        {
            return SetMarkerForObject(value, marker, false);
        }
        /// <summary>
        /// Indexes under the given identifier even if the entry stores a different
        /// ObjectIdentifier.
        /// </summary>
        internal ObjectTableEntry SetIdentifierForObject(IStorageObjectIdentified value, uint identifier) //set the identifier for this object
        {
            ObjectTableEntry entry = null;

            if (!mEntriesByObject.TryGetValue(value.ObjectID, out entry))
            {
                entry = new ObjectTableEntry(value);
                mEntriesByObject.Add(entry.Object.ObjectID, entry);
            }

            mEntriesByIdentifier[(ulong)identifier] = entry;

            if (0 < entry.MarkerIdentifier)
            {
                mEntriesByMarker[(ulong)entry.MarkerIdentifier] = entry;
            }

            return entry;
        }
 
        /// <summary>
        /// Removes the entry from all three maps; an entry whose target was collected is left in
        /// the ObjectID map for CollectObjectTableEntry to drop.
        /// </summary>
        internal void RemoveEntryByIdentifier(uint identifier)
        {
            ObjectTableEntry entry = null;

            if(mEntriesByIdentifier.TryGetValue((ulong)identifier, out entry))
            {
                entry.ObjectIdentifier = 0;

                mEntriesByIdentifier.Remove((ulong)identifier);

                mEntriesByMarker.Remove((ulong)entry.MarkerIdentifier);

                IStorageObject target = entry.Object;
                if (null != target)
                {
                    mEntriesByObject.Remove(target.ObjectID);
                }
            }
        }
        #endregion


        /// <summary>
        /// Drops entries whose objects have been garbage collected, but only after enough growth to
        /// justify a full pass.
        /// </summary>
        internal void CollectObjectTableEntry()
        {
            ulong objectCount = (ulong)EntriesByObjectCount;
            // Unsigned: if the table shrank since the last collect this wraps to a huge value,
            // which forces a collection.
            ulong collectableCount = objectCount - mObjectCountAtLastCollect;

            // Collect once the object table has grown by 10% (=0.1) or by 1000 entries since the last collect
            if (((float)collectableCount / objectCount) < 0.1f && collectableCount < 1000)
            {
                return; // Not worth collecting, yet
            }
            // Keys are gathered first because removing from the dictionary while enumerating it
            // throws.
            List<ulong> keysToRemove = new List<ulong>();
            foreach (KeyValuePair<ulong, ObjectTableEntry> objectTableEntryPair in mEntriesByObject)
            {
                ObjectTableEntry objectTableEntry = objectTableEntryPair.Value;
                if (null == objectTableEntry.Object)
                {
                    keysToRemove.Add(objectTableEntryPair.Key);

                    if (0 != objectTableEntry.ObjectIdentifier)
                    {
                        mEntriesByIdentifier.Remove(objectTableEntry.ObjectIdentifier);
                    }
                    mEntriesByMarker.Remove(objectTableEntry.MarkerIdentifier);
                }
            }
            foreach (ulong key in keysToRemove)
            {
                mEntriesByObject.Remove(key);
            }

            mObjectCountAtLastCollect = EntriesByObjectCount;
        }

        
        /// <summary>
        /// Writes only the zero tag; no entries are persisted, as the table is rebuilt at runtime.
        /// </summary>
        internal void Save(BinaryWriter writer)
        {
            writer.Write((UInt64)(0)); //a flag at the location in the file where a size should be for a pool... save zero (to be anticipated at load time), and the necessary components to find the table entries
        }

        /// <summary>
        /// Consumes the tag so the stream stays aligned with what Save wrote.
        /// </summary>
        internal void Load(BinaryReader reader)
        {
            UInt64 flag = reader.ReadUInt64();
        }
    }
}
