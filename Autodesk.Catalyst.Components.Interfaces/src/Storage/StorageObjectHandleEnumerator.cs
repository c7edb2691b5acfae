/*
 * Yields the targets of a sequence of handles instead of the handles, so reading Current can bind
 * a target on demand; moving, resetting and disposing go straight to the wrapped enumerator.
 */
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// Enumerates the targets of a sequence of handles, binding each as it is reached.
	/// </summary>
	public class StorageObjectHandleEnumerator<T> : IEnumerator<T> where T : class, IStorageObject
	{
		private IEnumerator<StorageObjectHandle<T>> mHandles;

		public StorageObjectHandleEnumerator(IEnumerator<StorageObjectHandle<T>> handles)
		{
			mHandles = handles;
		}

		public T Current
		{
			get
			{
				StorageObjectHandle<T> handle = mHandles.Current;
				// A null handle gives null, and a handle whose target has not loaded tries to bind
				// again on each read.
				return (handle == null) ? null : handle.Target;
			}
		}

		object IEnumerator.Current
		{
			get { return Current; }
		}

		public bool MoveNext()
		{
			return mHandles.MoveNext();
		}

		public void Reset()
		{
			mHandles.Reset();
		}

		public void Dispose()
		{
			mHandles.Dispose();
		}
	}
}
