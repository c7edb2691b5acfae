using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Framework.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager
{
    /// <summary>
    /// Collects the traits that the base comparer reports as added, changed or removed. Nothing
    /// here clears the lists, so reuse of one instance accumulates results.
    /// </summary>
    public class TraitSystemScopeEditComparer : TraitLayerStackComparer
    {
        List<ITrait> mTraitsAdded;
        List<ITrait> mTraitsChanged;
        List<ITrait> mTraitsRemoved;
        public TraitSystemScopeEditComparer() :
            base()
        {
            mTraitsAdded = new List<ITrait>();
            mTraitsChanged = new List<ITrait>();
            mTraitsRemoved = new List<ITrait>();
        }
        public List<ITrait> AddedTraits
        {
            get { return mTraitsAdded; }
        }
        public List<ITrait> ChangedTraits
        {
            get { return mTraitsChanged; }
        }
        public List<ITrait> RemovedTraits
        {
            get { return mTraitsRemoved; }
        }

        //Record that a trait was added
        public override void TraitAdded(ITrait initialTrait, ITrait finalTrait)
        {
            // Keeps the trait as it ends up, not the initial one.
            mTraitsAdded.Add(finalTrait);
        }
        /// Record that a trait's value was changed.
        public override void TraitChanged(Autodesk.Catalyst.Components.Interfaces.Traits.ITrait initialTrait, Autodesk.Catalyst.Components.Interfaces.Traits.ITrait finalTrait)
        {
            //If both traits are Null: no change
            if (initialTrait.Value == null && finalTrait.Value == null)
            {
                return;
            }
            //If one has a value and the other is Null here, record a change
            if(initialTrait.Value==null || finalTrait.Value==null)
            {
                mTraitsChanged.Add(finalTrait);
                return;
            }
            //If the values aren't the same record a change
            else if (!initialTrait.Value.Equals(finalTrait.Value))
            {
                // Uses the initial value's Equals, so boxed numbers compare by value and other
                // objects by whatever equality their type defines. The null checks above must come
                // first or this call would throw.
                mTraitsChanged.Add(finalTrait);
            }
        }
        /// Record that a trait was removed
        public override void TraitRemoved(Autodesk.Catalyst.Components.Interfaces.Traits.ITrait initialTrait, Autodesk.Catalyst.Components.Interfaces.Traits.ITrait finalTrait)
        {
            // Like the other hooks, this stores finalTrait rather than initialTrait.
            mTraitsRemoved.Add(finalTrait);
        }
    }
}
