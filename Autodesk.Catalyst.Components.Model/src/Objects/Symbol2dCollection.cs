/*
 * Holds an ordered list of handles to Symbol2d objects for a ComponentDefinition, together with a
 * trait dictionary carrying a visibility trait and an optional handle to a graphics cache object.
 * An instance is built either by the storage activation constructor, which leaves the owner and
 * visibility unset until Load fills them in, or from a ComponentDefinition, which sets both at
 * once. Save and Load persist the owner, the symbol list, the cache handle and the visibility
 * trait under matching string keys.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects.ModelGeometries;
using Autodesk.Catalyst.Components.Shapes;

namespace Autodesk.Catalyst.Components.Model.Objects {
    public class Symbol2dCollection : StorageObject, ITraitOwner {
        private readonly TraitDictionary mTraits;
        /// <summary>
        /// Null means no graphics cache; the GraphicsCache getter then returns null instead of
        /// dereferencing a handle.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        protected StorageObjectHandle<ComponentDefinition> mOwner;
        /// <summary>
        /// Replaced wholesale by Load, so it is never read before Load when the object comes from
        /// storage.
        /// </summary>
        protected System.Collections.Generic.LinkedList<StorageObjectHandle<Symbol2d>> mSymbol2dCollection;
        private Traits.AnnotationTraits.VisibilityTrait mVisibility;

        /// <summary>
        /// Storage activation path: mOwner is null and mVisibility is not created here, since Load
        /// supplies both.
        /// </summary>
        public Symbol2dCollection(IRegisteredTypeActivationContext context) : base (context) {
            mOwner = null;
            mSymbol2dCollection = new LinkedList<StorageObjectHandle<Symbol2d>>();
            mTraits = new TraitDictionary(this);
        }

        /// <summary>
        /// Visibility starts as true and is added to mTraits so the trait system can find it
        /// through ITraitOwner.Traits.
        /// </summary>
        public Symbol2dCollection(ComponentDefinition componentDefinition) : base(componentDefinition._StorageProvider) {
            mOwner = componentDefinition;
            mSymbol2dCollection = new LinkedList<StorageObjectHandle<Symbol2d>>();
            mTraits = new TraitDictionary(this);
            mVisibility = new Traits.AnnotationTraits.VisibilityTrait(this, true);
            mTraits.Add(mVisibility);
        }

        public void Add(Symbol2d symbol) {

        }

        public void Remove(Symbol2d symbol) {

        }

        public Application Application {
            get { return Application.ApplicationInstance; }
        }

        public ModelDocument Document {
            // Needs mOwner to be set, either by the ComponentDefinition constructor or by Load.
            get { return mOwner.Target.Document; }
        }

        public ComponentDefinition Owner {
            get { return mOwner; }
        }

        #region ITraitOwner member functions

        void ITraitOwner.OnTraitChanged(TraitChangedContext context)
        {
        }

        TraitSystem ITraitOwner.TraitSystem
        {
            // Looked up on each access rather than stored in a field.
            get { return TraitSystem.GetTraitSystem(this); }
        }

        TraitDictionary ITraitOwner.Traits
        {
            get { return mTraits; }
        }

        #endregion

        #region StorageObject member functions

        public override void Save(IStorageContext context)
        {
            // Keys written here must match the keys Load reads back.
            context.CurrentStream.SaveHandle("ComponentDefinition", mOwner);
            context.CurrentStream.SaveLinkedListHandles("Symbols2d", mSymbol2dCollection);
            // Save the display node
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
            context.CurrentStream.SaveTrait("mVisibility", mVisibility);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.LoadHandle("ComponentDefinition", out mOwner);
            context.CurrentStream.LoadLinkedListHandles("Symbols2d", out mSymbol2dCollection);
            context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
            context.CurrentStream.LoadTrait("mVisibility", out mVisibility);
            // The activation constructor does not register a visibility trait, so the loaded one
            // is added here to make it reachable through the trait dictionary.
            mTraits.Add(mVisibility);
        }

        #endregion

        #region Graphics Members

        /// <summary>
        /// Returns the display node data.
        /// </summary>
        public virtual IStorageObject GraphicsCache
        {
            get
            {
                if (mGraphicsCache == null)
                {
                    return null;
                }

                return mGraphicsCache.Target;
            }
            set
            {
                // Assigning null drops the handle; if there is none already, nothing changes.
                if (value == null)
                {
                    if (mGraphicsCache == null)
                    {
                        return;
                    }

                    mGraphicsCache = null;
                }
                else
                {
                    // Assigning the object the handle already points at returns early, so no new
                    // handle is made; assigning a different object wraps it in a fresh handle.
                    if ((mGraphicsCache != null) && ReferenceEquals(mGraphicsCache.Target, value))
                    {
                        return;
                    }

                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                }
            }
        }

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return null; }
        }

        #endregion
    }
}
