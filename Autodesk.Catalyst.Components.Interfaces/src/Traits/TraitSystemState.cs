namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// A copy of the active layer of a trait system, that ActivateState can bring back later.
	/// </summary>
	public class TraitSystemState
	{
		private TraitLayer mState;

		public TraitSystemState(TraitSystem traitSystem)
		{
			TraitLayer active = traitSystem.ActiveTraitLayer;
			mState = (active == null) ? new TransientTraitLayer(traitSystem._StorageProvider) : active.TransientClone();
		}

		public TraitLayer State
		{
			get { return mState; }
		}
	}
}
