/*
 * Keeps highlight sets in a dictionary keyed by each set's UniqueIdentifier, with a lookup that
 * yields null for unknown keys and enumeration over the stored sets.
 */
namespace Autodesk.Catalyst.Components.Framework.Objects
{
    using System.Collections;
    using System.Collections.Generic;

    public class HighlightSets : IEnumerable<HighlightSet>
    {
        public HighlightSets()
        {
            mHighlightSets = new Dictionary<string, HighlightSet>(); 
        }

        public void Add(HighlightSet highlightSet)
        {
            // Dictionary.Add throws if a set with the same identifier is already stored; the
            // indexer setter replaces instead.
            mHighlightSets.Add(highlightSet.UniqueIdentifier, highlightSet);
        }

        public void Remove(HighlightSet highlightSet)
        {
            mHighlightSets.Remove(highlightSet.UniqueIdentifier);
        }

        public HighlightSet this[string uniqueIdentifier]
        {
            get
            {
                if (mHighlightSets.ContainsKey(uniqueIdentifier) == false)
                {
                    return null;
                }
                return mHighlightSets[uniqueIdentifier];
            }
            set
            {
                // Adds or replaces under the given key, which need not match the value's
                // UniqueIdentifier, so a later Remove of that set may miss it.
                mHighlightSets[uniqueIdentifier] = value;
            }
        }

        IEnumerator<HighlightSet> IEnumerable<HighlightSet>.GetEnumerator()
        {
            return mHighlightSets.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mHighlightSets.Values.GetEnumerator();
        }

        Dictionary<string, HighlightSet> mHighlightSets;
    }
}
