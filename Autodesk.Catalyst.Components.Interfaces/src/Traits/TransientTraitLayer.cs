using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// A layer that only lives at run time: it holds traits without becoming their Parent, so it
	/// can cache or view the traits of other layers without taking them over. Never stored.
	/// </summary>
	public class TransientTraitLayer : TraitLayer
	{
		public TransientTraitLayer()
			: base(GlobalStorageProvider.Instance)
		{
		}

		public TransientTraitLayer(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		public TransientTraitLayer(IStorageProvider provider)
			: base(provider)
		{
		}

		public TransientTraitLayer(StorageObject context)
			: base(context)
		{
		}

		public TransientTraitLayer(TraitLayer traitLayer)
			: base(traitLayer)
		{
		}

		protected override TraitLayer newInstance()
		{
			return new TransientTraitLayer(_StorageProvider);
		}

		protected override void ReParent(ITrait trait)
		{
		}
	}

	/// <summary>
	/// The layer that TraitSystem.GetInterpolatedLayer fills with the traits between two states.
	/// </summary>
	public class InterpolatedTraitLayer : TraitLayer
	{
		public InterpolatedTraitLayer(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		public InterpolatedTraitLayer(IStorageProvider provider)
			: base(provider)
		{
		}

		protected override TraitLayer newInstance()
		{
			return new InterpolatedTraitLayer(_StorageProvider);
		}
	}
}
