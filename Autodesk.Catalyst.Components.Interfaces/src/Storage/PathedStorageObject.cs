using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// A path of storage objects, from an object of a document down to the one it leads to, with
	/// the storage provider that the path starts in.
	/// </summary>
	public class PathedStorageObject : PathedObject
	{
		private IStorageProvider mStorageProvider;

		public PathedStorageObject()
		{
		}

		public PathedStorageObject(IStorageProvider storageProvider)
		{
			mStorageProvider = storageProvider;
		}

		public PathedStorageObject(PathedStorageObject other)
			: base(other)
		{
			if (other != null)
			{
				mStorageProvider = other.mStorageProvider;
			}
		}

		/// <summary>
		/// A path of one object.
		/// </summary>
		public PathedStorageObject(IStorageObject storageObject)
			: base(storageObject)
		{
			if (storageObject != null)
			{
				mStorageProvider = storageObject.StorageProvider;
			}
		}

		/// <summary>
		/// The provider of the first object of the path.
		/// </summary>
		public IStorageProvider StorageProvider
		{
			get
			{
				if (mStorageProvider == null)
				{
					IStorageObject first = First as IStorageObject;
					if (first != null)
					{
						return first.StorageProvider;
					}
				}

				return mStorageProvider;
			}
		}

		/// <summary>
		/// The storage path of a display path that starts below start: start, then each object of
		/// the path that is an identified storage object (start itself is not repeated).
		/// </summary>
		/// <summary>
		/// The storage path of the path's identified objects, with no start object.
		/// </summary>
		public static PathedStorageObject FromPathedObject(PathedObject pathedObject)
		{
			return FromPathedObject(null, pathedObject);
		}

		public static PathedStorageObject FromPathedObject(IStorageObjectIdentified start, PathedObject pathedObject)
		{
			TypedPathedStorageObject<IStorageObjectIdentified> ret = new TypedPathedStorageObject<IStorageObjectIdentified>((start == null) ? null : start.StorageProvider);
			if (start != null)
			{
				ret.Push(start);
			}

			if (pathedObject != null)
			{
				foreach (object node in pathedObject)
				{
					IStorageObjectIdentified identified = node as IStorageObjectIdentified;
					if (identified != null && !ReferenceEquals(identified, start))
					{
						ret.Push(identified);
					}
				}
			}

			return ret;
		}
	}

	/// <summary>
	/// A storage path whose last object is a T.
	/// </summary>
	public class TypedPathedStorageObject<T> : PathedStorageObject where T : class
	{
		public TypedPathedStorageObject()
		{
		}

		public TypedPathedStorageObject(IStorageProvider storageProvider)
			: base(storageProvider)
		{
		}

		public TypedPathedStorageObject(PathedStorageObject other)
			: base(other)
		{
		}
		/// <summary>
		/// A storage path of the provider holding the objects of a path.
		/// </summary>
		public TypedPathedStorageObject(IStorageProvider storageProvider, Autodesk.Catalyst.Components.Core.Utility.PathedObject pathedObject)
			: base(storageProvider)
		{
			if (pathedObject != null)
			{
				foreach (object item in pathedObject.ToArray())
				{
					Push(item);
				}
			}
		}

		/// <summary>
		/// The last object of the path, or null when it is not a T.
		/// </summary>
		public new T Object
		{
			get { return base.Object as T; }
		}

		/// <summary>
		/// Makes every entry of the path a live object: an entry that is a handle is replaced by
		/// its target, which loads it when needed.
		/// </summary>
		public void Bind()
		{
			object[] path = ToArray();
			bool changed = false;
			for (int i = 0; i < path.Length; i++)
			{
				IStorageObjectHandle handle = path[i] as IStorageObjectHandle;
				if (handle != null)
				{
					path[i] = handle.Target;
					changed = true;
				}
			}

			if (changed)
			{
				Copy(new PathedObject(path));
			}
		}
	}
}
