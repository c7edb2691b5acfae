/*
 * Carries the selection set that a context menu was opened on. The set is stored as given at
 * construction and is exposed read-only.
 */
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    public class ContextMenuMultiSelectionSource : ContextMenuSource
    {
        #region Members

        private SelectionSet mSelectionSet;

        #endregion

        #region Constructors

        public ContextMenuMultiSelectionSource(SelectionSet selectionSet)
        {
            mSelectionSet = selectionSet;
        }

        #endregion

        #region Properties

        public SelectionSet SelectionSet
        {
            get { return(mSelectionSet); }
        }

        #endregion
    }
}
