using System.Collections;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// A stack of trait layers; the top layer wins. The flattened layer is the view that resolves a
	/// trait: every trait of every layer, bottom to top, each layer preceded by the layers it
	/// inherits when it was pushed with them, supplements merged per context. It is built on first
	/// use and rebuilt after a push, a pop or InvalidateFlattenedLayer.
	/// </summary>
	public class TraitLayerStack : StorageObject, IEnumerable<TraitLayer>
	{
		/// <summary>
		/// One pushed layer, and whether its inherited layers take part in flattening.
		/// </summary>
		private struct Entry
		{
			public StorageObjectHandle<TraitLayer> Layer;
			public bool WithInherited;
		}

		private List<Entry> mLayers = new List<Entry>();
		private TransientTraitLayer mFlattenedLayer;
		private TraitPayloads mTraitPayloads;

		public TraitLayerStack(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		public TraitLayerStack(IStorageProvider provider)
			: base(provider)
		{
		}

		/// <summary>
		/// A copy holding the same layers, that can then be pushed and popped on its own. The
		/// flattened layer is shared until either stack changes.
		/// </summary>
		public TraitLayerStack(TraitLayerStack other)
			: base(other._StorageProvider)
		{
			mLayers.AddRange(other.mLayers);
			mFlattenedLayer = other.mFlattenedLayer;
			mTraitPayloads = other.mTraitPayloads;
		}

		/// <summary>
		/// A stack of the one layer, with the layers it inherits.
		/// </summary>
		public TraitLayerStack(TraitLayer layer)
			: this(layer, true)
		{
		}

		public TraitLayerStack(TraitLayer layer, bool withInheritedLayers)
			: base(layer._StorageProvider)
		{
			Push(layer, withInheritedLayers);
		}

		public int Count
		{
			get { return mLayers.Count; }
		}

		/// <summary>
		/// The payloads of the traits in effect in the trait system that owns this stack.
		/// </summary>
		public TraitPayloads TraitPayloads
		{
			get { return mTraitPayloads; }
			set { mTraitPayloads = value; }
		}

		public void Push(TraitLayer layer)
		{
			Push(layer, true);
		}

		public void Push(TraitLayer layer, bool withInheritedLayers)
		{
			Entry entry;
			entry.Layer = layer;
			entry.WithInherited = withInheritedLayers;
			mLayers.Add(entry);
			InvalidateFlattenedLayer();
		}

		public TraitLayer Pop()
		{
			return Pop(true);
		}

		/// <summary>
		/// Removes the top layer; an empty stack gives null.
		/// </summary>
		public TraitLayer Pop(bool withInheritedLayers)
		{
			if (mLayers.Count == 0)
			{
				return null;
			}

			TraitLayer top = mLayers[mLayers.Count - 1].Layer;
			mLayers.RemoveAt(mLayers.Count - 1);
			InvalidateFlattenedLayer();
			return top;
		}

		/// <summary>
		/// The pushed layers, bottom to top (their inherited layers are not listed).
		/// </summary>
		public IEnumerator<TraitLayer> GetEnumerator()
		{
			foreach (Entry entry in mLayers)
			{
				yield return entry.Layer;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// The top layer; an empty stack gives null.
		/// </summary>
		public TraitLayer Peek()
		{
			if (mLayers.Count == 0)
			{
				return null;
			}

			return mLayers[mLayers.Count - 1].Layer;
		}

		/// <summary>
		/// Folds the top layer into the one below it and pops it: each trait of the top replaces the
		/// trait of the same key below, and a null placeholder removes it.
		/// </summary>
		public void MergeDown()
		{
			if (mLayers.Count < 2)
			{
				return;
			}

			TraitLayer top = Pop();
			TraitLayer below = Peek();
			foreach (ITrait trait in new TransientTraitLayer(top))
			{
				if (trait != null)
				{
					below.Replace(trait);
				}
			}

			foreach (TraitLayer supplement in top.SupplementsEnumerator)
			{
				TraitLayer target = below.SupplementFor(supplement.Context);
				if (target == null)
				{
					below.SetSupplement(supplement.Clone());
				}
				else
				{
					supplement.CopyTo(target);
				}
			}

			InvalidateFlattenedLayer();
		}

		public void InvalidateFlattenedLayer()
		{
			mFlattenedLayer = null;
		}

		public TraitLayer FlattenedLayer
		{
			get
			{
				if (mFlattenedLayer == null)
				{
					TransientTraitLayer flattened = new TransientTraitLayer(_StorageProvider);
					foreach (Entry entry in mLayers)
					{
						Flatten(entry.Layer, entry.WithInherited, flattened);
					}

					mFlattenedLayer = flattened;
				}

				return mFlattenedLayer;
			}
		}

		private static void Flatten(TraitLayer layer, bool withInheritedLayers, TransientTraitLayer flattened)
		{
			if (layer == null)
			{
				return;
			}

			TraitLayerStack inherited = layer.InheritedTraitLayers;
			if (withInheritedLayers && inherited != null)
			{
				foreach (Entry entry in inherited.mLayers)
				{
					Flatten(entry.Layer, entry.WithInherited, flattened);
				}
			}

			foreach (ITrait trait in layer)
			{
				if (trait != null)
				{
					flattened.Add(trait);
				}
			}

			foreach (TraitLayer supplement in layer.SupplementsEnumerator)
			{
				if (supplement == null || supplement.Context == null)
				{
					continue;
				}

				TransientTraitLayer target = flattened.SupplementFor(supplement.Context) as TransientTraitLayer;
				if (target == null)
				{
					target = new TransientTraitLayer(supplement.Context);
					flattened.SetSupplement(target);
				}

				Flatten(supplement, withInheritedLayers, target);
			}
		}

		/// <summary>
		/// The trait in effect for the key: the flattened layer's, else the owner's own trait of that
		/// type, else the key itself.
		/// </summary>
		public ITrait Resolve(ITrait key)
		{
			ITrait ret = null;
			if (FlattenedLayer.TryGetValue(key, out ret) && ret != null)
			{
				return ret;
			}

			ITraitOwner owner = key.Owner;
			if (owner != null && owner.Traits != null)
			{
				ret = owner.Traits[key.Type];
			}

			return ret ?? key;
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.SaveInt32("Count", mLayers.Count);
			for (int i = 0; i < mLayers.Count; i++)
			{
				context.CurrentStream.SaveHandle("Layer" + i, mLayers[i].Layer);
				context.CurrentStream.SaveBoolean("WithInherited" + i, mLayers[i].WithInherited);
			}
		}

		public override void Load(IStorageContext context)
		{
			int count;
			context.CurrentStream.LoadInt32("Count", out count);
			mLayers = new List<Entry>(count);
			for (int i = 0; i < count; i++)
			{
				Entry entry;
				context.CurrentStream.LoadHandle("Layer" + i, out entry.Layer);
				context.CurrentStream.LoadBoolean("WithInherited" + i, out entry.WithInherited);
				mLayers.Add(entry);
			}

			mFlattenedLayer = null;
		}
	}
}
