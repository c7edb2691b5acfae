using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// This class provides a container for the important data (PropertySets), that are needed by e.g. Exporters.
    /// Use this class whenever you crate a new implementation of the IExportProvider!
    /// </summary>
    public class PropertySets : IEnumerable<KeyValuePair<Guid,PropertySet>>
    {
        /// <summary>
        /// Setting up the Constructor
        /// </summary>
        public PropertySets()
        {
            // Keys are unique. Each PropertySet carries its own key in Key, which Add sets and
            // Remove(PropertySet) relies on.
            mPropertySets = new Dictionary<Guid, PropertySet>();
        }

        /// <summary>
        /// Adding the Properties on the context in the Export-Context
        /// </summary>
        /// <param name="propertySetKey">Guid</param>
        /// <returns>PropertySet</returns>
        public PropertySet Add(Guid propertySetKey)
        {
            PropertySet propertySet = new PropertySet();
            propertySet.Key = propertySetKey;

            // Dictionary.Add throws ArgumentException if the key already exists. Obtain gives
            // get-or-create behaviour instead.
            mPropertySets.Add(propertySetKey, propertySet);

            return propertySet;
        }

        /// <summary>
        /// Getter/Setter to Setup or get the PropertySet of the Solid which is exported.
        /// </summary>
        /// <param name="propertySetKey">Guid</param>
        /// <returns>PropertySet</returns>
        public PropertySet this[Guid propertySetKey]
        {
            get
            {
                // Throws KeyNotFoundException for an unknown key. Query, ContainsKey or Obtain
                // avoid the exception.
                return mPropertySets[propertySetKey];
            }
            set
            {
                // Adds or replaces under the given key without touching value.Key. A set stored
                // here may therefore carry a different Key than the one it is filed under.
                mPropertySets[propertySetKey] = value;
            }
        }

        /// <summary>
        /// This function removes the PropertySet with the given key from the Dictionary.
        /// </summary>
        /// <param name="propertySetKey">Guid</param>
        /// <returns>bool</returns>
        public bool Remove(Guid propertySetKey)
        {
            // Returns false when the key is absent, with no exception.
            return mPropertySets.Remove(propertySetKey);
        }

        /// <summary>
        /// This function checks if the result is in the Dictionary or not.
        /// </summary>
        /// <param name="propertySetKey">Guid</param>
        /// <returns>bool</returns>
        public bool ContainsKey(Guid propertySetKey)
        {
            return mPropertySets.ContainsKey(propertySetKey);
        }

        /// <summary>
        /// This function gets the PropertySet-Key-result from the Dictionary.
        /// </summary>
        /// <param name="propertySetKey">Guid</param>
        /// <returns>PropertySet</returns>
        public PropertySet Obtain(Guid propertySetKey)
        {
            PropertySet retVal = null;
            // A missing set is created and stored, so this overload never returns null.
            if (ContainsKey(propertySetKey))
            {
                retVal = mPropertySets[propertySetKey];
            }
            else
            {
                retVal = Add(propertySetKey);
            }

            return retVal;
        }

        /// <summary>
        /// This function gets directly the Property of a PropertySet.
        /// </summary>
        /// <param name="propertySetKey">Guid</param>
        /// <param name="propertyKey">string</param>
        /// <returns>Property</returns>
        public Property Obtain(Guid propertySetKey, string propertyKey)
        {
            // Creates the set if it is missing. The property itself is fetched through
            // Properties.Obtain.
            return Obtain(propertySetKey).Properties.Obtain(propertyKey);
        }

        /// <summary>
        /// This function gets directly the Property of a PropertySet.
        /// </summary>
        /// <param name="propertySetKey"></param>
        /// <param name="propertyKey"></param>
        /// <returns>Property</returns>
        public Property Query(Guid propertySetKey, string propertyKey)
        {
            // The check comes first, so a missing set or property yields null without creating
            // either one.
            if (ContainsKey(propertySetKey, propertyKey))
            {
                return Obtain(propertySetKey, propertyKey);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This function checks if the Property of the PropertySet is in the Dictionary.
        /// </summary>
        /// <param name="propertySetKey">Guid</param>
        /// <param name="propertyKey">string</param>
        /// <returns>bool</returns>
        public bool ContainsKey(Guid propertySetKey, string propertyKey)
        {
            // Short-circuits, so the indexer is never reached for a missing set and cannot throw
            // KeyNotFoundException.
            return ContainsKey(propertySetKey) && this[propertySetKey].Properties.ContainsKey(propertyKey);
        }

        /// <summary>
        /// This function removes the PropertySet of the Dictionary.
        /// </summary>
        /// <param name="PropertySet">PropertySet</param>
        /// <returns>bool</returns>
        public bool Remove(PropertySet PropertySet)
        {
            // Removes by PropertySet.Key, not by identity. A set stored through the indexer under
            // a different key is not found this way.
            return mPropertySets.Remove(PropertySet.Key);
        }

        /// <summary>
        /// This function removes the Property of a PropertySet from the Dictionary.
        /// </summary>
        /// <param name="propertySetKey">PropertySet</param>
        /// <param name="propertyKey">string</param>
        /// <returns>bool</returns>
        public bool Remove(Guid propertySetKey, string propertyKey)
        {
            // Returns false, changing nothing, when the set is missing.
            return ContainsKey(propertySetKey) && this[propertySetKey].Properties.Remove(propertyKey);
        }

        /// <summary>
        /// This variables returns the size of the Dictionary.
        /// </summary>
        public int Count
        {
            get
            {
                return mPropertySets.Count;
            }
        }

        /// <summary>
        /// This variables returns the values in the Dictionary.
        /// </summary>
        public Dictionary<Guid, PropertySet>.ValueCollection Values
        {
            get
            {
                // This is a live view that reflects later additions and removals. Changing the
                // dictionary while iterating it throws InvalidOperationException.
                return mPropertySets.Values;
            }
        }

        /// <summary>
        /// This function is a helper to add a new property from other places to the PropertySets. 
        /// This function adds or gets the results in the Dictionary.
        /// </summary>
        /// <param name="propertyCategory">string</param>
        /// <param name="propertyName">string</param>
        /// <param name="propertyValue">string</param>
        /// <param name="propertyDisplayName">string</param>
        /// <returns>Property</returns>
        public Property AddProperty(string propertyCategory, string propertyName, string propertyValue, string propertyDisplayName)
        {
            Property retVal = null;

            // The lookup uses the normalized internal name. Names that normalize alike share one
            // Property, and a repeated call overwrites its value and display name.
            string internalName = StringUtil.GetInternalName(propertyName);

            // The property always lands in the SummaryInformation set.
            Guid propertySetID = Names.PropertySets.SummaryInformation;
            retVal = Obtain(propertySetID, internalName);
            retVal.OriginalValue = propertyValue;
            retVal.DisplayName = propertyDisplayName;

            return retVal;
        }

        /// <summary>
        /// This function is a helper to add a new property from other places to the PropertySets. 
        /// This function adds or gets the results in the Dictionary.
        /// </summary>
        /// <param name="propertyCategory">string</param>
        /// <param name="propertyName">string</param>
        /// <param name="propertyValue">object</param>
        /// <param name="propertyDisplayName">string</param>
        /// <returns>Property</returns>
        public Property AddProperty(string propertyCategory, string propertyName, object propertyValue, string propertyDisplayName)
        {
            Property retVal = null;

            string internalName = StringUtil.GetInternalName(propertyName);

            Guid propertySetID = Names.PropertySets.SummaryInformation;
            // The value is stored as given, without conversion to string.
            retVal = Obtain(propertySetID, internalName);
            retVal.OriginalValue = propertyValue;
            retVal.DisplayName = propertyDisplayName;

            return retVal;
        }

        /// <summary>
        /// This function is a helper to add a new property from other places to the PropertySets.
        /// This function adds or gets the results in the Dictionary.
        /// </summary>
        /// <param name="propertySetId">Guid</param>
        /// <param name="propertyName">string</param>
        /// <param name="propertyValue">string</param>
        /// <param name="propertyDisplayName">string</param>
        /// <returns>Property</returns>
        public Property AddProperty(Guid propertySetId, string propertyName, string propertyValue, string propertyDisplayName)
        {
            Property retVal = null;

            string internalName = StringUtil.GetInternalName(propertyName);

            // Creates the target set on first use.
            retVal = Obtain(propertySetId, internalName);
            retVal.OriginalValue = propertyValue;
            retVal.DisplayName = propertyDisplayName;

            return retVal;
        }

        /// <summary>
        /// This function is a helper to add a new property from other places to the PropertySets.
        /// This function adds or gets the results in the Dictionary.
        /// </summary>
        /// <param name="propertySetId">Guid</param>
        /// <param name="propertyName">string</param>
        /// <param name="propertyValue">object</param>
        /// <param name="propertyDisplayName">string</param>
        /// <returns>Property</returns>
        public Property AddProperty(Guid propertySetId, string propertyName, object propertyValue, string propertyDisplayName)
        {
            Property retVal = null;

            string internalName = StringUtil.GetInternalName(propertyName);

            retVal = Obtain(propertySetId, internalName);
            retVal.OriginalValue = propertyValue;
            retVal.DisplayName = propertyDisplayName;

            return retVal;
        }

        #region IEnumerable<KeyValuePair<Guid,PropertySet>> Members

        System.Collections.Generic.IEnumerator<KeyValuePair<Guid, PropertySet>> IEnumerable<KeyValuePair<Guid, PropertySet>>.GetEnumerator()
        {
            // Yields Guid/PropertySet pairs, unlike the public GetEnumerator.
            Dictionary<Guid, PropertySet>.Enumerator retVal = mPropertySets.GetEnumerator();
            return retVal;
        }

        /// <summary>
        /// Returns an enumerator over the PropertySets contained in the Dictionary.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<PropertySet> GetEnumerator()
        {
            // A foreach over a PropertySets-typed variable binds to this public method and yields
            // only PropertySet values. Code going through the IEnumerable interfaces gets
            // key/value pairs instead.
            IEnumerator<PropertySet> retVal = mPropertySets.Values.GetEnumerator();
            return retVal;
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration yields boxed KeyValuePair entries.
            IEnumerator retVal = mPropertySets.GetEnumerator();   
			return retVal;
        }

        #endregion

        private Dictionary<Guid, PropertySet> mPropertySets;
    }
}
