/*
 * Wraps one snapshot object of the automation server, reached through late-bound InvokeMember
 * calls on a type looked up by class id. Valid reads the name, description, id and
 * table-annotation list together on first use. They are served from fields until SetInValid, after
 * which the next read fetches them all again. The thumbnail has its own cache, cleared by
 * ThumbnailUpdate, while visibility and entry type are asked of the server on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects
{
    /// <summary>
    /// Wraps a snapshot object reached only through late-bound calls, and caches its name,
    /// description, id and table annotations on first access.
    /// </summary>
    public class Snapshot : ISequenceEntry, IValidate
    {
        private static Guid mPubSnapshotCLSID = new Guid("3E7B9C10-4F2A-4D86-A1C5-6B0E8D2F4A93");
        private Type mPubSnapshotType = null;
        private Object mPubSnapshotObj = null;
        private Document mDocument = null;
        /// <summary>
        /// False until Valid has filled the cached fields below; SetInValid resets it so they are
        /// read again.
        /// </summary>
        private bool mValid = false;

        private string mName = string.Empty;
        private string mDescription = string.Empty;
        private Guid mUniqueID = Guid.Empty;
        private Bitmap mThumbnail = null;
        private List<TableAnnotation> mTableAnnotations = new List<TableAnnotation>();

        public Snapshot(Document document, Object pubSnapshotObj)
        {
            // The type is resolved per instance from the shared class id, and every late-bound
            // call below goes through it against the wrapped object.
            mPubSnapshotType = ComActivation.ClassRegistry.GetTypeFromCLSID(mPubSnapshotCLSID);
            mDocument = document;
            mPubSnapshotObj = pubSnapshotObj;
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

        public Guid UniqueID
        {
            get
            {
                Valid();
                return mUniqueID;
            }
        }

        public Document Document
        {
            get
            {
                return mDocument;
            }
        }

        /// <summary>
        /// False when the snapshot is hidden, or when the server cannot answer for it.
        /// </summary>
        public bool TryVisible
        {
            get
            {
                try
                {
                    // Any failure of the call, including a non-bool result failing the cast,
                    // yields false instead of an exception.
                    return (bool)mPubSnapshotType.InvokeMember("Visible", BindingFlags.GetProperty, null, mPubSnapshotObj, null);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The picture the server keeps for the snapshot, read again after ThumbnailUpdate.
        /// </summary>
        public Bitmap Thumbnail
        {
            get
            {
                // When the server returns null for the picture, the field stays null and the
                // server is asked again on the next read.
                if (null == mThumbnail)
                {
                    byte[] picture = (byte[])mPubSnapshotType.InvokeMember("Thumbnail", BindingFlags.GetProperty, null, mPubSnapshotObj, null);
                    if (null != picture)
                    {
                        using (MemoryStream stream = new MemoryStream(picture))
                            mThumbnail = new Bitmap(stream);
                    }
                }
                return mThumbnail;
            }
        }

        public void ThumbnailUpdate()
        {
            mThumbnail = null;
        }

        public ReadOnlyCollection<TableAnnotation> TableAnnotations
        {
            get
            {
                Valid();
                return mTableAnnotations.AsReadOnly();
            }
        }

        /// <summary>
        /// Null when the snapshot shows no table annotation of that id.
        /// </summary>
        public TableAnnotation FindTableAnnotationByUniqueId(string uniqueId)
        {
            foreach (TableAnnotation tableAnnotation in TableAnnotations)
            {
                // Ids are compared as exact, case-sensitive strings, and the first match in the
                // server's order wins.
                if (uniqueId == tableAnnotation.UniqueId)
                    return tableAnnotation;
            }
            return null;
        }

        #region ISequenceEntry Members

        public ushort SequenceEntryType
        {
            get
            {
                // Read from the server on each access, not cached; the cast needs the server to
                // return an unsigned 16-bit value.
                return (UInt16)mPubSnapshotType.InvokeMember("SequenceEntryType", BindingFlags.GetProperty, null, mPubSnapshotObj, null);
            }
        }
        #endregion

        #region IValidate Member

        public void Valid()
        {
            // Once valid, it returns at once, so repeated property reads make no server calls.
            if (mValid)
                return;
            mName = (string)mPubSnapshotType.InvokeMember("Name", BindingFlags.GetProperty, null, mPubSnapshotObj, null);
            mDescription = (string)mPubSnapshotType.InvokeMember("Description", BindingFlags.GetProperty, null, mPubSnapshotObj, null);
            // The id arrives as text; a string that is not a GUID makes the Guid constructor
            // throw, leaving mValid false so the next read tries again.
            mUniqueID = new Guid((string)mPubSnapshotType.InvokeMember("UniqueID", BindingFlags.GetProperty, null, mPubSnapshotObj, null));

            // Cleared first so a re-read after SetInValid replaces the annotations instead of
            // appending to them; null entries of the server's array are skipped.
            mTableAnnotations.Clear();
            Array tableAnnotations = (Array)mPubSnapshotType.InvokeMember("TableAnnotations", BindingFlags.GetProperty, null, mPubSnapshotObj, null);
            foreach (Object tableAnnotation in tableAnnotations)
            {
                if (null != tableAnnotation)
                    mTableAnnotations.Add(new TableAnnotation(tableAnnotation));
            }

            // Set last, so a failure in any read above leaves the snapshot invalid.
            mValid = true;
        }

        public bool IsValid
        {
            get
            {
                return mValid;
            }
        }

        public void SetInValid()
        {
            mValid = false;
        }
        #endregion
    }
}
