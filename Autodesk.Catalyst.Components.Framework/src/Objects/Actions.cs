using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Ordered list of Action handles for one Transition, with its own TraitActions; enumeration
    /// yields Actions in insertion order.
    /// </summary>
    public class Actions : StorageObject, IEnumerable<Action>
    {
        private StorageObjectHandle<Transition> mTransition;
        private StorageObjectHandle<TraitActions> mTraitActions;
        /// <summary>
        /// Starts empty so Count and enumeration work before any AddAction or Load; Load replaces
        /// this list.
        /// </summary>
        private LinkedList<StorageObjectHandle<Action>> mSavedActions = new LinkedList<StorageObjectHandle<Action>>();

        /// <summary>
        ///  Constructs an Actions object from a registered type context.
        /// </summary>
        /// <param name="context">The registered type context.</param>
        public Actions(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Constructs an Actions object with the input parameters.
        /// </summary>
        /// <param name="transition">the Transition object.</param>
        public Actions(Transition transition)
            : base(transition._StorageProvider)
        {
            // The trait is created in the transition's storage provider, so both persist in the
            // same storage.
            mTransition = transition;
            mTraitActions = new TraitActions(_StorageProvider);
        }

        /// <summary>
        /// read-only property of the count  of the actions
        /// </summary>
        public int Count
        {
            get { return mSavedActions.Count; }
        }

        /// <summary>
        /// Add an Action object in the collection.
        /// </summary>
        /// <param name="action">the Action object</param>
        public void AddAction(Action action)
        {
            // Appends at the end with no duplicate check, so the same Action can appear twice.
            mSavedActions.AddLast(action);
        }

        /// <summary>
        /// Remove an Action object in the collection.
        /// </summary>
        /// <param name="action">the Action object</param>
        public bool RemoveAction(Action action)
        {
            bool result = false;
            // Removes only the first matching handle; returns false when the action is not in the
            // list.
            result = mSavedActions.Remove(action);
            return result;
        }

        /// <summary>
        /// Save the content of this Actions object to a persistent storage.
        /// </summary>
        /// <param name="context">The Storage context.</param>
        public override void Save(IStorageContext context)
        {
            // Base fields go in their own "StorageObject" section; Load must push and pop in the
            // same order.
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The keys "SavedActions" and "TraitActions" must match Load, or stored documents will
            // not read back.
            context.CurrentStream.SaveLinkedListHandles("SavedActions", mSavedActions);
            context.CurrentStream.SaveHandle("TraitActions", mTraitActions);
        }

        /// <summary>
        /// Load the content of this Actions object from a persistent storage.
        /// </summary>
        /// <param name="context">The Storage context.</param>
        public override void Load(IStorageContext context)
        {
            // Calling Load() on a StorageObject before it has been Save()ed at least once
            // will result in version number 0.
            ulong loadedVersion = context.CurrentObject.StorageObjectVersion;
            // Only version 0 is read; any other version leaves the fields as they were
            // constructed.
            if (0 == loadedVersion)
            {
                context.CurrentStream.PushBase("StorageObject");
                base.Load(context);
                context.CurrentStream.PopBase();

                // Replaces the list from the field initializer with the stored one.
                context.CurrentStream.LoadLinkedListHandles("SavedActions", out mSavedActions);
                context.CurrentStream.LoadHandle("TraitActions", out mTraitActions);
            }
        }

        /// <summary>
        /// Implements the IEnumerable GetEnumerator.
        /// </summary>
        /// <returns>The Enumerator</returns>
        public IEnumerator<Action> GetEnumerator()
        {
            // Wraps the handle enumerator so callers receive Action objects rather than handles.
            return new StorageObjectHandleEnumerator<Action>(mSavedActions.GetEnumerator());
        }

        /// <summary>
        /// Implements IEnumerable GetEnumerator.
        /// </summary>
        /// <returns>The Enumerator</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
