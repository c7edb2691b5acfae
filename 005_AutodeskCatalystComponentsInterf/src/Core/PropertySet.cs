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
	public class PropertyCollection : IEnumerable<Property>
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

		public bool ContainsKey(string key)
		{
			return mProperties.ContainsKey(key);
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

		public bool Remove(string key)
		{
			return mProperties.Remove(key);
		}

		public IEnumerator<Property> GetEnumerator()
		{
			return mProperties.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mProperties.Values.GetEnumerator();
		}
	}
}
