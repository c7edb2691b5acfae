using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects
{
    /// <summary>
    /// Settings for one PowerPoint publish. Paths default to empty strings, and all flags default
    /// to false.
    /// </summary>
    public class PowerPointPublishOptions : PublishOptions
    {
        /// <summary>
        /// The filename of the PowerPoint file to create.
        /// </summary>
        private string mFilename = string.Empty;

        /// <summary>
        /// The template filename.
        /// </summary>
        private string mTemplateFilename = string.Empty;

        /// <summary>
        /// The Transparent Background In Images flag.
        /// </summary>
        private bool mTransparentBackgroudInImages = false;

        /// <summary>
        /// Trur if we will open the file in the viewer.
        /// </summary>
        private bool mDisplayFileInViewer = false;

        /// <summary>
        /// True if we want to scale annotations.
        /// </summary>
        private bool mScaleAnnotations = false;

        /// <summary>
        /// The filename of the PowerPoint file to create.
        /// </summary>
        public string Filename
        {
            // No check is made here that the path is valid; that is left to whatever writes the
            // file.
            get { return mFilename; }
            set { mFilename = value; }
        }

        /// <summary>
        /// The template filename.
        /// </summary>
        public string TemplateFilename
        {
            get { return mTemplateFilename; }
            set { mTemplateFilename = value; }
        }

        /// <summary>
        /// The Transparent Background In Images flag.
        /// </summary>
        public bool TransparentBackgroundInImages
        {
            get { return mTransparentBackgroudInImages; }
            set { mTransparentBackgroudInImages = value; }
        }

        /// <summary>
        /// Indicates whether we will open the file in the viewer.
        /// </summary>
        public bool DisplayFileInViewer
        {
            get { return mDisplayFileInViewer; }
            set { mDisplayFileInViewer = value; }
        }

        /// <summary>
        /// The flag to scale annotations.
        /// </summary>
        public bool ScaleAnnotations
        {
            get { return mScaleAnnotations; }
            set { mScaleAnnotations = value; }
        }
    }
}
