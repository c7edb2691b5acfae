using System;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// One action, stored as a handle back to its Transition plus a TraitAction holding its data.
    /// </summary>
    public class Action : StorageObject
    {
        private StorageObjectHandle<Transition> mTransition;
        private StorageObjectHandle<TraitAction> mTraitAction;

        /// <summary>
        ///  Constructs an Action object from a registered type context.
        /// </summary>
        /// <param name="context">The registered type context.</param>
        public Action(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Constructs an Action object with the input parameters.
        /// </summary>
        /// <param name="transition">the Transition object.</param>
        public Action(Transition transition)
            : base(transition._StorageProvider)
        {
            mTransition = transition;
            // Created in the transition's storage provider; DisplayName reads and writes through
            // this trait.
            mTraitAction = new TraitAction(_StorageProvider);
        }

        /// <summary>
        /// Gets or sets the display name of the object.
        /// </summary>
        public string DisplayName
        {
            // The name is not a field of Action; it lives on the TraitAction and is saved with it.
            get { return mTraitAction.Target.DisplayName; }
            set { mTraitAction.Target.DisplayName = value; }
        }

        /// <summary>
        /// Save the content of this Action to a persistent storage.
        /// </summary>
        /// <param name="context">The Storage context.</param>
        public override void Save(IStorageContext context)
        {
            // Base fields go in a "StorageObject" section; Load pushes and pops in the same order.
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The keys "Transition" and "TraitAction" must match the names Load reads.
            context.CurrentStream.SaveHandle("Transition", mTransition);
            context.CurrentStream.SaveHandle("TraitAction", mTraitAction);
        }

        /// <summary>
        /// Load the content of this Action from a persistent storage.
        /// </summary>
        /// <param name="context">The Storage context.</param>
        public override void Load(IStorageContext context)
        {
            // Calling Load() on a StorageObject before it has been Save()ed at least once
            // will result in version number 0.
            ulong loadedVersion = context.CurrentObject.StorageObjectVersion;
            // Only version 0 is read; other versions leave both handles as they are.
            if (0 == loadedVersion)
            {
                context.CurrentStream.PushBase("StorageObject");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadHandle("Transition", out mTransition);
                context.CurrentStream.LoadHandle("TraitAction", out mTraitAction);
            }
        }
    }
}
