using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
    /// <summary>
    /// This is an instance of a layered set of traits.  Traits are stored here into a dictionary of a trait and an optional Key which would be used by multi-valued stat objects.
    /// </summary>
    public abstract class TraitLayer : StorageObjectIdentified, IEnumerable<ITrait>
    {
        #region Data Members
        /// <summary>
        /// Factory used by Clone so a copy keeps the concrete layer type of the source.
        /// </summary>
        protected abstract TraitLayer newInstance();
        private Dictionary<TraitKey, ITrait> mDictionary;
        private StorageObjectHandle<TraitLayerStack> mInheritedTraitLayers;
        private StorageObjectHandle<StorageObject> mContext;
        /// <summary>
        /// Keyed by each supplement's own Context, so one context holds at most one supplement
        /// layer; null when there are none.
        /// </summary>
        private Dictionary<StorageObjectHandle<StorageObject>, StorageObjectHandle<TraitLayer>> mSupplements;
        /// <summary>
        /// Replaced with a new Guid on every change to the trait set, so callers can detect changes
        /// by comparing values, not by ordering.
        /// </summary>
        private Guid mVersion = Guid.Empty;

        #endregion

        #region Constructors
        /// <summary>
        /// Activation constructor for loading; the fields stay unset until Load fills them.
        /// </summary>
        public TraitLayer(IRegisteredTypeActivationContext context)
            : base(context)
        {

        }

        public TraitLayer(IStorageProvider provider)
            : base(provider)
        {
            this.mDictionary = new Dictionary<TraitKey, ITrait>();
            this.mInheritedTraitLayers = new TraitLayerStack(provider);
        }

        public TraitLayer(StorageObject context)
            : base(context._StorageProvider)
        {
            this.mDictionary = new Dictionary<TraitKey, ITrait>();
            this.mInheritedTraitLayers = new TraitLayerStack(context._StorageProvider);
            // The context is held through a storage handle rather than a direct reference.
            this.mContext = new StorageObjectHandle<StorageObject>(context);
        }

        public TraitLayer(TraitLayer traitLayer)
            : base(traitLayer._StorageProvider)
        {
            // Shallow copy: the new dictionary refers to the same trait instances as the source
            // layer.
            this.mDictionary = new Dictionary<TraitKey, ITrait>(traitLayer.mDictionary);
            this.mInheritedTraitLayers = new TraitLayerStack(traitLayer.mInheritedTraitLayers);
            this.mContext = traitLayer.mContext;

            // Supplements are shared rather than cloned, and any without a Context are dropped.
            if (traitLayer.mSupplements != null)
            {
                this.mSupplements = new Dictionary<StorageObjectHandle<StorageObject>, StorageObjectHandle<TraitLayer>>();
                foreach (TraitLayer supplement in traitLayer.SupplementsEnumerator)
                {
                    if (supplement.Context != null)
                    {
                        this.mSupplements.Add(supplement.Context, supplement);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns true if and only if the provided trait exists within the layer.  If true, the trait instance is retrieved outside of the return parameter.
        /// </summary>
        /// <param name="match">the trait instance or an equivalent instance to match.</param>
        /// <returns>true if and only if the trait has a valid state within the layer.</returns>
        public bool TryGetValue(ITrait match, out ITrait ret)
        {
            // The key includes the owner, the trait type and the context of the trait's Parent, so
            // a lookup only matches a trait whose Parent resolves to the same context.
            TraitKey key = TraitKey.GetKeyForTrait(match);
            return this.mDictionary.TryGetValue(key, out ret);
        }

       /// <summary>
        /// Replace the trait in this layer with the same type.  There may be additional transient or type specific restrictions that will not allow this layer with that trait.
        /// The base implementation will continue the replacement if possible and the Parent is not attached.
        /// </summary>
        /// <param name="trait">The value to replace in this layer.</param>
        public void Replace(ITrait trait)
        {
			// If we are marked for global storage, we should adhere to the layer's storage provider.
			// likewise, the layer may be global, but the trait needs to be with it!
            if (trait.StorageProvider == GlobalStorageProvider.Instance || this._StorageProvider != GlobalStorageProvider.Instance)
            {
                // A trait in global storage moves to this layer's provider; when the layer itself
                // is global, a trait from another provider keeps its own.
                trait.StorageProvider = this._StorageProvider;
            }

            // Must run before the key is built, because the key hashes the context of the trait's
            // Parent.
            this.ReParent(trait);
            TraitKey key = TraitKey.GetKeyForTrait(trait);
            
            ITrait oldValue = null;
            if (this.mDictionary.TryGetValue(key, out oldValue))
            {
                if (oldValue != null && !object.ReferenceEquals(oldValue, trait))
                {
                    // The displaced trait is detached so it no longer points back at this layer.
                    oldValue.Parent = null;
                }
            }

            this.mDictionary[key] = trait;
        	this.mVersion = Guid.NewGuid();
        }

        /// <summary>
        /// Retrieve a clone of this TraitLayer.
        /// </summary>
        /// <returns>
        /// A clone of this TraitLayer that is marked transient and only usable during run time.
        /// </returns>
        public TraitLayer TransientClone()
        {
            // Always a TransientTraitLayer, whatever the concrete type of this layer.
            TraitLayer ret = new TransientTraitLayer(this._StorageProvider);
            ret.mContext = this.mContext;

            foreach (KeyValuePair<TraitKey, ITrait> i in this.mDictionary)
            {
                if (i.Value == null)
                {
                    // Null entries stay as null placeholders, keyed by a clone of the key trait
                    // rather than by the stored value.
                    ret.AddNull(i.Key.Trait);
                }
                else
                {
                    ret.Add(i.Value.Clone());
                }
            }

            foreach (TraitLayer supplement in SupplementsEnumerator)
            {
                ret.SetSupplement(supplement.Clone());
            }

            return ret;
        }

        private delegate void CopySingleSupplement(TraitLayer sourceSupplement, TraitLayer targetSupplement);
        /// <summary>
        /// Supplements with no Context are skipped; copyFunc gets null as the target when the other
        /// layer has no supplement for that context.
        /// </summary>
        private void _CopySupplementsUtil(TraitLayer other, CopySingleSupplement copyFunc)
        {
            foreach (TraitLayer supplement in SupplementsEnumerator)
            {
                if (supplement.Context == null)
                {
                    continue;
                }

                TraitLayer targetSupplement = other.SupplementFor(supplement.Context);
                copyFunc(supplement, targetSupplement);
            }
        }

        public void CopyOver(TraitLayer dest)
        {
            foreach (KeyValuePair<TraitKey, ITrait> i in this.mDictionary)
            {
                // Fetches the destination-side trait of the same type from the owner, only to pass
                // it in the change notification.
                ITrait destTrait = i.Key.Trait.Owner.Traits[i.Key.Trait.Type];
                TraitChangedContext context = new TraitChangedContext(destTrait, ValueChangedTiming.Before);
                // The owner gets a Before and an After notification around each single trait
                // change, both with the same context object.
                i.Key.Trait.Owner.OnTraitChanged(context);

                if (i.Value == null)
                {
                    // This is to cover null traits, which don't exist in the parent and, in fact, cause exceptions
                    dest.Remove(i.Key.Trait);
                }
                else
                {
                    dest.Replace(i.Value.Clone());
                }

                context.Timing = ValueChangedTiming.After;
                i.Key.Trait.Owner.OnTraitChanged(context);
            }

            _CopySupplementsUtil(dest, delegate(TraitLayer supplement, TraitLayer targetSupplement)
            {
                if (targetSupplement == null)
                {
                    // A missing target supplement is created as an empty clone, so it keeps this
                    // supplement's type and context but none of its traits.
                    targetSupplement = supplement.Clone();
                    targetSupplement.mDictionary.Clear();
                    dest.SetSupplement(targetSupplement);
                }

                supplement.CopyOver(targetSupplement);
            });
        }

        /// <summary>
        /// When set, CopyTo adds the source trait instances themselves, and Add re-parents them
        /// into the target layer.
        /// </summary>
        private bool mSuppressClone;

        public bool SuppressClone
        {
            set 
            {
                this.mSuppressClone = value; 
            }
        }
		/// <summary>
        /// A faster deep copy of this trait layer into the destination trait layer.
        /// </summary>
        /// <param name="other">The trait layer to merge into.</param>
        public void CopyTo(TraitLayer other)
        {
			// TransientTraitLayer caches the traits so that if this instance is modified while we enumerate across it, then 
			// it isn't harmful.
            TransientTraitLayer tempLayer = new TransientTraitLayer(this);
            foreach (ITrait i in tempLayer)
            {
                if (i == null)
                {
                    // Null placeholders are not carried over by CopyTo.
                    continue;
                }

                if (this.mSuppressClone)
                {
                    other.Add(i);
                }
                else
                {
                    other.Add(i.Clone());
                }
            }

            _CopySupplementsUtil(other, delegate(TraitLayer supplement, TraitLayer targetSupplement)
            {
                if(targetSupplement == null)
                {
                    // A new supplement is cloned whole, which already copies its traits, so no
                    // recursive copy follows.
                    other.SetSupplement(supplement.Clone());
                    return;
                }

                supplement.CopyTo(targetSupplement);
            });
        }

		/// <summary>
		/// Does a trait level deep copy of one layer to another.
		/// </summary>
		/// <param name="ownerInThisLayer">The owner in this layer.</param>
		/// <param name="ownerInOtherLayer">The owner in other layer.</param>
		/// <param name="otherLayer">The other layer.</param>
        public void CopyTo(ITraitOwner ownerInThisLayer, ITraitOwner ownerInOtherLayer, TraitLayer otherLayer)
        {
			// TransientTraitLayer caches the traits so that if this instance is modified while we enumerate across it, then 
			// it isn't harmful.
            TransientTraitLayer temp = new TransientTraitLayer(this);
            foreach (ITrait i in temp)
            {
                if (i == null)
                {
                    continue;
                }

                // Only traits owned by ownerInThisLayer are copied; the clones are bound to
                // ownerInOtherLayer.
                if (ownerInThisLayer == i.Owner)
                {
                    ITrait clonedTrait = i.Clone(ownerInOtherLayer);
                    otherLayer.Add(clonedTrait);
                }
            }

            _CopySupplementsUtil(otherLayer, delegate(TraitLayer supplement, TraitLayer targetSupplement)
            {
                if (targetSupplement == null)
                {
                    targetSupplement = supplement.Clone();
                    targetSupplement.mDictionary.Clear();
                    otherLayer.SetSupplement(targetSupplement);
                }

                supplement.CopyTo(ownerInThisLayer, ownerInOtherLayer, targetSupplement);
            });
        }

		/// <summary>
		/// A faster shallow copy of this trait layer into the destination (merge) layer.  This does not clone the type values or add the instance to
		/// a parent or layer.
		/// </summary>
		/// <param name="other">The trait layer to merge into.</param>
        public void MergeTo(TraitLayer other)
        {
			// TransientTraitLayer caches the traits so that if this instance is modified while we enumerate across it, then 
			// it isn't harmful.
            TransientTraitLayer tempLayer = new TransientTraitLayer(this);
            foreach (ITrait i in tempLayer)
            {
                if (i == null)
                {
                    continue;
                }

                // Add re-parents the same instance, so after the merge the trait belongs to the
                // target layer.
                other.Add(i);
            }

            _CopySupplementsUtil(other, delegate(TraitLayer supplement, TraitLayer targetSupplement)
            {
                if (targetSupplement == null)
                {
                    // The supplement object itself is attached to the target, so both layers now
                    // share it.
                    other.SetSupplement(supplement);
                    return;
                }

                supplement.MergeTo(targetSupplement);
            });
        }

        public void AddNull(ITrait trait)
        {
            ITrait clone = trait.Clone();
            ReParent(clone);

            TraitKey key = TraitKey.GetKeyForTrait(clone);
            // Dictionary.Add throws if the key already exists, whether its value is null or a
            // trait.
            this.mDictionary.Add(key, null);
			this.mVersion = Guid.NewGuid();
        }

        #region Inherited Trait Layers
        /// <summary>
        /// Gets the inherited trait layers.
        /// </summary>
        public TraitLayerStack InheritedTraitLayers
        {
            get
            {
                return this.mInheritedTraitLayers;
            }
        }
        #endregion
        #region Context

        /// <summary>
        /// Returns the optional context object of this layer, which may be a point to the master, the stat object that owns this layer or a side channel of information (chance dice, random value, etc).
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        public StorageObject Context
        {
            get
            {
                if (this.mContext != null)
                {
                    return this.mContext.Target;
                }

                return null;
            }
        }

        #endregion

        #region Supplements

        /// <summary>
        /// Returns the supplementing layer for the provided context, or null.
        /// </summary>
        /// <param name="context">
        /// The context of the supplement layer.
        /// </param>
        /// <returns>
        /// If a supplement layer exists for the provided context then it is returned.
        /// </returns>
        public TraitLayer SupplementFor(StorageObject context)
        {
            TraitLayer ret = null;

            StorageObjectHandle<TraitLayer> tempLayer = null;
            if (this.mSupplements != null && context != null && this.mSupplements.TryGetValue(context, out tempLayer))
            {
                ret = tempLayer;
            }

            return ret;
        }

        /// <summary>
        /// Sets the supplementing layer.
        /// </summary>
        /// <param name='supplement'>
        /// If supplement is not <c>null</c> then it must contain a valid Context to be used.
        /// If the Context is null then the supplement will not be set.
        /// </param>
        public void SetSupplement(TraitLayer supplement)
        {
            if (supplement.Context == null)
            {
                return;
            }

            if (this.mSupplements == null)
            {
                this.mSupplements = new Dictionary<StorageObjectHandle<StorageObject>, StorageObjectHandle<TraitLayer>>();
            }

            // Overwrites any supplement already stored for the same context.
            this.mSupplements[supplement.Context] = supplement;
        }

        /// <summary>
        /// Removes the supplement for the provided context.
        /// </summary>
        /// <param name="supplement">The supplement layer.</param>
        public void RemoveSupplement(TraitLayer supplement)
        {
            if (supplement.Context != null && this.mSupplements != null)
            {
                this.mSupplements.Remove(supplement.Context);

                if (this.mSupplements.Count == 0)
                {
                    // Reset to null when empty so the "no supplements" case is the same as a layer
                    // that never had any.
                    this.mSupplements = null;
                }
            }
        }

        /// <summary>
        /// Acts as its own enumerator, so each instance can be enumerated only once; the property
        /// below makes a new one on every read.
        /// </summary>
        private class SupplementEnumerable 
			: System.Collections.Generic.IEnumerable<TraitLayer>
			, System.Collections.Generic.IEnumerator<TraitLayer>
        {
            private System.Collections.Generic.IEnumerator<StorageObjectHandle<TraitLayer>> _wrapped;
            public SupplementEnumerable(System.Collections.Generic.IEnumerator<StorageObjectHandle<TraitLayer>> toWrap)
            {
                this._wrapped = toWrap;
            }
            public System.Collections.Generic.IEnumerator<TraitLayer> GetEnumerator()
            {
                return this;
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this;
            }
            public TraitLayer Current 
			{ 
				get 
				{
					if (this._wrapped != null)
					{
						// Resolves each handle to its target layer as it is read.
						return this._wrapped.Current.Target;
					}
					else
					{
						return null;
					}
				} 
			}
            public void Dispose()
            {
            }
            object System.Collections.IEnumerator.Current 
			{
				get 
				{
					return this.Current;
				}
			}
            public bool MoveNext()
            {
                bool ret = false;
                if (this._wrapped != null)
                {
                    ret = this._wrapped.MoveNext();
                }

                return ret;
            }
            public void Reset()
            {
                if (this._wrapped != null)
                {
                    this._wrapped.Reset();
                }
            }
        }

        public System.Collections.Generic.IEnumerable<TraitLayer> SupplementsEnumerator
        {
            get
            {
                if (this.mSupplements != null)
                {
                    return new SupplementEnumerable(this.mSupplements.Values.GetEnumerator());
                }

                return new SupplementEnumerable(null);
            }
        }
        #endregion

        #region Cloning

        public virtual TraitLayer Clone()
        {
            TraitLayer ret = newInstance();
            ret.mContext = this.mContext;
            // Context is set before CopyTo so that re-parented traits hash against the same
            // context as the source.
            CopyTo(ret);
            return ret;
        }

        #endregion

        public override void Save(IStorageContext context)
        {
            // The base state is saved inside a pushed base section, and Load must read it back the
            // same way.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveDictionaryBaseValue("Traits", this.mDictionary);
            context.CurrentStream.SaveHandle("InheritedLayers", this.mInheritedTraitLayers);
            context.CurrentStream.SaveHandle("Context", this.mContext);
            context.CurrentStream.SaveDictionaryHandles("Supplements", this.mSupplements);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();
            // The version decides which fields are in the stream; Initial files have no Context or
            // Supplements, so those stay null.
            Globals.RegisteredTypeVersions.TraitLayer version = (Globals.RegisteredTypeVersions.TraitLayer)context.CurrentObject.StorageObjectVersion;

            switch (version)
            {
                case Globals.RegisteredTypeVersions.TraitLayer.Initial:
                    context.CurrentStream.LoadDictionaryBaseValue("Traits", out this.mDictionary);
                    context.CurrentStream.LoadHandle("InheritedLayers", out this.mInheritedTraitLayers);
                    break;
                case Globals.RegisteredTypeVersions.TraitLayer.ContextAndSupplements:
                    context.CurrentStream.LoadDictionaryBaseValue("Traits", out this.mDictionary);
                    context.CurrentStream.LoadHandle("InheritedLayers", out this.mInheritedTraitLayers);
                    context.CurrentStream.LoadHandle("Context", out this.mContext);
                    context.CurrentStream.LoadDictionaryHandles("Supplements", out this.mSupplements);
                    break;
            }

            // Workaround for bad file data: traits whose owner is missing, invalid or not in a
            // normal state are removed after loading.  This does not fix the data itself.

            List<TraitKey> orphanedTraits = new List<TraitKey>();
            
            foreach (KeyValuePair<TraitKey, ITrait> pair in this.mDictionary)
            {
                StorageObject so = pair.Key.Trait.Owner as StorageObject;
                // A trait whose owner is invalid or not in the None state is dropped; such a key
                // may be listed twice, and the second Remove does nothing.
                if (so != null && so._IsValid == false)

                {
                    orphanedTraits.Add(pair.Key);
                }

                if ((pair.Key.Trait.Owner == null) || (pair.Key.Trait.Owner.State != StorageObjectStates.None))
                {
                    orphanedTraits.Add(pair.Key);
                }
            }

            if (orphanedTraits.Count > 0 && Components.Core.Utility.ApplicationInformation.UsingFileValidation)
            {
                System.Windows.Forms.MessageBox.Show("Traits exist without trait owner, please check the file data and log a defect!!");
            }

            // Removal happens after the scan because a Dictionary cannot be changed while it is
            // enumerated.
            foreach (var pair in orphanedTraits)
            {
                mDictionary.Remove(pair);
            }
        }

        /// <summary>
        /// The number of traits in this layer.
        /// </summary>
        public int Count
        {
            get
            {
                return mDictionary.Count;
            }
        }

        /// <summary>
        /// Reparent the parameter trait to the TraitLayer.  This is an extensibility point.
        /// </summary>
        /// <param name="trait">Parameter ITrait</param>
        protected virtual void ReParent(ITrait trait)
        {
            trait.Parent = this;
        }

        /// <summary>
        /// Add a trait to this layer.  This may replace any existing trait of the same type.
        /// </summary>
        /// <param name="prop">The value to store.</param>
        public void Add(ITrait prop)
        {
			// If we are marked for global storage, we should adhere to the layer's storage provider.
			// likewise, the layer may be global, but the trait needs to be with it!
            if (prop.StorageProvider == GlobalStorageProvider.Instance || this._StorageProvider != GlobalStorageProvider.Instance)
            {
                prop.StorageProvider = this._StorageProvider;
            }

            ReParent(prop);
            TraitKey key = TraitKey.GetKeyForTrait(prop);
            this.mDictionary[key] = prop;

            this.mVersion = Guid.NewGuid();
        }

        /// <summary>
        /// Remove all values
        /// </summary>
        public void Clear()
        {
            this.mDictionary.Clear();
            this.mVersion = Guid.NewGuid();
        }

        /// <summary>
        /// Returns true if the instance of the same type or the same type exists in this TraitLayer.
        /// </summary>
        /// <param name="prop">A type to test.</param>
        /// <returns>true if it exists.</returns>
        public bool Contains(ITrait prop)
        {
            TraitKey key = TraitKey.GetKeyForTrait(prop);
            return this.mDictionary.ContainsKey(key);
        }

        /// <summary>
        /// Remove any trait of the same type as the parameter. 
        /// </summary>
        /// <param name="prop">The parameter type.</param>
        /// <returns>true if it was removed.</returns>
        public bool Remove(ITrait prop)
        {
            TraitKey key = TraitKey.GetKeyForTrait(prop);
            bool removed = this.mDictionary.Remove(key);
            if (removed)
            {
                this.mVersion = Guid.NewGuid();
                // The caller's argument is detached, which may not be the instance that was
                // stored.
                prop.Parent = null;
            }

            return removed;
        }

        /// <summary>
        /// Get an enumerator to enumerate over the traits contained in this layer.
        /// </summary>
        /// <returns>A non-generic iterator.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.mDictionary.Values.GetEnumerator();
        }
        public IEnumerator<ITrait> GetEnumerator()
        {
            return this.mDictionary.Values.GetEnumerator();
        }

        public Guid Version
        {
            get
            {
                return this.mVersion;
            }
        }
    }
}
