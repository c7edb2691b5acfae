using System;

using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Names;
using static Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// Provides base class for all traits
	/// </summary>
	/// <typeparam name="T">The data type of the trait (i.e. UInt32 )</typeparam>
	public abstract class Trait<T> : StorageObject, ITrait
    {
        #region constructors
        protected internal Trait(IRegisteredTypeActivationContext context):base(context)
        {
        }

		/// <summary>
		/// Registers itself in the owner's dictionary only when no trait of the same Type is
		/// already there, so an existing trait is never replaced.
		/// </summary>
		protected Trait(ITraitOwner owner, T value) : base(owner.StorageProvider)
		{
            mOwner = new StorageObjectHandle<ITraitOwner>(owner);

			mValue = value;

			TraitDictionary lTraits = owner.Traits;
			if (false == lTraits.Contains(Type))
			{
				lTraits.Add(this);
			}
		}
		#endregion

        #region internal query methods

        /// <summary>
		/// Is this trait transient?
		/// </summary>
		private bool IsTransient
		{
			get
			{
                bool rTransient = false;
                if (Owner != null)
                {
                    // Any bit of the Transient flag in the owner's state makes the trait
                    // transient; a trait without an owner is never transient.
                    rTransient = (Owner.State & StorageObjectStates.Transient) > 0;
                }
                return rTransient;
            }
        }

        #endregion

        #region internal management methods
		/// <summary>
		/// Called by TraitDictionary to get and set the key cache.
		/// </summary>
		internal TraitKey KeyCache
		{
			get
			{
				return mKey;
			}
			set
			{
				mKey = value;
			}
		}

        #endregion

		#region public properties
		/// <summary>
		/// The ITraitOwner that contains this trait (may be null)
		/// </summary>
		public ITraitOwner Owner
		{
			get
			{
				return mOwner.Target;
			}
			set
			{
				mOwner.Target = value;
			}
		}

		/// <summary>
		/// The original value of the trait owner's trait of the same Type.  Meant for getting, do NOT set this property.
		/// </summary>
		public T OriginalValue
		{
			get
			{
				// Looks up the trait stored under this Type in the owner's dictionary, which may
				// be a different instance than this one. It needs a non-null Owner.
				return (T)Owner.Traits[this.Type].Value;
			}
		}

		/// <summary>
		/// The current value of the trait, call OriginalValue for the original value of the trait.  
		/// </summary>
        public T Value
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
            }
        }

        /// <summary>
        /// The value returned from the appropriate layer of the owner's TraitSystem's active state (if it has one).
        /// Or if no TraitSystem or TraitSystem is not in active mode, Value.
        /// </summary>
        public virtual T ActiveValue
        {
            get
            {
                TraitSystem ts = (Owner == null) ? null : Owner.TraitSystem;
                bool active = (ts != null && ((ts.Mode & TraitSystemModes.ActivationEnabled) > 0));
                if (active)
                {
                    // In activation mode the layered value from the trait system wins over the
                    // stored Value.
                    return ts.GetActiveTraitValue<T>(this).Value;
                }
                return Value;
            }

            set
            {
                TraitSystem ts = (Owner == null) ? null : Owner.TraitSystem;
                bool active = false;                                     // true when the trait system is activation enabled
                bool modifyRoot = true;                           // true when the trait system mode is to modify the root state
                bool transient = IsTransient;                           // Is the trait transient

                if (ts != null)
                {
                    active = (ts.Mode & TraitSystemModes.ActivationEnabled) > 0;
                    modifyRoot = (ts.Mode & TraitSystemModes.ModifyRoot) > 0;
                }
                if (ts != null)
                {
                    // Non-transient traits write a fresh copy holding the new value into the
                    // active state, while the stored value stays unchanged unless ModifyRoot is
                    // set.
                    if (active && !transient)
                    {
                        Trait<T> lTrait = this.newInstance();
                        lTrait.Value = value;
                        ts.SetActiveTraitValue(lTrait);
                    }
                }
                // The root value is written when there is no trait system, when ModifyRoot is set,
                // or when the trait is transient. The owner's change handler is called only when
                // there is an Owner.
                if (ts == null || modifyRoot || transient)
                {
                    // The same context object is sent twice, first with Before and then After, so
                    // handlers see both sides of the assignment.
                    ITraitOwner lOwner = Owner;
                    TraitChangedContext lValueChanging = new TraitChangedContext(this, ValueChangedTiming.Before);
                    if (lOwner != null)
                    {
                        lOwner.OnTraitChanged(lValueChanging);
                    }

                    Value = value;

                    lValueChanging.Timing = ValueChangedTiming.After;
                    if (lOwner != null)
                    {
                        lOwner.OnTraitChanged(lValueChanging);
                    }
                }
            }
        }
        #endregion

        #region ITrait Members

        /// <summary>
        /// Make a copy of this trait that is not attached to any owner.
        /// Upon return, the property Owner is null.
        /// </summary>
        /// <returns>the new trait</returns>
        public ITrait Clone()
        {
            // The copy keeps the parent layer but has no owner, matching the summary above.
            ITrait clone = newInstance();
            clone.Parent = this.Parent;
            clone.StorageProvider = this._StorageProvider;
            return clone;
        }

        /// <summary>
        /// Make a copy of this trait and attach it to the new owner.
        /// </summary>
        /// <returns>the new trait</returns>
        public ITrait Clone(ITraitOwner newOwner)
        {
            Trait<T> clone = newInstance();
            clone.Owner = newOwner;
            clone._StorageProvider = this._StorageProvider;
            // The copy is attached to the new owner, and the layer parent and cached key are
            // cleared so the key is rebuilt for the new place.
            clone.Parent = null;
            clone.mKey = null;
            return clone;
        }

        /// <summary>
        /// Restore the original value of this trait.
        /// </summary>
        public void Restore()
        {
            TraitSystem ts = (Owner == null) ? null : Owner.TraitSystem;
            bool active = (ts != null && ((ts.Mode & TraitSystemModes.ActivationEnabled) > 0));
            if (active)
            {
                // Only activation mode keeps a layered value to erase; otherwise Restore does
                // nothing.
                ts.EraseActiveTraitValue(this);  
            }
        }

        /// <summary>
        /// The ITraitLayer that is the parent of this trait (may be null)
        /// </summary>
		public TraitLayer Parent 
		{
			get 
			{
                if (mParent != null)
                {
                    return mParent.Target;
                }
                return null;
			}
			set 
			{
                if (value == null)
                {
                    mParent = null;
                }
                else if (mParent == null)
                {
                    mParent = new StorageObjectHandle<TraitLayer>(value);
                }
                else
                {
                    mParent.Target = value;
                }
                // The cached key depends on the parent, so any change of parent clears it.
                mKey = null;
			}
		}
		#endregion

        /// <summary>
        /// Allows value of Trait to be accessed implicitly
        /// </summary>
		public static implicit operator T( Trait<T> value )
		{
            // A null trait converts to default(T), for example 0 for UInt32, rather than throwing.
            if (value == null)
            {
                return default(T);
            }
            return value.ActiveValue;
		}

		#region IStorageObject Members
		public override void Save(IStorageContext context)
		{
            // The save order is Owner, Value, Parent, and Load reads them back in the same order.
            context.CurrentStream.SaveHandle<ITraitOwner>(@"Owner", mOwner);
			SaveValue(context);
            context.CurrentStream.SaveHandle(@"Parent", mParent);
        }

		public override void Load(IStorageContext context)
		{
			// Initial data has no Parent field. An unknown version matches no case and leaves the
			// fields untouched.
			switch((RegisteredTypeVersions.Trait)context.CurrentObject.StorageObjectVersion)
			{
				case RegisteredTypeVersions.Trait.Initial:
                    context.CurrentStream.LoadHandle<ITraitOwner>(@"Owner", out mOwner);
                    LoadValue(context);
					break;
				case RegisteredTypeVersions.Trait.TrackParent:
                    context.CurrentStream.LoadHandle<ITraitOwner>(@"Owner", out mOwner);
                    LoadValue(context);
					context.CurrentStream.LoadHandle<TraitLayer>(@"Parent",out mParent);
					break;
			}
		}

		protected virtual void SaveValue(IStorageContext context)
		{
            context.CurrentStream.SaveUnknownObject(@"Value", mValue);
		}

		protected virtual void LoadValue(IStorageContext context)
		{
            object value = null;
            context.CurrentStream.LoadUnknownObject(@"Value", out value);
            // Throws if the stored object is not a T.
            mValue = (T)value;
		}
		#endregion

        ITraitOwner ITrait.Owner
        {
            get
            {
                return Owner;
            }
        }

        object ITrait.OriginalValue
        {
            get
            {
                return OriginalValue;
            }
        }

        object ITrait.Value
        {
            get
            {
                return Value;
            }
            set
            {
                Value = (T)value;
            }
        }

        object ITrait.ActiveValue
        {
            get
            {
                return ActiveValue;
            }
            set
            {
                ActiveValue = (T)value;
            }
        }

        public override int GetHashCode()
        {
            // The hash follows the trait key rather than the instance.
            TraitKey key = TraitKey.GetKeyForTrait(this);
            return key.GetHashCode();
        }

        #region Data Members

        public abstract ITraitType Type { get; }
        protected T mValue = default(T);

        // Clone members

		/// <summary>
		/// Generate a fresh copy of this trait, i.e. copy everything except the Owner and TraitKey.
		/// </summary>
		/// <returns>ITrait equivalent to this trait</returns>
        protected abstract Trait<T> newInstance();

        public virtual void PrepareForCloning(ClonePreparationContext context)
        {
            // Only mValue takes part in cloning preparation and paste fixup; a value that is not
            // an IStorageObject reaches PostPasteFixup as null.
            context.PrepareForCloning(mValue);
        }

        public virtual void PostPasteFixup(PasteContainerContext context)
        {
            context.PostPasteFixup(mValue as IStorageObject);
        }

		/// <summary>
		/// The owner of this trait
		/// </summary>
		private StorageObjectHandle<ITraitOwner> mOwner;
		private TraitKey mKey;
        /// <summary>
        /// The parent trait layer of this trait
        /// </summary>
        private StorageObjectHandle<TraitLayer> mParent;
		#endregion

	}
}
