namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Provides access to the most recently used files.
    /// </summary>
    public interface IMostRecentlyUsed
    {
        /// <summary>
        /// The maximum number of entries.
        /// </summary>
        int MaxMRUCount
        {
            get;
            // Caps how many entries the list holds.
            set;
        }

        /// <summary>
        /// Reads the list of most recently used files.
        /// </summary>
        IMRUList ReadMRUList();

        /// <summary>
        /// Writes the list of most recently used files.
        /// </summary>
        bool WriteMRUListToFile();

        /// <summary>
        /// Changes the pinned state of the entry for the file.
        /// </summary>
        void ChangeEntryPinState(string fullFilePath);

        /// <summary>
        /// Adds an entry for the file.
        /// </summary>
        void AddMRUEntry(string fullFilePath, bool bChecked);

        /// <summary>
        /// Adds an entry for the file.
        /// </summary>
        void AddMRUEntry(string fullFilePath);

        /// <summary>
        /// Gets the entry for the file.
        /// </summary>
        IMRUEntry GetMRUEntryByFileName(string fullFileName);
    }
}
