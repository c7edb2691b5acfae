/*
 * Holds one DWG block's name, preview bitmap, units, description and file info, fixed in the
 * constructor, plus a storage state and status image that callers assign later. Entries sort by
 * name through CompareTo, and ToString returns the same name, so lists show and order them alike.
 * Dispose follows the usual pattern, reaching Cleanup only when called with true.
 */
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;

#region Using directives

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

#endregion

namespace Autodesk.Catalyst.Novastar.PlugIns.DWG
{
    /// <summary>
    /// Encapsulates a block image together with its description and file information.
    /// </summary>
    public class CDwgBlockEntry : IComparable, IDisposable
    {
        #region Members

        /// <summary>
        /// Resolved once through CNameProvider when the type is first used and shared by every
        /// entry.
        /// </summary>
        private static string mAssetCurrent = CNameProvider.GetAsset(AssetID.LIBRARY_PANEL_STATUSCURRENT);
        private static string mAssetNewer = CNameProvider.GetAsset(AssetID.LIBRARY_PANEL_STATUSNEWER);
        private static string mAssetOlder = CNameProvider.GetAsset(AssetID.LIBRARY_PANEL_STATUSOLDER);
        private static string mAssetNotImported = CNameProvider.GetAsset(AssetID.LIBRARY_PANEL_STATUSNOTIMPORTED);

        private string mName;
        private StorageStatus mState;
        private int mUnits;
        private FileInfo mFileInfo;
        private string mDescription;
        private Bitmap mBlockImage;
        private Bitmap mBlockStatusImage;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Block name.</param>
        /// <param name="blockImage">Block image.</param>
        /// <param name="units">Block units.</param>
        /// <param name="description">Block description.</param>
        /// <param name="fileInfo">Reference to the File Info.</param>
        public CDwgBlockEntry(string name,
                              Bitmap blockImage, int units, string description,
                              FileInfo fileInfo)
        {
            // A null or empty name becomes "", so ToString and CompareTo never work on a null
            // mName.
            this.mName = String.IsNullOrEmpty(name) ? "" : name;
            // The caller's Bitmap reference is kept, so the entry and the caller hold the same
            // image object.
            this.mBlockImage = blockImage;
            this.mDescription = description;
            this.mUnits = units;
            this.mFileInfo = fileInfo;
        }
        #endregion

        #region Methods

        #endregion

        #region IComparable Implementation
        #endregion

        #region IDisposable Implementation
        /// <summary>
        /// Cleanup resources.
        /// </summary>
        private void Cleanup() { }
        #endregion

        #region Properties
        public string Name
        {
            get
            {
                return mName;
            }
        }

        public string Description
        {
            get
            {
                return mDescription;
            }
        }

        public int Units
        {
            get
            {
                return mUnits;
            }
        }

        public Bitmap BlockImage
        {
            get
            {
                return mBlockImage;
            }
        }

        public FileInfo FileInfoData
        {
            get
            {
                return mFileInfo;
            }
        }

        public StorageStatus State
        {
            set
            {
                mState = value;
            }
            get
            {
                return mState;
            }
        }

        /// <summary>
        /// Set separately from State; nothing in this class keeps the two in step.
        /// </summary>
        public Bitmap StateImage
        {
            set
            {
                mBlockStatusImage = value;
            }
            get
            {
                return mBlockStatusImage;
            }
        }

        #endregion

        #region Signatures
        public override string ToString()
        {
            return mName;
        }

        public virtual int CompareTo(object obj)
        {
            // Any object that is not a CDwgBlockEntry, including null, fails this cast and reaches
            // the -1 below.
            CDwgBlockEntry item = obj as CDwgBlockEntry;
            if (item != null)
            {
                string name = item.mName;
                // Uses culture-sensitive string comparison; for example "Door" against "Window"
                // gives a negative value, so "Door" sorts first.
                return mName.CompareTo(name);
            }
            // A foreign or null object makes this entry sort before it.
            return -1;
        }

        /// <summary>
        /// MarshalAs(U1) marshals the flag as a one-byte value, which matters only when the method
        /// is called across interop.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }

        /// <summary>
        /// This method is automatically called to release resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Called after Dispose(true) so a finalizer, if a type declares one, does not run
            // again for this object.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
