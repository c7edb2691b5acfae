/*
 * Keeps a document's materials as storage handles in a linked list, in the order they were added.
 * Enumeration turns each handle back into its Material. UseSimilar reuses a similar material
 * already held and appends the given one only when none matches. Save and Load write and read the
 * owner handle and the list under fixed keys.
 */
using System.Collections;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// The plain materials of a document, in the order they were added.
	/// </summary>
	public class Materials : StorageObject, IEnumerable<Material>
	{
		/// <summary>
		/// Left unset by the activation-context constructor until Load reads it.
		/// </summary>
		private StorageObjectHandle<IStorageObject> mOwner;
		private LinkedList<StorageObjectHandle<Material>> mMaterials = new LinkedList<StorageObjectHandle<Material>>();

		public Materials(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		public Materials(IStorageObject owner)
			: base(owner.StorageProvider)
		{
			mOwner = new StorageObjectHandle<IStorageObject>(owner);
		}

		public IStorageObject Owner
		{
			get { return mOwner; }
		}

		public void Add(Material material)
		{
			// No duplicate check, so adding the same material twice lists it twice.
			mMaterials.AddLast((StorageObjectHandle<Material>)material);
		}

		/// <summary>
		/// The first similar material already held, else the given one, which is then added.
		/// Callers keep the returned instance.
		/// </summary>
		public Material UseSimilar(Material material)
		{
			// The scan runs in insertion order, so the earliest similar material wins.
			foreach (Material held in this)
			{
				if (held.IsSimilar(material))
				{
					return held;
				}
			}

			Add(material);
			return material;
		}

		public IEnumerator<Material> GetEnumerator()
		{
			return new StorageObjectHandleEnumerator<Material>(mMaterials.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.SaveHandle("Owner", mOwner);
			context.CurrentStream.SaveLinkedListHandles("Materials", mMaterials);
		}

		/// <summary>
		/// The keys must match those that Save writes.
		/// </summary>
		public override void Load(IStorageContext context)
		{
			context.CurrentStream.LoadHandle("Owner", out mOwner);
			context.CurrentStream.LoadLinkedListHandles("Materials", out mMaterials);
		}
	}
}
