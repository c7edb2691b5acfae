using System;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork
{
    // ---------------------------------------------------------
    // Evaluator
    //
    // The activity performed by the network to transition from 
    // a dirtied state to a clean state. This class should merely
    // perform the activity and not deal with issues such as 
    // dirtying, topology construction, or event registration.
    //
    // Derived instances should perform their work during the 
    // resolve() methods, based on the dirty flags.
    // ---------------------------------------------------------
    public abstract class Evaluator : StorageObjectIdentified
    {
        //--------------------------------------------------------------------
        // Bind
        //
        // Bind an activity to a set of PathedStorageObjects to enable 
        // this activity to be performed, given the right dirty flags.
        //--------------------------------------------------------------------
        public abstract void Bind ();

        //--------------------------------------------------------------------
        // UnBind
        //
        // Disassociate an activity from its PathedStorageObjects so that the 
        // activity will not be dirtyable and resolveable.
        //--------------------------------------------------------------------
        public abstract void UnBind ();

        //--------------------------------------------------------------------
        // Dirty
        //
        // Mark this activity as dirty (possibly because some parameter of it
        // has changed), so that when a network evaluation is performed this 
        // activity's resolve() method will get perforned. This method only
        // marks the activity's internal dirty state, it does not performe any 
        // state transitions.
        //
        // Mirror the DirtyFlags associated with this activity on this object, so
        // that this activity will be resolved when the network transition is 
        // visited. This method DOES NOT iterate the upstream parents marking
        // them as dirty, that is the responsibility of the network manager.
        //--------------------------------------------------------------------
        public abstract void Dirty (EvaluationNetwork.DirtyFlags dirtyFlags, EventContextTiming eventTiming);

        //--------------------------------------------------------------------
        // Resolve
        //
        // Ask this object to perform its activity, here are the rules:
        //
        // The method should return true if the activity it performed, and
        // false otherwise, so that the network will know when it can stop
        // propagating an evaluation.
        //
        // Only perform this activity if the instance is Bound with dirty
        // flags set, otherwise return false (after clearing the dirty state).
        //--------------------------------------------------------------------
        public abstract bool Resolve ();

        //--------------------------------------------------------------------
        // Constructor for serialization ONLY
        //--------------------------------------------------------------------
        public Evaluator (IRegisteredTypeActivationContext ctx) : base (ctx)
        {
        }

        //--------------------------------------------------------------------
        // Constructor for constructing a "single step" evaluator
        //--------------------------------------------------------------------
        public Evaluator (IDocument document, PathedStorageObject evaluatee, PathedStorageObject evaluated)
            : base (document.StorageProvider)
        {
            // A new evaluator starts unbound and clean; Bind and Dirty must run before Resolve
            // does any work.
            mbIsBound = false;
            mbIsDirty = false;
            // Callers hand in plain storage paths (the arrowheads' and anchor points'): they are
            // taken as paths of identified objects.
            mEvaluated = evaluated as TypedPathedStorageObject<IStorageObjectIdentified> ?? new TypedPathedStorageObject<IStorageObjectIdentified>(evaluated);
            mEvaluatee = evaluatee as TypedPathedStorageObject<IStorageObjectIdentified> ?? new TypedPathedStorageObject<IStorageObjectIdentified>(evaluatee);
        }

        public virtual bool IsBound
        {
            get { return mbIsBound; }
            set { mbIsBound = value; }
        }

        public virtual bool IsDirty
        {
            get { return mbIsDirty; }
            set { mbIsDirty = value; }
        }

        public virtual PathedStorageObject Evaluatee
        {
            get { return mEvaluatee; }
        }

        public virtual PathedStorageObject Evaluated
        {
            get
            {
                // Reports null once the evaluated object is gone, so callers see a dead link as
                // null rather than as a path to nothing.
                if (mEvaluated.Object == null)
                {
                    return null;
                }
                else
                {
                    return mEvaluated;
                }
            }
        }

        //--------------------------------------------------------------------
        // Serialization methods
        //--------------------------------------------------------------------
        public override void Load (IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;

            // Only version 0 is read; any other version leaves the fields at their defaults
            // (unbound, clean, no links).
            if (version == 0UL)
            {
                // The base state is read inside its own named scope, in the same order Save writes
                // it; the two methods must stay in step.
                context.CurrentStream.PushBase ("StorageObjectIdentified");
                base.Load (context);
                context.CurrentStream.PopBase ();

                // Bound and dirty flags persist, so a document can reopen with evaluations still
                // pending.
                context.CurrentStream.LoadBoolean ("IsBound", out mbIsBound);
                context.CurrentStream.LoadBoolean ("IsDirty", out mbIsDirty);
                context.CurrentStream.LoadPathedObject<IStorageObjectIdentified> ("Evaluatee", out mEvaluatee);
                context.CurrentStream.LoadPathedObject<IStorageObjectIdentified> ("Evaluated", out mEvaluated);
            }
        }

        public override void Save (IStorageContext context)
        {
            // Field order and names must match Load exactly; renaming a key makes stored documents
            // unreadable.
            context.CurrentStream.PushBase ("StorageObjectIdentified");
            base.Save (context);
            context.CurrentStream.PopBase ();

            context.CurrentStream.SaveBoolean ("IsBound", mbIsBound);
            context.CurrentStream.SaveBoolean ("IsDirty", mbIsDirty);
            context.CurrentStream.SavePathedObject<IStorageObjectIdentified> ("Evaluatee", mEvaluatee);
            context.CurrentStream.SavePathedObject<IStorageObjectIdentified> ("Evaluated", mEvaluated);
        }

        private bool mbIsBound;
        private bool mbIsDirty;
        private TypedPathedStorageObject<IStorageObjectIdentified> mEvaluated;
        private TypedPathedStorageObject<IStorageObjectIdentified> mEvaluatee;
    }
}
