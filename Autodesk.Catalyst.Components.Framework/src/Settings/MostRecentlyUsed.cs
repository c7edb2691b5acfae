/*
 * Keeps the most-recently-used file list, which is read from and written to user settings through
 * XML serialization. MostRecentlyUsed loads the MRUList once, on the first read or add. It also
 * keeps a dictionary keyed by lower-cased path whose values are the same MRUEntry objects as the
 * list, so pin and time changes made through it show up in the list. Reads and writes both sort
 * the cached list in place and copy a capped prefix into a new MRUList.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Framework.Settings
{
    public class MRUEntry : Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry
    {
        /// <summary>
        /// The XmlSerializer needs this parameterless constructor to create entries when it reads
        /// the list.
        /// </summary>
        public MRUEntry(){}
        public MRUEntry(string fileName, bool pinned, long accessTime)
        {
            FullFilePath = fileName;
            Pinned = pinned;
            AccessTime = accessTime;
        }
        public MRUEntry(string fileName, bool pinned)
        {
            FullFilePath = fileName;
            Pinned = pinned;
            AccessTime = CalculateAccessTime();
        }
        /// <summary>
        /// Returns the whole seconds from a fixed local-time epoch to now. The epoch is parsed with
        /// the invariant culture, so the result does not depend on the user's locale. Larger values
        /// mean more recent access, which the list comparer relies on.
        /// </summary>
        public static long CalculateAccessTime()
        {
            DateTime nTime1900 = Convert.ToDateTime("1900-1-1 00:00:00", System.Globalization.CultureInfo.InvariantCulture);
            TimeSpan nTS = DateTime.Now.Subtract(nTime1900);
            return (long)nTS.TotalSeconds;
        }

        #region Properties

        [System.Xml.Serialization.XmlAttribute("FullFilePath")]
        public string FullFilePath
        {
            get { return mFullFilePath; }
            set { mFullFilePath = value; }
        }
        [System.Xml.Serialization.XmlAttribute("Pinned")]
        public bool Pinned
        {
            get { return mPinned; }
            set { mPinned = value; }
        }
        [System.Xml.Serialization.XmlAttribute("AccessTime")]
        public long AccessTime
        {
            get { return mAccessTime; }
            set  {mAccessTime = value; }
        }
        [System.Xml.Serialization.XmlAttribute("LastSavedBy")]
        public string LastSavedBy
        {
            get { return mLastSavedBy; }
            set { mLastSavedBy = value; }
        }

        #endregion

        #region Data

        private string mFullFilePath = "";
        private bool mPinned = false;
        private long mAccessTime = 0;
        private string mLastSavedBy = "";

        #endregion
    }

    /// <summary>
    /// The root element is named MRUFiles, and the public MRUEntries list is what the serializer
    /// writes and reads.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("MRUFiles")]
    public class MRUList : Autodesk.Catalyst.Components.Interfaces.Framework.IMRUList
    {
        #region Class implementation of the IEnumerable interface
        private class MRUListComparer : IComparer<MRUEntry>
        {
            /// <summary>
            /// Orders pinned entries before unpinned ones, then by AccessTime from newest to
            /// oldest. Example: A unpinned at 100, B pinned at 50 and C unpinned at 200 sort as B,
            /// C, A.
            /// </summary>
            public int Compare(MRUEntry x, MRUEntry y)
            {
                if (x.Pinned == false && y.Pinned == true) return 1;
                if (x.Pinned == true && y.Pinned == false) return -1;
                return y.AccessTime.CompareTo(x.AccessTime); 
            }
        }
        public IEnumerator GetEnumerator()
        {
            return MRUEntries.GetEnumerator();
        }
        #endregion

        #region constructor
        public MRUList()
        {
            MRUEntries = new List<MRUEntry>();
        }
        #endregion

        #region IMRUList Members
        public Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry this[int index]
        {
            get
            {
                return MRUEntries[index];
            }
        }
        /// <summary>
        /// Matches paths case-insensitively by upper-casing both sides and returns the first match,
        /// or null when none matches.
        /// </summary>
        public Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry this[string fileName]
        {
            get 
            {
                foreach (Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry entry in MRUEntries)
                {
                    if (fileName.ToUpper() == entry.FullFilePath.ToUpper())
                    {
                        return entry;
                    }
                }
                return null;
            }
        }
        public int Count
        {
            get
            {
                return MRUEntries.Count;
            }
        }
        public void Add(Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry entry)
        {
            MRUEntries.Add(entry as MRUEntry);
        }
        public void Remove(Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry entry)
        {
            MRUEntries.Remove(entry as MRUEntry);
        }
        /// <summary>
        /// Sorts MRUEntries in place, so an index taken before the call can refer to a different
        /// entry afterwards.
        /// </summary>
        public void Sort()
        {
            MRUEntries.Sort(new MRUListComparer()); 
        }
        #endregion

        public List<MRUEntry> MRUEntries;
    }

    public class MostRecentlyUsed : Autodesk.Catalyst.Components.Interfaces.Framework.IMostRecentlyUsed
    {
        public MostRecentlyUsed()
        {
        }

        #region IMostRecentlyUsed Members

        private int mMaxMRUCount = 10; // Default value.
        public int MaxMRUCount
        {
            get { return mMaxMRUCount; }
            // Values above MAXFILES (50) are clamped to 50. Values of zero or below are stored as
            // given and make ReadMRUList return an empty list, because its copy loop then never
            // runs.
            set { mMaxMRUCount = (value > MAXFILES ? MAXFILES : value); }
        }

        /// <summary>
        /// Preserves MRUList as field instead of refreshing with each call to MRUList read.
        /// </summary>
        private MRUList mMRUList;
        /// <summary>
        /// Maps a lower-cased path to its entry. The same objects sit in mMRUList, and a path that
        /// is already a key is not added again.
        /// </summary>
        Dictionary<string, Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry> mFileNameToMRUEntryPairs = new Dictionary<string, Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry>();
        private int MAXFILES = 50;

        /// <summary>
        /// Returns Most Recently Used list
        /// </summary>
        /// <returns></returns>
        public Autodesk.Catalyst.Components.Interfaces.Framework.IMRUList ReadMRUList()
        {
            if (mMRUList == null)
            {
                // Runs only on the first call. Later calls reuse the cached list, so the settings
                // file is not read again.
                mMRUList = Autodesk.Catalyst.Components.Core.Utility.Settings.DeserializeUserSettings<MRUList>(Configuration.MRUFileName);
                
                foreach (MRUEntry entry in mMRUList.MRUEntries)
                {
                    if (!mFileNameToMRUEntryPairs.ContainsKey(entry.FullFilePath.ToLower()))
                    {
                        mFileNameToMRUEntryPairs.Add(entry.FullFilePath.ToLower(), entry);
                    }                    
                }
            }
            // Sorts the cached list itself before the first entries are copied out, so its order
            // changes for every holder of that list.
            mMRUList.Sort();
            MRUList mru = new MRUList();
            // Copies at most the smaller of MAXFILES and MaxMRUCount entries. Example: 60 stored
            // entries with MaxMRUCount 10 give a list of 10.
            for (int i = 0, iMax = Math.Min(mMRUList.Count, Math.Min(MAXFILES, mMaxMRUCount)); i < iMax; i++) // Only get Maximum list 
            {
                mru.Add(mMRUList[i]);
            }
            return mru;
        }

        /// <summary>
        /// Writes the sorted Most Recently Used list to the user settings.
        /// </summary>
        public bool WriteMRUListToFile()
        {
            // Returns false without saving when the list was never loaded.
            if (mMRUList == null)
            {
                return false;
            }
            
            mMRUList.Sort();
            MRUList mru = new MRUList();
            // Caps the save at MAXFILES, not MaxMRUCount, so entries beyond the displayed count
            // stay on disk. With 60 entries and MaxMRUCount 10, it saves 50.
            for (int i = 0, iMax = Math.Min(mMRUList.Count, MAXFILES); i < iMax; i++) // MRU save only maximum
            {
                mru.Add(mMRUList[i]);
            }

            Autodesk.Catalyst.Components.Core.Utility.Settings.SerializeUserSettings<MRUList>(Configuration.MRUFileName,
                 mru);
            return true;
        }

        /// <summary>
        /// Handler called from Files ribbon to handle pinned change
        /// </summary>
        /// <param name="fullFilePath"></param>
        public void ChangeEntryPinState(string fullFilePath)
        {
            // Unknown paths are ignored. The toggle changes the shared entry object, and the new
            // order appears only after the next sort in ReadMRUList or WriteMRUListToFile.
            if (mFileNameToMRUEntryPairs.ContainsKey(fullFilePath.ToLower()))
            {
                Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry entry = mFileNameToMRUEntryPairs[fullFilePath.ToLower()];
                entry.Pinned = !entry.Pinned;
            }
        }
        /// <summary>
        /// Adds an existing file to the list, or refreshes its access time if it is already listed.
        /// </summary>
        /// <param name="fullFilePath"></param>
        /// <param name="bChecked"></param>
        public void AddMRUEntry(string fullFilePath, bool bChecked)
        {
            if (mMRUList == null)
            {
                // Loads the stored list first, because mMRUList must exist before an entry can be
                // added to it.
                ReadMRUList(); //Preserve a file that was saved since creation of the application.
            }

            if (System.IO.File.Exists(fullFilePath))
            {
                Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry nEntry;
                if (!mFileNameToMRUEntryPairs.ContainsKey(fullFilePath.ToLower()))
                {
                    nEntry = new MRUEntry(fullFilePath, bChecked);
                    mMRUList.Add(nEntry);
                    mFileNameToMRUEntryPairs.Add(fullFilePath.ToLower(), nEntry);
                }
                else
                {
                    // For a path already in the list, only AccessTime is refreshed; bChecked
                    // leaves the existing pin state unchanged.
                    nEntry = mFileNameToMRUEntryPairs[fullFilePath.ToLower()];
                    nEntry.AccessTime = MRUEntry.CalculateAccessTime();
                }
            }
        }
        public void AddMRUEntry(string fullFilePath)
        {
            AddMRUEntry(fullFilePath, false);
        }
        /// <summary>
        /// Case-insensitive lookup through the lower-cased keys. Returns null for an unknown path,
        /// including before the list has been loaded.
        /// </summary>
        public Autodesk.Catalyst.Components.Interfaces.Framework.IMRUEntry GetMRUEntryByFileName(string fullFileName)
        {
            if (mFileNameToMRUEntryPairs.ContainsKey(fullFileName.ToLower()))
            {
                return mFileNameToMRUEntryPairs[fullFileName.ToLower()];
            }
            return null;
        }

        #endregion

    }

}
