/*
 * Begin sets a flag to true, any added, changed or removed trait clears it, and Continue returns
 * it so the caller can stop at the first difference.
 */
namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	public class TraitSystemEqualityStateComparer : TraitSystemStateComparer
	{
        #region Static
        internal static TraitSystemEqualityStateComparer gInstance = new TraitSystemEqualityStateComparer();
        #endregion

		// data members ////////////////////////////////////////////
		private bool mEqual = true;

        public TraitSystemEqualityStateComparer()
		{
		}

        public override void Begin(TraitPayloads payloads)
		{
			// The reset keeps a reused instance from carrying a false result over from an earlier
			// comparison.
			mEqual = true;
		}

        public override bool Continue()
		{
			return mEqual;
		}

        public override void TraitAdded(ITrait initialTrait, ITrait finalTrait)
		{
			mEqual = false;
		}

        public override void TraitChanged(ITrait initialTrait, ITrait finalTrait)
		{
			mEqual = false;
		}

        public override void TraitRemoved(ITrait initialTrait, ITrait finalTrait)
		{
			mEqual = false;
		}

        public override void End()
		{
			base.End();
		}

        /// <summary>
        /// True only if no trait was reported added, changed or removed since Begin.
        /// </summary>
        public bool Equal
		{
			get
			{
				return mEqual;
			}
		}
	}
}
