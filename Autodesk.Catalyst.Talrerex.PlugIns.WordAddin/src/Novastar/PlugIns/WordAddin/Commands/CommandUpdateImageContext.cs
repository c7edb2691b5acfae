
namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    /// <summary>
    /// Settings for updating an image in a content control. The numeric settings default to 0 and
    /// the flags to false until the caller sets them.
    /// </summary>
    public class CommandUpdateImageContext : CommandContext
    {
        private Microsoft.Office.Interop.Word.ContentControl mContentControl = null;
        private bool mUsePublishArea = false;
        /// <summary>
        /// Width, height and DPI are stored exactly as given, with no range checks, so zero or
        /// negative values pass through unchanged.
        /// </summary>
        private int mWidth = 0;
        private int mHeight = 0;
        private int mDpi = 0;
        /// <summary>
        /// The two flags default to false, so a context that is not configured requests an opaque
        /// background without anti-aliasing.
        /// </summary>
        private bool mIsTransparentBackground = false;
        private bool mIsAntiAliasing = false;
        /// <summary>
        /// Content Control
        /// </summary>
        public Microsoft.Office.Interop.Word.ContentControl ContentControl
        {
            get { return mContentControl; }
            set { mContentControl = value; }
        }

        /// <summary>
        /// True if we should use Publish Area, false if we should use just the selected cameras
        /// </summary>
        public bool UsePublishArea
        {
            get { return mUsePublishArea; }
            set { mUsePublishArea = value; }
        }

        /// <summary>
        /// Width of the picture to bee displayed in document
        /// </summary>
        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        /// <summary>
        /// Height of the picture to be displayed in document
        /// </summary>
        public int Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        /// <summary>
        /// DPI of the picture to be displayed in document
        /// </summary>
        public int DPI
        {
            get { return mDpi; }
            set { mDpi = value; }
        }

        /// <summary>
        /// True if we are using transparent background
        /// </summary>
        public bool IsTransparentBackground
        {
            get { return mIsTransparentBackground; }
            set { mIsTransparentBackground = value; }
        }

        /// <summary>
        /// True if we are using anti aliasing, false if we are not using antialiasing
        /// </summary>
        public bool IsAntiAliasing
        {
            get { return mIsAntiAliasing; }
            set { mIsAntiAliasing = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CommandUpdateImageContext()
        {
        }
    }
}
