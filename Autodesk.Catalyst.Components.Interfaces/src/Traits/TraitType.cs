namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// Base of the trait types. Two traits of one owner are the same trait when their types have the
	/// same UniqueIdentifier; a type carries no payload unless it overrides PayloadSupport.
	/// </summary>
	public class TraitType : ITraitType
	{
		private string mUniqueIdentifier;
		private string mName;

		public TraitType(string uniqueIdentifier, string name)
		{
			mUniqueIdentifier = uniqueIdentifier;
			mName = name;
		}

		public string UniqueIdentifier
		{
			get { return mUniqueIdentifier; }
		}

		/// <summary>
		/// Whether a style may give the value of traits of this type.
		/// </summary>
		public bool Styleable { get; set; }

		public string Name
		{
			get { return mName; }
		}

		public virtual ITraitTypePayloadSupport PayloadSupport
		{
			get { return null; }
		}

		/// <summary>
		/// A value that cannot be blended steps: the initial value holds until the parameter reaches
		/// 1. A missing side gives a clone of the other, and two missing sides give null.
		/// </summary>
		public virtual ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
		{
			if (initialValue == null)
			{
				return (finalValue == null) ? null : finalValue.Clone();
			}

			if (finalValue == null || parameter < 1.0)
			{
				return initialValue.Clone();
			}

			return finalValue.Clone();
		}

		public override bool Equals(object obj)
		{
			ITraitType other = obj as ITraitType;
			return (other != null) && (other.UniqueIdentifier == mUniqueIdentifier);
		}

		public override int GetHashCode()
		{
			return (mUniqueIdentifier == null) ? 0 : mUniqueIdentifier.GetHashCode();
		}
	}
}
