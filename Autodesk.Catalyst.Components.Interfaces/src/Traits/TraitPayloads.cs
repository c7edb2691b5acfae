using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// The payloads of the traits in effect in a trait system, one per owner and trait type.
	/// </summary>
	public class TraitPayloads
	{
		private Dictionary<KeyValuePair<ITraitOwner, string>, object> mPayloads = new Dictionary<KeyValuePair<ITraitOwner, string>, object>();

		private static KeyValuePair<ITraitOwner, string> KeyOf(ITrait trait)
		{
			return new KeyValuePair<ITraitOwner, string>(trait.Owner, trait.Type.UniqueIdentifier);
		}

		public bool TryGetPayload(ITrait trait, out object payload)
		{
			return mPayloads.TryGetValue(KeyOf(trait), out payload);
		}

		public void SetPayload(ITrait trait, object payload)
		{
			mPayloads[KeyOf(trait)] = payload;
		}

		public bool RemovePayload(ITrait trait)
		{
			return mPayloads.Remove(KeyOf(trait));
		}
	}
}
