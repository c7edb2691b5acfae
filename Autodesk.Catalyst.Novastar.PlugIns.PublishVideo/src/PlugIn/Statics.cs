using Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishVideo.PlugIn
{
    /// <summary>
    /// File names, save dialog filters and format names of the three video types.
    /// </summary>
    internal class Statics
    {
        internal static readonly string AVI = ".avi";
        internal static readonly string WMV = ".wmv";
        internal static readonly string MP4 = ".mp4";

        internal static readonly string AVIFileFilterExtension = "*" + AVI;
        internal static readonly string WMVFileFilterExtension = "*" + WMV;
        internal static readonly string MP4FileFilterExtension = "*" + MP4;

        internal static readonly string AViFileFilterDescription = Resources.AVIFileFilterDescription + " (" + AVIFileFilterExtension + ")";
        internal static readonly string WMVFileFilterDescription = Resources.WMVFileFilterDescription + " (" + WMVFileFilterExtension + ")";
        internal static readonly string MP4FileFilterDescription = Resources.MP4FileFilterDescription + " (" + MP4FileFilterExtension + ")";

        internal static readonly string AVIFormat = Resources.AVIFormat;
        internal static readonly string WMVFormat = Resources.WMVFormat;
        internal static readonly string MP4Format = Resources.MP4Format;

        // the maximum path length is 259, include the null terminator
        internal static readonly int FilenameMaxLength = 258;
        // the maximum directory length is 248, exclude the null terminator
        internal static readonly int PathMaxLength = 248;

        /// <summary>
        /// Frames per second of every video.
        /// </summary>
        internal static readonly int FramesPerSecond = 15;
    }
}
