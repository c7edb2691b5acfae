namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// An entry of the most recently used files list.
    /// </summary>
    public interface IMRUEntry
    {
        /// <summary>
        /// The full path of the file.
        /// </summary>
        string FullFilePath
        {
            get;
            // The full path is the key that IMRUList's string indexer and GetMRUEntryByFileName
            // look up.
            set;
        }

        /// <summary>
        /// Whether the entry is pinned.
        /// </summary>
        bool Pinned
        {
            get;
            set;
        }

        /// <summary>
        /// The time the file was accessed.
        /// </summary>
        long AccessTime
        {
            get;
            // Stored as a long rather than a DateTime, so the time encoding is up to the
            // implementer.
            set;
        }

        /// <summary>
        /// The user who last saved the file.
        /// </summary>
        string LastSavedBy
        {
            get;
            set;
        }
    }
}
