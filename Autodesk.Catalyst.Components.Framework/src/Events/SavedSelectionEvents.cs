/*
 * Announces changes to saved selection sets: a set being added, removed, activated, or refined,
 * and items being added to or removed from a set. All six events share the
 * SavedSelectionSetEventHandler type and subscribe through the base IncrementListeners and
 * DecrementListeners helpers. Each Fire method first requires a non-null context and Enabled being
 * true. It then copies the field into a local and invokes that copy only if it is non-null.
 * Set-level Fire methods take a SavedSelectionSetEventContext, while item-level ones take a
 * SavedSelectionEventContext.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public class SavedSelectionEvents
        : Events
    {
        public SavedSelectionEvents(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// The add accessor replaces the field with whatever IncrementListeners returns, so the
        /// stored delegate is never mutated in place.
        /// </summary>
        public event SavedSelectionSetEventHandler OnSavedSelectionAdded
        {
            add
            {
                mSavedSelectionAdded =
                    (SavedSelectionSetEventHandler)IncrementListeners(mSavedSelectionAdded, value);
            }

            remove
            {
                mSavedSelectionAdded =
                    (SavedSelectionSetEventHandler)DecrementListeners(mSavedSelectionAdded, value);
            }
        }

        public event SavedSelectionSetEventHandler OnSavedSelectionRemoved
        {
            add
            {
                mSavedSelectionRemoved =
                    (SavedSelectionSetEventHandler)IncrementListeners(mSavedSelectionRemoved, value);
            }

            remove
            {
                mSavedSelectionRemoved =
                    (SavedSelectionSetEventHandler)DecrementListeners(mSavedSelectionRemoved, value);
            }
        }

        public event SavedSelectionSetEventHandler OnSavedSelectionActivated
        {
            add
            {
                mSavedSelectionActivated =
                    (SavedSelectionSetEventHandler)IncrementListeners(mSavedSelectionActivated, value);
            }

            remove
            {
                mSavedSelectionActivated =
                    (SavedSelectionSetEventHandler)DecrementListeners(mSavedSelectionActivated, value);
            }
        }

        public event SavedSelectionSetEventHandler OnSavedSelectionItemAdded
        {
            add
            {
                mSavedSelectionItemAdded =
                    (SavedSelectionSetEventHandler)IncrementListeners(mSavedSelectionItemAdded, value);
            }

            remove
            {
                mSavedSelectionItemAdded =
                    (SavedSelectionSetEventHandler)DecrementListeners(mSavedSelectionItemAdded, value);
            }
        }

        public event SavedSelectionSetEventHandler OnSavedSelectionItemRemoved
        {
            add
            {
                mSavedSelectionItemRemoved =
                    (SavedSelectionSetEventHandler)IncrementListeners(mSavedSelectionItemRemoved, value);
            }

            remove
            {
                mSavedSelectionItemRemoved =
                    (SavedSelectionSetEventHandler)DecrementListeners(mSavedSelectionItemRemoved, value);
            }
        }

        /// <summary>
        /// Indentation differs from the neighbouring accessors, but the logic is the same: the
        /// helper's result replaces mSavedSelectionRefined.
        /// </summary>
        public event SavedSelectionSetEventHandler OnSavedSelectionRefined
        {
            add
            {
                mSavedSelectionRefined =
                   (SavedSelectionSetEventHandler)IncrementListeners(mSavedSelectionRefined, value);
            }

            remove
            {
                mSavedSelectionRefined =
                   (SavedSelectionSetEventHandler)DecrementListeners(mSavedSelectionRefined, value);
            }
        }

        /// <summary>
        /// A null context is rejected before any handler lookup, so handlers never receive null
        /// here. When disabled, the event is dropped without being queued.
        /// </summary>
        public void FireSavedSelectionAdded(SavedSelectionSetEventContext context)
        {
            if (context != null && Enabled == true)
            {
                // Reading the field once into a local means the null test and the invocation use
                // the same delegate. An unsubscribe that replaces the field in between cannot turn
                // the call into a null invocation.
                SavedSelectionSetEventHandler SavedSelectionAdded = mSavedSelectionAdded;
                if (SavedSelectionAdded != null)
                {
                    SavedSelectionAdded(context);
                }
            }
        }

        public void FireSavedSelectionRemoved(SavedSelectionSetEventContext context)
        {
            if (context != null && Enabled == true)
            {
                SavedSelectionSetEventHandler SavedSelectionRemoved = mSavedSelectionRemoved;
                if (SavedSelectionRemoved != null)
                {
                    SavedSelectionRemoved(context);
                }
            }
        }

        public void FireSavedSelectionActivated(SavedSelectionSetEventContext context)
        {
            if (context != null && Enabled == true)
            {
                SavedSelectionSetEventHandler SavedSelectionActivated = mSavedSelectionActivated;
                if (SavedSelectionActivated != null)
                {
                    SavedSelectionActivated(context);
                }
            }
        }

        /// <summary>
        /// Takes a SavedSelectionEventContext but invokes a SavedSelectionSetEventHandler. This
        /// compiles only because that context type converts to the handler's parameter type, so
        /// handlers may need to test which context kind they received.
        /// </summary>
        public void FireSavedSelectionItemAdded(SavedSelectionEventContext context)
        {
            if (context != null && Enabled == true)
            {
                SavedSelectionSetEventHandler SavedSelectionItemAdded = mSavedSelectionItemAdded;
                if (SavedSelectionItemAdded != null)
                {
                    SavedSelectionItemAdded(context);
                }
            }
        }

        public void FireSavedSelectionItemRemoved(SavedSelectionEventContext context)
        {
            if (context != null && Enabled == true)
            {
                SavedSelectionSetEventHandler SavedSelectionItemRemoved = mSavedSelectionItemRemoved;
                if (SavedSelectionItemRemoved != null)
                {
                    SavedSelectionItemRemoved(context);
                }
            }
        }

        /// <summary>
        /// Refinement is raised with the per-item context type, unlike add, remove and activate,
        /// which use the set-level context.
        /// </summary>
        public void FireSavedSelectionRefined(SavedSelectionEventContext context)
        {
            if (context != null && Enabled == true)
            {
                SavedSelectionSetEventHandler SavedSelectionRefined = mSavedSelectionRefined;
                if (SavedSelectionRefined != null)
                {
                    SavedSelectionRefined(context);
                }
            }
        }

        /// <summary>
        /// Empty override: toggling Enabled has no side effect in this class beyond the checks made
        /// in each Fire method.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// Fixed identifier for this event set, distinct from the other Events subclasses' strings.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-SavedSelection"; }
        }

        #region Private fields

        /// <summary>
        /// Six independent fields of one delegate type; each starts null and is touched only by its
        /// own accessors and Fire method.
        /// </summary>
        private SavedSelectionSetEventHandler mSavedSelectionAdded = null;
        private SavedSelectionSetEventHandler mSavedSelectionRemoved = null;
        private SavedSelectionSetEventHandler mSavedSelectionActivated = null;
        private SavedSelectionSetEventHandler mSavedSelectionItemAdded = null;
        private SavedSelectionSetEventHandler mSavedSelectionItemRemoved = null;
        private SavedSelectionSetEventHandler mSavedSelectionRefined = null;
        #endregion
    }
}
