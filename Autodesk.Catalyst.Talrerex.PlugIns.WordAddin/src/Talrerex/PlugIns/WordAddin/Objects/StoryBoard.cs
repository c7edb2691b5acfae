/*
 * Wraps a storyboard COM object through late-bound reflection calls and caches its name,
 * description and child entries until it is marked invalid. Valid reads these values once and
 * builds one child wrapper per entry from its type code: nested storyboards, snapshots only when
 * TryVisible is true, and transitions, while other codes are dropped. Name, Description and
 * SequenceEntries call Valid first, so reading any of them loads the cache. A nested storyboard
 * loads its own children only when it is reached, and RecursiveFindSnapshot and ThumbnailUpdate
 * walk this tree depth first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects
{
    public class Storyboard : ISequenceEntry, IValidate
    {
        private static Guid mPubStoryboardCLSID = new Guid("AC060E22-F3FD-4D47-80F9-E2517D2CA808");
        /// <summary>
        /// Type resolved from the class id; every InvokeMember call uses it, including the calls
        /// made on child entry objects.
        /// </summary>
        private Type mPubStoryboardType = null; 
        private Object mPubStoryboardObj = null;
        private List<ISequenceEntry> mSequenceEntryList = new List<ISequenceEntry>();
        private bool mValid = false;

        private string mName = string.Empty;
        private Document mDocument = null;
        private string mDescription = string.Empty;

        /// <summary>
        /// Only stores the COM object; nothing is read from it until Valid runs.
        /// </summary>
        public Storyboard(Document document, Object pubStoryboardObj)
        {
            mPubStoryboardType = ComActivation.ClassRegistry.GetTypeFromCLSID(mPubStoryboardCLSID);
            mDocument = document;
            mPubStoryboardObj = pubStoryboardObj;
        }

        public string Name
        {
            get
            {
                Valid();
                return mName;
            }
        }

        public string Description
        {
            get
            {
                Valid();
                return mDescription;
            }
        }

        public Document Document
        {
            get
            {
                return mDocument;
            }
        }

        public ReadOnlyCollection<ISequenceEntry> SequenceEntries
        {
            get
            {
                Valid();
                return mSequenceEntryList.AsReadOnly();
            }
        }

        /// <summary>
        /// Depth-first search in entry order that returns the first snapshot with a matching
        /// UniqueID, or null; each nested storyboard it visits is loaded through its own
        /// SequenceEntries call.
        /// </summary>
        public Snapshot RecursiveFindSnapshot(Guid unique)
        {
            // Iterates a copy, so the loop does not run over mSequenceEntryList, which Valid
            // clears and refills.
            List<ISequenceEntry> sequenceEntries = new List<ISequenceEntry>(SequenceEntries);
            foreach(ISequenceEntry entry in sequenceEntries)
            {
                if(entry is Snapshot)
                {
                    Snapshot snapshot = entry as Snapshot;
                    if(unique == snapshot.UniqueID)
                        return snapshot;
                }
                else if(entry is Storyboard)
                {
                    Storyboard storyBoard = entry as Storyboard;
                    Snapshot snapshot = storyBoard.RecursiveFindSnapshot(unique);
                    if(null != snapshot)
                        return snapshot;
                }
            }
            return null;
        }

        /// <summary>
        /// Reaches every snapshot kept in the tree, nested ones included; transitions are passed
        /// over.
        /// </summary>
        public void ThumbnailUpdate()
        {
            List<ISequenceEntry> sequenceEntries = new List<ISequenceEntry>(SequenceEntries);
            foreach (ISequenceEntry entry in sequenceEntries)
            {
                if (entry is Snapshot)
                {
                    Snapshot snapshot = entry as Snapshot;
                    snapshot.ThumbnailUpdate();
                }
                else if (entry is Storyboard)
                {
                    Storyboard storyBoard = entry as Storyboard;
                    storyBoard.ThumbnailUpdate();
                }
            }
        }

        #region ISequenceEntry Members

        public ushort SequenceEntryType
        {
            get
            {
                // Read from the COM object on every access; Valid does not cache it.
                return (UInt16)mPubStoryboardType.InvokeMember("SequenceEntryType", BindingFlags.GetProperty, null, mPubStoryboardObj, null);
            }
        }
        #endregion

        #region IValidate Member

        /// <summary>
        /// Fills the cached fields from the COM object once, and again after SetInValid.
        /// </summary>
        public void Valid()
        {
            if (mValid)
                return;
            mName = (string)mPubStoryboardType.InvokeMember("Name", BindingFlags.GetProperty, null, mPubStoryboardObj, null);
            mDescription = (string)mPubStoryboardType.InvokeMember("Description", BindingFlags.GetProperty, null, mPubStoryboardObj, null);

            // Cleared before rebuilding, so a reload after SetInValid replaces the old entries
            // instead of appending to them.
            mSequenceEntryList.Clear();
            Array sequenceEntries = (Array)mPubStoryboardType.InvokeMember("SequenceEntries", BindingFlags.GetProperty, null, mPubStoryboardObj, null);

            foreach (Object entry in sequenceEntries)
            {
                if (null == entry)
                    continue;
                UInt16 sequenceEntryType = (UInt16)mPubStoryboardType.InvokeMember("SequenceEntryType", BindingFlags.GetProperty, null, entry, null);

                switch (sequenceEntryType)
                {
                    case 0://SequenceEntryType.Storyboard
                        Storyboard storyboard = new Storyboard(Document, entry);
                        mSequenceEntryList.Add(storyboard);
                        break;
                    case 1://SequenceEntryType.Snapshot
                        Snapshot snapshot = new Snapshot(Document, entry);
                        // Snapshots for which TryVisible is false are left out, so SequenceEntries
                        // and both tree walks never see them.
                        if(snapshot.TryVisible)
                            mSequenceEntryList.Add(snapshot);
                        break;
                    case 2://SequenceEntryType.Transition
                        Transition transition = new Transition(entry);
                        mSequenceEntryList.Add(transition);
                        break;
                }
            }

            // Set only after the loop, so an exception from a COM call leaves mValid false and the
            // next access tries again.
            mValid = true;
        }

        public bool IsValid
        {
            get 
            {
                return mValid;
            }
        }

        /// <summary>
        /// The next Name, Description or SequenceEntries read reloads from the COM object and
        /// replaces the child wrappers built earlier.
        /// </summary>
        public void SetInValid()
        {
            mValid = false;
        }
        #endregion
    }
}
