/*
 * Carries the trait and the before/after timing of a trait-changed event, and derives from that
 * trait the layer and storage object where the change happened.
 */
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
    /// <summary>
    /// Use this context when Sending a changed trait event
    /// </summary>
    public class TraitChangedContext
    {
        private ITrait mTrait;
        private ValueChangedTiming mTiming = ValueChangedTiming.None;

        public TraitChangedContext()
            : this(null, ValueChangedTiming.None)
        {
        }

        public TraitChangedContext(ValueChangedTiming timing)
            : this(null, timing)
        {
        }

        public TraitChangedContext(ITrait trait, ValueChangedTiming timing)
        {
            mTrait = trait;
            mTiming = timing;
        }

        public ITrait Trait
        {
            get { return mTrait; }
            set { mTrait = value; }
        }

        public ValueChangedTiming Timing
        {
            get { return mTiming; }
            set { mTiming = value; }
        }

        /// <summary>
        /// Null when no trait is set; otherwise the layer that currently holds the trait.
        /// </summary>
        public TraitLayer FocusLayer
        {
            get
            {
                if (mTrait != null)
                    return mTrait.Parent;
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns true and fills context only when the trait has a parent layer whose Context is
        /// non-null; in every other case context is null and the result is false.
        /// </summary>
        public bool TryFocusContext(out IStorageObject context)
        {
            bool ret = false;
            context = null;
            if (FocusLayer != null && FocusLayer.Context != null)
            {
                context = FocusLayer.Context;
                ret = true;
            }
            return ret;
        }
    }
}
