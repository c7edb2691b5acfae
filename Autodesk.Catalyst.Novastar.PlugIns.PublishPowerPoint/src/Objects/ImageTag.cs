namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects
{
    /// <summary>
    /// Immutable description of one image placeholder found in a template slide: the tag text it
    /// was read from, the pixel size and DPI to render at, and whether the publish area overrides
    /// the size. Width and height are taken as given, so zero is possible when a tag's numbers
    /// failed to parse.
    /// </summary>
    public class ImageTag
    {
        /// <summary>
        /// The text of the image tag.
        /// </summary>
        private string mTagText;
        /// <summary>
        /// The width of the image.
        /// </summary>
        private int mImageWidth;
        /// <summary>
        /// The height of the image.
        /// </summary>
        private int mImageHeight;
        /// <summary>
        /// The dpi of the image.
        /// </summary>
        private int mDPI;
        /// <summary>
        /// Indicates whether or not the publish area should be used for the image size or the dimensions specified.
        /// </summary>
        private bool mUsePublishArea;

        //>_______________________________________________________________________
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageTag"/> class.
        /// </summary>
        /// <param name="tagText">The text of the image tag.</param>
        /// <param name="width">The width of the image.</param>
        /// <param name="height">The height of the image.</param>
        /// <param name="dpi">The dpi of the image.</param>
        /// <param name="usePublishArea">Indicates whether or not the publish area should be used for the image size or the dimensions specified.</param>
        public ImageTag(string tagText, int width, int height, int dpi, bool usePublishArea)
        {
            // Text is kept exactly as found (after trimming by the reader) because it is later
            // used to locate the same placeholder on a copied slide; changing it would break the
            // match.
            mTagText = tagText;
            mImageWidth = width;
            mImageHeight = height;
            mDPI = dpi;
            mUsePublishArea = usePublishArea;
        }

        //>_______________________________________________________________________
        /// <summary>
        /// Gets the text of the image tag.
        /// </summary>
        /// <returns>The text of the image tag.</returns>
        public string Text
        {
            get { return mTagText; }
        }

        //>_______________________________________________________________________
        /// <summary>
        /// Gets the width of the image.
        /// </summary>
        /// <returns>The width of the image.</returns>
        public int Width
        {
            get { return mImageWidth; }
        }

        //>_______________________________________________________________________
        /// <summary>
        /// Gets the height of the image.
        /// </summary>
        /// <returns>The height of the image.</returns>
        public int Height
        {
            get { return mImageHeight; }
        }

        //>_______________________________________________________________________
        /// <summary>
        /// Gets the dpi of the image.
        /// </summary>
        /// <returns>The dpi of the image.</returns>
        public int DPI
        {
            get { return mDPI; }
        }

        //>_______________________________________________________________________
        /// <summary>
        /// Gets whether or not the publish area should be used for the image size or the dimensions specified.
        /// </summary>
        /// <returns>Indicates whether or not the publish area should be used for the image size or the dimensions specified.</returns>
        public bool UsePublishArea
        {
            // When true, Width, Height and DPI came from the active sheet's publish area rather
            // than from numbers in the tag.
            get { return mUsePublishArea; }
        }
    }
}
