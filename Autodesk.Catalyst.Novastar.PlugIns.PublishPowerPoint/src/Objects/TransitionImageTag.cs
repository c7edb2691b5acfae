namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects
{
    /// <summary>
    /// Image tag for the transition template that also carries a time value. It keeps its own
    /// copies of text, width and height alongside the base class values, so TagText and Text hold
    /// the same string, as do ImageWidth and Width.
    /// </summary>
    public class TransitionImageTag : ImageTag
    {
        /// <summary>
        /// The text of the transition time image tag.
        /// </summary>
        private string mTagText;
        /// <summary>
        /// The width of the transition time image.
        /// </summary>
        private int mImageWidth;
        /// <summary>
        /// The height of the transition time image.
        /// </summary>
        private int mImageHeight;
        /// <summary>
        /// The time value associated with the transition time image.
        /// </summary>
        private double mTime;

        //>_______________________________________________________________________
        public TransitionImageTag(string tagText, int width, int height, double time, int dpi, bool usePublishArea) : base(tagText, width, height, dpi, usePublishArea)
        {
            // These assignments duplicate what the base constructor stored; both sets of
            // properties must stay in step if either assignment changes.
            mTagText = tagText;
            mImageWidth = width;
            mImageHeight = height;
            mTime = time;
        } // End of Constructor

        //>_______________________________________________________________________
        public string TagText
        {
            get { return mTagText; }
        } // End of Property TagText

        //>_______________________________________________________________________
        public int ImageWidth
        {
            get { return mImageWidth; }
        } // End of Property ImageWidth

        //>_______________________________________________________________________
        public int ImageHeight
        {
            get { return mImageHeight; }
        } // End of Property ImageHeight

        //>_______________________________________________________________________
        public double Time
        {
            // Time is stored unchanged, with no range check.
            get { return mTime; }
        } // End of Property Time
    }
}
