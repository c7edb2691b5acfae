using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// A set of properties filed under a Guid in PropertySets.
	/// </summary>
	public class PropertySet
	{
		private Guid mKey;
		private PropertyCollection mProperties = new PropertyCollection();

		public PropertySet()
		{
		}

		public Guid Key
		{
			get { return mKey; }
			set { mKey = value; }
		}

		public PropertyCollection Properties
		{
			get { return mProperties; }
		}
	}

	/// <summary>
	/// The properties of a set, by key.
	/// </summary>
	public class PropertyCollection : IEnumerable<KeyValuePair<string, Property>>
	{
		private Dictionary<string, Property> mProperties = new Dictionary<string, Property>();

		public int Count
		{
			get { return mProperties.Count; }
		}

		public Dictionary<string, Property>.ValueCollection Values
		{
			get { return mProperties.Values; }
		}

		/// <summary>
		/// The property under the key, or null.
		/// </summary>
		public Property this[string key]
		{
			get
			{
				Property property;
				mProperties.TryGetValue(key, out property);
				return property;
			}
			set { mProperties[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return mProperties.ContainsKey(key);
		}

		/// <summary>
		/// Puts the property under its key; one already there stays unless overwrite is true.
		/// </summary>
		public void Add(Property property, bool overwrite)
		{
			if (overwrite || !mProperties.ContainsKey(property.Key))
			{
				mProperties[property.Key] = property;
			}
		}

		/// <summary>
		/// The property under the key, created when it is missing.
		/// </summary>
		public Property Obtain(string key)
		{
			Property property;
			if (!mProperties.TryGetValue(key, out property))
			{
				property = new Property();
				property.Key = key;
				mProperties.Add(key, property);
			}

			return property;
		}

		/// <summary>
		/// A new property under the key, in place of any there.
		/// </summary>
		public Property Add(string key)
		{
			Property property = new Property();
			property.Key = key;
			mProperties[key] = property;
			return property;
		}

		public bool Remove(string key)
		{
			return mProperties.Remove(key);
		}

		public IEnumerator<KeyValuePair<string, Property>> GetEnumerator()
		{
			return mProperties.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mProperties.GetEnumerator();
		}
	}
}
