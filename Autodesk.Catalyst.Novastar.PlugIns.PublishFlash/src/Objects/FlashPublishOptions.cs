/*
 * Holds the choices of a web site publish as plain properties with no checks: the target folder,
 * the video's width, height and quality, and the publish area, annotation scaling and
 * display-in-viewer flags.
 */
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Objects
{
    /// <summary>
    /// The choices of a web site publish: the folder it is written to, the video size and quality.
    /// </summary>
    public class FlashPublishOptions : PublishOptions
    {
        /// <summary>
        /// Starts empty rather than null; the option panel's UpdateOptions does not set it.
        /// </summary>
        private string mFolderName = string.Empty;
        /// <summary>
        /// The defaults of 640 by 480, medium quality and display-in-viewer on match the starting
        /// values of the option panel's controls.
        /// </summary>
        private int mVideoWidth = 640;
        private int mVideoHeight = 480;
        private VideoQuality mVideoQuality = VideoQuality.Medium;
        private bool mUsePublishArea;
        private bool mScaleAnnotations;
        private bool mDisplayFileInViewer = true;

        public string FolderName
        {
            get { return mFolderName; }
            set { mFolderName = value; }
        }

        public int VideoWidth
        {
            get { return mVideoWidth; }
            set { mVideoWidth = value; }
        }

        public int VideoHeight
        {
            get { return mVideoHeight; }
            set { mVideoHeight = value; }
        }

        public VideoQuality VideoQuality
        {
            get { return mVideoQuality; }
            set { mVideoQuality = value; }
        }

        public bool UsePublishArea
        {
            get { return mUsePublishArea; }
            set { mUsePublishArea = value; }
        }

        public bool ScaleAnnotations
        {
            get { return mScaleAnnotations; }
            set { mScaleAnnotations = value; }
        }

        public bool DisplayFileInViewer
        {
            get { return mDisplayFileInViewer; }
            set { mDisplayFileInViewer = value; }
        }
    }
}
