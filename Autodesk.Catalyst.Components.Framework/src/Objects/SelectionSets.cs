/*
 * Keeps selection sets in a dictionary keyed by each set's UniqueIdentifier, and offers add,
 * remove, lookup by key and enumeration of the stored sets.
 */
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    using System.Collections;
    using System.Collections.Generic;

    public class SelectionSets : IEnumerable<SelectionSet>
    {
        #region Declarations
        Dictionary<string, SelectionSet> mSelectionSets;
        #endregion

        #region Constructors
        public SelectionSets()
        {
            this.mSelectionSets = new Dictionary<string, SelectionSet>();
        }
        #endregion

        #region Methods
        public void Add(SelectionSet selectionSet)
        {
            // Throws ArgumentException if a set with the same identifier is already stored.
            this.mSelectionSets.Add(selectionSet.UniqueIdentifier, selectionSet);
        }

        public void Remove(SelectionSet selectionSet)
        {
            // Removal goes by identifier, so whatever set is stored under that key is removed; a
            // key that is absent is ignored.
            this.mSelectionSets.Remove(selectionSet.UniqueIdentifier);
        }
        #endregion

        #region Item
        public SelectionSet this[string uniqueIdentifier]
        {
            get
            {
                // A missing key yields null instead of the dictionary's exception.
                if (this.mSelectionSets.ContainsKey(uniqueIdentifier) == false)
                {
                    return null;
                }
                else
                {
                    return this.mSelectionSets[uniqueIdentifier];
                }
            }
            set
            {
                // Adds or replaces under the given key, which need not equal
                // value.UniqueIdentifier.
                this.mSelectionSets[uniqueIdentifier] = value;
            }
        }
        #endregion

        IEnumerator<SelectionSet> IEnumerable<SelectionSet>.GetEnumerator()
        {
            return this.mSelectionSets.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mSelectionSets.Values.GetEnumerator();
        }
    }
}
