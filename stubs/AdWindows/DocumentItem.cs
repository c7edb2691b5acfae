// Stand-in for the ribbon control library: a document entry of the application menu (recent or open
// documents). It keeps what it is given; its preview is the one given unless a subclass finds one.
// (Its images are WPF image sources, so this class alone needs WPF to load.)

using System;
using System.Windows.Media;

namespace Autodesk.Windows
{
    public class DocumentItem : RibbonCommandItem
    {
        public string FullName { get; set; }

        public long FileSize { get; set; }

        public string CurrentlyOpenBy { get; set; }

        public bool IsPinned { get; set; }

        public DateTime LastAccessTime { get; set; }

        public DateTime LastWriteTime { get; set; }

        public string LastSavedBy { get; set; }

        public string Version { get; set; }

        public ImageSource PreviewImage { get; set; }

        /// <summary>
        /// The preview shown for the document.
        /// </summary>
        public virtual ImageSource PreviewImageOverride
        {
            get { return PreviewImage; }
        }
    }
}
