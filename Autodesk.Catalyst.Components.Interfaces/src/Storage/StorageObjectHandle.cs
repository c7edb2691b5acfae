using System;
using System.Runtime.InteropServices;

using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// Refers to a stored object by a nonzero id within its provider, by a direct reference, or by
	/// both. A handle of 0 means none has been assigned.
	/// </summary>
	[Guid("918EDE10-A0C3-4196-8E44-901A39B1E52D")]
	public class StorageObjectHandle< T > : StorageObject, System.IComparable, IStorageObjectHandle where T : class, IStorageObject
	{
		/// <summary>
		/// The handle is an id relative to the storage provider.
		/// </summary>
		private uint     mHandle = 0;
		
		// It is possible the target should in fact be a type as well as an interface.
		private T mObject = null;

		/// <summary>
		/// Attempts to obtain a valid handle from a provider, but if none can be found 
		/// will return a newly constructed handle to wrap the target.
		/// </summary>
		/// <param name="inTarget">The object that can be used for hashing.</param>
		/// <returns>A valid handle if the inTarget is stored in any known peristnace 
		/// manager, or null.</returns>
		static public StorageObjectHandle< T > CreateForHashing( T inTarget )
		{
			StorageObjectHandle< IStorageObject > handle;
			if( inTarget.StorageProvider.FindHandle( inTarget, out handle ) )
			{
				// This may create a problem where an incomplete handle is returned.
				return new StorageObjectHandle< T >( inTarget.StorageProvider, handle.Handle, inTarget );
			}


			return new StorageObjectHandle< T >( inTarget );
		}

		public StorageObjectHandle( T obj ): base( obj == null ? null : obj.StorageProvider )
		{
			mObject = obj;
		}
		
		/// <summary>
		/// Copies the fields directly without going through the Target setter, so the provider is
		/// taken from other, not from the object.
		/// </summary>
		public StorageObjectHandle( StorageObjectHandle< T > other ): base( other == null ? null : other._StorageProvider )
		{
			// Clear the data before copying.
			mObject = null;
			mHandle = 0;
			
			// Perform the copy, note that this bypasses the subscription mechanism.
			if( other != null )
			{
				mObject = other.mObject;
				_StorageProvider = other._StorageProvider;
				mHandle = other.mHandle;
			}
		}
		
		public StorageObjectHandle( IStorageProvider provider, uint handle ): base( provider )
		{
			mHandle = handle;
			_StorageProvider = provider;
		}
		
		public StorageObjectHandle( IStorageProvider provider, uint handle, T target ): base( provider )
		{
			mObject = target;
			mHandle = handle;
			_StorageProvider = provider;
		}
		
		//---------------------------------------------------------------------
		//---------------- public methods for StorageObjectHandle ------------
		//---------------------------------------------------------------------
		
		public void LoadTarget()
		{
			if( _StorageProvider != null )
			{
				// Only one bind handle call can occur at any one time.
				lock( Autodesk.Catalyst.Components.Interfaces.PlugIn.PlugIn.gApplication )
				{
					_StorageProvider.BindHandle( this );
				}
			}
		}
		
		public void LoadTarget( IStorageProvider provider )
		{
			if( provider != null )
			{
				// Only one bind handle call can occur at any one time.
				lock( Autodesk.Catalyst.Components.Interfaces.PlugIn.PlugIn.gApplication )
				{
					provider.BindHandle( this );
				}
			}
		}
		
		/// <summary>
		/// Binds from the provider on first read; it can still return null if binding fails or
		/// there is no provider.
		/// </summary>
		public T Target
		{
			get
			{
				if( mObject == null )
				{
					LoadTarget();
				}
				return mObject;
			}
			// Setting a non-null object also takes over its provider; setting null keeps the old
			// provider and id.
			set
			{
				mObject = value;
				if( mObject != null )
				{
					_StorageProvider = mObject.StorageProvider;
				}
			}
		}
		
		public uint Handle
		{
			get { return mHandle; }
		}

		public bool HasTarget
		{
			get { return ( null == mObject ) ? false : true; }
		}

		public bool HasHandle
		{
			get { return ( 0 == mHandle ) ? false : true; }
		}

		public bool HasProvider
		{
			get { return ( null == _StorageProvider ) ? false : true; }
		}

				public RegisteredType RegisteredType
		{
			get
			{
				if( HasTarget )
				{
					RegisteredTypeManager registeredTypeManager = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.RegisteredTypeManager;
					return registeredTypeManager.Query( Target );
				}
				// Binding here can resolve the type without loading the target.
				if( HasHandle )
				{
					RegisteredType registeredType = null;
					if( _StorageProvider != null )
					{
						_StorageProvider.BindHandle( this, out registeredType );
					}
					return registeredType;
				}

				return null;
			}
		}

		
		public void IncrementImports( IStorageObject parent )
		{
			// Ensure that the parent knows about other's provider.
			parent.StorageProvider.Imports.IncrementImports( _StorageProvider );			
		}
		
		public void DecrementImports( IStorageObject parent )
		{
			parent.StorageProvider.Imports.DecrementImports( _StorageProvider );
		}

		/// <summary>
		/// Both Copy overloads return a handle with no id; when there is nothing to copy, the
		/// returned handle wraps null.
		/// </summary>
		public StorageObjectHandle< T > Copy()
		{
			T newObject = null;

			IStorageProviderHost host = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.StorageProviderHost;
			if( ( host != null ) && ( this.Target != null ) )
			{
				newObject = host.Copy( this.Target ) as T;
			}

			return new StorageObjectHandle< T >( newObject );
		}

		public StorageObjectHandle< T > Copy( IStorageProvider newStorageProvider )
		{
			T newObject = null;

			IStorageProviderHost host = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.StorageProviderHost;
			if( ( host != null ) && ( this.Target != null ) )
			{
				newObject = host.Copy( this.Target, newStorageProvider ) as T;
			}

			return new StorageObjectHandle< T >( newObject );
		}

		protected override void _StorageStateChangedToDeleted()
		{
			base._StorageStateChangedToDeleted();

			if( this.Target != null )
			{
				this.Target.ChangeState( StorageObjectStates.IsDeleted );
			}
		}

		protected override void _StorageStateChangedFromDeleted()
		{
			base._StorageStateChangedFromDeleted();

			// Ensure the state is cleared.
			if( this.Target != null )
			{
				this.Target.ChangeState( StorageObjectStates.None );
			}
		}

		public static implicit operator T( StorageObjectHandle<T> handle )
		{
			if( handle == null )
			{
				return default( T );
			}

			return handle.Target;
		}

		public static implicit operator StorageObjectHandle<T>( T obj )
		{
			if( obj == null )
			{
				return null;
			}
			return new StorageObjectHandle<T>( obj );
		}

		#region IStorageObject Members

		/// <summary>
		/// Saves and loads the target's data in place of the handle's own; a handle that is not yet
		/// bound binds its target first.
		/// </summary>
		public override void Save( IStorageContext context )
		{
			Target.Save( context );
		}

		public override void Load( IStorageContext context )
		{
			Target.Load( context );
		}

		#endregion

		#region IStorageObjectHandle Members

		object IStorageObjectHandle.Target
		{
			get { return Target; }
		}

		uint IStorageObjectHandle.Handle
		{
			get { return Handle; }
		}

		bool IStorageObjectHandle.HasHandle
		{
			get { return HasHandle; }
		}

		bool IStorageObjectHandle.HasTarget
		{
			get { return HasTarget; }
		}

		System.Type IStorageObjectHandle.Type
		{
			get { return typeof( T ); }
		}

		void IStorageObjectHandle.LoadTarget()
		{
			LoadTarget();
		}
		
		void IStorageObjectHandle.LoadTarget( IStorageProvider provider )
		{
			LoadTarget( provider );
		}

		#endregion

		/// <summary>
		/// Compares a plain object by equality, then orders by hash code; different objects with
		/// equal hashes give 0.
		/// </summary>
		private int CompareObjects( System.Object obj )
		{
			if( obj == null )
			{
				return 1;
			}

			T target = Target;
			if( target == null )
			{
				return -1;
			}

			int retval = 0;
			if( target.Equals( obj ) )
			{
				retval = 0;
			}
			else
			{
				int hashFirst = target.GetHashCode();
				int hashSecond = obj.GetHashCode();

				if( hashFirst > hashSecond )
				{
					retval = 1;
				}
				else if( hashFirst < hashSecond )
				{
					retval = -1;
				}
			}

			return retval;
		}

		#region IComparable Members

		/// <summary>
		/// Ids are compared only when both sides have one. Otherwise the targets are compared by
		/// reference, which can bind both, and any mismatch returns -1 or 1 with no consistent
		/// ordering.
		/// </summary>
		int System.IComparable.CompareTo( object obj )
		{
			// Note that no differentiation is made between being smaller to one 
			// side or another.  So. 1 vs 609 vs maxuint all being bigger serves the purpose.
			int retval = -1;			
			if( obj is IStorageObjectHandle )
			{
				IStorageObjectHandle compareTo = obj as IStorageObjectHandle;

				if( HasHandle && compareTo.HasHandle )
				{
					if( this.Handle > compareTo.Handle )
					{
						retval = 1;
					}
					else if( this.Handle < compareTo.Handle )
					{
						retval = -1;
					}
					else
					{
						retval = 0;
					}
				}
				else 
				{
					object obj1 = Target;
					object obj2 = compareTo.Target;
					if( obj1 == obj2 )
					{
						retval = 0;
					}
					else if( obj1 == null )
					{
						return -1;
					}
					else
					{
						return 1;
					}
				}
			}
			else
			{
				retval = CompareObjects( obj );
			}

			return retval;
		}

		#endregion

		/// <summary>
		/// Equality follows CompareTo, so two handles with the same id are equal even when their
		/// targets differ.
		/// </summary>
		public override bool Equals( object obj )
		{
			System.IComparable compareObj = this as System.IComparable;
			return ( 0 == compareObj.CompareTo( obj ) );
		}

		/// <summary>
		/// Hashes by target when the handle holds one (without binding it), otherwise by id. A handle
		/// that later gets its target will hash differently than before.
		/// </summary>
		public override int GetHashCode()
		{
			if( HasTarget )
			{
				T target = Target;
				return target.GetHashCode();
			}
			else if( HasHandle ) 
			{
				return (int)( Handle );
			}

			return 0;
		}
	}
}
