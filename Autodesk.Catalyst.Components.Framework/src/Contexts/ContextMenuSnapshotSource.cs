using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    /// <summary>
    /// Context-menu source carrying the snapshot sequence entry the menu is for.
    /// </summary>
    public class ContextMenuSnapshotSource : ContextMenuSource
    {
        private SnapshotSequenceEntry mSnapshotSequenceEntry;

        /// <summary>
        /// Constructor for the ContextMenuSnapshotSource class.
        /// </summary>
        ///
        /// <param name="snapshotSequenceEntry">The SnapshotSequenceEntry that the ContextMenu is associated with.</param>
        public ContextMenuSnapshotSource(SnapshotSequenceEntry snapshotSequenceEntry) 
        {
            mSnapshotSequenceEntry = snapshotSequenceEntry;
        }


        /// <summary>
        /// Returns the entry passed to the constructor as is; it may be null, since nothing checks
        /// it.
        /// </summary>
        public SnapshotSequenceEntry SnapshotSequenceEntry
        {
            get
            {
                return mSnapshotSequenceEntry;
            }
        }
    }
}
