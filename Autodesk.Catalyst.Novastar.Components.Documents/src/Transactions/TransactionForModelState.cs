using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Transactions
{
    /// <summary>
    /// Holds the containers for the <see cref="Document"/>.
    /// This used to save/restore the state of a document.
    /// </summary>
    public struct TransactionForModelState
    {
        /// <summary>
        /// Currently loaded storyboard.
        /// </summary>
        public StoryboardSequenceEntry ActiveStoryboard;

        /// <summary>
        /// Currently loaded snapshot.
        /// </summary>
        public SnapshotSequenceEntry ActiveSnapshot;

        /// <summary>
        /// A sorted set of original component instances
        /// </summary>
        public Set<ComponentInstance> ComponentInstances;

        /// <summary>
        /// A sorted set of original asset objects
        /// </summary>
        public Set<Asset> Assets;

        /// <summary>
        /// A sorted set of original table views
        /// </summary>
        public Set<TableView> TableViews;
    }
}
