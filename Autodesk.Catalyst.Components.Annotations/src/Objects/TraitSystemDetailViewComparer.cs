using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Annotations.Utility;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Compare two trait systems and determines which traits have been added, removed and changed.
    /// </summary>
    public class TraitSystemDetailViewComparer : TraitLayerStackComparer
    {
        /// <summary>
        /// Trait added comparison result.
        /// </summary>
        private List<ITrait> mTraitsAdded;

        /// <summary>
        /// Trait changed comparison result.
        /// </summary>
        private List<ITrait> mTraitsChanged;

        /// <summary>
        /// Trait removed comparison result.
        /// </summary>
        private List<ITrait> mTraitsRemoved;

        /// <summary>
        /// Should the comparator break once it finds a mismatch between traits.
        /// </summary>
        private bool mBreakOnFirstDifference;

        /// <summary>
        /// These traits will be filtered and not considered in the comparison between source and
        /// target.
        /// </summary>
        private List<ITrait> mFilterTraits;

        /// <summary>
        /// Initializes a new instance of the <see cref="TraitSystemDetailViewComparer"/> class.
        /// </summary>
        /// <param name="breakOnFirstDifference">
        /// Indicates if the comparator should break once it finds a mismatch between traits.
        /// If a break is performed, the results in this class might not contain all differences
        /// found between two trait systems.
        /// </param>
        public TraitSystemDetailViewComparer(bool breakOnFirstDifference = false)
        {
            // All three result lists are created empty, so HasDifference is false until a callback
            // adds a trait to one of them.
            mTraitsAdded = new List<ITrait>();
            mTraitsChanged = new List<ITrait>();
            mTraitsRemoved = new List<ITrait>();

            // With false, every difference is gathered. With true, Continue stops the comparison
            // once any list has an entry.
            mBreakOnFirstDifference = breakOnFirstDifference;
        }

        /// <summary>
        /// Gets a list of properties that were added during the comparisons. This list
        /// is going to contain objects that are part of the target system but missing from the
        /// source system.
        /// </summary>
        public List<ITrait> AddedTraits
        {
            get { return mTraitsAdded; }
        }

        /// <summary>
        /// Gets a list of properties that were changed during the comparisons.
        /// </summary>
        public List<ITrait> ChangedTraits
        {
            get { return mTraitsChanged; }
        }
        /// <summary>
        /// Gets a list of properties that were removed during the comparisons. This list
        /// is going to contain objects that are part of the source system but missing from the
        /// target system.
        /// </summary>
        public List<ITrait> RemovedTraits
        {
            get { return mTraitsRemoved; }
        }

        /// <summary>
        /// Gets if the two trait systems don't match.
        /// </summary>
        public bool HasDifference
        {
            // This is true as soon as any one of the three lists holds a trait.
            get { return AddedTraits.Count > 0 || ChangedTraits.Count > 0 || RemovedTraits.Count > 0; }
        }

        /// <summary>
        /// Sets a list of traits that are going to be filtered and not considered in the comparison
        /// between source and target.
        /// </summary>
        public List<ITrait> FilterTraits
        {
            // The filter can be left as null, and then no trait is filtered. Matching uses
            // List.Contains, which checks equality with finalTrait (initialTrait for a removed
            // trait).
            set { mFilterTraits = value; }
        }

        #region TraitLayerStackComparer methods

        /// <summary>
        /// Determines when to stop the comparison.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the comparison should proceed or <c>false</c> otherwise.
        /// </returns>
        public override bool Continue()
        {
            // With breaking turned off, the comparison always continues. With it on, the
            // comparison stops after the first trait that is recorded.
            return !mBreakOnFirstDifference || !HasDifference;
        }

        /// <summary>
        /// Called when a trait is added to the target during the comparison process.
        /// </summary>
        /// <param name="initialTrait">
        /// The source trait.
        /// </param>
        /// <param name="finalTrait">
        /// The target trait.
        /// </param>
        public override void TraitAdded(ITrait initialTrait, ITrait finalTrait)
        {
            // Don't compare traits that are in the filtered trait list.
            if (mFilterTraits != null && mFilterTraits.Contains(finalTrait))
            {
                // Filtered traits are never recorded, so they do not count toward HasDifference
                // and cannot stop the comparison early.
                return;
            }

            // This filters out all Detail View traits leaving only model properties.
            // Components are excluded from this comparison so they don't need filtering.
            if (DetailViewUtility.IsDetailViewTrait(finalTrait))
            {
                return;
            }

            // Only traits that pass both filters are recorded, and the recorded one is the target
            // trait.
            mTraitsAdded.Add(finalTrait);
        }

        /// <summary>
        /// Called when a trait is changed to the target during the comparison process.
        /// </summary>
        /// <param name="initialTrait">
        /// The source trait.
        /// </param>
        /// <param name="finalTrait">
        /// The target trait.
        /// </param>
        public override void TraitChanged(ITrait initialTrait, ITrait finalTrait)
        {
            // Don't compare traits that are in the filtered trait list.
            if (mFilterTraits != null && mFilterTraits.Contains(finalTrait))
            {
                return;
            }

            // This filters out all Detail View traits leaving only model properties.
            // Components are excluded from this comparison so they don't need filtering.
            if (DetailViewUtility.IsDetailViewTrait(finalTrait))
            {
                return;
            }

            // Handle trait absence.
            if (initialTrait.Value == null && finalTrait.Value == null)
            {
                // Both values are null, so the trait is absent on both sides and nothing has
                // changed.
                return;
            }
            // Handle trait absence
            if (initialTrait.Value == null || finalTrait.Value == null)
            {
                // Exactly one value is null, which counts as a change. This check also keeps the
                // Equals call below from running on a null value.
                mTraitsChanged.Add(finalTrait);
                return;
            }

            // This uses the value's own Equals, so value types and types that override Equals are
            // compared by content, and other types by reference.
            if (!initialTrait.Value.Equals(finalTrait.Value))
            {
                mTraitsChanged.Add(finalTrait);
            }
        }

        /// <summary>
        /// Called when a trait is removed from the target during the comparison process.
        /// </summary>
        /// <param name="initialTrait">
        /// The source trait.
        /// </param>
        /// <param name="finalTrait">
        /// The target trait.
        /// </param>
        public override void TraitRemoved(ITrait initialTrait, ITrait finalTrait)
        {
            // Don't compare traits that are in the filtered trait list.
            if (mFilterTraits != null && mFilterTraits.Contains(initialTrait))
            {
                return;
            }

            // This filters out all Detail View traits leaving only model properties.
            // Components are excluded from this comparison so they don't need filtering.
            if (DetailViewUtility.IsDetailViewTrait(initialTrait))
            {
                return;
            }

            // A removed trait is recorded as initialTrait, and the filters above are also checked
            // against initialTrait, not finalTrait.
            mTraitsRemoved.Add(initialTrait);
        }

        #endregion
    }
}
