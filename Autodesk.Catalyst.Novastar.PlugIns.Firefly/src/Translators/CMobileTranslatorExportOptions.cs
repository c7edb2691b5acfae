/*
 * Holds the settings for a mobile publish: what content to publish, whether and where to save a
 * local copy, a temporary file, a thumbnail, a title and description, and triangle and raw vertex
 * data sizes. Every property is a plain get/set over its field with no validation. Dispose runs
 * ReleaseNativeResources, which is empty, so disposing only suppresses finalization.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Translators
{
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using System;

    public class CMobileTranslatorExportOptions : TranslatorExportOptions, IDisposable
    {
        private string mTemporaryFile;

        private PublishContent mPublishContent;
        private bool mSaveLocal;
        private string mLocalFile;
        private string mThumbnailFile;
        private string mTitle;
        private string mDescription;
        private int mNumberOfTriangles;
        private int mAbsoluteNumberOfTriangles;
        private int mRawVertexDataSize;

        /// <summary>
        /// Only the publish content (ActiveDocument) and SaveLocal (false) get explicit defaults.
        /// Strings start null and the counts start at zero.
        /// </summary>
        public CMobileTranslatorExportOptions()
        {
            this.mPublishContent = PublishContent.ActiveDocument;
            this.mSaveLocal = false;
        }

        private void ReleaseNativeResources()
        {
        }

        public PublishContent PublishObject
        {
            get
            {
                return this.mPublishContent;
            }
            set { this.mPublishContent = value; }
        }

        public string TemporaryFile
        {
            get
            {
                return this.mTemporaryFile;
            }
            set { this.mTemporaryFile = value; }
        }

        public string LocalFile
        {
            get
            {
                return this.mLocalFile;
            }
            set { this.mLocalFile = value; }
        }

        public string ThumbnailFile
        {
            get { return this.mThumbnailFile; }
            set { this.mThumbnailFile = value; }
        }

        public string Title
        {
            get
            {
                return this.mTitle;
            }
            set { this.mTitle = value; }
        }

        public string Description
        {
            get
            {
                return this.mDescription;
            }
            set { this.mDescription = value; }
        }

        public bool SaveLocal
        {
            get { return this.mSaveLocal; }
            set { this.mSaveLocal = value; }
        }

        /// <summary>
        /// NumberOfTriangles and AbsoluteNumberOfTriangles are stored independently, so setting one
        /// does not change the other.
        /// </summary>
        public int NumberOfTriangles
        {
            get
            {
                return this.mNumberOfTriangles;
            }
            set { this.mNumberOfTriangles = value; }
        }

        public int AbsoluteNumberOfTriangles
        {
            get
            {
                return this.mAbsoluteNumberOfTriangles;
            }
            set { this.mAbsoluteNumberOfTriangles = value; }
        }

        /// <summary>
        /// Backed by mRawVertexDataSize.
        /// </summary>
        public int SizeRawVertexData
        {
            get { return this.mRawVertexDataSize; }
            set { this.mRawVertexDataSize = value; }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNativeResources();
            }
        }

        /// <summary>
        /// Sealed override of the base class Dispose, so subclasses can change cleanup only through
        /// Dispose(bool).
        /// </summary>
        public sealed override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
