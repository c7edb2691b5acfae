using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// A kind of action, and the trait types whose changes it shows.
	/// </summary>
	public abstract class ActionType
	{
		private string mUniqueIdentifier;
		private string mName;
		private List<ITraitType> mRegisteredTraitTypes = new List<ITraitType>();

		protected ActionType(string uniqueIdentifier, string name)
		{
			mUniqueIdentifier = uniqueIdentifier;
			mName = name;
		}

		public string UniqueIdentifier
		{
			get { return mUniqueIdentifier; }
		}

		public string Name
		{
			get { return mName; }
		}

		public IList<ITraitType> RegisteredTraitTypes
		{
			get { return mRegisteredTraitTypes; }
		}

		protected void RegisterTraitType(ITraitType traitType)
		{
			if (!mRegisteredTraitTypes.Contains(traitType))
			{
				mRegisteredTraitTypes.Add(traitType);
			}
		}

		/// <summary>
		/// A new action of this type for the owner.
		/// </summary>
		public abstract Action NewInstance(IActionOwner owner);

		/// <summary>
		/// A new action of this type for the owner, holding those of the changed traits that are
		/// the owner's.
		/// </summary>
		public virtual Action NewInstance(IActionOwner owner, ActionTraits actionTraits)
		{
			Action action = NewInstance(owner);
			if (action != null)
			{
				foreach (ActionTrait actionTrait in actionTraits)
				{
					if (actionTrait.ActionOwner == owner)
					{
						action.ActionTraits.Add(actionTrait);
					}
				}
			}
			return action;
		}
	}

	/// <summary>
	/// The registered action types.
	/// </summary>
	public class ActionTypes : List<ActionType>
	{
		public void Register(ActionType actionType)
		{
			if (!Contains(actionType))
			{
				Add(actionType);
			}
		}

		public void Unregister(ActionType actionType)
		{
			Remove(actionType);
		}
	}

	/// <summary>
	/// Builds the actions of the registered action types.
	/// </summary>
	public class ActionTypeFactory
	{
	}
}
