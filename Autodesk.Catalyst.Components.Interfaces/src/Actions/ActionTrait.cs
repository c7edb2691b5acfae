using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// One changed trait: its value before and after the change.
	/// </summary>
	public class ActionTrait
	{
		private ITrait mPreviousTrait;
		private ITrait mCurrentTrait;

		public ActionTrait(ITrait previousTrait, ITrait currentTrait)
		{
			mPreviousTrait = previousTrait;
			mCurrentTrait = currentTrait;
		}

		public ITrait PreviousTrait
		{
			get { return mPreviousTrait; }
		}

		public ITrait CurrentTrait
		{
			get { return mCurrentTrait; }
		}

		/// <summary>
		/// The owner of the changed trait.
		/// </summary>
		public IActionOwner ActionOwner
		{
			get
			{
				ITrait trait = mCurrentTrait ?? mPreviousTrait;
				return (trait == null) ? null : trait.Owner as IActionOwner;
			}
		}

		public object CurrentValue
		{
			get { return (mCurrentTrait == null) ? null : mCurrentTrait.Value; }
		}

		/// <summary>
		/// True when both values are the same: equal, or both sequences (such as arrays) of equal
		/// items in the same order.
		/// </summary>
		public static bool CompareObjectAsArray(object first, object second)
		{
			if (Equals(first, second))
			{
				return true;
			}

			IEnumerable firstItems = first as IEnumerable;
			IEnumerable secondItems = second as IEnumerable;
			if (firstItems == null || secondItems == null || first is string || second is string)
			{
				return false;
			}

			IEnumerator a = firstItems.GetEnumerator();
			IEnumerator b = secondItems.GetEnumerator();
			while (true)
			{
				bool hasA = a.MoveNext();
				bool hasB = b.MoveNext();
				if (hasA != hasB)
				{
					return false;
				}

				if (!hasA)
				{
					return true;
				}

				if (!CompareObjectAsArray(a.Current, b.Current))
				{
					return false;
				}
			}
		}
	}

	/// <summary>
	/// The changed traits that a comparison collected.
	/// </summary>
	public class ActionTraits : List<ActionTrait>
	{
	}
}
