using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Cloning
{
	/// <summary>
	/// Walks the objects to be copied before they are written: each cloneable object is prepared
	/// once, and prepares the objects it holds through the same context. Objects marked as cut off
	/// are not walked into.
	/// </summary>
	public class ClonePreparationContext
	{
		private HashSet<object> mProcessed = new HashSet<object>();
		private HashSet<object> mCutOffs = new HashSet<object>();

		public ClonePreparationContext()
		{
		}

		/// <summary>
		/// Prepares the object when it is cloneable and was neither prepared nor cut off before.
		/// </summary>
		public void PrepareForCloning(object obj)
		{
			if (obj == null || mCutOffs.Contains(obj) || !mProcessed.Add(obj))
			{
				return;
			}

			IStorageObjectCloneable cloneable = obj as IStorageObjectCloneable;
			if (cloneable != null)
			{
				cloneable.PrepareForCloning(this);
			}
		}

		/// <summary>
		/// The same for a handle or a list of handles of T objects.
		/// </summary>
		public void PrepareForCloning<T>(object obj)
		{
			PrepareForCloning(obj);
		}

		public bool IsObjectProcessedForClone(object obj)
		{
			return obj != null && mProcessed.Contains(obj);
		}

		/// <summary>
		/// Keeps the object out of the copy, such as a cache that is rebuilt after pasting.
		/// </summary>
		public void SetCutOff<T>(T obj) where T : class
		{
			if (obj != null)
			{
				mCutOffs.Add(obj);
			}
		}

		public bool IsCutOff(object obj)
		{
			return obj != null && mCutOffs.Contains(obj);
		}
	}

	/// <summary>
	/// Walks the pasted copies once they are loaded, so each can fix up its references; each object
	/// is fixed up once.
	/// </summary>
	public class PasteContainerContext
	{
		private HashSet<object> mProcessed = new HashSet<object>();

		public PasteContainerContext()
		{
		}

		public void PostPasteFixup(object obj)
		{
			if (obj == null || !mProcessed.Add(obj))
			{
				return;
			}

			IStorageObjectCloneable cloneable = obj as IStorageObjectCloneable;
			if (cloneable != null)
			{
				cloneable.PostPasteFixup(this);
			}
		}

		/// <summary>
		/// The same for a handle or a list of T objects.
		/// </summary>
		public void PostPasteFixup<T>(object obj)
		{
			PostPasteFixup(obj);
		}
	}
}
