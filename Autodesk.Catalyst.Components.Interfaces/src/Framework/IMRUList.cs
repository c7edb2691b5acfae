using System.Collections;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// The list of most recently used files.
    /// </summary>
    public interface IMRUList
    {
        /// <summary>
        /// Gets an entry by its index.
        /// </summary>
        IMRUEntry this[int index]
        {
            // Index range is 0 to Count - 1.
            get;
        }

        /// <summary>
        /// Gets an entry by its file name.
        /// </summary>
        IMRUEntry this[string fileName]
        {
            // Lookup uses the same file name that IMRUEntry.FullFilePath holds.
            get;
        }

        /// <summary>
        /// The number of entries.
        /// </summary>
        int Count
        {
            // Index order can change after Sort, so indices are not stable across calls.
            get;
        }

        /// <summary>
        /// Adds an entry.
        /// </summary>
        void Add(IMRUEntry entry);

        /// <summary>
        /// Removes an entry.
        /// </summary>
        void Remove(IMRUEntry entry);

        /// <summary>
        /// Sorts the entries.
        /// </summary>
        void Sort();

        /// <summary>
        /// Enumerates the entries.
        /// </summary>
        IEnumerator GetEnumerator();
    }
}
