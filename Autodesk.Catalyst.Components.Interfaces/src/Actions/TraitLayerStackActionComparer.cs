using System;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Actions;


namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
    /// <summary>
    /// TraitLayerStackActionComparer
    /// </summary>
    public class TraitLayerStackActionComparer : TraitLayerStackComparer
    {
        #region Private Data
        /// <summary>
        /// Collects one ActionTrait per trait that really differs. It is created once and never
        /// cleared here, so reusing the comparer for another comparison appends to the same list.
        /// </summary>
        private ActionTraits mActionTraits;
        #endregion Private Data

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public TraitLayerStackActionComparer()
        {
            mActionTraits = new ActionTraits();
        }

        #endregion Construction

        #region Public Properties
        /// <summary>
        /// Action traits.
        /// </summary>
        public ActionTraits ActionTraits
        {
            get
            {
                return mActionTraits;
            }
        }

        #endregion public Properties

        #region Overrides
        /// <summary>
        /// TraitAdded event handler.
        /// </summary>
        /// <param name="initialTrait">The ITrait object from the initial layer.</param>
        /// <param name="finalTrait">The ITrait object from the final layer.</param>
        public override void TraitAdded(ITrait initialTrait, ITrait finalTrait)
        {
            // Additions, changes and removals are all handled the same way. Whether the trait
            // existed before is judged only by comparing values.
            CollectActionTraits(initialTrait, finalTrait);
        }

        /// <summary>
        /// TraitChanged event handler.
        /// </summary>
        /// <param name="initialTrait">The ITrait object from the initial layer.</param>
        /// <param name="finalTrait">The ITrait object from the final layer.</param>
        public override void TraitChanged(ITrait initialTrait, ITrait finalTrait)
        {
            CollectActionTraits(initialTrait, finalTrait);
        }

        /// <summary>
        /// TraitRemoved event handler.
        /// </summary>
        /// <param name="initialTrait">The ITrait object from the initial layer.</param>
        /// <param name="finalTrait">The ITrait object from the final layer.</param>
        public override void TraitRemoved(ITrait initialTrait, ITrait finalTrait)
        {
            CollectActionTraits(initialTrait, finalTrait);
        }

        #endregion Overrides

        #region Private Method
        /// <summary>
        /// Adds an action only when the initial and final values differ both by Equals and by the
        /// element-wise array comparison. Both traits must be non-null, because their Value is read
        /// without checks.
        /// </summary>
        private void CollectActionTraits(ITrait initialTrait, ITrait finalTrait)
        {
            //aborting if action doesnt occur
            bool active = false;

            // Equals is called on the initial value, so the null case is tested first. Null to
            // null counts as no change; null to a value counts as a change.
            if (initialTrait.Value != null)
            {
                active = !initialTrait.Value.Equals(finalTrait.Value);
            }
            else active = (finalTrait.Value != null);					
				
            if (active)
			{
				// A second check for values that Equals sees as different but that have equal
				// contents, as arrays with the same elements do. If they match, no action is
				// recorded.
				active = !ActionTrait.CompareObjectAsArray(initialTrait.Value, finalTrait.Value);
			}

            if (active)
            {
                ActionTrait actionTrait = new ActionTrait(initialTrait, finalTrait);
                mActionTraits.Add(actionTrait);
            }
        }

        #endregion Private Method
    }
}
