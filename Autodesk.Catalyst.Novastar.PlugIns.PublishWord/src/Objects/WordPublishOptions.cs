using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects
{
    /// <summary>
    /// Holds the output path, the template path and the image and viewer choices for one export.
    /// </summary>
    public class WordPublishOptions : PublishOptions
    {
        #region fields

        /// <summary>
        /// Both file names start as empty strings rather than null, so a path that was never set
        /// reads as empty text.
        /// </summary>
        private string mFileName = string.Empty;
        private string mTemplateFileName = string.Empty;
        /// <summary>
        /// Defaults to true, so the user is asked about opening the finished document unless a
        /// caller turns this off.
        /// </summary>
        private bool mDisplayFileInViewer = true;
        /// <summary>
        /// Both image flags default to false, so images keep their background and annotations are
        /// normalised 1:1 unless set.
        /// </summary>
        private bool mTransparentBackgroundInImages;
        private bool mScaleAnnotations;

        #endregion

        #region properties
        /// <summary>
        /// FileName is the file name, possibly with a path, where the word document will be placed.
        /// </summary>
        public string FileName
        {
            get { return mFileName; }
            // The setter stores the value unchecked; null or an empty path is kept as given.
            set { mFileName = value; }
        }

        /// <summary>
        /// The name of the file (with or without a path) to open and fill in using replacement of tag values
        /// </summary>
        public string TemplateFileName
        {
            get { return mTemplateFileName; }
            set { mTemplateFileName = value; }
        }

        /// <summary>
        /// If true the user will be asked if they want to open the word document when publish is complete.
        /// </summary>
        public bool DisplayFileInViewer
        {
            get { return mDisplayFileInViewer; }
            set { mDisplayFileInViewer = value; }
        }

        /// <summary>
        /// True if the image being inserted into the document is to remain the same as its original, but with a
        /// transparent background.  False if scaling is to be applied.
        /// </summary>
        public bool TransparentBackgroundInImages
        {
            get { return mTransparentBackgroundInImages; }
            set { mTransparentBackgroundInImages = value; }
        }

        /// <summary>
        /// True if any annotations present shall have transforms applied to make their size comform to the scaling
        /// factor supplied.  False if they are to be normalised 1:1.
        /// </summary>
        public bool ScaleAnnotations
        {   
            get { return mScaleAnnotations; }
            set { mScaleAnnotations = value; }
        }
        #endregion
    }
}
