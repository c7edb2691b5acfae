/*
 * Keeps a registry of action types plus a lookup from each trait type to the action type that
 * listed it, so a trait can be resolved to its action type; RegisterType and UnregisterType update
 * both structures together.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Traits;


namespace Autodesk.Catalyst.Components.Interfaces.Actions {
	public class ActionTypeManager {
		private ActionTypes mRegisteredActionTypes;
		private ActionTypeFactory mActionTypeFactory;
		private Dictionary<ITraitType, ActionType> mActionTypesByTraitType;

		public ActionTypeManager() {
			mRegisteredActionTypes = new ActionTypes();
			mActionTypeFactory = new ActionTypeFactory();
			mActionTypesByTraitType = new Dictionary<ITraitType, ActionType>();
		}

		public ActionTypes RegisteredActionTypes {
			get {
				return mRegisteredActionTypes;
			}
		}

		public ActionTypeFactory Factory {
			get {
				return mActionTypeFactory;
			}
		}

		public void RegisterType(ActionType actionType) {
			mRegisteredActionTypes.Register(actionType);

			foreach(ITraitType traitType in actionType.RegisteredTraitTypes) {
				mActionTypesByTraitType.ContainsKey(traitType);
				// Dictionary.Add throws ArgumentException if another action type already holds
				// this trait type, so a trait type maps to one action type at a time.
				mActionTypesByTraitType.Add(traitType, actionType);
			}
		}

		public void UnregisterType(ActionType actionType) {
			mRegisteredActionTypes.Unregister(actionType);

			foreach(ITraitType traitType in actionType.RegisteredTraitTypes) {
				// Removes by key alone, so the entry goes even if a different action type owns it.
				if(mActionTypesByTraitType.ContainsKey(traitType)) {
					mActionTypesByTraitType.Remove(traitType);
				}
			}
		}

		public bool IsRecognizedTrait(ITrait trait) {
			// A mapped trait type is rejected unless the trait's owner implements IActionOwner.
			return (mActionTypesByTraitType.ContainsKey(trait.Type) && trait.Owner is IActionOwner);
		}

		public ActionType Query(ITraitType traitType) {
			// An unmapped trait type gives null, not an exception.
			if(mActionTypesByTraitType.ContainsKey(traitType))
				return mActionTypesByTraitType[traitType];

			return null;
		}

		public ActionType Query(ITrait trait) {
			ITraitType traitType = trait.Type;

			return Query(traitType);
		}

	}
}
