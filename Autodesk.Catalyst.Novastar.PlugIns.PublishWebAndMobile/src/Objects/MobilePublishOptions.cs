/*
 * Carries the mobile publish choices between the option panel, the base publisher and the upload
 * step. These are the title and description, the temporary, thumbnail and local file paths, the
 * share and save-local flags, and the triangle and raw vertex-size counts sent as upload metadata.
 */
#region Using directives

using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

#endregion

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Objects
{
    /// <summary>
    /// The mobile-specific options for a Web&Mobile publish operation.
    /// </summary>
    public class MobilePublishOptions : PublishOptions
    {
        #region Class member variables

        private string mTitle;
        private string mKeywords;
        private string mTemporaryFile;
        private string mDescription;
        private string mThumbnailLocation;
        private string mLocalFile;
        private bool mShare;
        private bool mSaveLocal;

        // For the detailed numbers of triangles, in the format of "NumberOfTriangles/AbsoluteNumberOfTriangles".
        private int mNumberOfTriangles;
        /// <summary>
        /// Sent as the NumProtoTriangles metadata value, while NumberOfTriangles is sent as
        /// NumDrawTriangles.
        /// </summary>
        private int mAbsoluteNumberOfTriangles;
        /// <summary>
        /// Exposed as SizeRawVertexData and sent under that metadata key.
        /// </summary>
        private int mRawVertexDataSize; // in bytes
        #endregion

        #region Constructors

        public MobilePublishOptions()
        {
            // Initializing the bool member variables to default values instead of system-initialized element values.
            mShare = false;
            // These values match the defaults for bool, so a new instance neither shares nor saves
            // locally until the panel sets the flags.
            mSaveLocal = false;
         }

        #endregion

        #region Public properties

        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        public string Keywords
        {
            get { return mKeywords; }
            set { mKeywords = value; }
        }

        public string TemporaryFile
        {
            get { return mTemporaryFile; }
            set { mTemporaryFile = value; }
        }
        
        public string LocalFile
        {
            get { return mLocalFile; }
            set { mLocalFile = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public string ThumbnailLocation
        {
            get { return mThumbnailLocation; }
            set { mThumbnailLocation = value; }
        }

        public bool Share
        {
            // The U1 attributes on these accessors marshal the bool as a single byte when called
            // from native code.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mShare; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { mShare = value; }
        }

        public bool SaveLocal
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mSaveLocal; }
            [param: MarshalAs(UnmanagedType.U1)] 
            set { mSaveLocal = value; }
        }

        public int NumberOfTriangles
        {
            get { return mNumberOfTriangles; }
            set { mNumberOfTriangles = value; }
        }

        public int AbsoluteNumberOfTriangles
        {
            get { return mAbsoluteNumberOfTriangles; }
            set { mAbsoluteNumberOfTriangles = value; }
        }

        public int SizeRawVertexData
        {
            get { return mRawVertexDataSize; }
            set { mRawVertexDataSize = value; }
        }

        #endregion
    }
}
