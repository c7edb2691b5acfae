namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn
{
    /// <summary>
    /// Constants of the Word publisher: file dialog strings, the template location, the tags of the
    /// template's content controls and the file name limits.
    /// </summary>
    class Statics
    {
        internal static readonly string DOCX = ".docx";
        internal static readonly string DocxFilterExtension = "*" + DOCX;
        internal static readonly string DocxFilterDescription = Properties.Resources.DocxFilterDescription + " (" + DocxFilterExtension + ")";
        internal static readonly string TemplateFolderPath =
            System.IO.Path.Combine(Autodesk.Catalyst.Components.Core.Utility.Configuration.GlobalSettingsLocation.FullName, "Templates\\Word");
        internal static readonly string WPMLNamespaceURL = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        // The tags of the template's content controls: a section each for storyboards, snapshots and
        // transitions, and the placeholders within them.
        internal static readonly string Storyboard = "Storyboard";
        internal static readonly string Snapshot = "Snapshot";
        internal static readonly string Transition = "Transition";
        internal static readonly string StoryboardName = @"Storyboard\Name";
        internal static readonly string StoryboardNumber = @"Storyboard\Number";
        internal static readonly string StoryboardDescription = @"Storyboard\Description";
        internal static readonly string SnapshotName = @"Snapshot\Name";
        internal static readonly string SnapshotNumber = @"Snapshot\Number";
        internal static readonly string SnapshotDescription = @"Snapshot\Description";
        internal static readonly string SnapshotPartsList = @"Snapshot\PartsList";
        internal static readonly string TransitionDescription = @"Transition\Description";
        internal static readonly string SnapshotImageTagPrefix = @"Snapshot\Image";
        internal static readonly string TransitionImageTagPrefix = @"Transition\Image";

        /// <summary>
        /// Whole numbers from 1 to 6000, leading zeros allowed.
        /// </summary>
        internal static readonly string ImageSizePattern = "0*[1-9]|0*[1-9]\\d|0*[1-9]\\d{2}|0*[1-5]\\d{3}|0*6000";
        internal static readonly string PublishAreaPattern = "^\\s*Publish\\s*Area\\s*$";
        private static readonly string ImageSize = @"\s*\[(\s*(?<width>" + ImageSizePattern + @")\s*[xX]\s*(?<height>" + ImageSizePattern + @")\s*|(?<PublishArea>\s*Publish\s*Area\s*))\]";
        /// <summary>
        /// "Snapshot\Image[width x height]" or "Snapshot\Image[Publish Area]".
        /// </summary>
        internal static readonly string SnapshotImagePattern = "^Snapshot\\\\Image" + ImageSize + "$";
        /// <summary>
        /// The size as for the snapshot image, then "[t=time]" with the time from 0 to 1, '.' or ','
        /// its decimal mark.
        /// </summary>
        internal static readonly string TransitionImagePattern = "^Transition\\\\Image" + ImageSize + @"\s*\[t\s*=\s*(?<time>0[\.,]\d{1,2}|0*|0*1|0*1[\.,]0*)\]$";

        internal static readonly int PPI = 72;
        // Limits of the file names Word opens.
        internal static readonly int FilenameMaxLength = 258;
        internal static readonly int PathMaxLength = 248;
    }
}
