using System;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Storage.Binary
{
    /// <summary>
    /// The header block of a saved project file: who saved it with which product version, when it
    /// was created, its backup slot and its thumbnails. The storage provider writes it in front of
    /// the file's data; <see cref="Utilities.HeaderInfoUtil"/> reads it without opening the file.
    /// </summary>
    public class HeaderInfo
    {
        public uint HeaderVersion { get; set; }

        /// <summary>
        /// True once the header has been read far enough to be trusted.
        /// </summary>
        public bool IsHeaderLoaded { get; set; }

        /// <summary>
        /// True when the file records its creation (header version 8 and later).
        /// </summary>
        public bool HasCreatedInfo { get; set; }

        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public int BuildVersion { get; set; }
        public int RevisionVersion { get; set; }
        public string UserName { get; set; }
        public string ProductName { get; set; }
        public DateTime SavedDate { get; set; }

        public int CreatedMajorVersion { get; set; }
        public int CreatedMinorVersion { get; set; }
        public int CreatedBuildVersion { get; set; }
        public int CreatedRevisionVersion { get; set; }
        public string CreatedUserName { get; set; }
        public string CreatedProductName { get; set; }
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// The slot the next backup copy of the file goes to.
        /// </summary>
        public ushort BackupVersion { get; set; }

        public Bitmap ThumbnailLarge { get; set; }
        public Bitmap ThumbnailMedium { get; set; }
        public Bitmap ThumbnailSmall { get; set; }

        /// <summary>
        /// True when any of the three thumbnails is present.
        /// </summary>
        public bool HasThumbnail()
        {
            return ThumbnailLarge != null || ThumbnailMedium != null || ThumbnailSmall != null;
        }
    }
}
