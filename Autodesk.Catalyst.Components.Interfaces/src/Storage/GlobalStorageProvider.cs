/*
 * Provides a shared storage provider, reached through the static Instance property, that also acts
 * as its own imports, identifiers and context objects. Construction fills a four-entry array with
 * one StorageObjectState per state value, and GetStorageObjectState reads that array by casting
 * the requested state to byte. The context reports a memory descriptor that is created with each
 * instance. Identification keeps no state: every acquired record is zero, any unique identifier
 * resolves to a record with version zero, and no identifier maps back to an object.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	public class GlobalStorageProvider : IStorageProvider, IStorageProviderIdentifiers, IStorageProviderImports, IStorageContext
	{
		/// <summary>
		/// Set when the type is initialized and returned by Instance; because the constructor is
		/// public, other instances can still be made, each with its own state array and descriptor.
		/// </summary>
		private static GlobalStorageProvider gProvider = new GlobalStorageProvider();

		public GlobalStorageProvider()
		{
			// Each index is cast through byte to StorageObjectStates, so slot k holds the state
			// object for enum value k (slot 2 holds the state for value 2); this lines up with the
			// lookup in GetStorageObjectState.
			short count = 4;
			mStates = new StorageObjectState[ count ];
			for ( short index = 0; index < count; index++ )
			{
				mStates[ index ] = new StorageObjectState( this, (StorageObjectStates)(byte)index );
			}

		}

		public static GlobalStorageProvider Instance
		{
			get
			{
				return gProvider;
			}
		}
 

		#region IStorageProvider Members

		/// <summary>
		/// Guid.Empty is returned as this provider's identifier.
		/// </summary>
		Guid IStorageProvider.UniqueIdentifier
		{
			get { return Guid.Empty; }
		}

		IStorageContext IStorageProvider.Context
		{
			get { throw new Exception( "The method or operation is not implemented." ); }
		}

		void IStorageProvider.SaveObject( string identifier, object o )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		object IStorageProvider.LoadObject( string identifier )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		void IStorageProvider.LoadObject( string identifier, IStorageObject knownDestination )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		IStorageProvider IStorageProvider.LoadEmbeddedStorage( StorageProviderDescriptorEmbeddedChildStorage descriptor )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		void IStorageProvider.BindHandle<T>( StorageObjectHandle<T> handle )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		void IStorageProvider.BindHandle<T>( StorageObjectHandle<T> handle, out RegisteredType type )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		bool IStorageProvider.FindHandle( object source, out StorageObjectHandle<IStorageObject> handle )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		IStorageStream IStorageProvider.PushStream( string identifier )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		bool IStorageProvider.IsSavingObject( object o )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		bool IStorageProvider.IsLoadingObject( object o )
		{
			throw new Exception( "The method or operation is not implemented." );
		}
		#endregion

		#region IStorageProvider Members
		/// <summary>
		/// Imports, Identifiers and IStorageContext.Provider all return this instance, so callers
		/// that reach those interfaces through the provider get the same object and share its
		/// fields.
		/// </summary>
		IStorageProviderImports IStorageProvider.Imports
		{
			get { return this; }
		}

		IStorageProviderIdentifiers IStorageProvider.Identifiers
		{
			get { return this; }
		}

		private StorageObjectState[/*StorageObjectStates*/] mStates;
		/// <summary>
		/// Indexes the four-entry array directly, so a state whose byte value is 4 or more throws
		/// IndexOutOfRangeException instead of returning a state.
		/// </summary>
		StorageObjectState IStorageProvider.GetStorageObjectState( StorageObjectStates state )
		{
			return mStates[ (byte)state ];
		}

		/// <summary>
		/// Reference acquisition, release and object-table collection do nothing here, since this
		/// provider keeps no table of objects.
		/// </summary>
		void IStorageProvider.ReleaseReferences( IStorageObject storageObject )
		{
		}

		void IStorageProvider.AcquireReferences( IStorageObject storageObject )
		{
		}

		void IStorageProvider.GCObjectTable()
		{
		}
		#endregion

		#region IStorageProviderImports Members

		void IStorageProviderImports.IncrementImports( IStorageProvider otherProvider )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		void IStorageProviderImports.DecrementImports( IStorageProvider otherProvider )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		void IStorageProviderImports.EmbedChildImport( IStorageProvider otherProvider, EmbeddedStorageType storageType )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		void IStorageProviderImports.UnEmbedChildImport( IStorageProvider otherProvider )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		bool IStorageProviderImports.GetImport( IStorageProvider otherProvider, out StorageProviderImportRecord importRecord )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		IStorageProvider IStorageProviderImports.Resolve( uint importRecordId )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		#endregion

		#region IStorageContext Members

		IStorageProvider IStorageContext.Provider
		{
			get { return this; }
		}

		IStorageStream IStorageContext.CurrentStream
		{
			get { throw new Exception( "The method or operation is not implemented." ); }
		}

		StorageObjectInformation IStorageContext.CurrentObject
		{
			get { throw new Exception( "The method or operation is not implemented." ); }
		}

		IDocument IStorageContext.CurrentDocument
		{
			get { throw new Exception( "The method or operation is not implemented." ); }
		}

		uint IStorageContext.CurrentPosition
		{
			get
			{
				throw new Exception( "The method or operation is not implemented." );
			}
			set
			{
				throw new Exception( "The method or operation is not implemented." );
			}
		}

		StorageContextFlags IStorageContext.Flags
		{
			get
			{
				throw new Exception( "The method or operation is not implemented." );
			}
			set
			{
				throw new Exception( "The method or operation is not implemented." );
			}
		}

		void IStorageContext.PushStorageObject( StorageObjectInformation storageObject )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		void IStorageContext.PopStorageObject()
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		uint IStorageContext.PushedStorageObjects
		{
			get { throw new Exception( "The method or operation is not implemented." ); }
		}

		StorageProviderDescriptor IStorageContext.Descriptor
		{
			get { return mDescriptor; }
		}

		/// <summary>
		/// Assigned once per instance and not reassigned in this class; the Descriptor property
		/// returns this same object on every call.
		/// </summary>
		private StorageProviderDescriptor mDescriptor = new StorageProviderDescriptorMemory();

		Dictionary<uint, IStorageObjectIdentified> IStorageContext.ObjectReplacements
		{
			get { throw new Exception( "The method or operation is not implemented." ); }
			set { throw new Exception( "The method or operation is not implemented." ); }
		}

		void IStorageContext.RequiresMigration( Migrator migrationRequired )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		#endregion

		#region IStorageProviderIdentifiers Members

		/// <summary>
		/// Every object receives a record whose unique and version identifiers are both
		/// uint.MinValue, which is zero, so all identified objects end up with the same
		/// identification and no counter advances.
		/// </summary>
		void IStorageProviderIdentifiers.AcquireIdentification( IStorageObjectIdentified identifiedObject )
		{
			StorageObjectIdentificationRecord record;
			record.UniqueIdentifier = uint.MinValue;
			record.VersionIdentifier = uint.MinValue;

			identifiedObject.Identification = record;
		}

		/// <summary>
		/// No identifiers are handed out from a pool, so there is nothing to return to one.
		/// </summary>
		void IStorageProviderIdentifiers.RecycleIdentification( uint uniqueIdentifier )
		{
		}

		/// <summary>
		/// Always returns true, echoing the requested identifier with version zero whether or not
		/// any object holds it; for example, 42 yields a record with unique 42 and version 0.
		/// </summary>
		bool IStorageProviderIdentifiers.GetIdentificationFromUniqueIdentifier( uint uniqueIdentifier, out StorageObjectIdentificationRecord result )
		{
			StorageObjectIdentificationRecord record;
			record.UniqueIdentifier = uniqueIdentifier;
			record.VersionIdentifier = uint.MinValue;
			result = record;

			return true;
		}

		/// <summary>
		/// Lookup by identifier always yields null, even for an identifier that
		/// GetIdentificationFromUniqueIdentifier reported as found.
		/// </summary>
		IStorageObjectIdentified IStorageProviderIdentifiers.GetObjectFromUniqueIdentifier( uint identifier )
		{
			return null;
		}

		#endregion
	}
}
