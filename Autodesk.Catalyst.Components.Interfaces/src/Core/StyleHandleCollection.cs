using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// The style handles of one kind of style owner (T) in a document, one of them the default.
	/// Handles are told apart by their unique id and found by their display name.
	/// </summary>
	public abstract class StyleHandleCollection<T> : StorageObject, IStyleHandleCollection where T : class, IStyleOwner
	{
		private StorageObjectHandle<IStorageObject> mOwner;
		private string mDisplayName = string.Empty;
		private List<StorageObjectHandle<IStyleHandle>> mHandles = new List<StorageObjectHandle<IStyleHandle>>();
		private StorageObjectHandle<IStyleHandle> mDefault;

		protected StyleHandleCollection(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected StyleHandleCollection(IStorageObject owner, string displayName)
			: base(owner.StorageProvider)
		{
			mOwner = new StorageObjectHandle<IStorageObject>(owner);
			mDisplayName = displayName;
		}

		public Type StyleOwnerType
		{
			get { return typeof(T); }
		}

		public string DisplayName
		{
			get { return mDisplayName; }
		}

		public int Count
		{
			get { return mHandles.Count; }
		}

		/// <summary>
		/// The default handle; setting it marks it default and the previous one not.
		/// </summary>
		public IStyleHandle DefaultStyleHandle
		{
			get { return (mDefault == null) ? null : mDefault.Target; }
			set
			{
				IStyleHandle previous = DefaultStyleHandle;
				if (previous != null)
				{
					previous.IsDefault = false;
				}

				mDefault = (value == null) ? null : new StorageObjectHandle<IStyleHandle>(value);
				if (value != null)
				{
					value.IsDefault = true;
				}
			}
		}

		/// <summary>
		/// Adds the handle, and its style to the asset when the asset lacks it; false when a handle
		/// of the same unique id is there already.
		/// </summary>
		public bool Add(IStyleAsset styleAsset, IStyleHandle styleHandle)
		{
			if (styleHandle == null || Find(styleHandle.UniqueId) != null)
			{
				return false;
			}

			if (styleAsset != null && !styleAsset.HasStyle(styleHandle))
			{
				styleAsset.AddStyle(styleHandle, styleHandle.Style);
			}

			mHandles.Add(new StorageObjectHandle<IStyleHandle>(styleHandle));
			if (styleHandle.IsDefault || mDefault == null)
			{
				DefaultStyleHandle = styleHandle;
			}

			return true;
		}

		public bool Remove(IStyleHandle styleHandle)
		{
			for (int i = 0; i < mHandles.Count; i++)
			{
				if (ReferenceEquals(mHandles[i].Target, styleHandle))
				{
					mHandles.RemoveAt(i);
					if (ReferenceEquals(DefaultStyleHandle, styleHandle))
					{
						mDefault = null;
					}

					return true;
				}
			}

			return false;
		}

		public bool Contains(IStyleHandle styleHandle)
		{
			return styleHandle != null && Find(styleHandle.UniqueId) != null;
		}

		public bool Contains(string name)
		{
			return Get(name) != null;
		}

		/// <summary>
		/// The handle with this display name, or null.
		/// </summary>
		public IStyleHandle Get(string name)
		{
			foreach (IStyleHandle handle in this)
			{
				if (handle != null && handle.DisplayName == name)
				{
					return handle;
				}
			}

			return null;
		}

		private IStyleHandle Find(Guid uniqueId)
		{
			foreach (IStyleHandle handle in this)
			{
				if (handle != null && handle.UniqueId == uniqueId)
				{
					return handle;
				}
			}

			return null;
		}

		public IEnumerator<IStyleHandle> GetEnumerator()
		{
			return new StorageObjectHandleEnumerator<IStyleHandle>(mHandles.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.SaveHandle("Owner", mOwner);
			context.CurrentStream.SaveString("DisplayName", mDisplayName);
			context.CurrentStream.SaveListHandles("StyleHandles", mHandles);
			context.CurrentStream.SaveHandle("Default", mDefault);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.LoadHandle("Owner", out mOwner);
			context.CurrentStream.LoadString("DisplayName", out mDisplayName);
			context.CurrentStream.LoadListHandles("StyleHandles", out mHandles);
			context.CurrentStream.LoadHandle("Default", out mDefault);
		}
	}
}
