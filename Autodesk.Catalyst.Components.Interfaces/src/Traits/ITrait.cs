using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// A typed value that an ITraitOwner holds, and that trait layers override per layer.
	/// </summary>
	public interface ITrait : IStorageObject, IStorageObjectCloneable
	{
		/// <summary>
		/// The owner whose value this trait is (may be null).
		/// </summary>
		ITraitOwner Owner
		{
			get;
		}

		ITraitType Type
		{
			get;
		}

		/// <summary>
		/// The value of the owner's own trait of the same type.
		/// </summary>
		object OriginalValue
		{
			get;
		}

		object Value
		{
			get;
			set;
		}

		/// <summary>
		/// The value seen through the owner's trait system, when it is activation enabled.
		/// </summary>
		object ActiveValue
		{
			get;
			set;
		}

		/// <summary>
		/// The layer that holds this trait (may be null).
		/// </summary>
		TraitLayer Parent
		{
			get;
			set;
		}

		ITrait Clone();

		ITrait Clone(ITraitOwner newOwner);

		void Restore();
	}

	/// <summary>
	/// An object that holds traits and is told when one of them changes.
	/// </summary>
	public interface ITraitOwner : IStorageObject
	{
		/// <summary>
		/// The owner's own traits, one per trait type.
		/// </summary>
		TraitDictionary Traits
		{
			get;
		}

		/// <summary>
		/// The trait system whose layers override the owner's traits.
		/// </summary>
		TraitSystem TraitSystem
		{
			get;
		}

		/// <summary>
		/// Called before and after a trait of this owner changes its value.
		/// </summary>
		void OnTraitChanged(TraitChangedContext context);
	}

	/// <summary>
	/// The kind of a trait: traits of one owner are told apart by it.
	/// </summary>
	public interface ITraitType
	{
		string UniqueIdentifier
		{
			get;
		}

		/// <summary>
		/// The payload handling of traits of this type, or null when they carry none.
		/// </summary>
		ITraitTypePayloadSupport PayloadSupport
		{
			get;
		}

		/// <summary>
		/// A new trait between the two values, for parameter 0 (initial) to 1 (final).
		/// </summary>
		ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter);
	}

	/// <summary>
	/// A trait type whose traits carry a payload while they are in effect in a trait system: it is
	/// created when the trait comes into effect, updated when its value changes and deleted when it
	/// goes out of effect.
	/// </summary>
	public interface ITraitTypePayloadSupport
	{
		void CreatePayload(ITrait trait, out object payload);

		void UpdatePayload(ITrait originalTrait, ITrait newTrait, object originalPayload, out object newPayload);

		void DeletePayload(ITrait trait, object originalPayload);
	}
}
