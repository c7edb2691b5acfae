namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects
{
    /// <summary>
    /// The settings that new 2D views take: the padding last chosen.
    /// </summary>
    public class TwoDViewStyleSettings
    {
        private static readonly TwoDViewStyleSettings mInstance = new TwoDViewStyleSettings();

        private int mPadding = 90;

        public static TwoDViewStyleSettings Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// The share of its frame, in percent, that a view's drawing fills.
        /// </summary>
        public int Padding
        {
            get { return mPadding; }
            set { mPadding = value; }
        }
    }
}
